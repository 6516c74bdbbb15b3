namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// EntityFieldByQueryFieldModel
    /// </summary>
    public class EntityFieldByQueryFieldModel
    {
    }
}
