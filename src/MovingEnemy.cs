using UnityEngine;

/// <summary>
/// Moves an enemy in a straight line at speed along direction each unpaused physics step, and can
/// rewind to the local position recorded at Start.
/// </summary>
public class MovingEnemy : MonoBehaviour
{
	public float speed; // Fish movement speed.
	public Vector3 direction; // Fish movement direction.
	
	protected Vector3 _startingPosition;
	
	// Use this for initialization
	void Start()
	{
		_startingPosition = transform.localPosition;
	}
	
	void FixedUpdate()
	{
		if(!GameStatus.paused)
		{
			transform.position += speed * Time.fixedDeltaTime * direction;
		}
	}
	
	public void Reset()
	{
		transform.localPosition = _startingPosition;
	}

	public bool IsVisible()
	{
		// Inactive enemies count as invisible. Otherwise this object's renderer is used, or the
		// first one found among its children.
		if(!gameObject.activeSelf) return false;
		
		if(renderer != null)
		{
			return renderer.isVisible;
		}
		
		Renderer childRenderer = GetComponentInChildren<Renderer>();
		return childRenderer.isVisible;
	}
}
