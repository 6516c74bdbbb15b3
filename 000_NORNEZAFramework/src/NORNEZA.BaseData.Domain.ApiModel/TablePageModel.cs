namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TablePageModel
    /// </summary>
    public class TablePageModel
    {
    }
}
