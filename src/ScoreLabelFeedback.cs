/*
 * Gives the score label a short scale and tilt burst that grows with the points gained, then
 * springs it back to its resting pose.
 */
using UnityEngine;

public class ScoreLabelFeedback : MonoBehaviour {
	
	private Transform ownTransform;
	private Vector3 initialScale = Vector3.zero;
	private Vector3 initialEulers = Vector3.zero;
	
	public int minScore = 50;
	public int maxScore = 1000;
	
	public float minEffect = 1.5f;
	public float maxEffect = 3.0f;
	public float rotationMultiplier = 5.0f;
	public float effectDuration = 0.1f;

	/// <summary>
	/// The resting scale and rotation are captured once, so every effect returns to the same pose.
	/// </summary>
	void Awake() {
		ownTransform = transform;
		initialScale = ownTransform.localScale;
		initialEulers = ownTransform.localEulerAngles;
	}
	
	public void DoEffect(int score)
	{		
		// Scores under minScore get no effect.
		if (score < minScore)
			return;
		
		// Tweens already running are killed so a new pickup restarts from its own punch.
		Go.killAllTweensWithTarget(ownTransform);
		
		// Lerp clamps, so scores over maxScore give maxEffect. Example: 525 with the defaults
		// gives 0.5, so effect 2.25.
		float percentageEffect = 0.0f + (float)(score-minScore)/(maxScore-minScore);
		float effect = Mathf.Lerp(minEffect, maxEffect, percentageEffect);
		
		// The tilt is random around the z axis: an effect of 2.25 gives up to plus or minus 11.25
		// degrees with the default multiplier.
		ownTransform.localEulerAngles = initialEulers + Vector3.forward * Random.Range(-effect*rotationMultiplier, effect*rotationMultiplier);
		ownTransform.localScale = initialScale + Vector3.one * effect;
		
		// Both values spring back to rest over effectDuration with an elastic ease.
		ownTransform.localEularAnglesTo(effectDuration, initialEulers).easeType = EaseType.ElasticOut;
		ownTransform.scaleTo(effectDuration, initialScale).easeType = EaseType.ElasticOut;
		
		
		
	}
}
