/*
 * Serves the pick lists and review steps of the crucial license job workflow. The name-list
 * endpoints first collect operation step IDs from enabled operation links, optionally narrowed by
 * the session's mine types or by importance, and then query the enabled steps whose ID is in that
 * set. GetAnalyzeDetail copies one link's audit level and its three measure lists, without
 * duplicates. PublishToIdentify sets the job to state 4 and opens an approval flow, and
 * IdentityUpdate marks each reviewer as done, moving the job to state 5 once no other reviewer is
 * pending.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 重大危险源关键设备设施及操作
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 特种作业获取作业名称选项下拉
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetNameListMobile")]
        public JsonActionResult<List<T_HM_OPERATION_STEP>> GetNameListMobile([FromBody]KeywordPageFilter pageFilter)
        {
            // Returns the whole ordered list, not a page, so TotalCount is the size of the full
            // result.
            JsonActionResult<List<T_HM_OPERATION_STEP>> result = new JsonActionResult<List<T_HM_OPERATION_STEP>>();
            string mineType = AppContext.CurrentSession.MineType;
            // MineType is a comma-separated list, for example "1,2", which becomes ["1","2"].
            List<string> tempList = mineType.Split(",").ToList();
            Expression<Func<T_HM_OPERATION_STEP, bool>> filter = e => !e.IS_DELETED && e.STATUS == CommonStatusEnum.启用;
            Expression<Func<T_HM_OPERATION_LINK, bool>> linkFilter = e => !e.IS_DELETED && e.STATUS == CommonStatusEnum.启用;            
            // The mine-type condition is added only when at least one entry is non-empty. An empty
            // MineType splits to [""], so no condition is added and links of all mine types are
            // kept.
            if (tempList != null && tempList.Any())
            {
                var isAny = false;
                foreach (var id in tempList)
                {
                    if (!string.IsNullOrEmpty(id))
                        isAny = true;
                }
                // Matches on the string form of MineType, so each entry must equal that text
                // exactly.
                if (isAny) linkFilter = linkFilter.And(t => tempList.Contains(t.MineType.ToString()));
            }
            // Step IDs are taken from matching links in the requested org. Distinct keeps the ID
            // list short before it is used as a Contains filter on the steps.
            List<Guid?> operationLink = GetEntities<T_HM_OPERATION_LINK>(linkFilter, new BaseFilter(pageFilter.OrgId)).Select(t => t.OPERATION_STEP_ID).Distinct().ToList();
            // A step with no matching link is left out, so an empty ID list yields an empty
            // result.
            filter = filter.And(e => operationLink.Contains(e.ID));
            var data = GetOrderEntities<T_HM_OPERATION_STEP>(filter, pageFilter);

            result.TotalCount = data.Count();
            result.Data = data.ToList();
            result.IsSuccessful = true;
            return result;
        }


        /// <summary>
        /// 获取作业名称选项下拉
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetNameList")]
        public PagedActionResult<T_HM_OPERATION_STEP> GetNameList([FromBody] KeywordPageFilter pageFilter)
        {
            // This is the paged form of GetNameListMobile. It uses the same mine-type and link
            // filtering, but the query runs through GetOrderPageEntities.
            return SafeGetPagedData<T_HM_OPERATION_STEP>((result) =>
            {
                string mineType = AppContext.CurrentSession.MineType;
                List<string> tempList = mineType.Split(",").ToList();

                Expression<Func<T_HM_OPERATION_STEP, bool>> filter = e => !e.IS_DELETED && e.STATUS == CommonStatusEnum.启用;
                Expression<Func<T_HM_OPERATION_LINK, bool>> linkFilter = t => !t.IS_DELETED && t.STATUS == CommonStatusEnum.启用;
                // As in the mobile variant, an all-empty MineType such as "" or "," adds no
                // mine-type condition.
                if (tempList != null && tempList.Any())
                {
                    var isAny = false;
                    foreach (var id in tempList)
                    {
                        if (!string.IsNullOrEmpty(id))
                            isAny = true;
                    }
                    if (isAny) linkFilter = linkFilter.And(t => tempList.Contains(t.MineType.ToString()));
                }
                List<Guid?> operationLink = GetEntities<T_HM_OPERATION_LINK>(linkFilter, new BaseFilter(pageFilter.OrgId)).Select(t => t.OPERATION_STEP_ID).Distinct().ToList();
                filter = filter.And(e => operationLink.Contains(e.ID));
                var data = GetOrderPageEntities<T_HM_OPERATION_STEP>(filter, pageFilter);
                // TotalCount and IsSuccessful come from the paged query, so TotalCount can be
                // larger than the number of rows in Data.
                result.TotalCount = data.TotalCount;
                result.Data = data.Data;
                result.IsSuccessful = data.IsSuccessful;
            });
        }
        /// <summary>
        /// 获取作业危险类型问题
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetNameListYL")]
        public PagedActionResult<T_HM_OPERATION_STEP> GetNameListYL([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<T_HM_OPERATION_STEP>((result) =>
            {
                Expression<Func<T_HM_OPERATION_STEP, bool>> filter = e => !e.IS_DELETED && e.STATUS == CommonStatusEnum.启用;
                // Has no mine-type condition. A link qualifies when IS_IMPORTANT is 1, or when it
                // has a work permit type whose NAME is not "无". A link with no permit type that is
                // not important is excluded.
                Expression<Func<T_HM_OPERATION_LINK, bool>> linkFilter = t => !t.IS_DELETED && t.STATUS == CommonStatusEnum.启用 && (t.IS_IMPORTANT == 1 || (t.Nav_WorkPermitType != null && t.Nav_WorkPermitType.NAME != "无"));
                List<Guid?> operationLink = GetEntities<T_HM_OPERATION_LINK>(linkFilter, new BaseFilter(pageFilter.OrgId)).Select(t => t.OPERATION_STEP_ID).Distinct().ToList();
                // Only steps reached by at least one qualifying link are returned.
                filter = filter.And(e => operationLink.Contains(e.ID));
                var data = GetOrderPageEntities<T_HM_OPERATION_STEP>(filter, pageFilter);
                result.TotalCount = data.TotalCount;
                result.Data = data.Data;
                result.IsSuccessful = data.IsSuccessful;
            });
        }
        /// <summary>
        /// 解析操作步骤后的危害识别分析步骤的单子的风险等级和安全技术措施与作业前安全确认措施
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetAnalyzeDetail")]
        public JsonActionResult<T_HM_OPERATION_LINK> GetAnalyzeDetail([FromBody] KeywordFilter filter)
        {
            return SafeExecute<T_HM_OPERATION_LINK>(() =>
            {
                // An empty or missing keyword returns this new, empty link rather than null.
                T_HM_OPERATION_LINK result = new T_HM_OPERATION_LINK();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // Keyword must be an operation step ID. Guid.Parse throws on any other text.
                    // Only one enabled link is read, with its three measure collections loaded.
                    var data = GetEntity<T_HM_OPERATION_LINK>(t => t.OPERATION_STEP_ID == Guid.Parse(filter.Keyword) && t.STATUS == CommonStatusEnum.启用, includes: new string[] { "Nav_SafeConfirms", "Nav_SafeMeasures", "Nav_DealMeasures" });
                    if (data != null)
                    {
                        result.AUDIT_LEVEL = data.AUDIT_LEVEL;
                        //安全确认措施
                        List<T_HM_OPERATION_TASK_SAFE_CONFIRM> confirms = new List<T_HM_OPERATION_TASK_SAFE_CONFIRM>();
                        //安全技术措施
                        List<T_HM_OPERATION_TASK_SAFE_MEASURE> measures = new List<T_HM_OPERATION_TASK_SAFE_MEASURE>();
                        //作业前安全确认措施
                        List<T_HM_OPERATION_TASK_DEAL_MEASURE> dealMeasures = new List<T_HM_OPERATION_TASK_DEAL_MEASURE>();
                        // Each collection is copied only when it is loaded and not empty, so the
                        // result always has non-null lists.
                        if (data.Nav_SafeConfirms != null && data.Nav_SafeConfirms.Any())
                        {
                            confirms.AddRange(data.Nav_SafeConfirms.ToList());
                        }
                        if (data.Nav_SafeMeasures != null && data.Nav_SafeMeasures.Any())
                        {
                            measures.AddRange(data.Nav_SafeMeasures.ToList());
                        }
                        if (data.Nav_DealMeasures != null && data.Nav_DealMeasures.Any())
                        {
                            dealMeasures.AddRange(data.Nav_DealMeasures.ToList());
                        }
                        // Duplicates are removed by link ID, code and name. All items come from
                        // one link, so in effect two items with the same code and name collapse
                        // into one.
                        result.Nav_SafeConfirms = confirms.Distinct(t => new { t.OPERATION_LINK_ID, t.CODE, t.NAME }).ToList();
                        result.Nav_SafeMeasures = measures.Distinct(t => new { t.OPERATION_LINK_ID, t.CODE, t.NAME }).ToList();
                        result.Nav_DealMeasures = dealMeasures.Distinct(t => new { t.OPERATION_LINK_ID, t.CODE, t.NAME }).ToList();
                    }
                }
                return result;
            });
        }

        /// <summary>
        /// 发布使得可以被审核
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("PublishToIdentify")]
        public JsonActionResult<bool> PublishToIdentify(Guid id)
        {
            return SafeExecute(() =>
            {
                // Assumes the job with this ID exists.
                var entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(t => t.ID == id);
                // State 4 marks the job as published and waiting for review. IdentityUpdate later
                // moves it to 5.
                entity.IS_PUBLISH = 4;
                // Asks for one serial number of code type 1 for the job's org.
                var parameters = new SystemCodeFilter() { CodeType = 1, Count = 1, OrgId = entity.ORG_ID };
                string code = CodeRuleService.NewGenSerial(parameters);
                // Only the part before the first comma is used as the approval's code.
                string[] str = code.Split(',');
                // The enum member name of AUDIT_LEVEL is passed as the approval level.
                // Enum.GetName returns null for a value that is not defined.
                var level = Enum.GetName(typeof(HMOperationTaskAuditEnum), entity.AUDIT_LEVEL);
                //预约通知流程
                InsertApprove(str[0], "FO017", level, entity.ID, "FO017_SHOWPRINT", null, true, entity.APPLY_USER_ID,
                    () =>
                    {
                        if (entity != null)
                            UpdateEntityNoCommit(entity);
                    });
                return true;
            });
        }

        /// <summary>
        /// 审核回撤
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // Hands the withdrawal to the approval callback service, keyed by this route path
                // and the approval ID.
                return ApproveCallBackService.CallBack("FO/FOCrucialLicenseJob/BackUpdate", id);
            });
        }

        /// <summary>
        /// 审核回撤
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("BackUpdateNew")]
        public JsonActionResult<bool> BackUpdateNew([FromBody] T_PF_APPROVE entity)
        {
            return SafeExecute(() =>
            {
                // The same withdrawal, but it passes the full approval record and true instead of
                // just an ID.
                return ApproveCallBackService.CallBackNew("FO/FOCrucialLicenseJob/BackUpdateNew", entity, true);
            });
        }

        /// <summary>
        /// 领导批复
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("IdentityUpdate")]
        public JsonActionResult<bool> IdentityUpdate([FromBody] T_FO_CRUCIAL_LICENSE_JOB entity)
        {
            return SafeExecute(() =>
            {
                // Reloads the job by ID. Apart from ID and TaskID, the posted entity's fields are
                // not used.
                var identity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(entity.ID, includes: "Nav_CrucialLicensePerson");
                var userId = AppContext.CurrentSession.UserID;
                // Looks up the current user's reviewer row on this job. The code expects one to
                // exist.
                var user = GetEntity<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == identity.ID && t.USER_ID == userId, new BaseFilter(identity.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                T_FM_NOTIFICATION_TASK task = null;
                // Counts the other reviewers still marked 未完成. The current user is excluded
                // because their change is not saved yet and would still read as 未完成. For example,
                // with three reviewers where one is done and the caller and one other are pending,
                // the count is 1 and the state stays 4.
                int count = GetCount<T_FO_CRUCIAL_LICENSE_PERSON>(t => (t.CRUCIAL_LICENSE_JOB_ID == entity.ID) && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成 && t.USER_ID != userId, new BaseFilter(identity.ORG_ID));
                // State 5 is set only when the caller is the last pending reviewer.
                if (count == 0)
                {
                    identity.IS_PUBLISH = 5;
                }
                // A notification task is finished only when the request carries a TaskID.
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    //请领导批复
                    task.SOURCE_FORMCODE = $"FO017_SHOWPRINT";
                }
                // The job, the reviewer row and the finished task are saved in one commit. The
                // null checks skip anything that was not loaded or built.
                UnifiedCommit(() =>
                {
                    if (identity != null)
                        UpdateEntityNoCommit(identity);
                    if (user != null)
                        UpdateEntityNoCommit(user);
                    if (task != null)
                        UpdateEntityNoCommit(task);
                });
                return true;
            });
        }

        /// <summary>
        /// 领导批复
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("IdentityUpdateNew")]
        public JsonActionResult<bool> IdentityUpdateNew([FromBody] T_FO_CRUCIAL_LICENSE_JOB entity)
        {
            return SafeExecute(() =>
            {
                // Same flow as IdentityUpdate: it marks the caller as done and sets state 5 when
                // no other reviewer is pending.
                var identity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(entity.ID, includes: "Nav_CrucialLicensePerson");
                var userId = AppContext.CurrentSession.UserID;
                var user = GetEntity<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == identity.ID && t.USER_ID == userId, new BaseFilter(identity.ORG_ID));
                user.DEAL_STATUS = FOUserShiftStatusEnum.已完成;
                T_FM_NOTIFICATION_TASK task = null;
                // The caller is excluded here for the same reason: their 已完成 status is only staged
                // until the commit below.
                int count = GetCount<T_FO_CRUCIAL_LICENSE_PERSON>(t => (t.CRUCIAL_LICENSE_JOB_ID == entity.ID) && t.DEAL_STATUS == FOUserShiftStatusEnum.未完成 && t.USER_ID != userId, new BaseFilter(identity.ORG_ID));
                if (count == 0)
                {
                    identity.IS_PUBLISH = 5;
                }
                if (entity.TaskID != Guid.Empty)
                {
                    task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                    //请领导批复
                    task.SOURCE_FORMCODE = $"FO017_SHOWPRINT";
                }
                // Saves the job, the reviewer row and any finished task together, so none of them
                // is written alone.
                UnifiedCommit(() =>
                {
                    if (identity != null)
                        UpdateEntityNoCommit(identity);
                    if (user != null)
                        UpdateEntityNoCommit(user);
                    if (task != null)
                        UpdateEntityNoCommit(task);
                });
                return true;
            });
        }
    }
}
