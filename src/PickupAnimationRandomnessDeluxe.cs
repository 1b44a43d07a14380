/*
 * Starts every child animation at one shared random time within the first clip's length, so the
 * parts stay in sync but the pickups differ.
 */
using UnityEngine;

public class PickupAnimationRandomnessDeluxe : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        Animation[] anims = GetComponentsInChildren<Animation>();
        string animName;
        float time = -1;

        foreach (Animation anim in anims)
        {
            animName = anim.clip.name;

            // -1 marks that no time has been chosen yet, so only the first animation picks one.
            if (time == -1)
            {
                time = Random.Range(0, anim[animName].length);
            }

            anim[animName].time = time;
            anim.Play(animName);
        }
    }
}
