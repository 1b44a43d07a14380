using UnityEngine;

/// <summary>
/// y carries over the last step's movement.
/// </summary>
public class ElasticSmoothDamp
{
    public float x = 0.04f;
    public float y = 0.96f;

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
        float step = (this.target - oldPosition) * x + (oldPosition - this.previousPosition) * y;

        this.position = oldPosition + step;
        this.previousPosition = oldPosition;
    }
}
