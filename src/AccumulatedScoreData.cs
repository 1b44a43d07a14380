/// <summary>
/// Summary of accumulated score: the number of full levels, plus overall progress as a fraction.
/// </summary>
public class AccumulatedScoreData
{
    public int completed;
    public float progress;
}
