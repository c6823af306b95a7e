/*
 * Advances a stack of parallax cameras together, following the player horizontally. Each physics
 * step it works out how far the character camera moves, then shifts every camera by that distance
 * times its own ratio, so layers with smaller ratios drift more slowly. It reads speed from the
 * Player-tagged object's CharacterMovement, so such an object must exist at Start. ResetToOrigin
 * returns all cameras to this object's starting position.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	public Camera fgCamera;
	public Camera characterCamera;
	public Camera bg1Camera;
	public Camera bg2Camera;
	public Camera bg3Camera;
	public Camera bg4Camera;
	
	public float fgCamRatio;
	
	public float bg2CamRatio;
	public float bg3CamRatio;
	public float bg4CamRatio;
	
	public float cameraDeltaX;

	private Vector3 _origin;
	
	private GameObject _player;
	
	private CharacterMovement _charMovementScript;
	
	/// <summary>
	/// Only used to draw the green gizmo; it does not drive movement.
	/// </summary>
	private Vector3 _cameraTargetPosition;
	
	private Vector2 _velocity;
	
	// Use this for initialization
	void Start ()
	{
		_player = GameObject.FindGameObjectWithTag("Player");
		_charMovementScript = _player.GetComponent<CharacterMovement>();
		
		_origin = transform.position;
	}
	
	void FixedUpdate()
	{
		if(!GameStatus.paused)
		{
			Vector3 playerPosition = _player.transform.position;
	
			_cameraTargetPosition = playerPosition + new Vector3(cameraDeltaX, 0, _origin.z);
			
			float new_camera_position = characterCamera.transform.position.x;
			
			// The camera only advances while it is no more than cameraDeltaX ahead of the player;
			// otherwise it holds still.
			if ((characterCamera.transform.position.x - playerPosition.x) <= cameraDeltaX) {
				// The camera moves at the player's moveSpeed rather than toward the player's
				// position; e.g. speed 5 and a 0.02 fixed step move it 0.1 units.
				_velocity.x = _charMovementScript.moveSpeed;
				new_camera_position = characterCamera.transform.position.x + _velocity.x * Time.fixedDeltaTime;
			}
			
			// Y is forced to zero each step while X keeps its current value.
			transform.position = new Vector3(transform.position.x, 0, _origin.z);
			
			// x_delta stays zero while the camera is held, so no layer moves that step.
			float x_delta = new_camera_position - characterCamera.transform.position.x;
			
			MoveCamOnX(fgCamera, x_delta, fgCamRatio);
			MoveCamOnX(characterCamera, x_delta, 1.0f);
			MoveCamOnX(bg1Camera, x_delta, 1.0f);
			MoveCamOnX(bg2Camera, x_delta, bg2CamRatio);
			MoveCamOnX(bg3Camera, x_delta, bg3CamRatio);
			MoveCamOnX(bg4Camera, x_delta, bg4CamRatio);
		}
	}
	
	void MoveCamOnX(Camera cam, float x, float ratio)
	{
		cam.transform.position += (new Vector3(x * ratio, 0, 0));
	}
	
	/// <summary>
	/// Every camera goes to the same point, z included, regardless of where each one started.
	/// </summary>
	public void ResetToOrigin()
	{
		transform.position = _origin;
		fgCamera.transform.position = _origin;
		characterCamera.transform.position = _origin;
		bg1Camera.transform.position = _origin;
		bg2Camera.transform.position = _origin;
		bg3Camera.transform.position = _origin;
		bg4Camera.transform.position = _origin;
	}
	
	void OnDrawGizmosSelected()
	{
		DrawGizmosBox(new Vector2(characterCamera.transform.position.x, characterCamera.transform.position.y), 0.2f, 0.2f, Color.white);
		
		DrawGizmosBox(new Vector2(_cameraTargetPosition.x, _cameraTargetPosition.y), 0.2f, 0.2f, Color.green);
	}
	
	private void DrawGizmosBox(Vector2 center, float width, float height, Color color)
	{
		Vector3 p1 = new Vector3(center.x - width / 2, center.y + height / 2, 0.0f);
		Vector3 p2 = new Vector3(center.x + width / 2, center.y + height / 2, 0.0f);
		Vector3 p3 = new Vector3(center.x - width / 2, center.y - height / 2, 0.0f);
		Vector3 p4 = new Vector3(center.x + width / 2, center.y - height / 2, 0.0f);
		
		Gizmos.color = color;
		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p2, p4);
		Gizmos.DrawLine(p4, p3);
		Gizmos.DrawLine(p3, p1);
	}
}
