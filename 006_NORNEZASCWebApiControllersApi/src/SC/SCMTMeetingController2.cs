/*
 * Serves the meeting endpoints of a partial controller for T_SC_MT_MEETING records: a participant
 * answering whether they attend, listing the join-type participants of a meeting, cascading
 * deletion, paged listing by meeting category, loading a meeting with its participant list,
 * cancelling a meeting, and prefilling participants for system-created meetings. Most actions run
 * their body inside SafeExecute, read the current user from AppContext.CurrentSession where they
 * need one, and load data through GetEntity and GetEntities. The writing actions first validate
 * and build every changed entity in memory. They then queue the inserts, updates and deletes with
 * the NoCommit helpers inside a single UnifiedCommit call, so nothing is queued until all checks
 * have passed. Participant rows (T_SC_MT_MEETING_PALL) and reviewer rows (T_SC_MT_MEETING_PREVIEW)
 * are shared by several actions and are matched to users by USER_ID.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    public partial class SCMTMeetingController : AuthorizeApiController<T_SC_MT_MEETING>
    {
        #region 是否参会//////
        /// <summary>
        /// Records the current user's attendance answer for a meeting. Keyword is the meeting ID,
        /// Parameter1 the to-do task ID, Parameter2 the numeric answer and Parameter3 the note. The
        /// answer is written to every participant row and every reviewer row the user holds in that
        /// meeting, and the to-do task fetched by ID is saved in the same commit.
        /// </summary>
        [HttpPost]
        [Route("PAllCheck")]
        public JsonActionResult<bool> PAllCheck([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(filter.Parameter1))
                {
                    throw new Exception("获取参数【待办ID】失败，请刷新首页后再操作！");
                }

                //参数Parameter3为请假备注
                if (filter.Parameter2 == "20" && string.IsNullOrEmpty(filter.Parameter3))
                {
                    throw new Exception("请填写请假备注！");
                }
                Guid? loginID = AppContext.CurrentSession.UserID;
                // Keyword and Parameter1 must be GUID text and Parameter2 integer text; new Guid
                // and int.Parse throw on anything else, so malformed input fails before any data
                // is read.
                Guid MEETING_ID = new Guid(filter.Keyword);
                Guid TaskID = new Guid(filter.Parameter1);

                // Any integer is accepted and cast directly to JoinTaskResult below, while the
                // leave branch tests the raw string "20" rather than this parsed number.
                int JOINRESULT = int.Parse(filter.Parameter2);

                //查询提示
                var task = FMNotificActionTaskService.GetEntityTask(TaskID, "", -1);
                // Loads the meeting with its host, recorder, participants and reviewers and their
                // users; the participant and reviewer collections are what the membership checks
                // below search.
                var model = GetEntity<T_SC_MT_MEETING>(MEETING_ID, "Nav_UserHost", "Nav_UserRecorder", "Nav_ListPAll.Nav_User", "Nav_ListPReView.Nav_User");
                //会议已经开始则不能操作
                if ((model.BEGIN_TIME != null && model.BEGIN_TIME < DateTime.Now) || model.ISBEGIN == true)
                {
                    // Reached when the start time has passed or ISBEGIN is set. For example, a
                    // meeting set for 09:00 and answered at 09:05 is rejected even if ISBEGIN is
                    // still false.
                    throw new Exception("该会议已经开始，操作失败！");
                }

                // Both lists stay null when the user holds no such rows; the commit step checks
                // them for null and emptiness before queuing.
                List<T_SC_MT_MEETING_PALL> listModelAllLogin = null;
                List<T_SC_MT_MEETING_PREVIEW> listModelPVLogin = null;
                // Only the "20" answer, whose messages refer to leave, runs these checks: the
                // host, the recorder and anyone listed as a reviewer are refused, and the note in
                // Parameter3 was already required above.
                if (filter.Parameter2 == "20")
                {
                    if (model.USER_ID_HOST == loginID)
                    {
                        throw new Exception("主持人不能请假！");
                    }

                    if (model.USER_ID_RECORDER == loginID)
                    {
                        throw new Exception("记录人不能请假！");
                    }

                    if (model.Nav_ListPReView != null && model.Nav_ListPReView.Any())
                    {
                        listModelPVLogin = model.Nav_ListPReView.Where(e => e.USER_ID == loginID).ToList();
                        if (listModelPVLogin != null && listModelPVLogin.Count > 0)
                        {
                            throw new Exception("评审人员不能请假！");
                        }
                    }
                }
                // Nav_ListPAll is read without a null check, so it must be loaded; a user may hold
                // several rows here, and all of them receive the same answer and note.
                listModelAllLogin = model.Nav_ListPAll.Where(e => e.USER_ID == loginID).ToList();
                if (listModelAllLogin != null && listModelAllLogin.Count > 0)//列表中存在【参会人，记录人，列席人】
                {
                    listModelAllLogin.ForEach(e =>
                    {
                        e.JOINRESULT = (JoinTaskResult)JOINRESULT;
                        e.NOTJOINREASON = filter.Parameter3;
                    });

                    // Reviewer rows are looked up again after the leave branch, so a non-leave
                    // answer from a reviewer also updates their reviewer rows; Nav_ListPReView is
                    // dereferenced without a null check at this point.
                    listModelPVLogin = model.Nav_ListPReView.Where(e => e.USER_ID == loginID).ToList();
                    if (listModelPVLogin != null && listModelPVLogin.Count > 0)
                    {
                        listModelPVLogin.ForEach(e =>
                        {
                            e.JOINRESULT = (JoinTaskResult)JOINRESULT;
                            e.NOTJOINREASON = filter.Parameter3;
                        });

                    }
                }
                else
                {
                    //不在名单中的只能是主持人或记录人
                    if (loginID != model.USER_ID_HOST && loginID != model.USER_ID_RECORDER)
                    {
                        // A host or recorder who is outside the participant list passes this
                        // check, and only the task is saved for them, because both row lists are
                        // null or empty.
                        throw new Exception("您不在参加会议名单，操作失败！");
                    }
                }
                // The task, reviewer rows and participant rows are queued with the NoCommit
                // helpers and committed together; the task is saved as GetEntityTask returned it,
                // with no change made to it here.
                UnifiedCommit(() =>
                {
                    if (task != null)
                        UpdateEntityNoCommit(task);
                    if (listModelPVLogin != null && listModelPVLogin.Count > 0)
                        BantchUpdateEntityNoCommit(listModelPVLogin);

                    if (listModelAllLogin != null && listModelAllLogin.Count > 0)
                        BantchUpdateEntityNoCommit(listModelAllLogin);
                });
            return true;
            });

        }
        #endregion
        #region 针对会议人员的请假和是否参会提示//////////////////////////////////

        /// <summary>
        /// Returns the users behind join-type participant rows that are not deleted, optionally
        /// narrowed to one meeting and to a given set of users. The filter carries a MEETING_ID
        /// rule holding the meeting GUID and a Nav_ListPJoin rule whose value is a JSON list of
        /// UserJoinParm objects.
        /// </summary>
        [HttpPost]
        [Route("GetMeetingPAll")]
        public JsonActionResult<List<T_FM_USER>> GetMeetingPAll([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                Guid MEETING_ID = Guid.Empty;
                List<UserJoinParm> listJoin = null;
                // Rules are read from the nested groups when any group exists, and otherwise from
                // the top-level rules, never from both. If a field appears more than once, the
                // last matching rule wins. A null rule value throws on ToString, and a non-GUID
                // MEETING_ID throws in new Guid.
                if (filter.FilterGroup.Groups.Count > 0)
                {
                    foreach (var group in filter.FilterGroup.Groups)
                    {
                        if (group.Rules.Count > 0)
                        {
                            foreach (var rule in group.Rules)
                            {
                                if (rule.Field == "Nav_ListPJoin")
                                {
                                    listJoin = JsonHelper.FromJson<List<UserJoinParm>>(rule.Value.ToString());
                                }
                                else if (rule.Field == "MEETING_ID")
                                {
                                    MEETING_ID = new Guid(rule.Value.ToString());
                                }
                            }
                        }
                    }
                }
                else if (filter.FilterGroup.Rules.Count > 0)
                {
                    foreach (var rule in filter.FilterGroup.Rules)
                    {
                        if (rule.Field == "Nav_ListPJoin")
                        {
                            listJoin = JsonHelper.FromJson<List<UserJoinParm>>(rule.Value.ToString());
                        }
                        else if (rule.Field == "MEETING_ID")
                        {
                            MEETING_ID = new Guid(rule.Value.ToString());
                        }
                    }
                }

                // The base predicate always applies, and the two conditions below are added with
                // And only when their input is present; with neither, every join-type row of every
                // meeting matches.
                Expression<Func<T_SC_MT_MEETING_PALL, bool>> where = (e =>
                 e.IS_DELETED == false
                 && e.PERSONTYPE == SCMEETINGPERSONTYPE.JOIN
                 );
                //单人发消息条件

                if (MEETING_ID != Guid.Empty)
                {
                    where = where.And(e => e.MEETING_ID == MEETING_ID);
                }
                if (listJoin != null && listJoin.Count > 0)
                {
                    // Supplying a user list also restricts rows to PersonNature.DEVELOP. For
                    // example, if users A and B are listed but only A's row is DEVELOP, the result
                    // contains A only.
                    List<Guid> IUserID = listJoin.Select(e => e.USER_ID).ToList();
                    //批量发消息条件
                    where = where.And(e => e.PERSONNATURE == PersonNature.DEVELOP && IUserID.Contains(e.USER_ID));
                }

                // One user is returned per matching row, so without a meeting ID a user with rows
                // in several meetings appears once per row; Nav_User is included so that the
                // projection is filled.
                var listUser = GetEntities<T_SC_MT_MEETING_PALL>(where, null, "Nav_User").Select(e => e.Nav_User).ToList();
                return listUser;
            }, 0);
        }

        #endregion

        #region 删除修改界面需要用到的数据级联(明细主表)//////

        /// <summary>
        /// Deletes a meeting together with its content, participant, reviewer, file, official-seal
        /// file and record file rows, plus its approval and approval detail rows.
        /// </summary>
        [HttpGet]
        [Route("FullDelete")]
        public JsonActionResult<bool> FullDelete(string id)
        {
            return SafeExecute(() =>
            {
                Guid GuidId = new Guid(id);
                string[] Includes = new string[] { "Nav_ListMeetingContent", "Nav_ListPAll", "Nav_ListPReView", "Nav_Files", "Nav_FilesOfficialseal", "Nav_FilesRecord" };
                var entity = GetEntity<T_SC_MT_MEETING>(GuidId, Includes);
                // ISBEGIN alone decides here; unlike in PAllCheck and Cancel, a past BEGIN_TIME
                // does not block deletion.
                if (entity.ISBEGIN)
                {
                    throw new Exception("该会议已经开始了，删除失败！");
                }
                #region 先删除明细
                //系统设置的单据禁止删除
                if (entity.CREACTTYPE != null && entity.CREACTTYPE == CREACTTYPEEnum.JOBPLAN10)
                {
                    throw new Exception("系统设置要召开的会议不能删除！");
                }

                // The ID lists start empty rather than null, so the Count checks in the commit
                // block work even when a collection was not loaded or is empty.
                List<Guid> listMeetingContentID = new List<Guid>();
                List<Guid> listPAllID = new List<Guid>();
                List<Guid> listPReViewID = new List<Guid>();
                List<Guid> filesIds = new List<Guid>();
                List<Guid> listOfficialsealID = new List<Guid>();
                List<Guid> listFilesRecordID = new List<Guid>();

                //包含驳回原因
                List<Guid> listApproveDetailId = new List<Guid>();

                if (entity.Nav_ListMeetingContent != null && entity.Nav_ListMeetingContent.Count > 0)
                {
                    listMeetingContentID = entity.Nav_ListMeetingContent.Select(e => e.ID).ToList();
                }
                if (entity.Nav_ListPAll != null && entity.Nav_ListPAll.Count > 0)
                {
                    listPAllID = entity.Nav_ListPAll.Select(e => e.ID).ToList();
                }
                if (entity.Nav_ListPReView != null && entity.Nav_ListPReView.Count > 0)
                {
                    listPReViewID = entity.Nav_ListPReView.Select(e => e.ID).ToList();
                }
                if (entity.Nav_Files != null && entity.Nav_Files.Any())
                {
                    filesIds = entity.Nav_Files.Select(t => t.ID).ToList();
                }
                if (entity.Nav_FilesOfficialseal != null && entity.Nav_FilesOfficialseal.Count > 0)
                {
                    listOfficialsealID = entity.Nav_FilesOfficialseal.Select(e => e.ID).ToList();
                }
                if (entity.Nav_FilesRecord != null && entity.Nav_FilesRecord.Count > 0)
                {
                    listFilesRecordID = entity.Nav_FilesRecord.Select(e => e.ID).ToList();
                }

                // Approval details are queried separately by APPROVE_ID, because they are not
                // among the meeting's includes.
                var listApproveDetail = GetEntities<T_PF_APPROVE_DETAIL>(t => t.APPROVE_ID == entity.APPROVE_ID);
                if (listApproveDetail != null && listApproveDetail.Any())
                {
                    listApproveDetailId = listApproveDetail.Select(e => e.ID).ToList();
                }

                #endregion
                // All deletes are queued inside one UnifiedCommit. Approval details come before
                // their approval, and every child collection comes before the meeting row it
                // belongs to, which is queued last.
                UnifiedCommit(() =>
                {
                    #region 删除审批附加数据
                    if (listApproveDetailId.Count > 0)
                        BantchDeleteEntityNoCommit<T_PF_APPROVE_DETAIL>(listApproveDetailId);//删除审批驳回原因
                    // APPROVE_ID is nullable, and the approval is deleted by its string ID only
                    // when the meeting has one.
                    if(entity.APPROVE_ID!=null)
                        DeleteEntityNoCommit<T_PF_APPROVE>(entity.APPROVE_ID.Value.ToString());
                    #endregion

                    #region 删除明细
                    if (listFilesRecordID.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_FILE_RECORD>(listFilesRecordID);
                    if (listOfficialsealID.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_FILE_OFFICIALSEAL>(listOfficialsealID);
                    if (filesIds.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_FILE>(filesIds);
                    if (listPReViewID.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PREVIEW>(listPReViewID);
                    if (listPAllID.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PALL>(listPAllID);
                    if (listMeetingContentID.Count > 0)
                        BantchDeleteEntityNoCommit<T_SC_MT_MEETING_CONTENT>(listMeetingContentID);
                    #endregion

                    #region 删除主表
                    if (entity != null)
                        DeleteEntityNoCommit<T_SC_MT_MEETING>(entity);
                    #endregion
                });

                return true;
            });
        }

        #endregion

        #region 会议通知，我的代办界面通用////
        /// <summary>
        /// Pages meetings for the notice list and the to-do screens. MenuParameter "40" limits
        /// results to emergency and work meetings, and any other non-empty value limits them to
        /// special, plan and review meetings. An empty value passes a null predicate to
        /// WitOrderPaged.
        /// </summary>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_SC_MT_MEETING> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_SC_MT_MEETING> restult = null;
            if (!string.IsNullOrEmpty(pageFilter.MenuParameter))
            {
                //应急会， 工作会
                if (pageFilter.MenuParameter == "40")
                {
                    restult = WitOrderPaged(e => e.MEETINGTYPE == SCMEETINGTYPE.EMERGENCY || e.MEETINGTYPE == SCMEETINGTYPE.WORK, pageFilter);
                }
                else
                {
                    restult = WitOrderPaged(e => e.MEETINGTYPE == SCMEETINGTYPE.SPECIAL || e.MEETINGTYPE == SCMEETINGTYPE.PLAN || e.MEETINGTYPE == SCMEETINGTYPE.REVIEW, pageFilter);
                }

            }
            else
            {
                restult = WitOrderPaged(null, pageFilter);
            }
            // When rows are returned and DataHelper.GetRequestType yields 2 for the request
            // headers, each meeting's STATUSSHOW is set to the description text of its STATUS;
            // other request types get the rows unchanged.
            if (restult.Data != null && restult.Data.Any())
            {
                if (DataHelper.GetRequestType(Request.Headers) == 2)
                {
                    foreach (var item in restult.Data)
                    {
                        //输出符合pdf展示要求数据
                        item.STATUSSHOW = item.STATUS.GetDescription();
                    }
                }
            }

            return restult;
        }

        #endregion

        #region  所有界面通用////////////////
        /// <summary>
        /// Loads one meeting as the filter describes and, for review meetings only, orders the
        /// participant rows by PERSONTYPE; OrderBy is stable, so rows of the same type keep their
        /// loaded order.
        /// </summary>
        [HttpPost]
        [Route("GetSuit")]
        public JsonActionResult<T_SC_MT_MEETING> GetSuit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var model = GetEntity<T_SC_MT_MEETING>(null, filter);
                //评审会的参会人员按人员类型排序
                if (model.MEETINGTYPE == SCMEETINGTYPE.REVIEW && model.Nav_ListPAll != null && model.Nav_ListPAll.Any())
                {
                    model.Nav_ListPAll = model.Nav_ListPAll.OrderBy(e => e.PERSONTYPE).ToList();
                }
                return model;
            });
        }


        /// <summary>
        /// Works like GetSuit but loads the participant rows with their own query. Each include
        /// path containing "Nav_ListPAll" is removed from the meeting includes: the bare path is
        /// dropped, and longer paths lose the prefix and go to the participant query. For example,
        /// the paths "Nav_UserHost", "Nav_ListPAll" and "Nav_ListPAll.Nav_User" give the meeting
        /// the include "Nav_UserHost" and the participants the include "Nav_User".
        /// </summary>
        [HttpPost]
        [Route("GetSuitDevlop")]
        public JsonActionResult<T_SC_MT_MEETING> GetSuitDevlop([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var listIclude = filter.Include.ToList();
                List<string> listMeetIclude = new List<string>();
                List<string> listPllIclude = new List<string>();
                foreach (var item in listIclude)
                {
                    // Contains matches the text anywhere in the path, and Replace removes every
                    // occurrence of "Nav_ListPAll.", not only a leading one.
                    if (item.Contains("Nav_ListPAll"))
                    {
                        if (item == "Nav_ListPAll")
                            continue;
                        listPllIclude.Add(item.Replace("Nav_ListPAll.", ""));
                    }
                    else
                    {
                        listMeetIclude.Add(item);
                    }
                }
                // The caller's filter object is changed in place, so that GetEntity loads the
                // meeting without the participant paths.
                filter.Include = listMeetIclude;
                T_SC_MT_MEETING model = GetEntity<T_SC_MT_MEETING>(null, filter);
                // Participant rows are selected by MEETING_ID alone; when none are found,
                // Nav_ListPAll keeps whatever the meeting load left in it.
                var listPall = GetEntities<T_SC_MT_MEETING_PALL>(e => e.MEETING_ID == model.ID, null, listPllIclude.ToArray());
                if (listPall != null && listPall.Any())
                {
                    model.Nav_ListPAll = listPall.ToList();
                }

                if (model.MEETINGTYPE == SCMEETINGTYPE.REVIEW && model.Nav_ListPAll != null && model.Nav_ListPAll.Any())
                {
                    model.Nav_ListPAll = model.Nav_ListPAll.OrderBy(e => e.PERSONTYPE).ToList();
                }
                return model;
            });
        }




        #endregion

        #region 取消会议
        /// <summary>
        /// Cancels one meeting started by the current user. It marks the meeting and its related
        /// to-do tasks as cancelled, closes unhandled tasks, and, for meetings already sent out,
        /// creates a cancellation notice for each affected user, all in one commit.
        /// </summary>
        [HttpPost]
        [Route("Cancel")]
        public JsonActionResult<bool> Cancel([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    throw new Exception("请勾选会议通知后再取消！");
                }
                // Keyword holds a single meeting GUID; a comma means several meetings were
                // selected, and that is refused.
                if (filter.Keyword.Contains(","))
                {
                    throw new Exception("每次只能取消一条会议通知！");
                }
                Guid meetingId = new Guid(filter.Keyword);
                var meeting = GetEntity<T_SC_MT_MEETING>(meetingId);
                if (meeting.ISBEGIN)
                {
                    throw new Exception("该会议已开始，取消失败！");
                }
                // A past start time blocks cancelling unless the status is Going, so a Going
                // meeting that is past its start can still be cancelled while ISBEGIN is false.
                if (meeting.BEGIN_TIME != null && meeting.BEGIN_TIME.Value < DateTime.Now && meeting.STATUS != PFStandardStatus.Going)
                {
                    throw new Exception("该会议已开始，取消失败！");
                }
                // UserID.Value throws if the session has no user, and only the meeting's
                // originator may cancel it.
                Guid LoginID = AppContext.CurrentSession.UserID.Value;
                if (meeting.USER_ID_ORIGINATOR != LoginID)
                {
                    throw new Exception("只有发起人才能取消自己发起的会议！");
                }

                meeting.ISCANCEL = true;
                meeting.MODIFY_TIME = DateTime.Now;
                IEnumerable<T_FM_NOTIFICATION_TASK> listNotice = null;

                T_PF_APPROVE modelAppro = null;
                IEnumerable<T_PF_APPROVE_DETAIL> IlistApproveDetal = null;

                // The tasks affected depend on the status. Draft meetings touch tasks with form
                // code SC028 or SC032, and Audited, Going and Halt meetings touch the
                // SC028_SHOWPRINT notices. Complete or any other status touches none.
                switch (meeting.STATUS)
                {
                    case PFStandardStatus.Draft:
                        //获取编辑中的会议相关的待办
                        listNotice = GetEntities<T_FM_NOTIFICATION_TASK>(e => e.SOURCE_DATA_ID != null && e.SOURCE_DATA_ID.Value == meeting.ID &&
                        (e.SOURCE_FORMCODE == "SC028"
                        || e.SOURCE_FORMCODE == "SC032"));

                        break;
                    case PFStandardStatus.Audited:
                    case PFStandardStatus.Going:
                    case PFStandardStatus.Halt:
                        //已经发出的参会通知
                        listNotice = GetEntities<T_FM_NOTIFICATION_TASK>(e => e.SOURCE_DATA_ID != null && e.SOURCE_DATA_ID.Value == meeting.ID && e.SOURCE_FORMCODE == "SC028_SHOWPRINT");
                        break;
                    case PFStandardStatus.Complete:
                    default:
                        break;
                }
                IEnumerable<T_FM_NOTIFICATION_TASK> listNoticeCancel = null;
                List<Guid> listCancelID = new List<Guid>();
                List<string> listCancelName = new List<string>();

                if (listNotice != null)
                {
                    foreach (var item in listNotice)
                    {
                        // Tasks still in the Un state move to Have with TASK_DT set to now, and
                        // tasks in any other state keep their state. Every task is flagged as
                        // cancelled and takes the meeting's modify time.
                        if (item.NOTICE_STATUS == (int)NotificationTask.Un)
                        {
                            item.NOTICE_STATUS = (int)NotificationTask.Have;
                            item.TASK_DT = DateTime.Now;
                        }
                        item.ISCANCEL = true;
                        item.MODIFY_TIME = meeting.MODIFY_TIME;

                        //非编辑状态的会议通知参会人员已取消
                        if (meeting.STATUS != PFStandardStatus.Draft)
                        {
                            // A user with several matching tasks is added once per task, so they
                            // receive one cancellation notice per task.
                            listCancelID.Add(item.USER_ID);
                            listCancelName.Add(item.USER_NAME);
                        }
                    }
                }
                //会议审批用到的日程表也要设置取消
                if (modelAppro != null)
                {
                    modelAppro.ISCANCEL = true;
                    modelAppro.MODIFY_TIME = meeting.MODIFY_TIME;
                    if (IlistApproveDetal != null && IlistApproveDetal.Any())
                    {
                        foreach (var item in IlistApproveDetal)
                        {
                            item.ISCANCEL = true;
                            item.MODIFY_TIME = meeting.MODIFY_TIME;
                        }
                    }
                }

                //保存会议时不关联审批对象
                if (meeting.Nav_Approve != null)
                {
                    meeting.Nav_Approve = null;
                }



                //会议取消生成取消的通知
                if (listCancelID.Count > 0)
                {
                    //通知取消任务
                    string taskTitle = "原计划于" + meeting.BEGIN_TIME.Value.ToString("yyyy-MM-dd HH:mm") + "召开的【" + meeting.MEETINGTYPE.GetDescription() + "】已取消";

                    // The title reads BEGIN_TIME.Value formatted as yyyy-MM-dd HH:mm, so
                    // BEGIN_TIME must be set whenever there are users to notify. The notices are
                    // due at the end of today, because Now.Date plus one day minus one second is
                    // 23:59:59 of the current day.
                    listNoticeCancel = FMNotificActionTaskService.InsertUserNoticeTaskModels(taskTitle, meetingId, filter.OrgId, listCancelID, listCancelName, DateTime.Now, DateTime.Now.Date.AddDays(1).AddSeconds(-1), 2, "SC028_SHOWPRINT");
                }
                // The meeting update, the task updates and the new cancellation notices are queued
                // and committed together, with the new notices queued through a save call.
                UnifiedCommit(() =>
                {
                    if (meeting != null)
                        UpdateEntityNoCommit(meeting);
                    if (listNotice != null && listNotice.Any())
                        BantchUpdateEntityNoCommit(listNotice);

                    //会议取消审批单状态统一标记
                    if (modelAppro != null)
                        UpdateEntityNoCommit(modelAppro);
                    if (IlistApproveDetal != null && IlistApproveDetal.Any())
                        BantchUpdateEntityNoCommit(IlistApproveDetal);

                    //会议取消生成取消的任务
                    if (listNoticeCancel != null && listNoticeCancel.Any())
                        BantchSaveEntityNoCommit(listNoticeCancel);
                });
                return true;
            });
        }

        #endregion


        #region 系统创建的会议自动带出参会人员
        /// <summary>
        /// 获取会议数据，系统创建的会议没有参会人员时自动带出参会人员
        /// </summary>
        /// <returns></returns>
        /// 
        [HttpPost]
        [Route("GetAPP")]
        public JsonActionResult<T_SC_MT_MEETING> GetAPP([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // MEETINGTYPESHOW is filled with the description text of the meeting type for
                // display.
                var mt = GetEntity<T_SC_MT_MEETING>(null, filter);
                mt.MEETINGTYPESHOW = mt.MEETINGTYPE.GetDescription();
                #region 应急会，工作会

                // Participants are generated only for JOBPLAN10 meetings still in Draft that have
                // no participant rows, and of those only for emergency and work meetings; any
                // other meeting is returned as loaded.
                if (mt.CREACTTYPE != null && mt.CREACTTYPE.Value == CREACTTYPEEnum.JOBPLAN10 && mt.STATUS == PFStandardStatus.Draft && (mt.Nav_ListPAll == null || !mt.Nav_ListPAll.Any()))
                {
                    #region 获取参会人员
                    if (mt.MEETINGTYPE == SCMEETINGTYPE.EMERGENCY || mt.MEETINGTYPE == SCMEETINGTYPE.WORK)
                    {
                        List<T_SC_MT_MEETING_PALL> list = new List<T_SC_MT_MEETING_PALL>();
                        List<T_FM_USER> listPerson = new List<T_FM_USER>();
                        Guid? LoginID = AppContext.CurrentSession.UserID;
                        // Sorting by CREATE_TIME descending makes the single-entity query below
                        // return the newest matching meeting.
                        var BaseFilter = new BaseFilter(filter.OrgId);
                        BaseFilter.Order = DbOrder.DESC;
                        BaseFilter.Orders.Add(new DataOrder()
                        {
                            Field = "CREATE_TIME",
                            Order = DbOrder.DESC
                        });
                        //先取之前开会参会人员
                        var model = GetEntity<T_SC_MT_MEETING>(e => e.USER_ID_ORIGINATOR == LoginID && e.MEETINGTYPE == mt.MEETINGTYPE && e.PLANSET_ID != null && e.IS_DELETED == false && e.Nav_ListPAll != null && e.Nav_ListPAll.Any(), BaseFilter, "Nav_ListPAll");
                        // The newest earlier meeting of the same type started by the current user,
                        // with PLANSET_ID set and with participants, supplies the list. Its
                        // DEVELOP participants, deduplicated, are reloaded as enabled, non-deleted
                        // users who have a department, ordered by DEPARTMENT_ID.
                        if (model != null && model.Nav_ListPAll != null && model.Nav_ListPAll.Any())
                        {
                            IEnumerable<Guid> listUserId = model.Nav_ListPAll.Where(e => e.PERSONNATURE == PersonNature.DEVELOP).Select(e => e.USER_ID).Distinct();
                            listPerson = GetEntities<T_FM_USER>(e => listUserId.Contains(e.ID) && e.IS_DELETED == false && e.ENABLE_STATUS == (int)EnableStatusEnum.Enable && e.DEPARTMENT_ID != null).OrderBy(e => e.DEPARTMENT_ID).ToList();
                        }
                        // When no earlier meeting yields any users, the list is built from the
                        // organisation structure instead, with a different rule for each meeting
                        // type.
                        if (listPerson == null || !listPerson.Any())
                        {
                            if (mt.MEETINGTYPE == SCMEETINGTYPE.WORK)
                            {
                                //按部门类型获取参会人员
                                var modelLogin = GetEntity<T_FM_USER>(LoginID.Value, "Nav_Department");
                                // Department types 0 and 1 take users from
                                // FMUserService.GetUserContentNextHead, and types 2 and 3 take
                                // them from GetDownUser, both keyed by the current user's
                                // department; any other type leaves the list empty. The current
                                // user must have a department, since Nav_Department and
                                // DEPARTMENT_ID.Value are read directly.
                                switch (modelLogin.Nav_Department.DEPARTMENT_TYPE)
                                {
                                    case 0:
                                    case 1:
                                        listPerson = FMUserService.GetUserContentNextHead(modelLogin.DEPARTMENT_ID.Value);
                                        break;
                                    case 2:
                                    case 3:
                                        listPerson = FMUserService.GetDownUser(modelLogin.DEPARTMENT_ID.Value, null);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (mt.MEETINGTYPE == SCMEETINGTYPE.EMERGENCY)
                            {
                                //应急会取部门负责人和安全员
                                IEnumerable<T_FM_DEPARTMENT> listDep = GetEntities<T_FM_DEPARTMENT>(e => e.IS_DELETED == false && e.DEPARTMENT_TYPE == 0);
                                // Roles are matched by their exact names, so renaming one of these
                                // four roles drops its holders from the list.
                                IEnumerable<T_PF_APPROVAL_ROLE> listRole = GetEntities<T_PF_APPROVAL_ROLE>(e => e.IS_DELETED == false && (e.NAME == "部门负责人" || e.NAME == "部门安全员" || e.NAME == "安环部负责人" || e.NAME == "安环部安全员"));
                                // Users qualify only when they are enabled, not deleted, in a
                                // department of type 0 and holding one of these roles; if no
                                // departments or roles are found, the list stays empty.
                                if (listDep != null && listDep.Any()
                                    && listRole != null && listRole.Any())
                                {
                                    List<Guid> ids = listDep.Select(e => e.ID).ToList();
                                    List<Guid> idsApprove = listRole.Select(e => e.ID).ToList();

                                    IEnumerable<T_FM_USER> listUser = GetEntities<T_FM_USER>(e =>
                                        e.IS_DELETED == false
                                        && e.ENABLE_STATUS == (int)EnableStatusEnum.Enable
                                        && e.DEPARTMENT_ID != null && ids.Contains(e.DEPARTMENT_ID.Value)
                                        && e.APPROVE_ROLE_ID != null && idsApprove.Contains(e.APPROVE_ROLE_ID.Value));
                                    if (listUser != null && listUser.Any())
                                    {
                                        // Users are grouped by DEPARTMENT_ID and, within each
                                        // department, ordered by APPROVE_ROLE_ID descending.
                                        listPerson = listUser.OrderBy(e => e.DEPARTMENT_ID).ThenByDescending(e => e.APPROVE_ROLE_ID).ToList();
                                    }
                                }
                            }
                        }
                        // Each chosen user becomes a new join-type participant row with a fresh
                        // ID, linked to this meeting and organisation and carrying the user
                        // object. The rows are only attached to the returned meeting, not saved,
                        // so they are rebuilt with new IDs on each call until participants are
                        // stored.
                        for (int i = 0; i < listPerson.Count; i++)
                        {
                            T_SC_MT_MEETING_PALL modelPAll = new T_SC_MT_MEETING_PALL();
                            modelPAll.ID = Guid.NewGuid();
                            modelPAll.MEETING_ID = mt.ID;
                            modelPAll.USER_ID = listPerson[i].ID;
                            modelPAll.Nav_User = listPerson[i];
                            modelPAll.ORG_ID = mt.ORG_ID;
                            modelPAll.PERSONTYPE = SCMEETINGPERSONTYPE.JOIN;
                            list.Add(modelPAll);
                        }
                        mt.Nav_ListPAll = list;
                    }
                    #endregion
                }

                #endregion
                return mt;
            });
        }
        #endregion
    }
}
