namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TableUserCustomInfoModel
    /// </summary>
    public class TableUserCustomInfoModel
    {
    }
}
