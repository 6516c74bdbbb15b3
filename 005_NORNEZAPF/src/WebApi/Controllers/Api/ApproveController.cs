/*
 * Provides HTTP endpoints for approval records (T_PF_APPROVE headers with their
 * T_PF_APPROVE_DETAIL nodes) and moves an approval through its numbered nodes. Submit and Reject
 * reload the stored header with its details, close the acting node and its open notification task,
 * and then do one of three things: reject the approval, finish it, or make the next NUM group
 * current and notify its approvers. DoneLaterApproverDeal and GetApproveNodes decide which nodes
 * are still pending. When an approval finishes, the linked business record is found by reflection
 * from the form's table or page name and updated in the same commit; otherwise one of two job
 * handlers runs, with the approval writes passed in as a callback. The other endpoints look up
 * approvals and reject text for a business record, hand a node to another user on complaint,
 * withdraw an approval, log callback failures and pass plain CRUD to the base helpers.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using CSRedis;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.Internal;
using Newtonsoft.Json;
using StackExchange.Redis;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Principal;
using System.Xml.Linq;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 审批流表 接口。
    /// </summary>
    [Route("api/PF/PFApprove")]
    [Route("api/PF/Approve")]
    public class ApproveController : AuthorizeApiController<T_PF_APPROVE>
    {
        #region 构造函数注入
        /// <summary>
        /// Creates the pending-task notices: SendNotificationTask in Submit, and
        /// InsertUserNoticeTaskModel(s) when a crucial-license job builds its disclosure form.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Used only by AddLog, to record callbacks that failed to run.
        /// </summary>
        private IPFSysLogService SysLogService { get; set; }

        private IRepository Repository { get; set; }

        /// <summary>
        /// Supplies the serial code for a newly built technical disclosure form.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }

        private IFMDepartmentService DepartmentService { get; set; }

        private IFMUserService UserService { get; set; }

        public ApproveController(IFMNotificationTaskService notificationTaskService, IPFSysLogService sysLogService,
            IRepository repository , IPFCodeRuleService codeRuleService , IFMDepartmentService departmentService , IFMUserService userService
            )
        {
            NotificationTaskService = notificationTaskService;
            SysLogService = sysLogService;
            Repository = repository;
            CodeRuleService = codeRuleService;    
            DepartmentService = departmentService;
            UserService = userService;
        }
        #endregion

        /// <summary>
        /// 全字段更新审批数据，用于编辑表单时审批数据的更新。
        /// </summary>
        /// <param name="entity">审批对象</param>
        /// <returns>返回更新结果</returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_PF_APPROVE entity)
        {
            // The detail list is taken off the header before UpdateEntityNoCommit, so the header
            // and its details go through separate calls. With a null detail list only the header
            // is written. Both calls run inside one UnifiedCommit.
            return SafeExecute<bool>(() =>
            {
                var details = entity.Nav_ApproveDetails;
                entity.Nav_ApproveDetails = null;
                UnifiedCommit(() =>                              
                {
                    UpdateEntityNoCommit(entity);
                    if (details != null)
                        BantchSaveEntityNoCommit(details);
                });
                return true;
            });
        }

        /// <summary>
        /// 提交审批
        /// </summary>
        /// <param name="entity">审批对象</param>
        /// <returns>返回回调接口。</returns>
        [HttpPost]
        [Route("Submit")]
        public JsonActionResult<string> Submit([FromBody] T_PF_APPROVE entity)
        {
            // Returns the header's CALLBACK_INTERFACE once the approval is finished, and an empty
            // string otherwise. The two job callbacks are the exception: they are handled in place
            // and return an empty string. Only the node ID, its new status and its context are
            // taken from the request node; everything else is read from the database.
            return SafeExecute(() =>
            {
                string returnCallbackInterface = string.Empty;//回调接口
                //获取审批流表单对象
                var dbApprove = GetEntity<T_PF_APPROVE>(entity.ID.ToString(), false, "Nav_ApproveDetails");
                if (dbApprove == null)//审批流对象不存在审核数据
                    ThrowError("020027");
                // Only a header still in 等待审批 may be submitted, and only through a node flagged
                // IS_CURRENT. Submitting the same node twice fails that check, because the flag is
                // cleared below.
                if (dbApprove.APPROVE_STATUS != (int)ApproveStatus.等待审批)//审批流已经处于审核中分支状态，数据不允许提交
                    ThrowError("020028");

                // The node is matched by ID against the freshly loaded details, not taken from the
                // request object.
                var node = dbApprove.Nav_ApproveDetails.FirstOrDefault(i => i.ID == entity.CurrentNode.ID);
                if (!node.IS_CURRENT)//如果该节点不是当前节点，则不允许操作
                    ThrowError("020030");

                // The task is the one raised for this approval and this node's approver that is
                // still 未办理. It closes as 已完成, or as 已完成超时 when the current time is past
                // TASK_ENDDT. A missing task is allowed and is skipped in every write below.
                var task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID == entity.ID && i.USER_ID == node.APPROVE_USER_ID && i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.未办理), false);
                if (task != null)
                {
                    task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                    task.TASK_DT = DateTime.Now;
                    if (DateTime.Now > task.TASK_ENDDT)
                        task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成超时);
                }

                // The node leaves the current set whatever status the request carries; that status
                // then picks the branch that follows.
                node.NODE_APPROVE_TIME = DateTime.Now;
                node.NODE_APPROVE_STATUS = entity.CurrentNode.NODE_APPROVE_STATUS;
                node.IS_CURRENT = false;
                node.CONTEXT = entity.CurrentNode.CONTEXT;

                #region 当前动作是否为驳回
                // Rejection ends the whole approval, not just this node. The header moves to 驳回,
                // and the creator, not a later approver, gets a 24-hour task asking for a new
                // form.
                if (node.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.驳回)
                {
                    dbApprove.APPROVE_STATUS = DataHelper.GetInt(ApproveStatus.驳回);

                    // Header and details are unlinked in both directions before they are handed to
                    // separate update calls.
                    var details = dbApprove.Nav_ApproveDetails;
                    dbApprove.Nav_ApproveDetails = null;

                    details.ForEach(i => i.Nav_Approve = null);

                    List<Guid> userIds = new List<Guid>();
                    // CREATER_ID must be set; a null creator throws on .Value.
                    userIds.Add(dbApprove.CREATER_ID.Value);
                    //发送通知公告待办(参数：对应表单公告待办类型统一定义为031)
                    NotificationTaskService.SendNotificationTask(entity.NAME + "已被驳回,请重新新建表单提交审核", entity.ID, AppContext.CurrentSession.OrgId, userIds, DateTime.Now,
                        DateTime.Now.AddHours(24), 0, "PF119"
                    , () =>
                    {
                        //修改通知公告待办状态
                        if (task != null)
                            UpdateEntityNoCommit(task);
                        //修改审批单状态
                        UpdateEntityNoCommit(dbApprove);
                        //批量更新审批流明细
                        BantchUpdateEntityNoCommit(details);
                    });

                    // The task, header and detail writes are passed to SendNotificationTask as a
                    // callback instead of a UnifiedCommit here, so they travel together with the
                    // notification. The callback interface returned stays empty.
                    return returnCallbackInterface;
                }
                #endregion

                #region 审批通过
                if (node.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.已完成)
                {
                    //检查当前节点是否最后一个节点 
                    var approveDetails = dbApprove.Nav_ApproveDetails.ToList();
                    bool isLast = false;
                    // DoneLaterApproverDeal works on a new list holding the same detail objects.
                    // It may auto-complete later nodes that belong to the same approver. It sets
                    // isLast when no pending node with an approver remains at this NUM or later.
                    // The list is then put back on the header.
                    DoneLaterApproverDeal(node, node.APPROVE_USER_ID.Value, node.CONTEXT, node.NODE_APPROVE_STATUS, ref approveDetails, ref isLast);
                    dbApprove.Nav_ApproveDetails = approveDetails;

                    //如果是最后一个节点，则该单据审批完毕
                    if (isLast)
                    {
                        // Finishing sets the header to 审批完毕 and makes its CALLBACK_INTERFACE the
                        // return value.
                        dbApprove.APPROVE_STATUS = DataHelper.GetInt(ApproveStatus.审批完毕);
                        returnCallbackInterface = dbApprove.CALLBACK_INTERFACE;
                        //接口回调-激活表单为可编辑
                        var form = GetEntity<T_PF_FORM>(i => i.CODE == dbApprove.APPROVE_CODE, new BaseFilter(dbApprove.ORG_ID));
                        // The business type name is the form's TABLE_NAME. If that is empty, the
                        // EDIT_NAME of the form's top-level page edit (PARENT_ID null) is used
                        // instead. When no form is found, the reflective update is skipped.
                        var interfaceForm = form?.TABLE_NAME;
                        if (string.IsNullOrEmpty(interfaceForm) && form != null)
                        {
                            var pageEdit = GetEntity<T_PF_PAGE_EDIT>(i => i.PAGE_FORM_ID == form.ID && i.PARENT_ID == null);
                            if (pageEdit != null)
                            {
                                interfaceForm = pageEdit.EDIT_NAME;
                            }
                        }

                        if (!string.IsNullOrEmpty(interfaceForm))
                        {
                            // The name is resolved to a type, and GetMyEntity is closed over it
                            // and called with DATA_ID. The type must meet GetMyEntity's
                            // constraints (derive from MesEntityBase, public parameterless
                            // constructor), or MakeGenericMethod throws.
                            Type dbType = interfaceForm.FindTypeInCurrentDomain();
                            if (dbType != null)
                            {
                                // GetMethod with only a name finds public members only.
                                // GetMyEntity and UpdateMyEntityNoCommit must therefore stay
                                // public and keep these names; otherwise the MethodInfo is null
                                // and the call throws.
                                MethodInfo methodInfoGet = GetType().GetMethod("GetMyEntity");
                                var dataEntity = methodInfoGet.MakeGenericMethod(dbType).Invoke(this, new object[] { dbApprove.DATA_ID }); 
                                if (dataEntity != null)
                                {
                                    // Only a record that has a FLOW_STATUS property is updated.
                                    // SetValue does not convert, so the boxed int 2 needs an int
                                    // or nullable int property.
                                    PropertyInfo pinfo = dbType.GetProperty("FLOW_STATUS");
                                    if (pinfo != null)
                                    {
                                        pinfo.SetValue(dataEntity, 2);
                                        MethodInfo methodInfoUpdate = GetType().GetMethod("UpdateMyEntityNoCommit");
                                        var details = dbApprove.Nav_ApproveDetails;
                                        dbApprove.Nav_ApproveDetails = null;

                                        details.ForEach(i => i.Nav_Approve = null);
                                        // The business record update joins the task, header and
                                        // detail writes in one UnifiedCommit. The method then
                                        // returns at once, so ChangeApproveStatus at the end does
                                        // not run a second time.
                                        UnifiedCommit(() =>
                                        {
                                            //修改通知公告待办状态
                                            if (task != null)
                                                UpdateEntityNoCommit(task);
                                            //修改审批单状态
                                            UpdateEntityNoCommit(dbApprove);
                                            //批量更新审批流明细
                                            BantchUpdateEntityNoCommit(details);

                                            methodInfoUpdate.MakeGenericMethod(dbType).Invoke(this, new object[] { dataEntity });
                                        });
                                        return returnCallbackInterface;
                                    }
                                }
                            }
                        }


                        // When the reflective update did not apply, two callback values are
                        // handled here instead of being returned. The job record is updated,
                        // JobChangeApproveStatus adds the approval writes inside the same commit,
                        // and the empty string tells the caller nothing is left to call.
                        if (returnCallbackInterface == "FO/FOCrucialLicenseJob/BackUpdate")
                        {
                            BackUpdate_FOJobCrucialLicense(dbApprove.DATA_ID.ToString(), () => JobChangeApproveStatus(dbApprove, task));
                            return "";
                        }

                        // Any other callback value skips both handlers. The header is then saved
                        // by ChangeApproveStatus at the end, and CALLBACK_INTERFACE is still
                        // returned.
                        if (returnCallbackInterface == "FO/FOJobEventRecord/BackUpdate")
                        {
                            BackUpdate_FOJobEventRecord(dbApprove.DATA_ID.ToString(), () => JobChangeApproveStatus(dbApprove, task));
                            return "";
                        }
                    }
                    //如果不是最后一个节点，则继续执行
                    else
                    {
                        //是否在并行节点有节点未完成
                        var solidNodes = dbApprove.Nav_ApproveDetails.Where(i => i.NUM == entity.CurrentNode.NUM && i.ID != entity.CurrentNode.ID && i.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成);
                        // Parallel nodes share a NUM. While another node with the submitted NUM is
                        // still 未完成, nothing further changes, and the save at the end records only
                        // this node.
                        if (!solidNodes.Any())
                        {
                            //获取后续待审批节点
                            var nextNode = dbApprove.Nav_ApproveDetails.Where(i => i.NUM > entity.CurrentNode.NUM && i.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成);
                            // Later work is every node with a NUM above the submitted one that is
                            // still 未完成, which leaves out the nodes DoneLaterApproverDeal already
                            // closed.
                            if (nextNode.Any())
                            {
                                //获取当前待审批情况
                                T_PF_APPROVE_DETAIL curentApprove = null;
                                // GetApproveNodes takes the lowest NUM among them and skips nodes
                                // without an approver. A null result means every remaining pending
                                // node lacks an approver, so the approval is treated as finished.
                                GetApproveNodes(nextNode.ToList(), ref curentApprove);

                                //如果获取待审批为空，则结束 
                                if (curentApprove == null)
                                {
                                    // These are the same finishing steps as the isLast branch
                                    // above, including the FLOW_STATUS update and the early return
                                    // on success.
                                    dbApprove.APPROVE_STATUS = DataHelper.GetInt(ApproveStatus.审批完毕);
                                    returnCallbackInterface = dbApprove.CALLBACK_INTERFACE;
                                    //接口回调-激活表单为可编辑
                                    //表单编辑
                                    var form = GetEntity<T_PF_FORM>(i => i.CODE == dbApprove.APPROVE_CODE, new BaseFilter(dbApprove.ORG_ID));
                                    var interfaceForm = form?.TABLE_NAME;
                                    if (string.IsNullOrEmpty(interfaceForm) && form != null)
                                    {
                                        var pageEdit = GetEntity<T_PF_PAGE_EDIT>(i => i.PAGE_FORM_ID == form.ID && i.PARENT_ID == null);
                                        if (pageEdit != null)
                                        {
                                            interfaceForm = pageEdit.EDIT_NAME;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(interfaceForm))
                                    {
                                        Type dbType = interfaceForm.FindTypeInCurrentDomain();
                                        if (dbType != null)
                                        {
                                            MethodInfo methodInfoGet = GetType().GetMethod("GetMyEntity");
                                            var dataEntity = methodInfoGet.MakeGenericMethod(dbType).Invoke(this, new object[] { dbApprove.DATA_ID });
                                            if (dataEntity != null)
                                            {
                                                PropertyInfo pinfo = dbType.GetProperty("FLOW_STATUS");
                                                if (pinfo != null)
                                                {
                                                    pinfo.SetValue(dataEntity, 2);
                                                    MethodInfo methodInfoUpdate = GetType().GetMethod("UpdateMyEntityNoCommit");
                                                    var details = dbApprove.Nav_ApproveDetails;
                                                    dbApprove.Nav_ApproveDetails = null;

                                                    details.ForEach(i => i.Nav_Approve = null);
                                                    UnifiedCommit(() =>
                                                    {
                                                        //修改通知公告待办状态
                                                        if (task != null)
                                                            UpdateEntityNoCommit(task);
                                                        //修改审批单状态
                                                        UpdateEntityNoCommit(dbApprove);
                                                        //批量更新审批流明细
                                                        BantchUpdateEntityNoCommit(details); //这个请不要删除；

                                                        methodInfoUpdate.MakeGenericMethod(dbType).Invoke(this, new object[] { dataEntity });
                                                    });
                                                    return returnCallbackInterface;
                                                }
                                            }
                                        }
                                    }
                                }
                                //如果还有下一节点，则发送通知
                                else
                                {
                                    //将同编号的审批节点变更为当前节点
                                    var solidApproves = nextNode.Where(i => i.NUM == curentApprove.NUM && i.APPROVE_USER_ID != entity.CurrentNode.APPROVE_USER_ID);
                                    // Every node of the next NUM becomes current except those
                                    // assigned to the approver who just submitted.
                                    solidApproves.ForEach(i => i.IS_CURRENT = true);
                                    List<Guid> userIds = new List<Guid>();
                                    // Nodes without an approver are marked current but receive no
                                    // task.
                                    userIds.AddRange(solidApproves.Where(i => i.APPROVE_USER_ID != null).Select(i => i.APPROVE_USER_ID!.Value).ToArray());

                                    var details = dbApprove.Nav_ApproveDetails;
                                    details.ForEach(i => i.Nav_Approve = null);
                                    dbApprove.Nav_ApproveDetails = null;

                                    // A name ending in 审批 is used as the title unchanged; any
                                    // other name gets 待审批 appended. For example, 一般任务分析表 becomes
                                    // 一般任务分析表待审批.
                                    string titleName = entity.NAME;
                                    DateTime taskStartTime = DateTime.Now;

                                    if (!entity.NAME.EndsWith("审批"))
                                    {
                                        titleName = titleName + "待审批";
                                    }
                                    // The default task window is 24 hours from now. The forms
                                    // listed below end at the last second of a calendar day
                                    // instead.
                                    DateTime taskEndTime = DateTime.Now.AddHours(24);
                                    switch (entity.NAME)
                                    {
                                        case "作业任务识别表":
                                        case "作业任务识别分析表":
                                        case "一般任务分析表":
                                        case "关键任务分析表":
                                        case "作业许可分析表":
                                            // Formatting with "D" drops the time, and parsing it
                                            // back gives midnight. For a call at 10:30 on day N,
                                            // AddDays(2) gives midnight of day N+2, and minus one
                                            // second gives 23:59:59 on day N+1. The round trip
                                            // relies on the current culture parsing its own long
                                            // date format.
                                            taskEndTime = Convert.ToDateTime(DateTime.Now.AddDays(2).ToString("D").ToString());
                                            taskEndTime = taskEndTime.AddSeconds(-1);
                                            break;
                                        case "作业活动记录(一般作业)":
                                        case "关键许可工作票（无审批层级）":
                                        case "关键许可工作票（一级审批）":
                                        case "关键许可工作票（二级审批）":
                                        case "关键许可工作票（三级审批）":
                                        case "关键许可工作票（四级审批）":
                                            // The same round trip with one day makes the task end
                                            // at 23:59:59 on the current day.
                                            taskEndTime = Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("D").ToString());
                                            taskEndTime = taskEndTime.AddSeconds(-1);
                                           
                                            break;
                                    } 

                                    //发送通知公告待办(参数：对应表单公告待办类型统一定义为031)
                                    NotificationTaskService.SendNotificationTask(titleName, entity.ID, AppContext.CurrentSession.OrgId, userIds, taskStartTime,
                                       taskEndTime, 1, "PF119",
                                    () =>
                                    {
                                        //修改通知公告待办状态
                                        if (task != null)
                                            UpdateEntityNoCommit(task);
                                        //修改审批单状态
                                        UpdateEntityNoCommit(dbApprove);
                                        //批量更新审批流明细
                                        BantchUpdateEntityNoCommit(details);
                                    });

                                    // The writes again travel in the SendNotificationTask
                                    // callback. The empty interface is returned because the
                                    // approval is not finished.
                                    return returnCallbackInterface;
                                }
                            }
                        }
                    }
                }
                #endregion

                //更改审批流表状态
                ChangeApproveStatus(dbApprove, task);
                // Every case that did not return earlier reaches here after ChangeApproveStatus
                // has committed. These cases are: a node status other than 驳回 or 已完成, a parallel
                // group still open, no later pending node, or a finished approval whose record was
                // not updated by reflection. A value is returned only in the finished case.
                return returnCallbackInterface;
            });
        }

        /// <summary>
        /// 针对于后续审批人的相关处理
        /// 向前遍历与当前审批节点编号与当前节点相同的编号的节点
        /// </summary>
        /// <param name="currentNode">当前节点</param>
        /// <param name="OperateID">操作人Id</param>
        /// <param name="CONTEXT">操作内容</param>
        /// <param name="NODE_APPROVE_STATUS">节点状态</param>
        /// <param name="Nav_ApproveDetails">审批单</param>
        /// <param name="isLast">是否是最后一个节点</param>
        private void DoneLaterApproverDeal(T_PF_APPROVE_DETAIL currentNode, Guid OperateID, string CONTEXT,int NODE_APPROVE_STATUS, ref List<T_PF_APPROVE_DETAIL> Nav_ApproveDetails,ref bool isLast)
        {
            //根据状态判断，是否需要执行
            if (NODE_APPROVE_STATUS != (int)ApproveNodeStatus.已完成) return;

            // This looks for any other pending node that has an approver at this NUM or later.
            // Nodes with no APPROVE_USER_ID are ignored, so an approval whose remaining nodes all
            // lack approvers counts as finished.
            var isLastNode = Nav_ApproveDetails.FirstOrDefault(e => e.APPROVE_USER_ID != null &&
                                          e.NUM >= currentNode.NUM &&
                                          e.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成 &&
                                          e.ID != currentNode.ID);
            //判断是否是最后一个节点
            //如果获取待审批为空，则结束 
            if (isLastNode == null)
            {
                // isLast becomes true only here; every other path through this method sets it
                // false.
                isLast = true;
                return;
            }
            else
            {
                //是最后一个，如果当前的审批节点信息和最后一个节点信息的 审批编号是一样的，说明是和当前节点属于同一组
                isLast = false;  //初始默认设置为 不是最后一个审批节点
                // isLast has just been set false, so this block always runs.
                if (!isLast)
                {
                    //判断是否是最后一个节点，后续审批节点中是否就不存在编号一样的那种情况了
                    var isSolidNode = Nav_ApproveDetails.FirstOrDefault(e => e.NUM == currentNode.NUM
                    && e.ID != currentNode.ID
                    && e.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成);
                    //存在编号相同且未完成的节点，则不做处理
                    if (isSolidNode != null)
                    {
                        // A pending sibling with the same NUM means the parallel group is still
                        // open, so no later node is touched.
                        return;
                    }
                    //获取在审批
                    var listDoing = Nav_ApproveDetails.FindAll(e => e.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成).OrderBy(e => e.NUM).ToList();

                    //如果待审批人，不为空
                    if (listDoing != null && listDoing.Count > 0)
                    {
                        //拿到待审批人中的第一个位置状态的编号，然后获取与这个编号相同的审批人信息
                        var firstNumItems = listDoing.FindAll(e => e.NUM == listDoing[0].NUM);
                        // Within the lowest pending NUM group, the node assigned to the same
                        // operator is looked up. If that approver is not in the next group, the
                        // cascade stops.
                        var firstNumItem = firstNumItems.FirstOrDefault(e => e.APPROVE_USER_ID == OperateID);
                        if (firstNumItem == null)
                        {
                            return;
                        }

                        // The found node is completed with the submitted node's context, so one
                        // person is not asked to approve twice in a row. Example: A completes NUM
                        // 1, NUM 2 holds only A and NUM 3 holds B. NUM 2 is closed here, and the
                        // recursion from it finds B pending at NUM 3 and stops with isLast false;
                        // had nothing followed NUM 2, the recursion would set isLast true. When
                        // the group has several members, the recursion is skipped.
                        firstNumItem.NODE_APPROVE_TIME = DateTime.Now;
                        firstNumItem.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.已完成;
                        firstNumItem.IS_CURRENT = false;
                        firstNumItem.CONTEXT = CONTEXT;

                        //如果，符合要同时处理的相同编号状态的情况，那么需要
                        //检查是否处理完毕，符合当前编号的所有的操作人
                        if (firstNumItems.Count == 1)
                        {
                            //再次调用当前方法进行递归调用，如果为最后一个节点就直接退出
                            //同时避免出现一个为节点的情况，也就是只有一个编号都出问题了
                            DoneLaterApproverDeal(firstNumItem, OperateID, CONTEXT, NODE_APPROVE_STATUS, ref Nav_ApproveDetails, ref isLast);
                        }                       
                    }
                }
            }
        }

        /// <summary>
        /// 更新审批单、审批明细及提醒任务（不提交）
        /// </summary>
        /// <param name="dbApprove">审批数据</param>
        /// <param name="task">提醒任务</param>
        private void JobChangeApproveStatus(T_PF_APPROVE dbApprove, T_FM_NOTIFICATION_TASK task)
        {
            // Makes the same detach and update calls as ChangeApproveStatus but without its own
            // commit, so it can run inside a job handler's UnifiedCommit.
            var details = dbApprove.Nav_ApproveDetails;
            dbApprove.Nav_ApproveDetails = null;

            details.ForEach(i => i.Nav_Approve = null);
            if (task != null)
                UpdateEntityNoCommit(task);
            UpdateEntityNoCommit(dbApprove);
            BantchUpdateEntityNoCommit(details);
        }
        /// <summary>
        /// 更新审批单状态
        /// </summary>
        /// <param name="dbApprove">审批数据</param>
        /// <param name="task">提醒任务</param>
        private void ChangeApproveStatus(T_PF_APPROVE dbApprove, T_FM_NOTIFICATION_TASK task)
        {
            // Detaches header and details, then writes task, header and details in one
            // UnifiedCommit.
            var details = dbApprove.Nav_ApproveDetails;
            dbApprove.Nav_ApproveDetails = null;

            details.ForEach(i => i.Nav_Approve = null);

            UnifiedCommit(() =>
            {
                //修改通知公告待办状态
                if (task != null)
                    UpdateEntityNoCommit(task);
                //修改审批单状态
                UpdateEntityNoCommit(dbApprove);
                //批量更新审批流明细
                BantchUpdateEntityNoCommit(details);
            });
        }

        #region 通用获取实体方法定义

        /// <summary>
        /// Public and looked up by name through reflection in Submit and GetApproveInfo. It closes
        /// GetEntity over a type known only at run time and loads the record by ID.
        /// </summary>
        public T GetMyEntity<T>(Guid id)
           where T : MesEntityBase, new()
        {
            return GetEntity<T>(id.ToString());
        }

        /// <summary>
        /// Reflection target for GetApproveInfo; the expression argument must be built for the same
        /// T the method is closed over.
        /// </summary>
        public T GetMyEntity2<T>(Expression<Func<T, bool>> expression)
           where T : MesEntityBase, new()
        {
            return GetEntity<T>(expression);
        }

        /// <summary>
        /// Reflection target used in Submit to add the business record update to the current
        /// commit.
        /// </summary>
        public void UpdateMyEntityNoCommit<T>(T entity)
            where T : MesEntityBase, new()
        {
            UpdateEntityNoCommit(entity);
        }

        #endregion

        #region 投诉消息状态修改

        /// <summary>
        /// 点击投诉后，使用投诉接口，将审批节点及待办转给指定用户。
        /// </summary>
        /// <param name="keywordFilter">数据内容</param>
        /// <returns>投诉结果</returns>
        [HttpPost]
        [Route("Complaint")]
        public JsonActionResult<bool> Complaint([FromBody] KeywordFilter keywordFilter)
        {
            // Keyword is the node ID and Parameter1 is the user who takes it over. Both are read
            // with Guid.Parse, which throws FormatException for text that is not a GUID.
            return SafeExecute<bool>(() =>
            {
                //验证参数
                //------Keyword : 审批节点ID
                //------Parameter1 : 要投诉的用户ID
                if (string.IsNullOrEmpty(keywordFilter.Keyword))
                    ThrowError("020005");
                if (string.IsNullOrEmpty(keywordFilter.Parameter1))
                    ThrowError("020024");

                var dbApproveDetail = GetEntity<T_PF_APPROVE_DETAIL>(keywordFilter.Keyword, false, "Nav_Approve");
                if (dbApproveDetail == null)
                    ThrowError("020007");

                // The task is matched on the node's current approver before that approver is
                // replaced below, and only a 未办理 task is moved.
                var task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID == dbApproveDetail.APPROVE_ID &&
                i.USER_ID == dbApproveDetail.APPROVE_USER_ID && i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.未办理), false);
                if (task != null)
                {
                    // The task moves to the new user. USER_NAME becomes null when no user with
                    // ENABLE_STATUS 0 has that ID.
                    task.USER_ID = Guid.Parse(keywordFilter.Parameter1);
                    task.USER_NAME = GetEntity<T_FM_USER>(t => t.ID == task.USER_ID && t.ENABLE_STATUS == 0)?.NAME;
                }

                // Only APPROVE_USER_ID changes; IS_CURRENT and the node status stay as they are,
                // so the new user takes the node over in place.
                dbApproveDetail.APPROVE_USER_ID = Guid.Parse(keywordFilter.Parameter1);

                // The complaint log takes its org from the filter, not from the node.
                var complant = new T_PF_COMPLAINT_LOG();
                complant.ORG_ID = keywordFilter.OrgId;
                complant.APPROVE_DETAIL_ID = Guid.Parse(keywordFilter.Keyword);
                complant.COMPLAINT_USER_ID = Guid.Parse(keywordFilter.Parameter1);

                // The task update, the node update and the log insert run inside one
                // UnifiedCommit.
                UnifiedCommit(() =>
                {
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    if (dbApproveDetail != null)
                        UpdateEntityNoCommit<T_PF_APPROVE_DETAIL>(dbApproveDetail);
                    AddEntityNoCommit<T_PF_COMPLAINT_LOG>(complant);
                });

                return true;
            });
        }
        #endregion

        #region 获取业务表关联审批数据主键

        /// <summary>
        /// 获取对应表单审批单主键ID
        /// </summary>
        /// <param name="keywordFilter">数据内容</param>
        /// <returns>对应表单审批单主键ID</returns>
        [HttpPost]
        [Route("GetDataId")]
        public JsonActionResult<string> GetDataId([FromBody] KeywordFilter keywordFilter)
        {
            // Returns the ID of the newest approval (by CREATE_TIME) linked to a business record
            // in the filter's org, or an empty string when there is none.
            return SafeExecute<string>(() =>
            {
                var id = new Guid(keywordFilter.Keyword);
                bool app = false;
                //验证参数
                //------flag:指定参数 实际为可选参数
                //------Keyword : 表单对应id
                //------Parameter1 : 审批流表单编号 可选
                //------Parameter2 : 特殊表存在非主键关联需要修正使用，使用【【表名,ID拼接属性】】

                if (string.IsNullOrEmpty(keywordFilter.Keyword))
                    ThrowError("020005");

                if (!string.IsNullOrEmpty(keywordFilter.Parameter2))
                {
                    // Risk-submit approvals hang off the notice, so the RISK_SUBMIT_ID passed in
                    // is swapped for the notice's own ID. When no notice exists, an empty string
                    // is returned.
                    if (keywordFilter.Parameter2 == "T_BS_RISK_SUBMIT_NOTICE,RISK_SUBMIT_ID")
                    {
                        var m = GetEntity<T_BS_RISK_SUBMIT_NOTICE>(e => e.RISK_SUBMIT_ID == id);
                        if (m != null)
                            id = m.ID;
                        else
                            return "";
                    }
                    // A safety check stores the approval ID itself in APPROVE_CHECKAUDIT_ID. When
                    // that field is set, app switches the match from DATA_ID to the approval's own
                    // ID.
                    if (keywordFilter.Parameter2 == "T_BS_SAFE_CHECK,APPROVE_CHECKAUDIT_ID")
                    {
                        var m = GetEntity<T_BS_SAFE_CHECK>(e => e.ID == id);
                        if (m != null && m.APPROVE_CHECKAUDIT_ID != null)
                        {
                            id = (Guid)m.APPROVE_CHECKAUDIT_ID;
                            app = true;
                        }
                        else
                        {
                            id = Guid.Empty;
                        }
                    }
                }

                Expression<Func<T_PF_APPROVE, bool>> expression = e => e.DATA_ID == id;

                if (app)
                {
                    expression = e => e.ID == id;
                }
                // Parameter1 narrows the match by PARAM through the And extension on the
                // expression.
                if (!string.IsNullOrEmpty(keywordFilter.Parameter1))
                {
                    expression = expression.And(e => e.PARAM == keywordFilter.Parameter1);
                }

                var list = GetEntities(expression, new BaseFilter(keywordFilter.OrgId));

                //条件筛选
                var data = list.OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();
                if (data == null)
                    return "";
                else
                    return data.ID.ToString();
            });
        }
        #endregion

        #region 修改业务表关联审批流(将等待审批类型修改为已撤返)

        /// <summary>
        /// 修改业务表关联审批流(将等待审批类型修改为已撤返)
        /// </summary>
        /// <param name="dbApprove">审批流表单</param>
        /// <returns>业务表关联审批流(将等待审批类型修改为已撤返)</returns>
        [HttpPost]
        [Route("ChangeStatus")]
        public JsonActionResult<bool> ChangeStatus([FromBody] T_PF_APPROVE dbApprove)
        {
            // The header from the request body goes straight to UnifiedCommit with status 审批已撤返
            // and no detail list; no stored copy is loaded first.
            return SafeExecute<bool>(() =>
            {
                dbApprove.Nav_ApproveDetails = null;
                dbApprove.APPROVE_STATUS = (int)ApproveStatus.审批已撤返;
                // The creator's task for this approval that is 未办理 or 已完成超时 gets NOTICE_STATUS 2
                // when the current time is past TASK_ENDDT, and 1 otherwise.
                var task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID == dbApprove.ID &&
                i.USER_ID == dbApprove.CREATER_ID && (i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.未办理) ||
                i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.已完成超时)), false);

                if (task != null)
                {
                    if (DateTime.Now > task.TASK_ENDDT)
                        task.NOTICE_STATUS = 2;
                    else
                        task.NOTICE_STATUS = 1;
                    task.TASK_DT = DateTime.Now;
                }

                UnifiedCommit(() =>
                {
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    UpdateEntityNoCommit(dbApprove);
                });

                return true;
            });
        }
        #endregion
        #region 获取当前任务节点（强制审批）
        /// <summary>
        /// 获取当前任务节点（强制审批）
        /// </summary>
        /// <param name="approveDetails">审批节点集合</param>
        /// <param name="approveNode">审批节点</param>
        private static void GetApproveNodes(List<T_PF_APPROVE_DETAIL> approveDetails, ref T_PF_APPROVE_DETAIL approveNode)
        {
            // Picks the pending node with the lowest NUM. A node without an approver is removed
            // from the list passed in, and the search repeats. Example: NUM 2 has no approver and
            // NUM 3 belongs to B, so NUM 2 is removed and the second pass returns B's node. When
            // every node is removed, approveNode stays null.
            if (approveDetails == null)
                return;
            // Min is recomputed for each element the predicate tests. When several nodes share the
            // lowest NUM, the first in list order is taken.
            var searchOrder = approveDetails.FirstOrDefault(i =>
                            i.NUM == approveDetails.Min(x => x.NUM) && i.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.未完成);
            // 当审批账户不存在时视为审批完成
            if (searchOrder == null || searchOrder.APPROVE_USER_ID == null)
            {
                approveDetails.Remove(searchOrder);
                approveNode = null;
                if (!approveDetails.Any())
                    return;
                GetApproveNodes(approveDetails, ref approveNode);
            }
            else approveNode = searchOrder;
        }
        #endregion


        #region 审批流表接口


        /// <summary>
        /// 获取审批流，附带驳回接口并按节点排序明细。
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullGet")]
        public JsonActionResult<T_PF_APPROVE> FullGet([FromBody] KeywordFilter filter)
        {

            // Runs without SafeExecute and takes WitEntity's result directly.
            var entity = WitEntity(null, filter);
            if (entity.Data != null)
            {
                // REJECT_INTERFACE is filled in from the approval template on each read.
                if (entity.Data.APPROVE_TEMP_ID != null)
                {
                    var tempNav = GetEntity<T_PF_APPROVE_TEMP>(t => t.ID == entity.Data.APPROVE_TEMP_ID);
                    if (tempNav != null)
                        entity.Data.REJECT_INTERFACE = tempNav.REJECT_INTERFACE;
                }

                // Details are sorted by NUM, and parallel nodes with the same NUM by MODIFY_TIME.
                entity.Data.Nav_ApproveDetails = entity.Data.Nav_ApproveDetails.OrderBy(t => t.NUM).ThenBy(m => m.MODIFY_TIME).ToList();
            }

            return entity;
        }

        /// <summary>
        /// 驳回，只有状态为待审批的时候能被驳回。
        /// </summary>
        /// <param name="entity">审批对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Reject")]
        public JsonActionResult<string> Reject([FromBody] T_PF_APPROVE entity)
        {
            // Uses the same guards, task closing and node update as Submit. The header becomes 驳回
            // whatever status the request node carries, and the template's REJECT_INTERFACE is
            // returned.
            return SafeExecute(() =>
            {
                string returnCallbackInterface = string.Empty;//回调接口
                //获取当前执行节点明细
                var dbApprove = GetEntity<T_PF_APPROVE>(entity.ID.ToString(), false, "Nav_ApproveDetails");
                if (dbApprove == null)
                    ThrowError("020027");
                if (dbApprove.APPROVE_STATUS != (int)ApproveStatus.等待审批)
                    ThrowError("020028");

                var node = dbApprove.Nav_ApproveDetails.FirstOrDefault(i => i.ID == entity.CurrentNode.ID);
                if (!node.IS_CURRENT)
                    ThrowError("020030");

                var task = GetEntity<T_FM_NOTIFICATION_TASK>(i => i.SOURCE_DATA_ID == entity.ID && i.USER_ID == node.APPROVE_USER_ID &&
                i.NOTICE_STATUS == DataHelper.GetInt(FMNoticeStatusEnum.未办理), false);
                if (task != null)
                {
                    task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成);
                    task.TASK_DT = DateTime.Now;
                    if (DateTime.Now > task.TASK_ENDDT)
                        task.NOTICE_STATUS = DataHelper.GetInt(FMNoticeStatusEnum.已完成超时);
                }

                node.NODE_APPROVE_TIME = DateTime.Now;
                node.NODE_APPROVE_STATUS = entity.CurrentNode.NODE_APPROVE_STATUS;
                node.IS_CURRENT = false;
                node.CONTEXT = entity.CurrentNode.CONTEXT;


                dbApprove.APPROVE_STATUS = DataHelper.GetInt(ApproveStatus.驳回);

                var details = dbApprove.Nav_ApproveDetails;
                dbApprove.Nav_ApproveDetails = null;

                details.ForEach(i => i.Nav_Approve = null);

                // The template is read before UnifiedCommit, so the reject interface is known
                // before any write. A missing template or an empty REJECT_INTERFACE calls
                // ThrowError with the same code as the IS_CURRENT check.
                var temp = GetEntity<T_PF_APPROVE_TEMP>(t => t.ID == dbApprove.APPROVE_TEMP_ID);
                if (temp != null && !string.IsNullOrEmpty(temp.REJECT_INTERFACE))
                    returnCallbackInterface = temp.REJECT_INTERFACE;
                else
                    ThrowError("020030");
                // Task, header and details are written together, as in Submit.
                UnifiedCommit(() =>
                {
                    //修改通知公告待办状态
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    //修改审批单状态
                    UpdateEntityNoCommit(dbApprove);
                    //批量更新审批流明细
                    BantchUpdateEntityNoCommit(details);
                });
                return returnCallbackInterface;
            });
        }

        /// <summary>
        /// 获取业务数据最新审批的驳回内容
        /// </summary>
        /// <param name="id">业务数据ID</param>
        /// <returns>驳回人及驳回内容</returns>
        [HttpPost]
        [Route("GetRejectContent")]
        public JsonActionResult<string> GetRejectContent(string id)
        {
            // Takes the newest approval for the business record in the session's org and finds a
            // node in 驳回. It returns the approver's name followed by 驳回，内容： and the context. It
            // returns an empty string when there is no approval, no detail or no rejected node.
            return SafeExecute(() =>
            {
                string content = string.Empty;
                var filter = new BaseFilter(AppContext.CurrentSession.OrgId);
                filter.SelectField = new List<string> { "Nav_ApproveDetails" };
                var approve = GetEntities<T_PF_APPROVE>(t => t.DATA_ID == Guid.Parse(id), filter).OrderByDescending(m => m.CREATE_TIME).FirstOrDefault();
                if (approve != null && approve.Nav_ApproveDetails.Any())
                {
                    var detail = approve.Nav_ApproveDetails.FirstOrDefault(t => t.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.驳回);
                    if (detail != null)
                    {
                        var user = GetEntity<T_FM_USER>(t => t.ID == detail.APPROVE_USER_ID && t.ENABLE_STATUS == 0);
                        // A disabled or missing user leaves the name empty, so the text starts
                        // with 驳回.
                        content = user?.NAME + "驳回，内容：" + detail.CONTEXT;
                    }
                }
                return content;
            });
        }

        /// <summary>
        /// 根据审批单ID获取驳回内容
        /// </summary>
        /// <param name="ApproveID">审批单ID</param>
        /// <returns>驳回内容</returns>
        [HttpGet]
        [Route("GetRejectContentByAPPID")]
        public JsonActionResult<string> GetRejectContentByAPPID(string ApproveID)
        {
            // Empty, malformed or unmatched input raises a plain Exception with the message shown,
            // not a ThrowError code.
            return SafeExecute<string>(() =>
            {
                if (string.IsNullOrEmpty(ApproveID))
                {
                    throw new Exception("传参有误");
                }
                Guid appID = Guid.Empty;
                try
                {
                    appID = new Guid(ApproveID);
                }
                catch
                {
                    throw new Exception("传参有误");
                }
                // Cancelled nodes (ISCANCEL) are skipped. The user lookup below has no
                // ENABLE_STATUS filter, unlike the one in GetRejectContent.
                var approveDetail = GetEntity<T_PF_APPROVE_DETAIL>(e => e.APPROVE_ID == appID && !e.ISCANCEL && e.NODE_APPROVE_STATUS == (int)ApproveNodeStatus.驳回);
                string result;
                if (approveDetail != null)
                {
                    var user = GetEntity<T_FM_USER>(t => t.ID == approveDetail.APPROVE_USER_ID);
                    // Request type 2 gets two lines: the context, then the approver name with
                    // MODIFY_TIME formatted yyyy-MM-dd HH:mm in parentheses, or the time alone
                    // when no user is found. Other requests get the name, 驳回内容： and the context.
                    if (DataHelper.GetRequestType(Request.Headers) == 2)
                    {
                        result = approveDetail.CONTEXT + "\r\n" + (user != null ? user.NAME + "（" + approveDetail.MODIFY_TIME.Value.ToString("yyyy-MM-dd HH:mm") + "）" : approveDetail.MODIFY_TIME.Value.ToString("yyyy-MM-dd HH:mm"));
                    }
                    else
                    {
                        result = user?.NAME + " 驳回内容：" + approveDetail.CONTEXT;
                    }
                }
                else
                {
                    throw new Exception("未获取到驳回信息！");
                }
                return result;
            });
        }

        #endregion

        #region 审批流表接口(特殊分支)
        #region 会议会议纪要状态驳回
        /// <summary>
        /// 会议会议纪要状态驳回
        /// </summary>
        /// <param name="id">对应的ID号</param>
        /// <returns>会议会议纪要状态驳回结果</returns>
        public bool MeetingMinutesBack(string id)
        {
            // Public without route attributes. It sets the meeting minutes STATUS to
            // PFStandardStatus.驳回 and commits that record alone.
            Guid guid = new Guid(id);
            var entity = GetEntity<T_SC_MT_MEETING_MINUTES>(guid);
            entity.STATUS = PFStandardStatus.驳回;
            UnifiedCommit(() =>
            {
                if (entity != null)
                    UpdateEntityNoCommit(entity);
            });
            return true;
        }
        #endregion

        #region 驳回关键作业许可，并且创建一个新的临时清单。
        /// <summary>
        /// 编辑关键作业/许可工作票状态：
        /// </summary>
        /// <param name="id">对应的ID号</param>
        /// <param name="action">驳回后执行的动作</param>
        /// <returns>编辑关键作业/许可工作票状态结果</returns>
        private bool BackUpdate_FOJobCrucialLicense(string id, Action action)
        {
            //获取关键作业许可证
            var entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(id, "Nav_OperationStep", "Nav_ApplyUser", "Nav_CrucialLicensePerson");

            //初始化作业票状态
            entity.IS_PUBLISH = 2;

            //创建技术交底表
            var tech = new T_FO_TECH_DISCLOSURE_FROM();
            // Runs for the FO/FOCrucialLicenseJob/BackUpdate callback and sets IS_PUBLISH to 2.
            // When no disclosure form exists yet for the job, it builds one with its participants
            // and pending tasks. When one exists, IS_PUBLISH becomes 5 and nothing else is
            // created. techUsers collects the participants.
            var techUsers = new List<T_FO_TECH_DISCLOSURE_PERSON>();

            //存储班长、许可批准人、专业审核人、作业负责人
            var notices = new List<T_FM_NOTIFICATION_TASK>();

            // The form's JOB_NAME_ID holds the job's ID.
            var techEntity = GetEntity<T_FO_TECH_DISCLOSURE_FROM>(t => t.JOB_NAME_ID == entity.ID);

            //如果存在则不做处理
            if (techEntity == null)
            {
                #region 如果不存在技术交底表，则创建对应的交底表。
                // One serial is requested for the disclosure form type in the job's org.
                // NewGenSerial returns a comma-separated string, and its first part becomes CODE.
                var codeFilter = new SystemCodeFilter();
                codeFilter.CodeType = (int)ApplicationEnum.技术交底表;
                codeFilter.Count = 1;
                codeFilter.OrgId = entity.ORG_ID;

                var serialNo = CodeRuleService.NewGenSerial(codeFilter);
                var serialNos = serialNo.Split(',');
                tech.CODE = serialNos[0];
                tech.ORG_ID = entity.ORG_ID;
                tech.OPERATION_STEP_ID = entity.OPERATION_STEP_ID;
                tech.JOB_NAME_ID = entity.ID;
                tech.JOB_LOCATION = entity.JOB_LOCATION;
                // The applicant becomes the disclosure person and receives the form's task below.
                tech.DISCLOSURE_PERSON_ID = entity.APPLY_USER_ID;
                tech.IS_AUTO = 1;
                tech.IS_OUTSOURCE = false;
                tech.RELATED_ID = null;

                //盘车员列表
                if (entity.MONITOR_USER_ID != null)
                {
                    var techUser = new T_FO_TECH_DISCLOSURE_PERSON();
                    techUser.ORG_ID = entity.ORG_ID;
                    techUser.USER_ID = entity.MONITOR_USER_ID;
                    // tech.ID is read before the form is saved. Each participant and the
                    // applicant's task therefore point to whatever ID the new object holds at this
                    // point.
                    techUser.TECH_DISCLOSURE_FROM_ID = tech.ID;
                    techUser.CREATER_ID = entity.CREATER_ID;
                    techUsers.Add(techUser);
                }
                if (entity.Nav_CrucialLicensePerson != null && entity.Nav_CrucialLicensePerson.Any())
                {
                    entity.Nav_CrucialLicensePerson.ForEach(t =>
                    {
                        var techUser = new T_FO_TECH_DISCLOSURE_PERSON();
                        techUser.ORG_ID = t.ORG_ID;
                        techUser.USER_ID = t.USER_ID;
                        techUser.TECH_DISCLOSURE_FROM_ID = tech.ID;
                        techUser.CREATER_ID = t.CREATER_ID;
                        techUsers.Add(techUser);
                    });
                }

                //如果作业负责人和盘车员为相同，则为切换中
                techUsers = techUsers.Distinct(t => t.USER_ID).ToList();

                //获取对应的作业负责人以及许可批准人、专业审核人
                var userIds = entity.Nav_CrucialLicensePerson.Select(t => t.USER_ID!.Value).Distinct().ToList();

                // Participants are de-duplicated by USER_ID, because the monitor user may also be
                // a license person. The monitor gets DEAL_STATUS 切换中 only when not among the
                // license persons. userIds holds the distinct license-person IDs; a null USER_ID
                // throws on .Value.
                if (entity.MONITOR_USER_ID != null && !userIds.Contains(entity.MONITOR_USER_ID.Value))
                {
                    techUsers.Where(t => t.USER_ID == entity.MONITOR_USER_ID).ForEach(m => m.DEAL_STATUS = FOUserShiftStatusEnum.切换中);
                }

                // noticeDatas holds one name per entry of userIds, in the same order, and null for
                // an ID with no enabled user. The two lists therefore line up by index when passed
                // to InsertUserNoticeTaskModels.
                var noticeDatas = new List<String>();

                // One query loads the enabled users for both the license persons and the
                // applicant.
                var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0 && (userIds.Contains(t.ID) || t.ID == entity.APPLY_USER_ID), new Infrastructure.Core.BaseFilter(entity.ORG_ID));
                var us = users.FirstOrDefault(t => t.ID == entity.APPLY_USER_ID);

                userIds.ForEach(u =>
                {
                    var ur = users.FirstOrDefault(t => t.ID == u);
                    noticeDatas.Add(ur?.NAME);
                });

                //发送班长以及盘车员的通知
                if (us != null)
                {
                    // The applicant's task points at the disclosure form (tech.ID) and ends at
                    // JOB_DATE, which must be set. Titles carry JOB_DATE as a short date string
                    // with its slashes removed.
                    notices.Add(NotificationTaskService.InsertUserNoticeTaskModel("安全技术交底表(" + entity.JOB_DATE.Value.ToShortDateString().Replace("/", "") + ")",
                    tech.ID, entity.ORG_ID, entity.APPLY_USER_ID.Value, us?.NAME, DateTime.Now, entity.JOB_DATE.Value, 0, "FO019"));
                }


                // License persons get a confirmation task that points at the job itself rather
                // than at the form.
                if (userIds != null && userIds.Any())
                {
                    //发送作业负责人、许可批准人、专业审核人
                    notices.AddRange(NotificationTaskService.InsertUserNoticeTaskModels("关键作业/许可作业工作票确认(" + entity.JOB_DATE.Value.ToShortDateString().Replace("/", "") + ")",
                   entity.ID, entity.ORG_ID, userIds, noticeDatas, DateTime.Now, entity.JOB_DATE.Value, 0, "FO017_SHOWPRINT"));
                }
                #endregion
            }
            //如果已经存在技术交底表
            else
            {
                //技术交底表设置为计商拒绝
                entity.IS_PUBLISH = 5;

                // Nulling these makes the commit below update only the job and run the action.
                tech = null;
                techUsers = null;
                notices = null;
            }


            // The job writes and the approval writes from action run inside one UnifiedCommit
            // call, so the approval is finished in the same commit as the job changes.
            UnifiedCommit(() =>
            {
                //处理关键作业状态
                if (entity != null)
                    UpdateEntityNoCommit(entity);

                //发送给相关人员信息，待办信息发起
                if (notices != null && notices.Any())
                    BantchSaveEntityNoCommit(notices);

                //关键作业技术信息传达表单信息
                if (tech != null)
                    UpdateEntityNoCommit(tech);

                //关键作业技术信息传达-人员信息
                if (techUsers != null && techUsers.Any())
                    BantchSaveEntityNoCommit(techUsers);

                // From Submit, action is JobChangeApproveStatus, which adds the task, header and
                // detail updates without committing on its own.
                if (action != null)
                    action();
            });
            return true;
        }
        #endregion

        #region 驳回动火记录表
        /// <summary>
        /// 驳回动火记录表
        /// </summary>
        /// <param name="id">ID号</param>
        /// <param name="action">执行驳回后的动作</param>
        /// <returns>动火记录表编辑结果</returns>
        private bool BackUpdate_FOJobEventRecord(string id, Action action)
        {
            //获取关键作业许可证
            var entity = GetEntity<T_FO_JOB_EVENT_RECORD>(id, "Nav_Details");

            //关键作业许可证动火记录表状态设置
            entity.FORM_STATUS = 2;


            // Runs for the FO/FOJobEventRecord/BackUpdate callback. The event record, with
            // FORM_STATUS set to 2, is committed together with the approval writes from action.
            UnifiedCommit(() =>
            {
                //处理关键作业状态
                if (entity != null)
                    UpdateEntityNoCommit(entity);
                if (action != null)
                    action();
            });
            return true;
        }

        #endregion
        #endregion

        #region 审批流表接口
        /// <summary>
        /// Lists approvals matching the filter through WitEntities, with no extra condition (null
        /// first argument).
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_APPROVE>> Entities([FromBody] KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }


        /// <summary>
        /// Same as Entities, through the ordering helper WitOrderEntities.
        /// </summary>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_APPROVE>> OrderEntities([FromBody] KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }


        /// <summary>
        /// Paged list through WitPaged, with no extra condition.
        /// </summary>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_APPROVE> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }


        /// <summary>
        /// Paged list through the ordering helper WitOrderPaged.
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_APPROVE> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }


        /// <summary>
        /// Deletes by ID through WitRealDelete; exposed over GET.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitRealDelete(id);
        }


        /// <summary>
        /// Stores the header as sent through WitUpdate, with none of Submit's node logic.
        /// </summary>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_PF_APPROVE entity)
        {
            return WitUpdate(entity);
        }


        /// <summary>
        /// A null body or null Data passes null on to WitBantchUpdate.
        /// </summary>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_PF_APPROVE> entity)
        {
            return WitBantchUpdate(entity?.Data);
        }


        /// <summary>
        /// Deletes several approvals through WitRealBatchDelete, also over GET.
        /// </summary>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitRealBatchDelete(ids);
        }
        #endregion      
        #region 审批流表接口    
        /// <summary>
        /// Plain read through WitEntity, without the sorting and REJECT_INTERFACE that FullGet
        /// adds.
        /// </summary>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_APPROVE> Get([FromBody] KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }


        #endregion

        /// <summary>
        /// 实时记录审批异常
        /// </summary>
        /// <param name="entity">审批对象</param>
        /// <returns></returns>
        [HttpPost]
        [Route("AddLog")]
        public JsonActionResult<bool> AddLog([FromBody] T_PF_APPROVE entity)
        {
            // Records a failed callback. The whole approval is serialized to JSON as the log
            // content. The message names the callback interface, the approval ID and DATA_ID, or
            // is empty when CALLBACK_INTERFACE is empty. ORG_ID and the session's UserID must be
            // set, since both are cast or unwrapped.
            return SafeExecute(() => {
                Guid? userid = AppContext.CurrentSession.UserID;
                string contentLog = "APPROVE:" + JsonConvert.SerializeObject(entity);
                SysLogService.AddLog((Guid)entity.ORG_ID, userid.Value, PFSysLogTypeEnum.功能修复, "PF119", "审批流回调失败-lsk记录", string.IsNullOrEmpty(entity.CALLBACK_INTERFACE) ? "" : ("未执行回调：" + entity.CALLBACK_INTERFACE + "ID=(" + entity.ID.ToString() + ")&DATA_ID=(" + entity.DATA_ID.ToString()) + ")", contentLog);
               return true;
            });
        }

        /// <summary>
        /// 根据DATAID获取审批记录
        /// </summary>
        /// <param name="keywordFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetApproveInfo")]
        public JsonActionResult<List<T_PF_APPROVE>> GetApproveInfo([FromBody] KeywordFilter keywordFilter)
        {
            // Returns every approval for a business record in the filter's org, newest first, or
            // null when none match. Each one is loaded with its nodes, approvers and signature
            // files down to the stored file.
            return SafeExecute(() =>
            {
                var id = new Guid(keywordFilter.Keyword);
                //是否切换对方ID
                bool flag = false;
                //验证参数
                //------flag:指定参数 实际为可选参数
                //------Keyword : 表单对应id
                //------Parameter1 : 审批流表单编号 可选
                //------Parameter2 : 特殊表存在非主键关联需要修正使用ID拼接属性】】

                if (string.IsNullOrEmpty(keywordFilter.Keyword))
                    ThrowError("020005");
                if (!string.IsNullOrEmpty(keywordFilter.Parameter2))
                {
                    // Parameter2 must have the form table,field; without a comma, ff[1] throws. An
                    // unknown table name leaves the ID unchanged.
                    var ff = keywordFilter.Parameter2.Split(',');
                    string tableName = ff[0];
                    string field = ff[1];
                    Type dbType = tableName.FindTypeInCurrentDomain();
                    if (dbType != null)
                    {
                        if (keywordFilter.Parameter2 == "T_BS_RISK_SUBMIT_NOTICE,RISK_SUBMIT_ID")
                        {
                            MethodInfo methodInfo = GetType().GetMethod("GetMyEntity2");

                            // The expression is built for T_BS_RISK_SUBMIT_NOTICE, so Invoke
                            // accepts it only when the resolved type is that entity. The notice's
                            // ID replaces the input, and null is returned when no notice is found.
                            var dta = methodInfo.MakeGenericMethod(dbType).Invoke(this, new object[] { (Expression<Func<T_BS_RISK_SUBMIT_NOTICE, bool>>)(e => e.RISK_SUBMIT_ID == id) });

                            if (dta != null)
                            {
                                id = (Guid)dbType.GetProperty("ID").GetValue(dta);
                            }
                            else
                                return null;
                        }

                        // The field named in Parameter2 holds the approval ID on the safety check
                        // record. When it is set, flag switches the match to the approval's own
                        // ID.
                        if (keywordFilter.Parameter2 == "T_BS_SAFE_CHECK,APPROVE_CHECKAUDIT_ID")
                        {
                            MethodInfo methodInfo = GetType().GetMethod("GetMyEntity");

                            var dta = methodInfo.MakeGenericMethod(dbType).Invoke(this, new object[] { id });

                            if (dta != null)
                            {
                            
                               var f = dbType.GetProperty(field).GetValue(dta);

                                if (f != null)
                                {
                                    id = (Guid)f;
                                    flag = true;
                                }
                                else
                                {
                                    id = Guid.Empty;
                                }
                            }


                        }

                        // The same lookup with a different field. Both branches read the property
                        // named in Parameter2, which must exist on the type.
                        if (keywordFilter.Parameter2 == "T_BS_SAFE_CHECK,APPROVE_ID")
                        {
                            MethodInfo methodInfo = GetType().GetMethod("GetMyEntity");

                            var dta = methodInfo.MakeGenericMethod(dbType).Invoke(this, new object[] { id });

                            if (dta != null)
                            {

                                var f = dbType.GetProperty(field).GetValue(dta);

                                if (f != null)
                                {
                                    id = (Guid)f;
                                    flag = true;
                                }
                                else
                                {
                                    id = Guid.Empty;
                                }
                            }


                        }
                    }

                }

                // The default match is DATA_ID; flag switches it to ID, and Parameter1 narrows it
                // by PARAM.
                Expression<Func<T_PF_APPROVE, bool>> expression = e => e.DATA_ID == id;

                if (flag)
                {
                    expression = e => e.ID == id;
                }

                if (!string.IsNullOrEmpty(keywordFilter.Parameter1))
                {
                    expression = expression.And(e => e.PARAM == keywordFilter.Parameter1);
                }

                var list = GetEntities<T_PF_APPROVE>(expression, new BaseFilter(keywordFilter.OrgId),"Nav_ApproveDetails.Nav_ApproveUser.Nav_UserSignFiles.Nav_ImgFile.Nav_File");
                var datas = list.OrderByDescending(t => t.CREATE_TIME).ToList();
                if (!datas.Any())
                    return null;
                else
                    return datas;
            });
        }
    }
}
