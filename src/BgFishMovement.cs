/*
 * Slides this object right by speed each physics step unless the game is paused.
 */
using UnityEngine;

public class BgFishMovement : MonoBehaviour
{
	public float speed;
	
	void FixedUpdate()
	{
		if(!GameStatus.paused)
		{
			transform.position += speed * Time.fixedDeltaTime * Vector3.right;
		}
	}
}
