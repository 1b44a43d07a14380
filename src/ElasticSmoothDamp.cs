using UnityEngine;

/// <summary>
/// Each step moves pull of the remaining gap to the target, plus carryOver of the last step's movement.
/// </summary>
public class ElasticSmoothDamp
{
    public float pull = 0.04f;
    public float carryOver = 0.96f;

    public float position { get; private set; }
    public float target;
    private float previousPosition;

    public ElasticSmoothDamp()
    {
        this.target = 0;
    }

    public void Reset()
    {
        this.previousPosition = this.position = this.target = 0;
    }

    public void Update()
    {
        float oldPosition = this.position;
        // From rest at 0 with target 1, position goes 0.04, then 0.1168.
        float step = (this.target - oldPosition) * pull + (oldPosition - this.previousPosition) * carryOver;

        this.position = oldPosition + step;
        this.previousPosition = oldPosition;
    }
}
