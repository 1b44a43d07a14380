using UnityEngine;

/// <summary>
/// Stops game time while paused; coroutines waiting on game time and tweens wait with it.
/// </summary>
public class TimePauser : MonoBehaviour
{
	public void Pause(bool pause)
	{
		Time.timeScale = pause ? 0.0f : 1.0f;
	}
}
