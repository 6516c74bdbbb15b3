/*
 * A contract with one method, SaveChanges, which returns an int.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 工作单元：一次提交所有变更
    /// </summary>
    public interface IUnitOfWork
    {
        int SaveChanges();
    }
}
