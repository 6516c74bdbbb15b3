/*
 * Manages T_FM_SNAPSHOT records and their attachments, and ties them to in-site notification
 * tasks. FullUpdate stamps the record and its files with the session org and builds a task for the
 * accepting user when one is set. PersonalAgree marks a stored record Complete and closes its
 * task. Both write through NoCommit helpers inside one UnifiedCommit. GetEdit and FullOrderPaged
 * fill CREATER_NAME from T_FM_USER lookups, and the remaining actions forward to inherited
 * helpers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities;
using System.Linq.Expressions;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.ApiModel.PF;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// Both route attributes apply, so each action answers under either prefix, for example
    /// api/FM/Snapshot/FullUpdate and api/FM/FMSnapshot/FullUpdate.
    /// </summary>
    [Route("api/FM/FMSnapshot")]
    [Route("api/FM/Snapshot")]
    public class SnapshotController : AuthorizeApiController<T_FM_SNAPSHOT>
    {

        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// The service is supplied by constructor injection and is used only by FullUpdate and
        /// PersonalAgree to build task models.
        /// </summary>
        public SnapshotController(IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }

        /// <summary>
        /// 全量表单修改
        /// </summary>
        /// <param name="entity">随手拍内容</param>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_FM_SNAPSHOT entity)
        {
            return SafeExecute(() =>
            {
                // ORG_ID on the record and its files comes from the caller's session, whatever org
                // the body carried.
                var CurrentOrgId = AppContext.CurrentSession.OrgId;

                // The list is kept in a local before the navigation property is cleared, so it can
                // still be stamped and saved below.
                var files =  entity.Nav_Files;
                entity.Nav_Files = null;//附件单独保存

                //填充属性
                entity.ORG_ID = CurrentOrgId;
                // Each full update resets STATUS to Going, whatever status the body sent.
                entity.STATUS = PFStandardStatus.Going;
                if (files!=null && files.Any())
                {
                    files.ForEach(t => {
                        t.ORG_ID = CurrentOrgId;
                        // Files are linked through entity.ID as it arrived in the body, so the
                        // client must send the record's ID.
                        t.SNAPSHOT_ID = entity.ID;
                    });
                }

                //处理站内消息待办
                T_FM_NOTIFICATION_TASK task = null;
                if (entity.ACCEPT_ID.HasValue)
                {
                    var user = GetEntity<T_FM_USER>(entity.ACCEPT_ID.ToString());
                    // The task opens now and is due 24 hours later, for example a request at 09:00
                    // gets a deadline of 09:00 the next day. If no user is found, the name passed
                    // is null.
                    task = NotificationTaskService.InsertUserNoticeTaskModel("随手拍问题反馈待确认", entity.ID, CurrentOrgId, entity.ACCEPT_ID.Value, user?.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "FM202_SHOWPRINT");
                }

                // All three writes are queued with NoCommit helpers inside one UnifiedCommit call
                // rather than each saving on its own.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                    if (task != null) UpdateEntityNoCommit(task);
                });
                return true;
            });

        }
        /// <summary>
        /// 个人确认
        /// </summary>
        /// <param name="entity">随手拍内容</param>
        [HttpPost]
        [Route("PersonalAgree")]
        public JsonActionResult<bool> PersonalAgree([FromBody] T_FM_SNAPSHOT entity)
        {
            return SafeExecute(() =>
            {
                // Only ID and TaskID are read from the body. If no stored record matches, the
                // status change is skipped but the task is still handled.
                var snapshot = GetEntity<T_FM_SNAPSHOT>(entity.ID);
                if (snapshot != null) snapshot.STATUS= PFStandardStatus.Complete;

                //处理站内消息待办
                T_FM_NOTIFICATION_TASK task = null;
                // A TaskID of Guid.Empty means there is no task to close.
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    // This is the same form code FullUpdate gives the task it creates.
                    task.SOURCE_FORMCODE = "FM202_SHOWPRINT";
                }

                UnifiedCommit(() =>
                {
                    if (snapshot != null) UpdateEntityNoCommit(snapshot);
                    if (task != null) UpdateEntityNoCommit(task);
                });
                return true;
            });

        }

        /// <summary>
        /// 获取随手拍编辑数据
        /// </summary>
        [HttpPost]
        [Route("GetEdit")]
        public JsonActionResult<T_FM_SNAPSHOT> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // The ID is taken from the first filter rule whose Field is "ID". A missing or
                // empty value raises error code 060010.
                var id = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field == "ID")?.Value?.ToString();
                if (string.IsNullOrEmpty(id))
                    ThrowError("060010");

                // User, files and the nested file chain are loaded with the record so the edit
                // form gets them in one response.
                var snapshot = GetEntity<T_FM_SNAPSHOT>(id, "Nav_User", "Nav_Files", "Nav_Files.Nav_ImgFile.Nav_File");
                if (snapshot != null && snapshot.CREATER_ID.HasValue)
                {
                    var user = GetEntity<T_FM_USER>(snapshot.CREATER_ID.ToString());
                    snapshot.CREATER_NAME = user?.NAME;
                }
                return snapshot;
            });
        }

        /// <summary>
        /// 获取随手拍问题反馈列表(BI)
        /// </summary> 
        [HttpPost]
        [Route("FullOrderPaged")]
        public PagedActionResult<T_FM_SNAPSHOT> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // The (t => true) predicate adds no condition, so only the page filter narrows and
            // orders the results.
            var result = GetOrderPageEntities<T_FM_SNAPSHOT>((t => true), pageFilter);

            if (result.TotalCount > 0)
            {
                //创建人赋值
                var userIds = result.Data.Select(t => t.CREATER_ID).Distinct().ToList();
                // Only users with ENABLE_STATUS 0 in the filter's org are matched. Rows whose
                // creator is not matched get a null CREATER_NAME.
                var userInfos = GetEntities<T_FM_USER>(t => userIds.Contains(t.ID) && t.ENABLE_STATUS == 0, new BaseFilter(pageFilter.OrgId));
                result.Data.ForEach(t =>
                {
                    var user = userInfos.FirstOrDefault(m=>m.ID==t.CREATER_ID);
                    t.CREATER_NAME = user?.NAME;
                });
            }

            return result;
        }

        /// <summary>
        /// The actions from here on forward to inherited helpers with a null first argument and add
        /// no snapshot-specific handling.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_SNAPSHOT>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities<T_FM_SNAPSHOT>(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_SNAPSHOT>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities<T_FM_SNAPSHOT>(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_FM_SNAPSHOT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_FM_SNAPSHOT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);


        }

        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_FM_SNAPSHOT entity)
        {
            return WitUpdate(entity);
        }

        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_SNAPSHOT> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_FM_SNAPSHOT> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
