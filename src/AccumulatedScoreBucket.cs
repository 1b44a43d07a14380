/// <summary>
/// One score level: its capacity, the score filled into it, and its fill ratio.
/// </summary>
public class AccumulatedScoreBucket
{
    public float score;
    public float size;
    public float progress;
}
