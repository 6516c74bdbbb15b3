/*
 * Exposes HTTP endpoints over notification tasks (T_FM_NOTIFICATION_TASK) for the session user. It
 * serves home-page tab lists with per-tab counts, unread counters with the tenant's app version
 * record, status changes, archiving, a department-wide list of status 0 tasks, and transfer of a
 * status 0 task to another user. Reads and writes go through inherited base-controller helpers
 * such as GetEntity, GetCount, GetOrderPageEntities and UnifiedCommit, and the user comes from
 * AppContext.CurrentSession. Each writing endpoint loads and changes entities first, then stages
 * them with the NoCommit methods inside a single UnifiedCommit at the end. The transfer endpoint
 * branches on the task's SOURCE_FORMCODE to reassign the matching source records, and it adds a
 * system log row in the same commit.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using log4net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System;
using NORNEZA.BaseData.Domain.Enums;
namespace NORNEZA.FM.WebApi.Controllers.Api
{
    /// <summary>
    /// 服务管理_任务管理服务
    /// </summary>
    [Route("api/FM/FMNotificationTask")]
    [Route("api/FM/NotificationTask")]//短地址
    public class NotificationTaskController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {

        /// <summary>
        /// 首页待办分页获取（含各类数量）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("HomeOrderPaged")]
        public JsonActionResult<dynamic> HomeOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Wrapped in SafeExecute. The result is an ExpandoObject that carries the page under
            // newData plus four counters, so every tab returns the same shape.
            return SafeExecute(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                Guid? userId = AppContext.CurrentSession.UserID;
                DateTime thisMonthDt = Convert.ToDateTime(DateTime.Now.ToDateString() + " 00:00:00");

                PagedActionResult<T_FM_NOTIFICATION_TASK> tasks = new PagedActionResult<T_FM_NOTIFICATION_TASK>();
                // A CODE sort request is cleared so it does not compete with the status and
                // start-time orders appended below.
                if (pageFilter.Sort == "CODE")
                {
                    pageFilter.Sort = "";
                }
                // Parameter1 selects the tab: 1 is status 0 inside the three-month window, 2 is
                // status 1 or 2, 3 is notice types 2 and 7, and 4 is status 0 ended more than
                // three months ago. Tabs 1 and 3 sort by NOTICE_STATUS ascending first, so status
                // 0 rows lead.
                if (pageFilter.Parameter1.Equals("1")||pageFilter.Parameter1.Equals("3"))
                {
                    DataOrder dataOrderStatus = new DataOrder()
                    {
                        Field = "NOTICE_STATUS",
                        Order = DbOrder.ASC,
                    };
                    pageFilter.Orders.Add(dataOrderStatus);
                }
                // TASK_STARTDT descending is appended after any orders already in the list, so it
                // acts as the last tie-breaker, with the newest start first.
                DataOrder dataOrderTime = new DataOrder()
                {
                    Field = "TASK_STARTDT",
                    Order = DbOrder.DESC,
                };
                pageFilter.Orders.Add(dataOrderTime);
                BaseFilter baseFilter = new BaseFilter();

                int todoCount = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0&&s.NOTICE_TYPE!=2&&s.NOTICE_TYPE!=7&&s.TASK_ENDDT>=DateTime.Now.AddMonths(-3)), baseFilter);
                int todayNewCount = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0&&(s.NOTICE_TYPE==2||s.NOTICE_TYPE==7)), baseFilter);
                int doneCount = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && (s.NOTICE_STATUS == 1 || s.NOTICE_STATUS == 2)&&s.NOTICE_TYPE!=2&&s.NOTICE_TYPE!=7), baseFilter);
                int timeOverCount = 0;
                // When GetRequestType returns 2, the code takes a reduced path. There is no tab 4
                // and timeOverCount stays 0. Tabs 1 and 3 are queried only when their counter is
                // non-zero; otherwise the new PagedActionResult created above is returned
                // unchanged.
                if (NORNEZA.Utility.DataHelper.GetRequestType(this.Request.Headers) == 2)
                {
                    if (pageFilter.Parameter1.Equals("1") && todoCount > 0)
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7 && s.TASK_ENDDT >= DateTime.Now.AddMonths(-3)), pageFilter);
                    if (pageFilter.Parameter1.Equals("2"))
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && (s.NOTICE_STATUS == 1 || s.NOTICE_STATUS == 2) && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7), pageFilter);
                    if (pageFilter.Parameter1.Equals("3") && todayNewCount != 0)
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && (s.NOTICE_TYPE == 2 || s.NOTICE_TYPE == 7)), pageFilter);
                }
                else
                {
                    timeOverCount = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && s.TASK_ENDDT < DateTime.Now.AddMonths(-3) && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7), baseFilter);
                    if (pageFilter.Parameter1.Equals("1"))
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7 && s.TASK_ENDDT >= DateTime.Now.AddMonths(-3)), pageFilter);
                    if (pageFilter.Parameter1.Equals("2"))
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && (s.NOTICE_STATUS == 1 || s.NOTICE_STATUS == 2) && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7), pageFilter);
                    if (pageFilter.Parameter1.Equals("4"))
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && s.TASK_ENDDT < DateTime.Now.AddMonths(-3) && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7), pageFilter);
                    // Tab 3 has no status condition, so read and finished notices of types 2 and 7
                    // are listed too, while todayNewCount counts only the status 0 ones.
                    if (pageFilter.Parameter1.Equals("3"))
                        tasks = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && (s.NOTICE_TYPE == 2 || s.NOTICE_TYPE == 7)), pageFilter);
                }

                // Enrichment runs only when the page has rows. Forms are fetched in one query for
                // the distinct SOURCE_FORMCODE values rather than once per task.
                if (tasks != null && tasks.Data != null && tasks.Data.Any())
                {
                    List<string> formCode=tasks.Data.Select(t => t.SOURCE_FORMCODE).Distinct().ToList();
                    List<T_PF_FORM> forms= GetEntities<T_PF_FORM>(t => formCode.Contains(t.CODE), baseFilter).ToList();
                    tasks.Data.ForEach(t =>
                    {
                        // A task whose form code has no T_PF_FORM row gets an empty ICON.
                        T_PF_FORM form = forms.FirstOrDefault(m=>m.CODE==t.SOURCE_FORMCODE);
                        t.ICON = form!=null? form.ICON : "";
                        // OVER_TIME compares against the current time, not the three-month cut. A
                        // status 0 task that ended yesterday is still in tab 1 but shows 超期. Any
                        // task with another status shows 正常.
                        t.OVER_TIME= t.TASK_ENDDT < DateTime.Now&& t.NOTICE_STATUS==0 ? "超期" :"正常";
                    });
                    result.newData=tasks.Data.ToList();
                }
                else
                {
                    result.newData = new List<T_FM_NOTIFICATION_TASK>();
                }
                result.todoCount = todoCount;
                result.doneCount = doneCount;
                result.todayNewCount = todayNewCount;
                result.timeOverCount = timeOverCount;
                // TotalCount is read from the paged result, so for a tab that was not queried it
                // is whatever the newly created result holds.
                result.TotalCount = tasks.TotalCount;
                return result;
            });
        }

        /// <summary>
        /// 获取个人通知信息数量
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("UserNotificationCount")]
        public JsonActionResult<dynamic> UserNotificationCount([FromBody] BaseFilter filter)
        {
            // Returns two unread counters, which split status 0 tasks by notice type, and, when
            // one is found, the app version record for the caller's tenant.
            return SafeExecute(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                Guid? userId = AppContext.CurrentSession.UserID;
                DateTime thisMonthDt = Convert.ToDateTime(DateTime.Now.ToDateString()+ " 00:00:00");

                PagedActionResult<T_FM_NOTIFICATION_TASK> tasks = new PagedActionResult<T_FM_NOTIFICATION_TASK>();

                // Task counts status 0 tasks outside types 2 and 7, and Msg counts status 0 tasks
                // of types 2 and 7. Unlike HomeOrderPaged there is no three-month window, and the
                // caller's filter is passed through.
                int count = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && s.NOTICE_TYPE != 2 && s.NOTICE_TYPE != 7), filter);
                int realyCount = GetCount<T_FM_NOTIFICATION_TASK>(s => (s.USER_ID == userId && s.NOTICE_STATUS == 0 && (s.NOTICE_TYPE == 2 || s.NOTICE_TYPE == 7)), filter);

                result.Task = count;
                result.Msg = realyCount;

                // The version lookup uses its own filter, which keeps the request's OrgId but
                // orders by CREATE_TIME descending.
                BaseFilter baseFilter = new BaseFilter(filter.OrgId);
                baseFilter.Order = DbOrder.DESC;
                baseFilter.Sort = "CREATE_TIME";
                // The tenant number defaults to 00001 and is replaced by the Tenant header value
                // when the request carries that header key in either spelling.
                string tenantNo = "00001";
                if (this.HttpContext.Request.Headers.ContainsKey("Tenant")||this.HttpContext.Request.Headers.ContainsKey("tenant"))
                {
                    try
                    {
                        tenantNo = this.HttpContext.Request.Headers["Tenant"];
                    }
                    catch
                    {
                        tenantNo = this.HttpContext.Request.Headers["tenant"];
                    }
                }
                    
                // SpecifyTenant and IsSpecifyDb hand the tenant number to the base lookup, so the
                // version is resolved per tenant rather than per org.
                baseFilter.SpecifyTenant = tenantNo;
                baseFilter.IsSpecifyDb = true;
                // No predicate is given, so the record is chosen by the filter alone. The include
                // path loads the file chain that is read for the download URL.
                T_PF_APP_VERSION appVersion = GetEntity<T_PF_APP_VERSION>(null, baseFilter, "Nav_Files.Nav_ImgFile.Nav_File");
            
                // AppVersion is added only when a record exists, so clients must treat it as
                // optional. dowloadUrl is null when the version has no files.
                if (appVersion != null)
                {
                    result.AppVersion = new
                    {
                        code = appVersion.CODE,
                        content = appVersion.REMARK,
                        date = appVersion.CREATE_TIME.Value.ToDateString(),
                        upgrade = appVersion.UPGRADE,
                        dowloadUrl= appVersion.Nav_Files.FirstOrDefault()?.Nav_ImgFile.Nav_File.FILE_PATH
                    };
                }


                return result;
            });
        }


        /// <summary>
        /// 改变消息状态
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("ChangeStatus")]
        public JsonActionResult<bool> ChangeStatus([FromBody] KeywordFilter filter)
        {
            // Marks one task finished. Keyword must hold the task ID as a Guid string, and a
            // malformed string throws from the Guid constructor inside SafeExecute. An empty
            // Keyword or an unknown ID still returns true with nothing changed.
            return SafeExecute(() =>
            {
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    Guid TaskID = new Guid(filter.Keyword);
                    T_FM_NOTIFICATION_TASK task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.ID == TaskID, false);
                    if (task!=null)
                    {
                        // TASK_DT records the completion time and is then compared with
                        // TASK_ENDDT. For a task that is not type 2, an end of 10:00 and a call at
                        // 10:05 give 已完成超时. Type 2 tasks always become 已完成.
                        task.TASK_DT = DateTime.Now;
                        if (task.NOTICE_TYPE == 2)
                            task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                        else
                        {
                            if (task.TASK_DT > task.TASK_ENDDT)
                                task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成超时);
                            else
                                task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                        }
                    }
                    // The task is staged inside UnifiedCommit, so it is saved through the shared
                    // commit path; the null guard skips the update for an unknown ID.
                    UnifiedCommit(() =>
                    {
                        if (task != null)
                            UpdateEntityNoCommit(task);
                    });
                }

                return true;
            });

        }
        /// <summary>
        /// 设置已读状态
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("ChangeReadStatus")]
        public JsonActionResult<bool> ChangeReadStatus([FromBody] KeywordFilter filter)
        {
            // Uses the same lookup and commit steps as ChangeStatus, but the status becomes 已读
            // regardless of type or end time, and TASK_DT is overwritten with now.
            return SafeExecute(() =>
            {
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    Guid TaskID = new Guid(filter.Keyword);
                    T_FM_NOTIFICATION_TASK task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.ID == TaskID, false);
                    if (task != null)
                    {
                        task.TASK_DT = DateTime.Now;
                        task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已读);
                    }
                    UnifiedCommit(() =>
                    {
                        if (task != null)
                            UpdateEntityNoCommit(task);
                    });
                }
                return true;
            });

        }

        /// <summary>
        /// 根据条件分页获取（工作台所有待办）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("FullOrderPaged")]
        public PagedActionResult<T_FM_NOTIFICATION_TASK> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Unlike the other custom endpoints, this one is not wrapped in SafeExecute and
            // returns the paged result directly.
            PagedActionResult<T_FM_NOTIFICATION_TASK> result = new PagedActionResult<T_FM_NOTIFICATION_TASK>();
            // Any sort the client sent is overridden, so the list is always ordered by
            // TASK_STARTDT descending.
            pageFilter.Sort = "TASK_STARTDT";
            pageFilter.Order = DbOrder.DESC;
            Guid? userId = AppContext.CurrentSession.UserID;
            // The admin account is found by user CODE admin. A session without a user, or one
            // logged in as that account, sees every status 0 task of all notice types.
            Guid? adminUserId = GetEntity<T_FM_USER>(t => t.CODE == "admin")?.ID;

            if (userId==null||userId==adminUserId)
            {
                result = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(t => t.NOTICE_STATUS == 0, pageFilter);
            }
            else
            {
                // Other users see status 0 tasks, excluding type 2, of everyone in their own
                // department and in all departments below it. For example, if the user is in A, A
                // has children B and C, and B has child D, tasks of users in A, B, C and D are
                // listed.
                var user = GetEntity<T_FM_USER>(userId.ToString());
                Guid? departmentid = user?.DEPARTMENT_ID;
                List<Guid> departmentId=new List<Guid>();
                if (departmentid.HasValue)
                    departmentId.Add(departmentid.Value);
                List<Guid> departmentIds = new List<Guid>();
                GetDepartmentId(departmentId, ref departmentIds);

                // A user without a department yields no IDs, so Data is set to null instead of
                // running a query.
                if ( departmentIds!=null&&departmentIds.Any())
                {
                    List<Guid> userIds = GetEntities<T_FM_USER>(t => t.DEPARTMENT_ID != null && departmentIds.Contains(t.DEPARTMENT_ID.Value))
                      .Select(m => m.ID).ToList();
                    result = GetOrderPageEntities<T_FM_NOTIFICATION_TASK>(t => (userIds.Contains(t.USER_ID)) && t.NOTICE_STATUS == 0&&t.NOTICE_TYPE!=2, pageFilter);

                }
                else
                    result.Data = null;
                
            }

            return result;

        }



        /// <summary>
        /// 归档
        /// </summary>
        [HttpGet, Route("Archive")]
        public JsonActionResult<string> Archive(Guid id)
        {
            // Completes the task with the same rules as ChangeStatus, then returns the
            // ARCHIVE_INTERFACE string configured for the task's form code.
            return SafeExecute(() =>
            {
                string value = string.Empty;
                #region 更新提醒状态
                T_FM_NOTIFICATION_TASK task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.ID == id, false);
                if (task != null)
                {
                    task.TASK_DT = DateTime.Now;
                    if (task.NOTICE_TYPE == 2)
                        task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                    else
                    {
                        if (task.TASK_DT > task.TASK_ENDDT)
                            task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成超时);
                        else
                            task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                    }
                }
                #endregion

                //通过表单码获取到归档接口地址
                T_PF_APPROVE_REJECT_CONFIG config = GetEntity<T_PF_APPROVE_REJECT_CONFIG>(t => t.FORM_CODE == task.SOURCE_FORMCODE);
                // When no config matches the form code, ThrowError is called with 020030. The
                // status change is saved only in the commit below, so if that call ends the
                // request the task stays unchanged.
                if (config != null)
                    value = config.ARCHIVE_INTERFACE;
                else
                    ThrowError("020030");
                UnifiedCommit(() =>
                {
                    if (task!=null)
                        UpdateEntityNoCommit(task);
                });
                return value;

            });
        }


        /// <summary>
        /// 服务管理工作台,转办
        /// </summary>
        /// <param name="keywordFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Complaint")]
        public JsonActionResult<bool> Complaint([FromBody] KeywordFilter keywordFilter)
        {
            // Transfers a status 0 task to another user. Keyword is the task ID and Parameter1 is
            // the new user ID; both are required, and Parameter1 must parse as a Guid.
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(keywordFilter.Keyword)) ThrowError("020005");
                if (string.IsNullOrEmpty(keywordFilter.Parameter1)) ThrowError("020024");//被申诉人不能为空
                Guid userID = Guid.Empty;
                string userName = string.Empty;
                try
                {
                    userID = new Guid(keywordFilter.Parameter1);
                }
                catch
                {
                    throw new Exception("获取人员信息有误！");
                }

                // The operator must be known, because the log row built next reads UserID.Value as
                // the acting user.
                Guid? operateUserId = AppContext.CurrentSession.UserID;
                if (!operateUserId.HasValue)
                {
                    throw new Exception("获取操作人员信息有误！");
                }

                T_PF_APPROVE_DETAIL dbApproveDetail = null;
                // One log row is built up front and filled in per form code. Codes without a
                // filling branch leave LOG_DATA and EXT_DATA unset, and LOG_TITLE receives the
                // form code after the switch.
                T_PF_SYS_LOG log = new T_PF_SYS_LOG
                {
                    LOG_TYPE = 90,
                    ID = Guid.NewGuid(),
                    ORG_ID = keywordFilter.OrgId,
                    USER_ID = AppContext.CurrentSession.UserID.Value,//操作人
                    LOG_TIME = DateTime.Now,
                };

                // Each source record a branch may touch starts as null. Only those a branch loads
                // reach the final commit, which checks each for null.
                T_SC_MT_MEETING meeting = null;
                T_FM_NOTIFICATION_TASK task = GetEntity<T_FM_NOTIFICATION_TASK>(keywordFilter.Keyword);
                T_BS_RISK_SUBMIT_CONTENT_DEAL contentDeal = null;
                T_BS_RISK_SUBMIT_CONTENT content = null;

                T_BS_SAFE_CHECK check = null;
                T_BS_SAFE_CHECK_RECORD checkRecord = null;
                IEnumerable<T_BS_SAFE_CHECK_DETAIL_USER> listDetailUser = null;                
                // Source records change only when the task points at a source row. The task itself
                // is reassigned after this block either way.
                if (task != null && task.SOURCE_DATA_ID != null)
                {
                    // Only status 0 tasks can move, and a move to the current holder is rejected
                    // before anything is changed.
                    if(task.NOTICE_STATUS!=0)
                    {
                        throw new Exception("只有待办事项才能转办！");
                    }
                    if (task.USER_ID== userID)
                    {
                        throw new Exception("转办人与原代办人一致，操作失败！");
                    }
                    // userName is null when no user has that ID. It is still written to the task
                    // and used in the name replacements and log text.
                    userName = GetEntity<T_FM_USER>(t => t.ID == userID)?.NAME;
                    switch (task.SOURCE_FORMCODE)
                    {
                        // PF119: the current approval step held by the task's user is handed to
                        // the new user. Here LOG_DATA stores the detail ID and EXT_DATA the new
                        // user ID, instead of the old => new text used by the other branches.
                        case "PF119":
                            T_PF_APPROVE approve = GetEntity<T_PF_APPROVE>(t => t.ID == task.SOURCE_DATA_ID, false, "Nav_ApproveDetails");
                            if (approve != null && approve.Nav_ApproveDetails.Any())
                            {
                                dbApproveDetail = approve.Nav_ApproveDetails.FirstOrDefault(t => t.IS_CURRENT && t.APPROVE_USER_ID == task.USER_ID);
                                if (dbApproveDetail != null)
                                {
                                    dbApproveDetail.APPROVE_USER_ID = Guid.Parse(keywordFilter.Parameter1);
                                    log.LOG_DATA = dbApproveDetail.ID.ToString();
                                    log.EXT_DATA = userID.ToString();
                                }
                            }
                            break;
                        // SC028 and SC032 make the new user the meeting originator.
                        case "SC028":
                        case "SC032":
                            meeting = GetEntity<T_SC_MT_MEETING>(task.SOURCE_DATA_ID.Value);
                            meeting.USER_ID_ORIGINATOR = userID;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName+")";
                            log.EXT_DATA = meeting.ID.ToString() ;
                            break;
                        // BS032: the check's USERID_DOPLAN becomes the new user. The state guard
                        // rejects a check whose state is 待结束.
                        case "BS032":
                            check = GetEntity<T_BS_SAFE_CHECK>(task.SOURCE_DATA_ID.Value);
                            if (check.STATECHECK != STATECHECK.待督办&&check.STATECHECK==STATECHECK.待结束)
                            {
                                throw new Exception("该检查记录不能转办（状态："+ check.STATECHECK.GetDescription()+"）！");
                            }
                            check.USERID_DOPLAN = userID;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS032_SHOWPRINT: each check-user row of this check held by the old user
                        // is moved to the new user. The check's CheckUsers text has every
                        // occurrence of the old name replaced by the new one. The check is loaded
                        // only when such rows exist.
                        case "BS032_SHOWPRINT":
                            listDetailUser = GetEntities<T_BS_SAFE_CHECK_DETAIL_USER>(e => e.SAFE_CHECK_ID == task.SOURCE_DATA_ID&&e.USER_ID== task.USER_ID);
                            if (listDetailUser != null&&listDetailUser.Any())
                            {
                                foreach (var item in listDetailUser)
                                {
                                    item.USER_ID = userID;
                                }
                                check = GetEntity<T_BS_SAFE_CHECK>(task.SOURCE_DATA_ID.Value);
                                check.CheckUsers = check.CheckUsers.Replace(task.USER_NAME,userName);
                            }
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS044: the deal record and its parent content both get the new
                        // ACTUAL_DEAL_USER_ID. A deal without a parent content ends the transfer
                        // with an exception, so its in-memory change is never committed.
                        case "BS044":
                            contentDeal = GetEntity<T_BS_RISK_SUBMIT_CONTENT_DEAL>(task.SOURCE_DATA_ID.Value);
                            contentDeal.ACTUAL_DEAL_USER_ID = userID;
                            contentDeal.MODIFY_TIME = DateTime.Now;
                            if (contentDeal.RISK_SUBMIT_CONTENT_ID==null)
                            {
                                throw new Exception("获取上报明细有误转办失败！");
                            }
                            content = GetEntity<T_BS_RISK_SUBMIT_CONTENT>(contentDeal.RISK_SUBMIT_CONTENT_ID.Value);
                            content.ACTUAL_DEAL_USER_ID = userID;
                            content.MODIFY_TIME = DateTime.Now;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS057 works like BS032_SHOWPRINT, but skips check-user rows whose
                        // SAFECHECKSTATE is 80.
                        case "BS057":
                            listDetailUser = GetEntities<T_BS_SAFE_CHECK_DETAIL_USER>(e => e.SAFE_CHECK_ID == task.SOURCE_DATA_ID && e.USER_ID == task.USER_ID&&(e.SAFECHECKSTATE == null|| e.SAFECHECKSTATE != 80));
                            if (listDetailUser != null && listDetailUser.Any())
                            {
                                foreach (var item in listDetailUser)
                                {
                                    item.USER_ID = userID;
                                }
                                check = GetEntity<T_BS_SAFE_CHECK>(task.SOURCE_DATA_ID.Value);
                                check.CheckUsers = check.CheckUsers.Replace(task.USER_NAME,userName);
                            }
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS034: the source is a check record whose USER_ID is replaced.
                        // Check-user rows are matched through the record's SAFE_CHECK_ID, with the
                        // same state 80 exclusion.
                        case "BS034":
                            checkRecord = GetEntity<T_BS_SAFE_CHECK_RECORD>(task.SOURCE_DATA_ID.Value);
                            checkRecord.USER_ID = userID;
                            listDetailUser = GetEntities<T_BS_SAFE_CHECK_DETAIL_USER>(e => e.SAFE_CHECK_ID == checkRecord.SAFE_CHECK_ID && e.USER_ID == task.USER_ID && (e.SAFECHECKSTATE == null || e.SAFECHECKSTATE != 80));
                            if (listDetailUser != null && listDetailUser.Any())
                            {
                                foreach (var item in listDetailUser)
                                {
                                    item.USER_ID = userID;
                                }
                                check = GetEntity<T_BS_SAFE_CHECK>(checkRecord.SAFE_CHECK_ID.Value);
                                check.CheckUsers = check.CheckUsers.Replace(task.USER_NAME, userName);
                            }
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS074, BS042_SHOWPRINT and BS042_ACTUALCHECK all find the content whose
                        // RISK_SUBMIT_NOTICE_PERSON_ID equals the task's source ID. Each changes a
                        // different user field: DEAL_USER_ID, CHECK_USER_ID or ACTUAL_DEAL_USER_ID
                        // respectively.
                        case "BS074":
                            content =GetEntity<T_BS_RISK_SUBMIT_CONTENT>(e => (e.RISK_SUBMIT_NOTICE_PERSON_ID != null && e.RISK_SUBMIT_NOTICE_PERSON_ID == task.SOURCE_DATA_ID.Value));
                            content.DEAL_USER_ID = userID;
                            content.MODIFY_TIME = DateTime.Now;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        case "BS042_SHOWPRINT"://上报应认领人，更改处置人
                            content = GetEntity<T_BS_RISK_SUBMIT_CONTENT>(e => (e.RISK_SUBMIT_NOTICE_PERSON_ID != null && e.RISK_SUBMIT_NOTICE_PERSON_ID == task.SOURCE_DATA_ID.Value));
                            content.CHECK_USER_ID = userID;
                            content.MODIFY_TIME = DateTime.Now;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        case "BS042_ACTUALCHECK"://上报复查人/整改人，更改实际处置人
                            content = GetEntity<T_BS_RISK_SUBMIT_CONTENT>(e => (e.RISK_SUBMIT_NOTICE_PERSON_ID != null && e.RISK_SUBMIT_NOTICE_PERSON_ID == task.SOURCE_DATA_ID.Value));
                            content.ACTUAL_DEAL_USER_ID = userID;
                            content.MODIFY_TIME = DateTime.Now;
                            // In this branch the matching deal record is optional; when one exists
                            // it gets the same ACTUAL_DEAL_USER_ID.
                            contentDeal = GetEntity<T_BS_RISK_SUBMIT_CONTENT_DEAL>(e => e.RISK_SUBMIT_CONTENT_ID == content.ID);
                            if(contentDeal!=null)
                                contentDeal.ACTUAL_DEAL_USER_ID = userID;
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // BS044_CHECK: the old user is replaced in whichever role they hold on the
                        // deal, checked as DEAL_USER_ID first and then CHECK_USER_ID. The parent
                        // content is updated to match. If neither role matches, only the task and
                        // the log change.
                        case "BS044_CHECK"://隐患明细详情提醒
                            contentDeal = GetEntity<T_BS_RISK_SUBMIT_CONTENT_DEAL>(task.SOURCE_DATA_ID.Value);
                            content = GetEntity<T_BS_RISK_SUBMIT_CONTENT>(contentDeal.RISK_SUBMIT_CONTENT_ID.Value);
                            if(contentDeal.DEAL_USER_ID==task.USER_ID)
                            {
                                contentDeal.DEAL_USER_ID = userID;
                                contentDeal.MODIFY_TIME = DateTime.Now;
                                content.DEAL_USER_ID = userID;
                            }
                            else if (contentDeal.CHECK_USER_ID == task.USER_ID)
                            {
                                contentDeal.CHECK_USER_ID = userID;
                                contentDeal.MODIFY_TIME = DateTime.Now;
                                content.CHECK_USER_ID = userID;
                            }
                            log.LOG_DATA = task.USER_ID.ToString() + " (" + task.USER_NAME + ")  => " + userID.ToString() + "(" + userName + ")";
                            log.EXT_DATA = task.SOURCE_DATA_ID.ToString();
                            break;
                        // These codes move only the task itself.
                        case "BS073":
                        case "BS006":
                            break;
                    }
                }
                // The task is handed over last: it gets the new user ID and name, and SENDTIME is
                // reset to DateTime.MinValue.
                task.USER_ID = userID;
                task.USER_NAME = userName;
                task.MODIFY_TIME = DateTime.Now;
                task.SENDTIME = System.DateTime.MinValue;
                log.LOG_TITLE=task.SOURCE_FORMCODE;
                // The task, the log row and every source record loaded above are staged and saved
                // in one UnifiedCommit call.
                UnifiedCommit(() =>
                {
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    if (dbApproveDetail != null)
                        UpdateEntityNoCommit(dbApproveDetail);
                    if (log != null)
                        AddEntityNoCommit(log);
                    if (meeting != null)
                        UpdateEntityNoCommit(meeting);
                    if (check != null)
                        UpdateEntityNoCommit(check);
                    if (checkRecord != null)
                        UpdateEntityNoCommit(checkRecord);
                    if (contentDeal != null)
                        UpdateEntityNoCommit(contentDeal);
                    if (content != null)
                        UpdateEntityNoCommit(content);
                    // The check-user rows are saved as one batch. When the query found none, the
                    // batch is empty.
                    if (listDetailUser != null)
                        BantchSaveEntityNoCommit(listDetailUser);

                });
                return true;
            });
        }


        /// <summary>
        /// Collects a department and all its descendants. Each call appends the current level,
        /// loads departments of the session org whose PARENT_ID is in that level, and recurses on
        /// them until a level has no children. departmentIds therefore fills level by level: first
        /// the start department, then its children, then their children.
        /// </summary>
        private void GetDepartmentId(List<Guid> departmentId,ref  List<Guid> departmentIds)
        {
            Guid? orgId= AppContext.CurrentSession.OrgId;
            departmentIds.AddRange(departmentId);
            var department = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentId.Contains(t.PARENT_ID.Value), new BaseFilter(orgId));
            if(department != null&&department.Any())
            {
                List<Guid> ids = department.Select(t => t.ID).ToList();
                GetDepartmentId(ids, ref departmentIds);
            }

        }



        /// <summary>
        /// 根据条件获取
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Entities")]
        public JsonActionResult<IEnumerable<T_FM_NOTIFICATION_TASK>> Entities([FromBody] KeywordFilter filter)
        {
            // These generic endpoints delegate to the base Wit* helpers with no extra predicate,
            // so selection is left to the client's filter.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 根据条件获取（排序）
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>

        [HttpPost, Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_FM_NOTIFICATION_TASK>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 根据条件分页获取
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("Paged")]
        public PagedActionResult<T_FM_NOTIFICATION_TASK> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        /// <summary>
        /// 根据条件分页获取（排序）
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost, Route("OrderPaged")]
        public PagedActionResult<T_FM_NOTIFICATION_TASK> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// 删除
        /// </summary>
        [HttpGet, Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Delete passes the raw id string to WitRealDelete, and BatchDelete does the same with
            // its ids string.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_FM_NOTIFICATION_TASK entity)
        {
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_FM_NOTIFICATION_TASK> entity)
        {
            // A null body passes a null list on to WitBantchUpdate.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        [HttpGet, Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 根据条件获取
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Route("Get")]
        public JsonActionResult<T_FM_NOTIFICATION_TASK> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }
    }
}
