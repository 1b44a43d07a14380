using UnityEngine;

public class BaseLoadingIndicator : MonoBehaviour
{
    public Animation targetAnimation;
    public float animationSpeed = .1f;

	// Update is called once per frame
	void Update ()
    {
        // Moves the clip forward a fixed amount per frame, so the speed depends on frame rate.
        targetAnimation[targetAnimation.clip.name].time += animationSpeed;
	}
}
