/// <summary>
/// Pairs a priority value with an EnseiResult, copying its hourly efficiency and data at
/// construction; only the priority can change afterwards.
/// </summary>
public class SortItem
{
    public double Priority { get;  private set; }
    public EnseiResult Result { get; private set; }
    public PerHour Efficiency { get; private set; }
    public Ensei Data { get; private set; }

    public SortItem(double priority, EnseiResult result)
    {
        this.Priority = priority;
        this.Result = result;
        this.Efficiency = Result.EfficiencyPerHour;
        this.Data = Result.Data;
    }

    //優先順位を変更する
    public void PriorityChange(double value)
    {
        Priority = value;
    }
}
