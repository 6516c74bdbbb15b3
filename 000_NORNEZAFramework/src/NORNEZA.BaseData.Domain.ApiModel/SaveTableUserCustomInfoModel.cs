namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SaveTableUserCustomInfoModel
    /// </summary>
    public class SaveTableUserCustomInfoModel
    {
    }
}
