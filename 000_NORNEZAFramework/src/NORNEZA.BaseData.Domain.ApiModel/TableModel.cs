namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TableModel
    /// </summary>
    public class TableModel
    {
    }
}
