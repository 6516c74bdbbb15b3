using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 消息通知服务
    /// </summary>
    public interface IFMNotificatoinService : IDomainService
    {
    }
}
