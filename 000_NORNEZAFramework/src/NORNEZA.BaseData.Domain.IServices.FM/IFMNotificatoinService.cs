using NORNEZA.BaseData.Domain.ApiModel.EX;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices.FM
{
    /// <summary>
    /// 消息通知服务
    /// </summary>
    public interface IFMNotificatoinService : IDomainService
    {
        /// <summary>
        /// 向客户端发送消息；clients 为 null 时发给所有已连接的客户端
        /// </summary>
        void SendNotification(SendNotificationModel model, List<WebSocketClientInfo> clients);

        /// <summary>
        /// 向客户端发送报警；clients 为 null 时发给所有已连接的客户端
        /// </summary>
        void SendAlarmNotification(SendNotificationModel model, List<WebSocketClientInfo> clients);
    }
}
