/*
 * Lays challenge bricks one after another ahead of the character camera while on is set, drawing
 * at random from its inactive children and returning them once they fall behind. Bricks wait in a
 * FIFO queue, so only the oldest is tested for recycling, and the newest is kept as _lastBrick to
 * place the next one. The draw and recycle distances are half the camera's view width, fixed at
 * Start. ChallengeManager hands LastBrick between factories so a new tier continues after the
 * previous tier's bricks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeFactory : MonoBehaviour
{
	public bool on;
	
	public float interval;
	
	private Camera _cam;
	
	private float _drawDistance;
	private float _recycleDistance;
	
	private List<Transform> _pool;
	
	private Queue<Transform> _inUse;
	
	private Transform _lastBrick;
	
	// Use this for initialization
	void Start()
	{
		_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMovement>().characterCamera;
		
		float height = 2.0f * _cam.orthographicSize;
		float width = height * _cam.aspect;
		
		_drawDistance = width / 2.0f;
		// A brick is recycled only after its right edge passes half a view width behind the camera
		// centre, which is the left screen edge.
		_recycleDistance = _drawDistance;
		
		_pool = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			_pool.Add(transform.GetChild(i));
		}
		
		_inUse = new Queue<Transform>();
	}
	
	void FixedUpdate()
	{
		if(!GameStatus.paused && on)
		{
			RecycleUsedBricks();
			
			// An empty queue places a brick at once; if LastBrick was handed over, the new brick
			// still follows it.
			if (_inUse.Count == 0) {
				PlaceRandomBrick();
			} else {
				if (ShouldPlaceNewBrick()) {
					PlaceRandomBrick();
				}
			}
		}
	}
	
	private bool ShouldPlaceNewBrick()
	{
		ChallengeBrick cb = _lastBrick.GetComponent<ChallengeBrick>();
		
		// A fixed-width brick triggers the next one when its right edge reaches the draw line; a
		// dynamic one waits for Finished.
		if(cb.type == ChallengeBrick.BrickTypes.FixedWidth)
		{
			float width = cb.width;
			float last_pos = _lastBrick.position.x + width / 2.0f;
			
			float draw_position = _cam.transform.position.x + _drawDistance;
			if (last_pos <= draw_position) {
				return true;
			}
		} else {
			if(cb.Finished)
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool PlaceRandomBrick()
	{
		if(_pool.Count == 0)
		{
			Debug.LogError("Not enought challenge bricks on " + gameObject.name);
			return false;
		}
		
		int index = UnityEngine.Random.Range(0, _pool.Count);
		
		Transform brick = _pool[index];
		
		brick.gameObject.SetActive(true);
		
		if (_lastBrick != null) {
			float last_width = _lastBrick.GetComponent<ChallengeBrick>().width;
			
			float last_pos = _lastBrick.position.x + last_width / 2.0f;
			
			float width = brick.GetComponent<ChallengeBrick>().width;
			
			// New brick sits interval past the previous one's right edge; e.g. edge 10, interval
			// 2, width 4 puts its centre at 14. It never starts before the draw line.
			float start = last_pos + interval;
			float draw_position = _cam.transform.position.x + _drawDistance;
			if (start < draw_position) {
				start = draw_position;
			}
			brick.position = new Vector3(start + width / 2.0f, 0, 0);
		} else {
			float width = brick.GetComponent<ChallengeBrick>().width;
			brick.position = new Vector3(_cam.transform.position.x + _drawDistance + width / 2.0f, 0, 0);
		}
		
		_inUse.Enqueue(brick);
		_pool.RemoveAt(index);
	
		_lastBrick = brick;
		
		return true;
	}
	
	private void RecycleUsedBricks()
	{
		if(_inUse.Count > 0)
		{
			Transform brick = _inUse.Peek();
			ChallengeBrick cb = brick.GetComponent<ChallengeBrick>();
			
			// The oldest brick must both be past the left edge and report Finished. While it is
			// unfinished, the bricks behind it stay in use too.
			while((_cam.transform.position.x - (brick.position.x + (cb.width / 2))) > _recycleDistance && cb.Finished)
			{
				_pool.Add(brick);
				brick.position = Vector3.zero;
				brick.gameObject.SetActive(false);
				brick.GetComponent<ChallengeBrick>().ToInitialState();
				_inUse.Dequeue();
				if(_inUse.Count > 0)
				{
					brick = _inUse.Peek();
					cb = brick.GetComponent<ChallengeBrick>();
				} else {
					break;
				}
			}
		}
	}
	
	public Transform LastBrick
	{
		get
		{
			return _lastBrick;
		}
		set
		{
			_lastBrick = value;
		}
	}
	
	/// <summary>
	/// Turns the factory off and returns every in-use brick, rewound, to the pool.
	/// </summary>
	public void Reset()
	{
		on = false;
		
		while(_inUse.Count > 0)
		{
			Transform brick = _inUse.Dequeue();
			_pool.Add(brick);
			brick.position = Vector3.zero;
			brick.gameObject.SetActive(false);
			brick.GetComponent<ChallengeBrick>().ToInitialState();
		}
		
		_lastBrick = null;
	}
}
