namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// CustomPageModel
    /// </summary>
    public class CustomPageModel
    {
    }
}
