namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SaveEditUserCustomInfoModel
    /// </summary>
    public class SaveEditUserCustomInfoModel
    {
    }
}
