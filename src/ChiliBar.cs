/*
 * Paddle that carries a freshly spawned ball until Fire1 launches it straight up, then sends the
 * ball back on each hit at an angle set by where it struck the bar. StopBall hides a ball that is
 * still attached or freezes a launched one just above the bar.
 */
using UnityEngine;

public class ChiliBar : MonoBehaviour {
  public float speed;
  public float ballSpeed;
  public float xBoundary;
  public GameObject ballPrefab;
  
  private GameObject _attachedBall;
  private Vector3 _screenPoint;
  private Vector3 _offset;
  private Rigidbody2D ballRigidbody2D;
  private bool _alive;

  void Start() {
    SpawnBall();
    _alive = true;
  }

  void Update() {
    if (_attachedBall) {
      // Both the transform and the rigidbody are moved each frame, so the held ball stays one unit
      // above the bar and slightly in front of it.
      _attachedBall.transform.position = transform.position + new Vector3(0, 1, -0.1f);
      ballRigidbody2D = _attachedBall.rigidbody2D;
      ballRigidbody2D.position = transform.position + new Vector3(0, 1, -.1f);
      if(Input.GetButtonDown("Fire1")){
        ballRigidbody2D.isKinematic = false;
        ballRigidbody2D.velocity = new Vector2(0,ballSpeed);
        _attachedBall = null;
      }
    }
  }

  public void SpawnBall() {
    _attachedBall = Instantiate(ballPrefab, transform.position, Quaternion.identity) as GameObject;
  }

  public void StopBall () {
    _alive = false;
    if (_attachedBall) {
      _attachedBall.SetActive(false);
    } else {
      ballRigidbody2D.isKinematic = true;
      ballRigidbody2D.position = transform.position + new Vector3(0, 0.5f, 0);
    }
  }

  void OnMouseDown() {

  }

  void OnMouseDrag() {
  }

  void OnMouseUp() {
  }

  void OnCollisionExit2D() {
  }

  float hitFactor(Vector2 ballPos, Vector2 racketPos, float racketWidth) {
    // Horizontal offset as a share of bar width: ball x 1, bar x 0 and width 4 give 0.25, so the
    // new direction is (0.25, 1) normalized, about (0.24, 0.97).
    return (ballPos.x - racketPos.x) / racketWidth;
  }

  void OnCollisionEnter2D(Collision2D col) {
    if (col.gameObject.tag == "Ball") {
      audio.Play ();
      iTween.PunchScale(transform.gameObject, new Vector3(0.35f, -0.35f, 0f), 0.5f);
      BoxCollider2D barCollider2D = gameObject.GetComponent<BoxCollider2D> ();
      float x = hitFactor(col.transform.position, transform.position, barCollider2D.size.x);
      Vector2 direction = new Vector2(x, 1).normalized;
      // The direction is unit length, so the ball leaves every hit at exactly ballSpeed.
      col.gameObject.rigidbody2D.velocity = direction * ballSpeed;
    }
  }
}
