namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EditPageModel
    /// </summary>
    public class EditPageModel
    {
    }
}
