/// <summary>
/// Holds the length of one day in milliseconds: 24 × 60 × 60 × 1000 = 86400000.
/// </summary>
public class TimeConstant
{
    public const long MS_TIMESTAMP_DAY = 86400000L;                     //一天的毫秒数
}
