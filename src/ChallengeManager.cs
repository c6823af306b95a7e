/*
 * Runs challenge factories as tiers. The first starts on; every tierInterval seconds the active
 * one is turned off and the next is queued. The last tier stays on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager : MonoBehaviour
{
	public float tierInterval;
	
	public List<ChallengeFactory> challengeFactories;
	
	private float _timer;
	
	private ChallengeFactory _changingFrom;
	private ChallengeFactory _changingTo;
	
	private int _activefactoryIndex;

	// Use this for initialization
	void Start()
	{
		Initialize();
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		if(!GameStatus.paused)
		{
			// The switch completes on the following step: the new factory takes the old one's last
			// brick, so its first brick lands after it, and is then turned on.
			if(_changingTo != null && !_changingTo.on)
			{
				_changingTo.LastBrick = _changingFrom.LastBrick;
				_changingTo.on = true;
			}
			
			_timer += Time.fixedDeltaTime;
			
			if(_timer >= tierInterval && _activefactoryIndex != challengeFactories.Count - 1)
			{
				_timer = 0;
				
				challengeFactories[_activefactoryIndex].on = false;
				
				_changingFrom = challengeFactories[_activefactoryIndex];
				
				_activefactoryIndex++;
				
				_changingTo = challengeFactories[_activefactoryIndex];
			}
		}
	}
	
	public void Reset()
	{
		foreach(ChallengeFactory factory in challengeFactories)
		{
			factory.Reset();
		}
		
		Initialize();
	}
	
	public void Initialize()
	{
		_timer = 0;
		
		_activefactoryIndex = 0;
		
		_changingFrom = null;
		_changingTo = null;
		
		challengeFactories[_activefactoryIndex].on = true;
	}
}
