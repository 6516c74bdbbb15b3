namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// ChartDataModel
    /// </summary>
    public class ChartDataModel
    {
    }
}
