/*
 * A single-method contract that returns the current ISession.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 会话提供者
    /// </summary>
    public interface ISessionProvider
    {
        ISession GetSession();
    }
}
