/*
 * Handles the approval callbacks for a crucial license job: plain pass (ApproveAllow), pass with a
 * chosen next approver (ApproveAllowUser and ApproveAllowUserFinal), and reject (ApproveReject).
 * Each action first calls ApproveCallBackService.GetApproject to fill the approval, its detail
 * rows, the caller's to-do and a param string by ref, and throws if that fails. It then loads the
 * job and resolves its template and current template node through GetApproveTemp. The pass actions
 * treat the detail rows at the lowest NUM with status 0 as the current node, mark them complete,
 * and decide whether the job moves on. Writes are queued with the NoCommit helpers and saved
 * together inside UnifiedCommit, which also calls PublicBLL.UpdateClient with param extended by
 * the job ID.
 */
using Autofac.Core;
using log4net;
using log4net.Repository.Hierarchy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 关键许可控制器
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        #region 审批
        #region 审批通过
        /// <summary>
        /// 审批通过
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [Route("ApproveAllow")]
        [HttpPost]
        public bool ApprovePass([FromBody] T_PF_APPROVE model)
        {
            // GetApproject fills these three and param by ref. The approval and its detail list
            // are required below, while taskFinish may stay null and is only written when present.
            List<T_PF_APPROVE_DETAIL> listAppDetail = null;
            T_PF_APPROVE modelApp = null;
            T_FM_NOTIFICATION_TASK taskFinish = null;
            //获取流程及流程节点和待办消息
            string param = string.Empty;
            // A false result aborts the request with an exception before anything is queued or
            // saved.
            var check = this.ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref param);
            if (!check)
            {
                throw new Exception("审批未通过！");
            }
            // GetApproject can return true and still leave either reference unset; both are needed
            // to locate the current node.
            if (listAppDetail == null || modelApp == null)
                throw new Exception("没有获取到审批信息！");
            //获取工单主体信息
            T_FO_CRUCIAL_LICENSE_JOB entity = this.GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(model.DATA_ID, new string[] { "Nav_ApplyUser" });
            // Sets entity.APPROVE_ID, ApproveTemp and ApproveTempDetail. The role comparisons
            // below read ApproveTempDetail directly, so the template must have a node at the
            // details' lowest NUM.
            GetApproveTemp(entity, modelApp, listAppDetail);
            //获取工单步骤信息
            var steps = this.GetEntities<T_FO_CRUCIAL_LICENSE_STEP>(t => t.CRUCIAL_LICENSE_JOB_ID == model.DATA_ID, new BaseFilter(entity.ORG_ID));
            // IS_PUBLISH 2 is set whenever the current template node resolves; the else branch
            // below may overwrite it with ONGOING.
            if (entity.ApproveTempDetail != null)
                entity.IS_PUBLISH = 2;
            //处理下一个节点，判断是否会签/是否本人可以操作
            var approveTemp = GetEntity<T_PF_APPROVE_TEMP>(entity.APPROVE_ID);
            // The applicant defaults to the current user when the job has none, so
            // applyUserId.Value below always has a value.
            Guid? applyUserId = entity.APPLY_USER_ID;
            var userId = UserInfo.USER_ID;
            if (applyUserId == null)
                applyUserId = userId;
            // Loaded with department and charge user, but only its APPROVE_ROLE_ID is compared
            // here.
            T_FM_USER applyUserInfo = Session.Get<T_FM_USER>(t => t.ID == applyUserId.Value, new string[] { "Nav_Department", "Nav_CHARGE_USER" });
            // Every user, searched for one holding the current node's role in the department
            // stored in SAFETY_MEASURES_USER_ID.
            var users = Session.GetAll<T_FM_USER>(false);
            List<T_PF_APPROVE_DETAIL> appdetails = new List<T_PF_APPROVE_DETAIL>();
            // All detail rows of this approval, ordered by NUM.
            var appdetailsAll = GetEntities<T_PF_APPROVE_DETAIL>(t => t.APPROVE_ID == modelApp.ID, orderBy: (q) => q.OrderBy(t => t.NUM)).ToList();
            // Example: rows with NUM 1, 1 and 2, all at status 0, give the two NUM 1 rows. A row
            // with the lowest NUM but a non-zero status is left out, and the NUM 2 rows are not
            // picked up in its place.
            var appdetailsFinsh = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).ToList();
            // Same filter as appdetailsFinsh, reduced to the assigned approver IDs for the
            // membership test below.
            var approvesFinshUser = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).Select(t => t.APPROVE_USER_ID).ToList();
            List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
            // When such a user exists, the test below checks that user instead of the caller.
            var chargeUser = users.FirstOrDefault(t => t.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID && t.DEPARTMENT_ID == entity.SAFETY_MEASURES_USER_ID);
            if (chargeUser != null)
                userId = chargeUser.ID;
            //工作负责人及以下节点包含申请人本身
            if (approvesFinshUser.Contains(userId) && param != "部门流程修改" && applyUserInfo.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID)
            {
            }
            else
            {
                //更新审批详情
                appdetailsFinsh.ForEach(t => { t.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.已完成; });
                // This branch runs unless the chosen user is an approver on the current node,
                // param is not 部门流程修改 and the applicant holds the current node's role. Finished
                // rows whose approver is not the applicant decide the next to-do owner.
                var appdetailsFinshUsers = appdetailsFinsh.Where(t => t.APPROVE_USER_ID != applyUserId).ToList();
                if (appdetailsFinshUsers.Count > 0)
                {
                    //更新待办信息
                    notices.ForEach(t =>
                    {
                        // The first such row supplies USER_ID and POST_ROLE_ID, and its
                        // APPROVE_USER_ID must be set because .Value is read.
                        t.USER_ID = appdetailsFinshUsers[0].APPROVE_USER_ID.Value;
                        t.POST_ROLE_ID = appdetailsFinshUsers[0].APPROVE_ROLE_ID;
                    });
                }
                else
                {
                    // When no finished row belongs to someone other than the applicant, the job
                    // moves to ONGOING and each person assigned to it is set OnDuty.
                    entity.IS_PUBLISH = (int)BpjsEnum.ONGOING;
                    var persons = GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == model.DATA_ID);
                    foreach (var t in persons)
                    {
                        t.DEAL_STATUS = FOUserShiftStatusEnum.OnDuty;
                    }
                    // Only queued here; the persons are saved by the UnifiedCommit below.
                    BantchUpdateEntityNoCommit(persons);
                }
            }
            //仅是完成审批和流程流转
            UnifiedCommit(() =>
            {
                #region 流程处理
                //修改模版应用状态
                param += entity.ID + "|" + (int)WorkflowTemplateTypeEnum.APPROVE_DEF;
                // param now ends with the job ID, a pipe and the integer value of APPROVE_DEF. Any
                // text GetApproject returned stays in front with no separator, so an empty param
                // becomes just ID|value.
                PublicBLL.UpdateClient(new BaseModel()
                {
                    CurrentUserInfo = this.CurrentUserInfo,
                    ModelCode = this.CurrentUserInfo.CurrentModelCode,
                    ModelName = this.CurrentUserInfo.CurrentModelName,
                    FunName = "审批通过",
                    PreInvoke = "FOCrucialLicenseJobController_PreInvoke",
                    PostInvoke = "",
                    param = param
                });
                //更新审批记录与工单
                this.UpdateEntityNoCommit(modelApp);
                // entity carries the IS_PUBLISH and APPROVE_ID values set above.
                this.UpdateEntityNoCommit(entity);
                //添加审批详情
                if (appdetails != null && appdetails.Any())
                    this.BantchAddEntityNoCommit(appdetails);
                // taskFinish is the caller's to-do returned by GetApproject; it is written only if
                // one was found.
                if (taskFinish != null)
                {
                    //更新未读消息办结
                    this.UpdateEntityNoCommit(taskFinish);
                }
                if (notices != null && notices.Any())
                {
                    //批量新增待办
                    this.BantchAddEntityNoCommit(notices);
                }
                #endregion
            });
            // Failures surface as exceptions, so the method returns true whenever it completes.
            return true;
        }
        #endregion

        #region 选择审批人
        /// <summary>
        /// 选择审批人
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [Route("ApproveAllowUser")]
        [HttpPost]
        public bool ApprovePass2([FromBody] T_PF_APPROVE model)
        {
            // Same loading and validation as ApprovePass. This action also writes
            // model.APPROVE_USER_ID onto the next node's rows.
            List<T_PF_APPROVE_DETAIL> listAppDetail = null;
            T_PF_APPROVE modelApp = null;
            T_FM_NOTIFICATION_TASK taskFinish = null;
            //获取流程及流程节点和待办消息
            string param = string.Empty;
            var check = this.ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref param);
            if (!check)
            {
                throw new Exception("审批未通过！");
            }
            if (listAppDetail == null || modelApp == null)
                throw new Exception("没有获取到审批信息！");
            //获取工单主体信息
            T_FO_CRUCIAL_LICENSE_JOB entity = this.GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(model.DATA_ID, new string[] { "Nav_ApplyUser" });
            GetApproveTemp(entity, modelApp, listAppDetail);
            //获取工单步骤信息
            var steps = this.GetEntities<T_FO_CRUCIAL_LICENSE_STEP>(t => t.CRUCIAL_LICENSE_JOB_ID == model.DATA_ID, new BaseFilter(entity.ORG_ID));
            // Unlike ApprovePass, this tests the template rather than the current node before
            // setting IS_PUBLISH to 2.
            if (entity.ApproveTemp != null)
                entity.IS_PUBLISH = 2;
            //处理下一个节点，判断是否会签/是否本人可以操作
            var approveTemp = GetEntity<T_PF_APPROVE_TEMP>(entity.APPROVE_ID);
            Guid? applyUserId = entity.APPLY_USER_ID;
            var userId = UserInfo.USER_ID;
            if (applyUserId == null)
                applyUserId = userId;
            T_FM_USER applyUserInfo = Session.Get<T_FM_USER>(t => t.ID == applyUserId.Value, new string[] { "Nav_Department", "Nav_CHARGE_USER" });
            var users = Session.GetAll<T_FM_USER>(false);
            List<T_PF_APPROVE_DETAIL> appdetails = new List<T_PF_APPROVE_DETAIL>();
            var appdetailsAll = GetEntities<T_PF_APPROVE_DETAIL>(t => t.APPROVE_ID == modelApp.ID, orderBy: (q) => q.OrderBy(t => t.NUM)).ToList();
            var appdetailsFinsh = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).ToList();
            var approvesFinshUser = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).Select(t => t.APPROVE_USER_ID).ToList();
            List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
            // Same current-node role lookup as ApprovePass; a match replaces the caller in the
            // test below.
            var chargeUser = users.FirstOrDefault(t => t.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID && t.DEPARTMENT_ID == entity.SAFETY_MEASURES_USER_ID);
            // In the matching case (chosen user on the current node, param not 部门流程修改, applicant
            // holding the node's role), the job is marked fully approved with IS_PUBLISH 3 and the
            // caller's to-do is closed. taskFinish must therefore be non-null there.
            if (chargeUser != null)
                userId = chargeUser.ID;
            //选择审批人下一个节点
            if (approvesFinshUser.Contains(userId) && param != "部门流程修改" && applyUserInfo.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID)
            {
                //所有审批完成标识
                entity.IS_PUBLISH = 3;
                //无后续节点红色方框
                taskFinish.NOTICE_STATUS = 2;//办结
            }
            else
            {
                //指定下一个的审批人
                //获取下一个节点列表
                var nextApproves = listAppDetail.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) + 1 && t.NODE_APPROVE_STATUS == 0).ToList();
                // Same selection over the freshly loaded appdetailsAll, which is the list
                // batch-updated in the commit.
                var exNextApproves = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) + 1 && t.NODE_APPROVE_STATUS == 0).ToList();
                // Current-node rows in listAppDetail that have no approver yet.
                var currentApproves = listAppDetail.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.APPROVE_USER_ID == null).ToList();

                // With unassigned current rows, the chosen approver goes onto both copies of the
                // next node. If there is no next node, the caller's to-do is closed as done
                // (NOTICE_STATUS 2).
                if (currentApproves.Count > 0)
                {
                    if (nextApproves.Count > 0)
                    {
                        foreach (var t in nextApproves)
                        {
                            t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                        }
                        
                        foreach (var t in exNextApproves)
                        {
                            t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                        }
                    }
                    else
                        taskFinish.NOTICE_STATUS = 2;//办结
                }
                else if (nextApproves.Count > 0)
                {
                    // In this case only the listAppDetail rows receive the chosen approver.
                    foreach (var t in nextApproves)
                    {
                        t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                    }
                }
                else if (nextApproves.Count == 0)
                {
                    // No next node remains, so the to-do is closed; taskFinish must not be null
                    // here.
                    taskFinish.NOTICE_STATUS = 2;//办结
                }

                //更新审批详情
                appdetailsFinsh.ForEach(t => { t.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.已完成; });
                // As in ApprovePass, the first finished row not owned by the applicant would
                // decide the to-do owner.
                var appdetailsFinshUsers = appdetailsFinsh.Where(t => t.APPROVE_USER_ID != applyUserId).ToList();
                if (appdetailsFinshUsers.Count > 0)
                {
                    //更新待办信息
                    notices.ForEach(t =>
                    {
                        t.USER_ID = appdetailsFinshUsers[0].APPROVE_USER_ID.Value;
                        t.POST_ROLE_ID = appdetailsFinshUsers[0].APPROVE_ROLE_ID;
                    });
                }

                //检查节点时与对应的人员
                if (applyUserInfo.IS_IN_DETAIL == false)
                {
                    //获取流程表
                    var approTemp = this.GetEntities<T_PF_APPROVE_TEMP_DETAIL>(t => t.APPROVE_TEMP_ID == entity.APPROVE_ID && t.NODE_NAME == "检查" && t.ID != entity.ApproveTempDetail.ID).FirstOrDefault();

                    // When the applicant's IS_IN_DETAIL is false, check-node approvers are filled
                    // from the job's persons. approTemp is the first template node named 检查 other
                    // than the current one, and all detail rows of this approval are reloaded into
                    // approDate.
                    var approDate = this.GetEntities<T_PF_APPROVE_DETAIL>(t => t.APPROVE_ID == modelApp.ID).ToList();

                    // These are persons on the job whose user holds the check node's default role,
                    // ordered by USER_NAME. approTemp must be found, since its role is read here.
                    var checkMins = this.GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == entity.ID && t.Nav_User.APPROVE_ROLE_ID == approTemp.DEFAULT_APPROVE_USER_ROLE_ID).OrderBy(t => t.USER_NAME).ToList();

                    // Each detail row with that role takes the next person in name order, and that
                    // person is then removed. There must be at least as many such persons as such
                    // rows. Example: rows R1 and R2 with persons A, B and C give R1=A and R2=B,
                    // leaving C.
                    foreach (var item in approDate)
                    {
                        if (item.APPROVE_ROLE_ID == approTemp.DEFAULT_APPROVE_USER_ROLE_ID)
                        {  
                            item.APPROVE_USER_ID = checkMins[0].USER_ID;
                            checkMins.Remove(checkMins[0]);
                        }                   
                    }

                    // Each leftover person gets a new detail row appended to approDate. The row
                    // copies the check node's name, NUM, org and update flag.
                    if (checkMins.Count>0)
                    {
                        foreach (var item in checkMins)
                        {
                            var appd = new T_PF_APPROVE_DETAIL();
                            appd.APPROVE_USER_ID = item.USER_ID;
                            appd.APPROVE_ROLE_ID = item.Nav_User.APPROVE_ROLE_ID;
                            appd.APPROVE_ID = modelApp.ID;
                            appd.IS_CURRENT = false;
                            appd.ID = Guid.NewGuid();
                            appd.NODE_NAME = approTemp.NODE_NAME;
                            appd.ORG_ID = approTemp.ORG_ID;
                            appd.NAME = approTemp.NAME;
                            appd.NUM = approTemp.NUM;
                            appd.IS_ALLOW_UPDATE = approTemp.IS_ALLOW_UPDATE;
                            // Status 0 marks the row pending, the same value the current-node and
                            // next-node filters look for.
                            appd.NODE_APPROVE_STATUS = 0;
                            approDate.Add(appd);
                        }
                    }
                }
            }
            //仅是完成审批和流程流转
            UnifiedCommit(() =>
            {
                #region 流程处理
                //修改模版应用状态
                param += entity.ID + "|" + (int)WorkflowTemplateTypeEnum.APPROVE_DEF;
                // Same param suffix and client update as ApprovePass.
                PublicBLL.UpdateClient(new BaseModel()
                {
                    CurrentUserInfo = this.CurrentUserInfo,
                    ModelCode = this.CurrentUserInfo.CurrentModelCode,
                    ModelName = this.CurrentUserInfo.CurrentModelName,
                    FunName = "审批通过",
                    PreInvoke = "FOCrucialLicenseJobController_PreInvoke",
                    PostInvoke = "",
                    param = param
                });
                //更新审批记录与工单
                this.UpdateEntityNoCommit(modelApp);
                // Unlike ApprovePass, all reloaded detail rows are updated here. They carry the
                // completion flags and any approver assigned through exNextApproves.
                this.UpdateEntityNoCommit(entity);
                //添加审批详情
                if (appdetailsAll != null && appdetailsAll.Any())
                    this.BantchUpdateEntityNoCommit(appdetailsAll);
                // Also stores the NOTICE_STATUS 2 set above when the flow had no next node.
                if (taskFinish != null)
                {
                    //更新未读消息办结
                    this.UpdateEntityNoCommit(taskFinish);
                }
                if (notices != null && notices.Any())
                {
                    //批量新增待办
                    this.BantchAddEntityNoCommit(notices);
                }
                #endregion
            });
            // Errors are raised as exceptions, so completion means true.
            return true;
        }
        #endregion

        #region 终审审批

        #region 选择终审审批人
        /// <summary>
        /// 选择终审审批人
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [Route("ApproveAllowUserFinal")]
        [HttpPost]
        public bool ApprovePass3([FromBody] T_PF_APPROVE model)
        {
            // Same flow as ApprovePass2 with three differences: IS_PUBLISH is not set to 2, the
            // matching-role case changes nothing, and check-node approvers are not taken from the
            // job's persons.
            List<T_PF_APPROVE_DETAIL> listAppDetail = null;
            T_PF_APPROVE modelApp = null;
            T_FM_NOTIFICATION_TASK taskFinish = null;
            //获取流程及流程节点和待办消息
            string param = string.Empty;
            var check = this.ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref param);
            if (!check)
            {
                throw new Exception("审批未通过！");
            }
            if (listAppDetail == null || modelApp == null)
                throw new Exception("没有获取到审批信息！");
            //获取工单主体信息
            T_FO_CRUCIAL_LICENSE_JOB entity = this.GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(model.DATA_ID, new string[] { "Nav_ApplyUser" });
            // Resolves the template node that the role lookup and comparison below depend on.
            GetApproveTemp(entity, modelApp, listAppDetail);
            //获取工单步骤信息
            var steps = this.GetEntities<T_FO_CRUCIAL_LICENSE_STEP>(t => t.CRUCIAL_LICENSE_JOB_ID == model.DATA_ID, new BaseFilter(entity.ORG_ID));
      
            //处理下一个节点，判断是否会签/是否本人可以操作
            var approveTemp = GetEntity<T_PF_APPROVE_TEMP>(entity.APPROVE_ID);
            Guid? applyUserId = entity.APPLY_USER_ID;
            var userId = UserInfo.USER_ID;
            if (applyUserId == null)
                applyUserId = userId;
            T_FM_USER applyUserInfo = Session.Get<T_FM_USER>(t => t.ID == applyUserId.Value, new string[] { "Nav_Department", "Nav_CHARGE_USER" });
            var users = Session.GetAll<T_FM_USER>(false);
            List<T_PF_APPROVE_DETAIL> appdetails = new List<T_PF_APPROVE_DETAIL>();
            var appdetailsAll = GetEntities<T_PF_APPROVE_DETAIL>(t => t.APPROVE_ID == modelApp.ID, orderBy: (q) => q.OrderBy(t => t.NUM)).ToList();
            var appdetailsFinsh = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).ToList();
            var approvesFinshUser = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.NODE_APPROVE_STATUS == 0).Select(t => t.APPROVE_USER_ID).ToList();
            List<T_FM_NOTIFICATION_TASK> notices = new List<T_FM_NOTIFICATION_TASK>();
            // As in the other pass actions, a user with the node's role in that department
            // replaces the caller for the test below.
            var chargeUser = users.FirstOrDefault(t => t.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID && t.DEPARTMENT_ID == entity.SAFETY_MEASURES_USER_ID);
            if (chargeUser != null)
                userId = chargeUser.ID;
            //选择审批人下一个节点
            if (approvesFinshUser.Contains(userId) && param != "部门流程修改" && applyUserInfo.APPROVE_ROLE_ID == entity.ApproveTempDetail.APPROVE_ROLE_ID)
            {
            }
            else
            {
                //指定下一个的审批人
                //获取下一个节点列表
                var nextApproves = listAppDetail.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) + 1 && t.NODE_APPROVE_STATUS == 0).ToList();
                // Mirrors the assignment onto appdetailsAll so that the batch update in the commit
                // stores it.
                var exNextApproves = appdetailsAll.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) + 1 && t.NODE_APPROVE_STATUS == 0).ToList();
                var currentApproves = listAppDetail.Where(t => t.NUM == appdetailsAll.Min(x => x.NUM) && t.APPROVE_USER_ID == null).ToList();

                // Same next-approver rules as ApprovePass2. Both copies are assigned when the
                // current node has unassigned rows, only listAppDetail rows otherwise, and the
                // to-do is closed when no next node exists.
                if (currentApproves.Count > 0)
                {
                    if (nextApproves.Count > 0)
                    {
                        foreach (var t in nextApproves)
                        {
                            t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                        }

                        foreach (var t in exNextApproves)
                        {
                            t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                        }
                    }
                    else
                        taskFinish.NOTICE_STATUS = 2;//办结
                }
                else if (nextApproves.Count > 0)
                {
                    foreach (var t in nextApproves)
                    {
                        t.APPROVE_USER_ID = model.APPROVE_USER_ID;
                    }
                }
                else if (nextApproves.Count == 0)
                {
                    // Closing the to-do requires taskFinish to be non-null.
                    taskFinish.NOTICE_STATUS = 2;//办结
                }

                //更新审批详情
                appdetailsFinsh.ForEach(t => { t.NODE_APPROVE_STATUS = (int)ApproveNodeStatus.已完成; });
                // The first finished row not owned by the applicant decides the to-do owner.
                var appdetailsFinshUsers = appdetailsFinsh.Where(t => t.APPROVE_USER_ID != applyUserId).ToList();
                if (appdetailsFinshUsers.Count > 0)
                {
                    //更新待办信息
                    notices.ForEach(t =>
                    {
                        t.USER_ID = appdetailsFinshUsers[0].APPROVE_USER_ID.Value;
                        t.POST_ROLE_ID = appdetailsFinshUsers[0].APPROVE_ROLE_ID;
                    });
                }
            }
            //仅是完成审批和流程流转
            UnifiedCommit(() =>
            {
                #region 流程处理
                //修改模版应用状态
                param += entity.ID + "|" + (int)WorkflowTemplateTypeEnum.APPROVE_DEF;
                // Same param suffix and client update as the other pass actions.
                PublicBLL.UpdateClient(new BaseModel()
                {
                    CurrentUserInfo = this.CurrentUserInfo,
                    ModelCode = this.CurrentUserInfo.CurrentModelCode,
                    ModelName = this.CurrentUserInfo.CurrentModelName,
                    FunName = "审批通过",
                    PreInvoke = "FOCrucialLicenseJobController_PreInvoke",
                    PostInvoke = "",
                    param = param
                });
                //更新审批记录与工单
                this.UpdateEntityNoCommit(modelApp);
                this.UpdateEntityNoCommit(entity);
                //添加审批详情
                if (appdetailsAll != null && appdetailsAll.Any())
                    this.BantchUpdateEntityNoCommit(appdetailsAll);
                // Writes the caller's to-do, including any NOTICE_STATUS 2 set above.
                if (taskFinish != null)
                {
                    //更新未读消息办结
                    this.UpdateEntityNoCommit(taskFinish);
                }
                if (notices != null && notices.Any())
                {
                    //批量新增待办
                    this.BantchAddEntityNoCommit(notices);
                }
                #endregion
            });
            return true;
        }
        #endregion

        #endregion

        #region 审批驳回
        /// <summary>
        /// Rejects the job. It sets IS_PUBLISH to 9, resets each assigned person to 未完成, sends the
        /// applicant a rejection to-do, and deletes open tasks tied to the approval, all in one
        /// commit.
        /// </summary>
        [Route("ApproveReject")]
        [HttpPost]
        public bool ApproveReject([FromBody] T_PF_APPROVE model)
        {
            List<T_PF_APPROVE_DETAIL> listAppDetail = null;
            T_PF_APPROVE modelApp = null;
            T_FM_NOTIFICATION_TASK taskFinish = null;
            string param = string.Empty;
            //流程待办处理
            var check = ApproveCallBackService.GetApproject(model, ref modelApp, ref listAppDetail, ref taskFinish, ref param);
            // A false result aborts with an exception before anything is changed.
            if (!check)
            {
                throw new Exception("驳回失败！");
            }
            if (modelApp == null || listAppDetail == null)
                throw new Exception("获取驳回信息失败！");
            //审批单处理
            var entity = GetEntity<T_FO_CRUCIAL_LICENSE_JOB>(model.DATA_ID, new string[] { "Nav_ApplyUser" });
            // 9 is the status this action gives a rejected job.
            entity.IS_PUBLISH = 9;
            // The job's persons are filtered by the job's ORG_ID.
            var persons = GetEntities<T_FO_CRUCIAL_LICENSE_PERSON>(t => t.CRUCIAL_LICENSE_JOB_ID == model.DATA_ID, new BaseFilter(entity.ORG_ID));
            if (persons.Any())
                persons.ForEach(t =>
                {
                    t.DEAL_STATUS = FOUserShiftStatusEnum.未完成;
                    t.Nav_Train = null;
                });
            // Creates the rejection to-do for the applicant, open from now for 24 hours with code
            // FO017. APPLY_USER_ID must be set and Nav_ApplyUser loaded, since both are read
            // directly.
            var notice = NotificationTaskService.InsertUserNoticeTaskModel("关键许可工作票已被驳回", entity.ID, entity.ORG_ID, entity.APPLY_USER_ID.Value, entity.Nav_ApplyUser.NAME, DateTime.Now, DateTime.Now.AddHours(24), 0, "FO017");
            // Collects by ID the tasks still at NOTICE_STATUS 0 whose SOURCE_DATA_ID matches the
            // approval's ID, not the job's.
            var taskOtherIds = this.GetEntities<T_FM_NOTIFICATION_TASK>(t => t.SOURCE_DATA_ID == model.ID && t.NOTICE_STATUS == 0, new BaseFilter(entity.ORG_ID)).Select(t => t.ID).ToList();
            UnifiedCommit(() =>
            {
                // Each write is guarded by a null or empty check, and all of them, including the
                // delete, are saved in one commit.
                if (entity != null)
                    UpdateEntityNoCommit(entity);
                if (notice != null)
                    UpdateEntityNoCommit(notice);
                if (modelApp != null)
                    this.UpdateEntityNoCommit(modelApp);
                if (listAppDetail != null && listAppDetail.Count > 0)
                    this.BantchUpdateEntityNoCommit(listAppDetail);
                if (persons != null && persons.Any())
                    this.BantchUpdateEntityNoCommit(persons);
                // Deletes the still-open tasks found above by their IDs.
                if (taskOtherIds != null && taskOtherIds.Any())
                    this.BantchDeleteEntityNoCommit<T_FM_NOTIFICATION_TASK>(taskOtherIds);
                if (taskFinish != null)
                {
                    //更新未读消息办结
                    this.UpdateEntityNoCommit(taskFinish);
                }
            });
            // Failures surface as exceptions, so completion means true.
            return true;
        }
        #endregion

        #region 审批模板
        /// <summary>
        /// 工单的审批模板（APPROVE_ID，未存时取自其审批）与所在的模板节点（审批首个步骤的节点）
        /// </summary>
        private void GetApproveTemp(T_FO_CRUCIAL_LICENSE_JOB entity, T_PF_APPROVE approve, List<T_PF_APPROVE_DETAIL> details)
        {
            // Keeps an APPROVE_ID already stored on the job; otherwise it adopts the approval's
            // template.
            entity.APPROVE_ID = entity.APPROVE_ID ?? approve.APPROVE_TEMP_ID;
            // Loads the template together with its nodes, which the node lookup below needs.
            entity.ApproveTemp = GetEntity<T_PF_APPROVE_TEMP>(entity.APPROVE_ID, "Nav_ApproveTempDetails");
            // The current node is the lowest NUM among the passed details; for example, NUMs 3, 3
            // and 4 give 3. An empty list gives 0.
            var num = details.Any() ? details.Min(t => t.NUM) : 0;
            // ApproveTempDetail stays null when the template is missing or has no node at that
            // NUM.
            entity.ApproveTempDetail = entity.ApproveTemp?.Nav_ApproveTempDetails?.FirstOrDefault(t => t.NUM == num);
        }
        #endregion

        #endregion
    }
}
