/*
 * One animation queue entry: a state identified by an int, a play time defaulting to -1 and a
 * playback speed defaulting to 1, plus optional parameters.
 */
using UnityEngine;
using Game;

public class AnimationStateQueueInfo{
	public int _animStateName;
	public float _playTime;
	public float _speed = 1.0f;
	public AnimatorParamter paramter = AnimatorParamter.Trigger;	
	
	static public AnimationStateQueueInfo Creator()
	{
		return new AnimationStateQueueInfo();
	}
	public AnimationStateQueueInfo()
	{

	}
	public AnimationStateQueueInfo(int stateName , float playTime = -1.0f, float speed = 1.0f)
	{
		_animStateName = stateName;
		_playTime = playTime;
		_speed = speed;
	}
}
