namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// ChartPageModel
    /// </summary>
    public class ChartPageModel
    {
    }
}
