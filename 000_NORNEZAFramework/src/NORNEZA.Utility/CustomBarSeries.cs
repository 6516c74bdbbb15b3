namespace NORNEZA.Utility
{
    /// <summary>
    /// 柱状图数据系列
    /// </summary>
    public class CustomBarSeries
    {
    }
}
