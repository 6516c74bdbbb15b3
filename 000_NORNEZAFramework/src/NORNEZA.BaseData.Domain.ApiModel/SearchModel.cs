namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// SearchModel
    /// </summary>
    public class SearchModel
    {
    }
}
