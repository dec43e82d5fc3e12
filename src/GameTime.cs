/*
 * Tracks the scaled frame delta and total run time, with a time scale that eases back to 1 after
 * being lowered. Setting TimeScale notifies player and item listeners; OnUpdate advances
 * everything once per frame.
 */
using UnityEngine;

public class GameTime : SingletonBase<GameTime> {

	private float deltaTime;
	private float runTime = 0f;
	private float timeScale = 1f;
	
	public event System.Action<float>  PlayerTimeScaleChangeEvent;
	public event System.Action<float>  ItemTimeScaleChangeEvent;

	public float DeltaTime 
	{
		get {
			return deltaTime;
		}
		set {
			deltaTime = value;
		}
	}
	
	public float TimeScale 
	{
		get {
			return timeScale;
		}
		set {
			timeScale = value;
			if (PlayerTimeScaleChangeEvent != null) 
			{
				PlayerTimeScaleChangeEvent (timeScale);	
			}	
			if (ItemTimeScaleChangeEvent != null) 
			{
				ItemTimeScaleChangeEvent (timeScale);	
			}	
		}
	}

	public float RunTime 
	{
		get {
			return runTime;
		}
		set {
			runTime = value;
		}
	}

	public void Init ()
	{
		RunTime = 0;
	}


	public void OnUpdate (float deltaTime)
	{
		if (SingletonBase<GameData>.Instance.IsPause) {
			DeltaTime = 0;
			return;
		}

		// The delta is capped at 0.1 s so a long stall does not make the game jump.
		deltaTime = Mathf.Min (deltaTime, 0.1f);
		DeltaTime = deltaTime * TimeScale;

		if (TimeScale < 1f) 
		{
			if (TimeScale < 0.99f) 
			{
				// Example: from 0.5 with a delta of 0.1 the scale becomes 0.55; once above 0.99 it
				// snaps to 1.
				TimeScale = Mathf.Lerp (TimeScale, 1, deltaTime);
			}
			else
			{
				TimeScale = 1.0f;
			}
		}
		RunTime += DeltaTime;
	}
	
	public void SetItemAnimSpeed(float speed)
	{
		if (ItemTimeScaleChangeEvent != null) 
		{
			ItemTimeScaleChangeEvent (speed);	
		}	
	}
}
