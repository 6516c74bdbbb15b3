namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// ExecuteSqlResult
    /// </summary>
    public class ExecuteSqlResult
    {
    }
}
