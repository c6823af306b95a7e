/*
 * Describes one pooled challenge segment: its width for layout, and its MovingEnemy children,
 * whose positions decide when a dynamic-width brick is done. Start gathers the children once.
 * ToInitialState rewinds the moving enemies and reactivates every child so the brick can be
 * reused. The factory checks Finished to decide when to place the next brick or recycle this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeBrick : MonoBehaviour
{
	public enum BrickTypes
	{
		FixedWidth,
		DynamicWidth
	};
	
	public BrickTypes type;
	public float width;
	
	private List<Transform> _movingComponents;
	private List<Transform> _components;
	
	private bool _finished;
	
	/// <summary>
	/// Fixed height used only for the editor outline.
	/// </summary>
	private float _height = 10.0f;
	private Camera _cam;
	
	void Start()
	{
		_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMovement>().characterCamera;
		
		// ToInitialState and Finished read these lists, so they rely on Start having run first.
		if(_components == null || _components.Count == 0)
		{
			_components = new List<Transform>();
			_movingComponents = new List<Transform>();
			for(int i = 0; i < transform.childCount; i++)
			{
				if(transform.GetChild(i).GetComponent<MovingEnemy>() != null) _movingComponents.Add(transform.GetChild(i));
				_components.Add(transform.GetChild(i));
			}
		}
	}
	
	public void ToInitialState()
	{
		_finished = false;
		
		for(int i = 0; i < _movingComponents.Count; i++)
		{
			_movingComponents[i].GetComponent<MovingEnemy>().Reset();
		}
		
		for(int i = 0; i < _components.Count; i++)
		{
			_components[i].gameObject.SetActive(true);
		}
	}
	
	public bool Finished
	{
		get
		{
			// The right edge comes from the orthographic view: size 5 and aspect 1.6 give height
			// 10 and width 16, which puts the edge at camera x plus 8.
			float height = 2.0f * _cam.orthographicSize;
			float width = height * _cam.aspect;
			float right_edge = _cam.transform.position.x + width / 2.0f;
			
			_finished = true;
			
			for(int i = 0; i < _movingComponents.Count; i++)
			{
				// A moving enemy is done only when it is off screen or inactive and not right of
				// the view edge; any other enemy clears the flag. With no moving enemies, the
				// brick is finished at once.
				if(!_movingComponents[i].GetComponent<MovingEnemy>().IsVisible() && _movingComponents[i].position.x <= right_edge) continue;
				_finished = false;
			}
			
			return _finished;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		float half_width = width / 2.0f;
		float half_height = _height / 2.0f;
		
		Vector3 pedestalWorldPoint1 = new Vector3(transform.position.x - half_width, transform.position.y - half_height, transform.position.z);
		Vector3 pedestalWorldPoint2 = new Vector3(transform.position.x - half_width, transform.position.y + half_height, transform.position.z);
		Vector3 pedestalWorldPoint3 = new Vector3(transform.position.x + half_width, transform.position.y - half_height, transform.position.z);
		Vector3 pedestalWorldPoint4 = new Vector3(transform.position.x + half_width, transform.position.y + half_height, transform.position.z);
		
		Gizmos.DrawLine(pedestalWorldPoint1, pedestalWorldPoint2);
		Gizmos.DrawLine(pedestalWorldPoint2, pedestalWorldPoint4);
		Gizmos.DrawLine(pedestalWorldPoint4, pedestalWorldPoint3);
		Gizmos.DrawLine(pedestalWorldPoint3, pedestalWorldPoint1);
	}
}
