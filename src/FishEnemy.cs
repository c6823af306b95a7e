using UnityEngine;
 
public class FishEnemy : MovingEnemy
{ 
	public GameObject warningPrefab; // Prefab for warning icon.
	
	private GameObject _warning;
	
	private Camera _cam;
	
	/// <summary>
	/// Replaces the base Start, so the starting position is recorded here too.
	/// </summary>
	void Start()
	{
		_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraMovement>().characterCamera;
		
		_warning = (GameObject)Instantiate(warningPrefab);
		_warning.SetActive(false);
		
		_startingPosition = transform.localPosition;
	}
	
	void FixedUpdate()
	{
		if(!GameStatus.paused)
		{
			// Fish movement
			transform.position += speed * Time.fixedDeltaTime * direction;
			
			float height = 2.0f * _cam.orthographicSize;
			float width = height * _cam.aspect;
			float right_edge = _cam.transform.position.x + width / 2.0f;

			// Show warning if above dangerous point.
			if(transform.position.x > right_edge)
			{
				// The warning is placed at a fixed x of 8 at the fish's height while the fish is
				// still right of the view.
				_warning.transform.position = new Vector3(8.0f, transform.position.y, 0.0f);
				_warning.SetActive(true);
			} else {
				_warning.SetActive(false);
			}
		}

	}
	
	/// <summary>
	/// A fish turned off while right of the view takes its warning with it.
	/// </summary>
	void OnDisable()
	{
		if(_warning != null)
		{
			_warning.SetActive(false);
		}
	}
	
    /// <summary>
    /// Makes the warning on first access if Start has not done so yet.
    /// </summary>
    public GameObject Warning
	{
	    get
		{
			if(_warning == null)
			{
				_warning = (GameObject) Instantiate(warningPrefab);
			}
			return _warning;
		}
	}
 }
