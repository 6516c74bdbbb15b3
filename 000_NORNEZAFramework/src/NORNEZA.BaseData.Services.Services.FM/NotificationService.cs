/*
 * The two public methods differ only in the Type tag. Both build the same JSON envelope in one
 * private helper and hand it to WebSocketServiceHelper, which sends it.
 */
using Newtonsoft.Json;
using NORNEZA.BaseData.Domain.ApiModel.EX;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 消息通知服务：经 WebSocket 服务把消息（JSON：Type 为 Notification 或 Alarm，Data 为消息）推送给客户端
    /// </summary>
    public class NotificationService : DomainServiceBase, IFMNotificatoinService
    {
        public void SendNotification(SendNotificationModel model, List<WebSocketClientInfo> clients)
            => Send("Notification", model, clients);

        public void SendAlarmNotification(SendNotificationModel model, List<WebSocketClientInfo> clients)
            => Send("Alarm", model, clients);

        private static void Send(string type, SendNotificationModel model, List<WebSocketClientInfo> clients)
        {
            var text = JsonConvert.SerializeObject(new { Type = type, Data = model });
            // A null client list means broadcast: a copy of the helper's full list of connected
            // clients is used instead.
            WebSocketServiceHelper.SendMessage(clients ?? WebSocketServiceHelper.ClintInfos.ToList(), text);
        }
    }
}
