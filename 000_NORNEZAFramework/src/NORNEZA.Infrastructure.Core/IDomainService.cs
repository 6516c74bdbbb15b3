namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 领域服务
    /// </summary>
    public interface IDomainService
    {
    }
}
