namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditUserCustomInfoModel
    /// </summary>
    public class EditUserCustomInfoModel
    {
    }
}
