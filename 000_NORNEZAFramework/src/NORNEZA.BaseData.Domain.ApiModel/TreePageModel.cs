namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// TreePageModel
    /// </summary>
    public class TreePageModel
    {
    }
}
