/*
 * HTTP endpoints for the platform's version records. One endpoint saves a version record and then
 * pushes an upgrade notice to connected WebSocket clients. Another passes the release number query
 * to the injected last-version service. A third returns the newest version record for an
 * organization. Each action runs inside SafeExecute, which wraps the lambda's result in a
 * JsonActionResult.
 */
using NORNEZA.BaseData.Domain.ApiModel.EX;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.IServices.Platform;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 版本管理
    /// </summary>
    [Route("api/PF/VersionManage")]
    public class VersionManageController : AuthorizeApiController<BaseData.Domain.Entities.PF.T_PF_VERSION_MANAGE>
    {
        private BaseData.Domain.IServices.Platform.IPFLastVersionService LastVersionService { get; set; }
        public VersionManageController(IPFLastVersionService lastVersionService)
        {
            // The injected service is used only by GetLastVersion.
            LastVersionService = lastVersionService;
        }

        /// <summary>
        /// 版本完全升级
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("FullUpdateToNotifice")]
        public JsonActionResult<bool> FullUpdateToNotifice([FromBody] BaseData.Domain.Entities.PF.T_PF_VERSION_MANAGE entity) => this.SafeExecute(() =>
        {
            // The record is saved before any notification is built, so a notification failure
            // never undoes the update.
            UpdateEntity(entity);
            #region 发出消息通知
            try
            {
                var message = new SendNotificationModel();
                // The sender is the current session's user, and the organization comes from the
                // saved entity.
                message.UserId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                message.OrgId = entity.ORG_ID;
                message.CheckOrgType = 1;
                message.ShowInfoType =0;
                message.NotificatoinType = 0;
                message.Title = $"系统版本升级更新提醒";
                var userName = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserName;
                // The notice text includes the publisher's name, the change content and the new
                // version string.
                message.Message = $"{userName}发布了新的系统版本,更新内容：{entity.CONTENT},最新版本为{entity.VERSION},请知悉！";
                List<WebSocketClientInfo> clientInfos = null;
                // When the session has a user ID, the target sockets are narrowed to that user's
                // open connections. Otherwise a null list goes to the service.
                if (message.UserId.HasValue)
                    clientInfos = WebSocketServiceHelper.ClintInfos.Where(t => t.UserId == message.UserId).ToList();
                var notificationService = ServiceLocator.Instance.GetService<IFMNotificatoinService>();
                // The notification service is resolved through the service locator at call time,
                // not injected.
                notificationService.SendNotification(message, clientInfos);

            }
            catch (Exception)
            {
            }
            
            #endregion
            // Any exception during notification is discarded, so the caller gets true whenever the
            // update itself succeeded.
            return true;
        },0);

        /// <summary>
        /// 取得最新发布的平台Release编号
        /// </summary>
        [HttpPost, Route("GetLastVersion")]
        public JsonActionResult<string> GetLastVersion([FromBody] Infrastructure.Core.KeywordFilter filter) => this.SafeExecute(() =>
        {
            // The filter is passed straight through, and the service's string becomes the response
            // data.
            return LastVersionService.GetLastVersion(filter);
        },0);

        /// <summary>
        /// 获取当前版本发布号
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("GetCurrVer")]
        public JsonActionResult<dynamic> GetCurrVer([FromBody] KeywordFilter filter) => this.SafeExecute(() =>
        {
            // Records for the request's organization are sorted by CREATE_TIME, newest first, so
            // the first match is the current version.
            var verMag = this.GetEntity<BaseData.Domain.Entities.PF.T_PF_VERSION_MANAGE>(filter: new Infrastructure.Core.BaseFilter(filter.OrgId)
            {
                Sort = "CREATE_TIME",
                Order = DbOrder.DESC
            });           
            // An ExpandoObject serializes as a plain JSON object with the two properties set
            // below.
            dynamic dem = new System.Dynamic.ExpandoObject();
            // With no record, both properties are null.
            dem.Version = verMag?.VERSION_NO;
            dem.Version_ZH = verMag?.VERSION_ZH;           
            return dem;

        },0);
    }
}
