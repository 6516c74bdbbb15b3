using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 消息通知服务
    /// </summary>
    public class NotificationService : DomainServiceBase, IFMNotificatoinService
    {
    }
}
