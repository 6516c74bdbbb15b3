/*
 * Sends a client-update message only to the WebSocket connections registered under the model's
 * current user.
 */
using Newtonsoft.Json;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.BaseData.Services
{
    /// <summary>
    /// 公共业务
    /// </summary>
    public static class PublicBLL
    {
        /// <summary>
        /// 通知当前用户的客户端（WebSocket）更新：消息 {Type:"UpdateClient", Data:model}
        /// </summary>
        public static void UpdateClient(BaseModel model)
        {
            var userId = model?.CurrentUserInfo?.USER_ID;
            // A missing model, user info or USER_ID sends nothing. A user with no open connections
            // gets an empty list.
            if (userId == null)
                return;
            var clients = WebSocketServiceHelper.ClintInfos.Where(t => t.UserId == userId).ToList();
            WebSocketServiceHelper.SendMessage(clients, JsonConvert.SerializeObject(new { Type = "UpdateClient", Data = model }));
        }
    }
}
