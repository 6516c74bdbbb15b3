/*
 * Serves Web API endpoints for a training-needs survey: launching it, letting each participant
 * fill in a personal demand record, and closing it. FullUpdate validates and saves the survey;
 * when PUBLISH is "SaveAndNotify" it expands the participating departments into their
 * sub-departments and enabled users (GetDepartmentUsers then GetDepartmentIds). It then creates
 * one demand row and one notification task per user and writes everything in a single
 * UnifiedCommit. Participants load their row through GetUserDemand and save or submit it through
 * SubmitUserDemand, and SubmitReport moves a survey from 审阅中 to 已完成.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using AutoMapper;
using AutoMapper.Execution;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// 员工培训需求调查
    /// </summary>
    [Route("api/SE/SETrainSurvey")]
    public class SETrainSurveyController : AuthorizeApiController<T_SE_TRAIN_SURVEY>
    {
        /// <summary>
        /// Builds notification task models and finished-task models; the controller adds or updates
        /// the returned rows inside its own UnifiedCommit calls.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        public SETrainSurveyController(IFMNotificationTaskService notificationTaskService)
        {
            NotificationTaskService = notificationTaskService;
        }
        /// <summary>
        /// 培训需求 调查 发布
        /// </summary>
        /// <param name="entity">提交通知  （提交）  保存</param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_TRAIN_SURVEY entity)
        {
            // Every validation failure below is raised as an exception inside the SafeExecute
            // delegate, before UnifiedCommit runs, so a rejected request writes nothing.
            return SafeExecute(() =>
            {
                // cid is only read when LAUNCH_USER_ID is empty; .Value then throws if the session
                // has no user.
                Guid? cid = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                // The check uses the STATUS sent by the client, so only a survey submitted as 未发布
                // passes.
                if (entity.STATUS != SETrainSurveyStatus.未发布)
                    throw new Exception("当前状态数据不可编辑");
                if (entity.END_TIME == null)
                    throw new Exception("请选择截止时间");
                // A missing launch time defaults to now before the gap check. Example: launch on
                // day 1 at 10:00 means the end time must be day 2 at 10:00 or later, and day 2 at
                // 09:59 is rejected.
                if (entity.LAUNCH_TIME == null)
                    entity.LAUNCH_TIME = DateTime.Now;
                if (entity.LAUNCH_TIME.Value.AddDays(1) > entity.END_TIME.Value)
                    throw new Exception("截止时间至少比发起时间要大于一天");
                if (entity.LAUNCH_USER_ID == Guid.Empty)
                    entity.LAUNCH_USER_ID = cid.Value;
                var joinDepartment = entity.Nav_JoinDepartment;
                var points = entity.Nav_Points;
                // Only null is rejected; an empty list passes, and nothing is saved for it later.
                if (joinDepartment == null)
                    throw new Exception("参与人员不可为空");
                if (points == null)
                    throw new Exception("调查内容不可为空");
                if (entity.LAUNCH_DEPARTMENT_ID == null)
                {
                    // The launching department falls back to the department of the launching user,
                    // looked up by that user's id.
                    entity.LAUNCH_DEPARTMENT_ID = GetEntity<T_FM_USER>(entity.LAUNCH_USER_ID.ToString()).DEPARTMENT_ID;
                }
                List<T_SE_TRAIN_SURVEY_LIST_DEMAND> Nav_Demands = null;
                List<T_FM_NOTIFICATION_TASK> noticeTask = null;
                // Only "SaveAndNotify" publishes; any other PUBLISH value saves the survey as a
                // draft without demands or notifications.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    Nav_Demands = new List<T_SE_TRAIN_SURVEY_LIST_DEMAND>();
                    entity.STATUS = SETrainSurveyStatus.已发布;
                    //  得到 授权到科室的人员Id
                    var allSendUserIds = GetDepartmentUsers(joinDepartment.Where(t => !t.IS_DELETED).Select(t => t.DEPARTMENT_ID).ToList(), entity.ORG_ID);
                    //安环部
                    var department1 = GetEntity<T_FM_DEPARTMENT>(t => t.ID == entity.LAUNCH_DEPARTMENT_ID);
                    // When the launching department's NAME matches one of these four names, every
                    // enabled non-admin user in departments of type 部门 within the org is added as
                    // a recipient.
                    if (department1 != null && (department1.NAME == "安全环保管理部" || department1.NAME == "安全环保科" || department1.NAME == "安全环保部" || department1.NAME == "安环部"))
                    {
                        //发起科室是安环部 加上所有科室类型部门下的人员
                        var tbDpids = GetEntities<T_FM_USER>(t => t.Nav_Department.DEPARTMENT_TYPE == (int)BaseData.Domain.Enums.FMDepartmentType.部门 && t.ENABLE_STATUS == 0 && !t.CODE.Contains("admin"), new BaseFilter(entity.ORG_ID)).Select(t => t.ID);
                        // Ids already present are skipped, so each user gets at most one demand
                        // row and one task.
                        allSendUserIds.AddRange(tbDpids.Where(t => !allSendUserIds.Contains(t)).ToList());
                    }
                    //所有待通知人员
                    var allUsers = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && allSendUserIds.Contains(t.ID) && !t.CODE.Contains("admin"), new BaseFilter(entity.ORG_ID));
                    List<Guid?> departmentIdUsers = new List<Guid?>();
                    List<string?> departmentNameUsers = new List<string?>();
                    List<Guid> taskIds = new List<Guid>();
                    List<string> names = new List<string>();
                    // Builds two lists in step with allSendUserIds. An id with no match in
                    // allUsers, for example a disabled user, still gets null entries, so index i
                    // refers to the same user in all three lists.
                    foreach (var user in allSendUserIds)
                    {
                        var tu = allUsers.FirstOrDefault(t => t.ID == user);
                        departmentIdUsers.Add(tu?.DEPARTMENT_ID);
                        departmentNameUsers.Add(tu?.NAME);
                    }
                    // One demand row per recipient, with OK = 0 meaning not yet submitted. The
                    // demand's new ID is also passed as that user's task id, which links each
                    // notification to its demand row, and every task gets the same title.
                    for (int i = 0; i < allSendUserIds.Count; i++)
                    {
                        Guid newId = Guid.NewGuid();
                        Nav_Demands.Add(new T_SE_TRAIN_SURVEY_LIST_DEMAND
                        {
                            ID = newId,
                            SURVEY_ID = entity.ID,
                            USER_ID = allSendUserIds[i],
                            DEPARTMENT_ID = departmentIdUsers[i],
                            OK = 0,
                            ORG_ID = entity.ORG_ID
                        });
                        taskIds.Add(newId);
                        names.Add("培训需求调查填报");
                    }
                    //发送通知
                    noticeTask = NotificationTaskService.InsertUserNoticeTaskModels(names, taskIds, entity.ORG_ID, allSendUserIds, departmentNameUsers, DateTime.Now, entity.END_TIME.Value, 0, "SE007_INPUTPAGE");
                }
                // Referenced entities are cleared so that the batch saves below receive only the
                // join rows themselves.
                joinDepartment.ForEach(p =>
                {
                    p.Nav_Department = null;
                });
                points.ForEach(p =>
                {
                    p.Nav_Point = null;
                });
                entity.Nav_JoinDepartment = null;
                entity.Nav_Points = null;
                // The survey's own navigation lists are nulled; the join rows, points and new
                // demands are written by separate batch calls instead.
                entity.Nav_Demands = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;
                // A non-empty TaskID means the request came from a notification task, which is
                // closed here with the SE007_SHOWPRINT code.
                if (entity.TaskID != Guid.Empty)
                {
                    //如果是通知完成则完成通知模块
                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE007_SHOWPRINT");
                }
                // The survey, its child rows, the new demands, the new tasks and the finished task
                // are written together in one commit.
                UnifiedCommit(() =>
                {
                    this.UpdateEntityNoCommit(entity);
                    //参培人员
                    if (joinDepartment != null && joinDepartment.Any()) BantchSaveEntityNoCommit(joinDepartment);
                    //调查内容
                    if (points != null && points.Any()) BantchSaveEntityNoCommit(points);
                    //待办
                    if (Nav_Demands != null && Nav_Demands.Any()) BantchAddEntityNoCommit(Nav_Demands);
                    if (noticeTask != null && noticeTask.Any()) BantchAddEntityNoCommit(noticeTask);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                });
                return true;
            });
        }


        /// <summary>
        /// 提交数据到最终版
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SubmitReport")]
        public JsonActionResult<bool> SubmitReport([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Parameter2 carries the notification task id and Parameter1 the survey id; new
                // Guid throws on a null or malformed value.
                Guid uid = new Guid(filter.Parameter2);
                var data = GetEntity<T_SE_TRAIN_SURVEY>(filter.Parameter1);
                // Only a survey in status 审阅中 can be moved to 已完成.
                if (data == null || data.STATUS != SETrainSurveyStatus.审阅中)
                {
                    throw new Exception("当前状记不可提交审阅");
                }
                data.STATUS = SETrainSurveyStatus.已完成;
                T_FM_NOTIFICATION_TASK finishNoitice = NotificationTaskService.GetTaskFinishModel(uid, "");
                UnifiedCommit(() =>
                {
                    // Only the STATUS column is written back.
                    this.UpdateEntityNoCommit(data, "STATUS");
                    if (finishNoitice != null) UpdateEntityNoCommit(finishNoitice);
                });
                return true;
            });
        }
       
        /// <summary>
        /// 获取单个需求数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetUserDemand")]
        public JsonActionResult<T_SE_TRAIN_SURVEY_LIST_DEMAND> GetUserDemand([FromBody] KeywordFilter filter)
        {
            // The current user id is combined with the caller's filter, and the first matching
            // demand is returned; TotalCount is 1 or 0 accordingly.
            var uid = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
            var res = GetEntity<T_SE_TRAIN_SURVEY_LIST_DEMAND>(t => t.USER_ID == uid, filter);
            return new JsonActionResult<T_SE_TRAIN_SURVEY_LIST_DEMAND>
            {
                IsSuccessful = res != null,
                TotalCount = res == null ? 0 : 1,
                Data = res,
                ErrorMessage = res == null ? "未查到相应数据" : null
            };
        }
        /// <summary>
        /// 提交某个人的需求--会有多次提交的需求
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SubmitUserDemand")]
        public JsonActionResult<bool> SubmitUserDemand([FromBody] T_SE_TRAIN_SURVEY_LIST_DEMAND entity)
        {
            return SafeExecute(() =>
            {
                // The stored row must exist and belong to the current session user, otherwise the
                // request is rejected as not found.
                var oldDemand = GetEntity<T_SE_TRAIN_SURVEY_LIST_DEMAND>(t => t.ID == entity.ID);
                if (oldDemand == null || oldDemand.USER_ID != NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID)
                {
                    throw new Exception("未查到相应数据");
                }
                // USER_ID is taken from the stored row, so the client cannot move a demand to
                // another user.
                entity.USER_ID = oldDemand.USER_ID;
                //已提交 标志：已提交的不可修改
                if (entity.OK == 1 || oldDemand.OK == 1)
                {
                    throw new Exception("已提交的数据不可更改");
                }
                T_FM_NOTIFICATION_TASK finishNotice = null;
                // The items are detached from the demand and their back references cleared,
                // because they are saved by their own batch call.
                var items = entity.Nav_Items;
                entity.Nav_Items = null;
                foreach (var item in items)
                {
                    item.Nav_DEMAND = null;
                }
                //如果类型是提交，则标志问卷为已完成，流程提交
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //先判断问卷是否已通过截止时间
                    var sur = GetEntity<T_SE_TRAIN_SURVEY>(t => t.ID == entity.SURVEY_ID);
                    if (sur != null)
                    {
                        // After the deadline the user's task is still finished, in its own commit,
                        // before the exception rejects the demand itself.
                        if (DateTime.Now > sur.END_TIME)
                        {
                            finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                            UnifiedCommit(() =>
                            {
                                this.UpdateEntityNoCommit(finishNotice);
                            });
                            throw new Exception("已过截止时间!");
                        }
                    }
                    // Deleted items are not counted; a submission needs at least one remaining
                    // item or a non-null OTHER.
                    int itemcount = items.Count(t => !t.IS_DELETED);
                    if (itemcount == 0 && entity.OTHER == null)
                    {
                        throw new Exception("请选择需求或填写其他");
                    }
                    // Marking OK = 1 makes later calls fail the locked check above.
                    entity.OK = 1;
                    finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                }
                UnifiedCommit(() =>
                {
                    this.UpdateEntityNoCommit(entity);
                    //条目需求
                    BantchSaveEntityNoCommit(items);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                });
                return true;

            });
        }
        /// <summary>
        /// 递归获取所有下级人员
        /// </summary>
        /// <param name="users"></param>
        /// <param name="departID"></param>
        /// <param name="getChild"></param>
        private void GetUsersTree(List<T_FM_USER> users, Guid departID, bool getChild = false)
        {
            // Loads the users of one department without an org restriction; with getChild set, it
            // recurses depth-first into each child department. Every level appends to the same
            // users list.
            var list = GetEntities<T_FM_USER>(it => it.DEPARTMENT_ID == departID, new BaseFilter(default(Guid?)), "Nav_Department").ToList();
            if (list != null && list.Count > 0)
            {
                users.AddRange(list);
            }
            if (getChild)
            {
                var departments = GetEntities<T_FM_DEPARTMENT>(it => it.PARENT_ID == departID, new BaseFilter(default(Guid?))).ToList();
                if (departments != null && departments.Count > 0)
                {
                    departments.ForEach(d => GetUsersTree(users, d.ID, getChild));
                }
            }
        }
        /// <summary>
        /// 根据传入的科室获取下面的所有人员id
        /// </summary>
        /// <param name="departmentIDs"></param>
        /// <param name="orgId"></param>
        /// <returns></returns>
        [HttpPost, Route("GetDepartmentUsers")]
        public List<Guid> GetDepartmentUsers(List<Guid> departmentIDs, Guid? orgId)
        {
            // Returns the enabled non-admin users of the given departments and all of their
            // descendants within orgId. Example: A has child B, and B has child C; input [A]
            // expands to [A, B, C], and the users of all three are returned.
            List<Guid> idList = new List<Guid>();
            // 递归获取所有科室ID
            List<Guid> outputDepartmentIds = new List<Guid>();
            GetDepartmentIds(departmentIDs, orgId, ref outputDepartmentIds);
            var userIds = GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0 && i.DEPARTMENT_ID != null && outputDepartmentIds.Contains((Guid)i.DEPARTMENT_ID) && !i.CODE.Contains("admin"), new BaseFilter(orgId)).Select(t => t.ID).ToList();
            idList.AddRange(userIds);
            return idList;
        }
        /// <summary>
        /// 递归得到所有科室ID
        /// </summary>
        /// <param name="departmentIdList"></param>
        /// <param name="orgId"></param>
        /// <param name="departmentIds"></param>
        private void GetDepartmentIds(List<Guid> departmentIdList, Guid? orgId, ref List<Guid> departmentIds)
        {
            // Each call adds one whole level of departments and then fetches all of their children
            // with a single query. Recursion stops at the first level with no children.
            departmentIds.AddRange(departmentIdList);
            var list = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentIdList.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId));
            if (list != null && list.Any())
            {
                var ids = list.Select(t => t.ID).Distinct().ToList();
                GetDepartmentIds(ids, orgId, ref departmentIds);
            }
        }
        /// <summary>
        /// 带订单
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SE_TRAIN_SURVEY> OrderPaged([FromBody] BasePageFilter filter)
        {
            // Only surveys whose TASK_ID is set are listed; paging and ordering come from the
            // filter passed to WitOrderPaged.
            var data = WitOrderPaged<T_SE_TRAIN_SURVEY>(t => (t.TASK_ID != null), filter);
            return data;
        }
    }
}
