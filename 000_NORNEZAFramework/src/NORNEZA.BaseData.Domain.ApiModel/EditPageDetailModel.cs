namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditPageDetailModel
    /// </summary>
    public class EditPageDetailModel
    {
    }
}
