using UnityEngine;

/// <summary>
/// inertia holds the previous position, not a velocity; y carries over the last step's movement.
/// </summary>
public class ElasticSmoothDamp
{
    public float x = 0.04f;
    public float y = 0.96f;

    public float position { get; private set; }
    public float target;
    private float inertia;

    public ElasticSmoothDamp()
    {
        this.target = 0;
    }

    public void Reset()
    {
        this.inertia = this.position = this.target = 0;
    }

    public void Update()
    {
        float a = this.position;
        // From rest at 0 with target 1, position goes 0.04, then 0.1168.
        float newInertia = (this.target - a) * x + (a - this.inertia) * y;

        this.position = a + newInertia;
        this.inertia = a;
    }
}
