/*
 * Serves the web endpoints for an equipment demand order master record: reading it with sorted
 * details, a full save by the dispatcher, a filtered view for a material manager, and the
 * manager's confirmation step. Every action runs inside SafeExecute, and each write path first
 * builds its entities and notification tasks in memory, then queues all updates and batch saves
 * inside one UnifiedCommit call. When a full save arrives with Approving status, FullUpdate
 * archives the linked demand surveys and notifies each survey's user. It also sends a demand
 * notice to each distinct material manager of the referenced libraries. GetManageOrder and Check
 * work from the manager side, keeping only details and libraries whose USER_ID is the logged-in
 * user, and Check creates stock update tasks for them.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.SC.WebApi.Controllers.Api.CM
{
    [Route("api/CM/CMEquipmentDemandSurveyMaster")]
    public class CMEquipmentDemandSurveyMasterController : AuthorizeApiController<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>
    {
        /// <summary>
        /// The four services come in through the constructor and are kept in properties; only
        /// NotificationTaskService is called in the actions below.
        /// </summary>
        public CMEquipmentDemandSurveyMasterController(IFMFlowPermitService mFlowPermitService,IPFApproveCallBackService approveCallBackService
            , IFMNotificationTaskService notificationTaskService,IFMUserService userService)
        {
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
            NotificationTaskService = notificationTaskService;
            UserService = userService;
        }
        IFMFlowPermitService MFlowPermitService { get; set; }
        IPFApproveCallBackService ApproveCallBackService { get; set; }
        IFMNotificationTaskService NotificationTaskService { get; set; }
        IFMUserService UserService { get; set; }
        #region 查询全单
        /// <summary>
        /// 根据条件查询需求订单全单
        /// </summary>
        /// <param name="filter">内置过滤条件，已包含登录用户租户ID等</param>
        /// <returns>查询结果集</returns>
        [HttpPost, Route("GetOrder")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> GetOrder([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                //考虑到单据明细排序的需求，直接采用这种方式执行
                var data = base.GetEntity<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>(null, filter);
                // Sorting runs only when details were loaded; the sort reads Nav_EQDSurvey, so it
                // relies on that navigation being filled for every detail.
                if (data.Nav_ListDetail != null && data.Nav_ListDetail.Any())
                {
                    // Details are ordered first by the department of their demand survey and then
                    // by material type; for example, two rows of one department with types B and A
                    // come out A then B.
                    data.Nav_ListDetail = data.Nav_ListDetail.OrderBy(e => e.Nav_EQDSurvey.DEPARTMENT_ID).ThenBy(e => e.TYPE_ID).ToList();
                }
                return data;
            });
        }
        #endregion
        #region 调度员修改保存所有数据操作
        /// <summary>
        /// 调度员需求订单保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost, Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER entity)
        {
            return SafeExecute(() =>
            {
                #region 是否允许保存数据校验
                Guid? LoginID = AppContext.CurrentSession.UserID;
                // The incoming USER_ID is only checked when set: a null owner passes, but an owner
                // that differs from the session user is refused.
                if (entity.USER_ID != null && entity.USER_ID != LoginID)
                {
                    throw new Exception("您没有权限操作此表单！");
                }
                Guid masterID = entity.ID;
                // The stored copy is checked as well, so a client cannot take over a record owned
                // by someone else by sending its own ID as USER_ID.
                var storedMaster = GetEntities<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>(e => e.ID == masterID).FirstOrDefault();
                if (storedMaster != null && storedMaster.USER_ID != null && storedMaster.USER_ID != LoginID)
                {
                    throw new Exception("您没有权限操作此表单！");
                }
                #endregion
                // The detail and file collections are detached from the master so the master
                // update carries only its own columns; both lists are batch-saved separately
                // inside the commit below.
                ICollection<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> ListDetail = entity.Nav_ListDetail;
                entity.Nav_ListDetail = null;
                ICollection<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> Files = entity.Nav_Files;
                entity.Nav_Files = null;

                #region 保存后任务和工作流相关处理
                T_FM_NOTIFICATION_TASK taskEnd = null;
                List<T_FM_NOTIFICATION_TASK> listTaskRed = null;
                List<T_CM_EQUIPMENT_DEMAND_SURVEY> listSurvey = null;
                List<T_FM_NOTIFICATION_TASK> listTaskLib = null;
                List<T_FM_NOTIFICATION_TASK> listTaskLibPer = null;
                // All task creation, survey archiving and manager notices happen only for
                // Approving status; any other status saves just the master, files and details.
                if(entity.STATUS == PFStandardStatus.Approving)
                {
                    if (entity.TaskID != Guid.Empty)
                    {
                        // The task is fetched by the TaskID the client sent, together with the
                        // "CM032_SHOWPRINT" name, and is later written back through
                        // UpdateEntityNoCommit.
                        taskEnd = NotificationTaskService.GetEntityTask(entity.TaskID,"CM032_SHOWPRINT");

                    }
                    //保存明细验证
                    int rowIndex = 1;
                    // rowIndex is 1-based and counts rows in list order; with counts 5 and 0 the
                    // exception names row 2, and nothing is saved because the throw happens before
                    // UnifiedCommit.
                    foreach (var dt in ListDetail)
                    {
                        if (dt.NEED_COUNT == 0)
                        {
                            throw new Exception("需求数量不能为空【行："+rowIndex+"】！");
                        }
                        rowIndex++;
                    }
                    // Several detail rows can point to the same survey, so the IDs are made
                    // distinct and each survey is archived and notified once.
                    IEnumerable<Guid> listSurveyID = ListDetail.Select(e=>e.DEMAND_SURVEY_ID).Distinct();
                    listSurvey = GetEntities<T_CM_EQUIPMENT_DEMAND_SURVEY>(e => listSurveyID.Contains(e.ID), null, new string[] { "Nav_User" }).ToList();
                    List < string > listModule = new List < string >();
                    List < string > listUser = new List < string >();
                    List<Guid> listUserID = new List<Guid>();
                    List<Guid> listRecID = new List<Guid>();
                    // The four lists are filled in step, one entry per survey, because the task
                    // helper pairs module, record ID, user ID and user name by position.
                    foreach (var data in listSurvey)
                    {
                        listModule.Add("应急装备需求确认");
                        listUser.Add(data.Nav_User.NAME);
                        listUserID.Add(data.USER_ID.Value);
                        listRecID.Add(data.ID);
                        // Archiving happens in memory here; the changed surveys are written by the
                        // batch save inside the commit.
                        data.STATUS = PFStandardStatus.Archived;
                    }
                    //listModule和listUser 长度一样，根据长度，依次将消息推送给指定的人员
                    var listTaskRedtemp = NotificationTaskService.InsertUserNoticeTaskModels(
                        listModule, //通知模块
                        listRecID,//记录ID
                        entity.ORG_ID,//公司ID
                        //绑定数据，一一对应相关集合大小以listModule为准
                        listUserID, //指定人ID
                        listUser,//指定人名称
                        DateTime.Now,
                        DateTime.Now.AddDays(1),
                        type: 1, taskName: "CM030_SHOWPRINT");
                    // These tasks are of type 1, start now and end one day later, and link each
                    // survey user to the CM030_SHOWPRINT page.
                    listTaskRed = listTaskRedtemp; //CM030_SHOWPRINT为CM030应急装备需求订单处理地址 用于消息链接弹窗到指定处理页面

                    #region 通知相关物资管理员
                    //获取数据明细关联物资库存主题ID，筛选单据后得到当前调度员参与填写的相关物资库存信息集合
                    IEnumerable<Guid> listThingId = ListDetail.Select(e => e.LIBRARY_ID).Distinct();
                    // The libraries are loaded with Nav_User because the manager's name is read
                    // below.
                    IEnumerable<T_CM_MATERIAL_LIBRARY> listThing = GetEntities<T_CM_MATERIAL_LIBRARY>(e => listThingId.Contains(e.ID), null, new string[] { "Nav_User" });
                    //去重后的物资库存填报物资管理员主键集合
                    List<Guid> listThingUser = new List<Guid>();
                    List<string> listThingUserName = new List<string>();
                    foreach (var thing in listThing)
                    {
                        // Managers are deduplicated by USER_ID while names are added in the same
                        // branch, so both lists stay aligned; libraries owned by A, A, B give [A,
                        // B].
                        if (!listThingUser.Contains(thing.USER_ID))
                        {
                            listThingUser.Add(thing.USER_ID);
                            listThingUserName.Add(thing.Nav_User.NAME);
                        }
                    }
                    // One demand notice goes to each distinct manager, all pointing to this
                    // master's ID as the record.
                    listTaskLib = NotificationTaskService.InsertUserNoticeTaskModels(
                        "应急物资数量需求通知", //通知模块
                        entity.ID,//记录ID
                        entity.ORG_ID,//公司ID
                        //绑定数据，一一对应相关集合大小以listModule为准
                        listThingUser, //指定人ID
                        listThingUserName,//指定人名称
                        DateTime.Now,
                        type: 0, taskName: "CM031_SHOWPRINT",//CM031_SHOWPRINT为物资创建填报地址 用于消息链接弹窗到指定处理页面
                        FMTASKTYPE.CM_MaterialDemand
                        );
                    //当前登录用户同时是物资管理员时，直接完成其通知并生成物资库存更新任务
                    if (LoginID!=null && listThingUser.Contains(LoginID.Value))
                    {
                        // When the dispatcher is also a manager, their own notice is marked done
                        // at once and their stock update tasks are created directly.
                        listTaskLibPer =new List<T_FM_NOTIFICATION_TASK>();
                        var listIDS = new List<Guid>();
                        foreach (var curr in listTaskLib)
                        {
                            // NOTICE_STATUS 1 and TASK_DT mark this notice as handled now.
                            if (curr.USER_ID==LoginID)
                            {
                                curr.NOTICE_STATUS = 1;
                                curr.TASK_DT=DateTime.Now;
                                //筛选出当前该任务相关的物资需求单的主键ID集合
                                listIDS =listThing.Where(e => e.USER_ID == LoginID).Select(e=>e.ID).Distinct().ToList();
                                // The stock update tasks cover only the libraries owned by the
                                // logged-in user, the same set that Check would build from a
                                // manager's request.
                                listTaskLibPer.AddRange(NotificationTaskService.InsertUserNoticeTaskModels(
                                    "物资库存更新", //通知模块
                                    listIDS,//记录ID
                                    curr.ORG_ID,//公司ID
                                    //绑定数据，一一对应相关集合大小以listModule为准
                                    curr.USER_ID, //指定人ID
                                    curr.USER_NAME,//指定人名称
                                    DateTime.Now,
                                    type: 0, taskName: "CM028",//为物资创建填报地址 用于消息链接弹窗到指定处理页面
                                    FMTASKTYPE.CM_MaterialLibrary
                                    ));
                                // The loop stops at the first notice for the logged-in user, since
                                // deduplication above gives each manager one notice.
                                break;
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                // Each NoCommit call only queues its write; the master goes first, then files,
                // details, the ended task, survey notices, archived surveys, manager notices and
                // the dispatcher's own stock tasks.
                UnifiedCommit(() =>
                {
                    if (entity != null) UpdateEntityNoCommit(entity);
                    if (Files != null && Files.Any())
                        base.BantchSaveEntityNoCommit(Files);
                    if (ListDetail != null && ListDetail.Any())
                        base.BantchSaveEntityNoCommit(ListDetail);
                    // taskEnd is still null when the status was not Approving or TaskID was empty,
                    // so the update is skipped in that case.
                    if (taskEnd != null)
                        base.UpdateEntityNoCommit(taskEnd);
                    if (listTaskRed != null && listTaskRed.Any())
                    {
                        base.BantchSaveEntityNoCommit(listTaskRed);
                    }
                    if (listSurvey != null && listSurvey.Any())
                    {
                        base.BantchSaveEntityNoCommit(listSurvey);
                    }
                    if (listTaskLib != null && listTaskLib.Any())
                    {
                        base.BantchSaveEntityNoCommit(listTaskLib);
                    }
                    if (listTaskLibPer != null && listTaskLibPer.Any())
                    {
                        base.BantchSaveEntityNoCommit(listTaskLibPer);
                    }
                });
                // True is returned only after the commit finishes; any exception above is handled
                // by SafeExecute.
                return true;
            });
        }
        #region 物资管理员需求编辑查看
        /// <summary>
        /// 获取物资管理员需求编辑查看内容
        /// </summary>
        /// <param name="filter">参数ID物资填报id</param>
        /// <returns></returns>
        [HttpPost, Route("GetManageOrder")]
        public JsonActionResult<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER> GetManageOrder([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                
                // The master is read with the caller's filter, whose ID parameter points to the
                // record to open.
                T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER SurveyMaster = GetEntity<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER>(null, filter);
                // Details are queried again instead of reusing the master's navigation, keeping
                // only rows whose material library belongs to the current user, with department
                // and material type loaded, ordered by type.
                List<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> lstDetail = GetEntities<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL>(e=>e.SURVEY_MASTER_ID==SurveyMaster.ID && e.Nav_MaterialLibrary.USER_ID== AppContext.CurrentSession.UserID, null, new string[] { "Nav_EQDSurvey.Nav_Department", "Nav_MaterialType" }).OrderBy(e=>e.TYPE_ID).ToList();
                // The filtered list replaces the master's detail collection, so a manager sees
                // only their own lines.
                SurveyMaster.Nav_ListDetail = lstDetail;
                return SurveyMaster;
            });
        }
        /// <summary>
        /// 查看是否有属于物资管理员的物资，如果有则确认当前任务，并且将物资的消息推送
        /// </summary>
        /// <param name="filter">Parameter1:TaskID任务主键可能为空 Parameter2为库存管理员设置主键用下划线相连</param>
        /// <returns></returns>
        [HttpPost, Route("Check")]
        public JsonActionResult<bool> Check([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                //获取任务主键实体
                T_FM_NOTIFICATION_TASK task=null;
                // Parameter1 may be empty, in which case no task is loaded or updated.
                if (!string.IsNullOrEmpty(filter.Parameter1))
                {
                    // new Guid throws a FormatException when Parameter1 is not a valid GUID
                    // string.
                    task = NotificationTaskService.GetEntityTask(new Guid(filter.Parameter1));
                }
                //库存管理员设置主键连接当前登录用户的物资ID
                string strThingID = filter.Parameter2;//库存主键们用"_"连接
                var LoginId = AppContext.CurrentSession.UserID;
                List<Guid> listIDS =new List<Guid>();
                List<Guid> listThings = null;
                List<T_FM_NOTIFICATION_TASK> listTask = null;
                if (!string.IsNullOrEmpty(strThingID)) {
                    // RemoveEmptyEntries drops empty pieces, so "g1_g2_" yields two IDs; any piece
                    // that is not a GUID makes the constructor throw.
                    List<string> listString = strThingID.Split('_',StringSplitOptions.RemoveEmptyEntries).ToList();
                    listString.ForEach(e => {
                        listIDS.Add(new Guid(e));
                    });
                }
                //根据请求获取物资集合
                if (listIDS.Count > 0)
                {
                    // Requested IDs are checked against ownership, so libraries of other managers
                    // are silently left out; if none of the IDs belong to the user, no tasks are
                    // created.
                    IEnumerable<T_CM_MATERIAL_LIBRARY> listFM = base.GetEntities<T_CM_MATERIAL_LIBRARY>(e => e.USER_ID == LoginId && listIDS.Contains(e.ID));
                    listThings = listFM.Select(e=>e.ID).ToList();
                }

                if (listThings!=null && listThings.Any())
                {
                    // One stock update task is created per owned library for the logged-in user,
                    // linking to the CM028 page, with type 0.
                    listTask = NotificationTaskService.InsertUserNoticeTaskModels(
                                "物资库存更新", //通知模块
                                listThings,//记录ID
                                filter.OrgId,//公司ID
                                //绑定数据，一一对应相关集合大小以listModule为准
                                LoginId.Value, //指定人ID
                                AppContext.CurrentSession.UserName,//指定人名称
                                DateTime.Now,
                                0, taskName: "CM028",//为物资创建填报地址 用于消息链接弹窗到指定处理页面
                                FMTASKTYPE.CM_MaterialLibrary
                                );
                }
                
                // The optional task and the new stock tasks are written together; if neither
                // exists, the commit has nothing queued.
                UnifiedCommit(() =>
                {
                    if (task != null)
                        base.UpdateEntityNoCommit(task);
                    if (listTask != null && listTask.Any())
                    {
                        base.BantchSaveEntityNoCommit(listTask);
                    }

                });
                // The action returns true even when no library matched and no task was created.
                return true;
            });
        }
        #endregion
        #endregion
    }
}
