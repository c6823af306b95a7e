using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns pooled background fish ahead of the camera at random times and heights.
/// </summary>
public class BgFishFactory : MonoBehaviour
{
	
	public float  min_interval;	// Minimum seconds before next enemy.	
	public float  delta_interval;	// Extra due from random (0 .. delta).
	public float  min_height, max_height;	// Height range where enemy is positioned.
	
	public Camera cam;
	public float  draw_distance;		// Draw distance ahead of camera.
	public float  recycle_distance;		// How far from camera enemies are recycled.
	
	private List <Transform> pool;		// List of available enemies.
	private Queue <Transform> in_use; 	// List of active enemies.
	private float timer;
	
	////// Unity event functions //////
	
	///// Fires once at object creation.
	void Start ()	{
		
		// Make pool of available instances.
		pool = new List <Transform>();
		
		for (int t = 0; t < transform.childCount; t++) {
			pool.Add (transform.GetChild(t));
		}
		
		in_use = new Queue <Transform>();
		
		// Set Timer to random value.
		timer = Random.Range (0.0f, delta_interval);
	}

	////// Unity event functions //////
	
	void FixedUpdate () {
		
		if(!GameStatus.paused)
		{
			RecycleUsedFish();
			
			// Wait for next fish timer.
			timer -= Time.deltaTime;
			if (timer <= 0.0f) {
				
				// Pick available enemy and place it.
				if(!PlaceRandomFish())
				{
					Debug.LogError("Not enough enemies on " + transform.name);
				}
				
				// Next spawn comes between min_interval and min_interval + delta_interval seconds
				// later; e.g. 1 and 2 give 1 to 3 seconds.
				timer = min_interval + Random.Range (0.0f, delta_interval);
			}
		}
	}
	
	private bool PlaceRandomFish()
	{
		if(pool.Count == 0)
		{
			return false;
		}
		
		// Random.Range with integers excludes the upper bound, so the index is always valid.
		int index = Random.Range (0, pool.Count);
		
		// Place it infront of camera
		Transform fish = pool[index];
		
		fish.gameObject.SetActive(true);
		
		// Fish always appear draw_distance to the right of the camera, at a height between
		// min_height and max_height.
		fish.position = new Vector3 (cam.transform.position.x + draw_distance, 
		                                 Random.Range (min_height, max_height), 0);
		
		in_use.Enqueue(fish);
		pool.RemoveAt(index);
		
		return true;
	}

	/// <summary>
	/// Only the oldest fish is checked first; recycling stops at the first one still within
	/// recycle_distance.
	/// </summary>
	private void RecycleUsedFish()
	{
		// Recycle fishes that are far away from camera.
		if(in_use.Count > 0)
		{
			Transform fish = in_use.Peek();
			while(cam.transform.position.x - fish.position.x > recycle_distance)
			{
				pool.Add (fish);
				fish.gameObject.SetActive (false);
				in_use.Dequeue();
				if(in_use.Count > 0)
				{
					fish = in_use.Peek();
				} else {
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns every active fish to the pool; the spawn timer is left as it is.
	/// </summary>
	public void Reset()
	{
		//Recycle all used fishes
		while(in_use.Count > 0)
		{
			Transform fish = in_use.Dequeue();
			pool.Add (fish);
			fish.gameObject.SetActive (false);
		}
	}

	///// Draw helpers in editor window.
	void OnDrawGizmosSelected () {
		
		Gizmos.color = Color.green;
		Gizmos.DrawRay (new Vector3 (transform.position.x-0.5f, max_height, transform.position.z), Vector3.right);
		Gizmos.DrawRay (new Vector3 (transform.position.x-0.5f, min_height, transform.position.z), Vector3.right);
		Gizmos.DrawLine (new Vector3 (transform.position.x, min_height, transform.position.z), 
		                 new Vector3 (transform.position.x, max_height, transform.position.z));
	}
}
