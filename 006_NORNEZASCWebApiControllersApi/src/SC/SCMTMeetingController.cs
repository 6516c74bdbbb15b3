/*
 * Serves the meeting notice form: it proposes attendee and agenda rows, saves a meeting as a draft
 * or publishes it, queues text notices, and forwards approval callbacks. GetPAll and
 * GetListContent only read data and return new unsaved rows with fresh IDs, and the client sends
 * them back inside the meeting entity given to FullUpdate. FullUpdate checks ownership and
 * required fields. It then detaches each child collection from the entity, so the header and each
 * list are written separately inside one UnifiedCommit call. On publish (status Going) it also
 * merges reviewers, host and recorder into the attendee rows and creates a notification task for
 * each enabled attendee, plus optional notice records. After the commit it hands those notices to
 * FMNoticeService. SendMsg resends notices for an already published meeting, and MeetingNoticeBack
 * passes approval callbacks to the callback service.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.OG;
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
    /// <summary>
    /// 会议通知--业务逻辑
    /// </summary>
    [Route("api/SC/SCMTMeeting")]
    public partial class SCMTMeetingController : AuthorizeApiController<T_SC_MT_MEETING>
    {
        #region 构造函数
        /// <summary>
        /// These services are assigned once in the constructor and only read after that.
        /// FMUserService supplies default attendees, FMNotificActionTaskService creates tasks, and
        /// FMNoticeService dispatches notices.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IFMUserService FMUserService { get; set; }
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        private IPFCodeRuleService PFCodeRuleService { get; set; }
        private IFMNotificationTaskService FMNotificActionTaskService { get; set; }
        private IFMNoticeService FMNoticeService { get; set; }
        /// <summary>
        /// Constructor parameters are not in the same order as the properties, so check the names
        /// when adding a dependency. noticeService is stored as FMNoticeService.
        /// </summary>
        public SCMTMeetingController(IFMUserService fMUserService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService,IPFCodeRuleService pFCodeRuleService,
                                     IFMNotificationTaskService fMNotificActionTaskService, IFMNoticeService noticeService
            )
        {
            this.FMUserService = fMUserService;
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
            this.PFCodeRuleService = pFCodeRuleService;
            this.FMNotificActionTaskService = fMNotificActionTaskService;
            this.FMNoticeService = noticeService;
        }

        #endregion

        /// <summary>
        /// Builds a proposed attendee list without saving it. Parameter1 carries the meeting type
        /// as an integer string, Keyword the meeting ID and OrgId the organization. Emergency
        /// meetings take members of a fixed agency, with a role-based fallback. Other types reuse
        /// the originator's previous meeting of the same type; for WORK meetings only, they fall
        /// back to the originator's department.
        /// </summary>
        [HttpPost]
        [Route("GetPAll")]
        public JsonActionResult<List<T_SC_MT_MEETING_PALL>> GetPAll([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<T_SC_MT_MEETING_PALL> list = new List<T_SC_MT_MEETING_PALL>();
                List<T_FM_USER> listPerson = new List<T_FM_USER>();
                // With an empty Parameter1 no query runs and an empty list is returned.
                if (!string.IsNullOrEmpty(filter.Parameter1))
                {
                    // Nullable here; the department fallback further down calls .Value, so that
                    // path needs a logged-in user.
                    Guid? LoginID = AppContext.CurrentSession.UserID;
                    // The filter sorts by CREATE_TIME descending and is passed to the lookup of
                    // the originator's previous meeting, so candidates come newest first.
                    var BaseFilter = new BaseFilter(filter.OrgId);
                    BaseFilter.Order = DbOrder.DESC;
                    BaseFilter.Orders.Add(new DataOrder()
                    {
                        Field = "CREATE_TIME",
                        Order = DbOrder.DESC
                    });
                    // int.Parse throws on non-numeric text. Any integer casts to the enum, so a
                    // number that is not EMERGENCY goes to the else branch.
                    SCMEETINGTYPE MEETINGTYPE = (SCMEETINGTYPE)int.Parse(filter.Parameter1);
                    //除工作会,专题会外,其他会议类型的需要参会人员
                    if (MEETINGTYPE == SCMEETINGTYPE.EMERGENCY)
                    {
                        #region  应急会

                        // Emergency meetings first look for a non-deleted agency matched by a
                        // fixed NAME literal.
                        IEnumerable<T_OG_AGENCY> listAgent = GetEntities<T_OG_AGENCY>(e => e.IS_DELETED == false && e.NAME == "安全生产委员会");
                        if (listAgent != null && listAgent.Any())
                        {
                            // When several agencies share the name, only the first returned ID is
                            // used.
                            Guid AGENCY_ID = listAgent.Select(e => e.ID).ToList()[0];
                            // Nav_User is included so each membership row already carries its user
                            // object.
                            IEnumerable<T_OG_AGENCY_USER> listAgentPerson = GetEntities<T_OG_AGENCY_USER>(e => e.AGENCY_ID == AGENCY_ID, null, "Nav_User");
                            if (listAgentPerson != null && listAgentPerson.Any())
                            {
                                foreach (var item in listAgentPerson)
                                {
                                    // These users may come without department or person loaded;
                                    // the re-query block after the type branches fills those in.
                                    listPerson.Add(item.Nav_User);
                                }
                            }
                        }
                        // Fallback when the agency is missing or has no members: users of
                        // DEPARTMENT_TYPE 0 departments who hold one of four approval roles chosen
                        // by name literal.
                        if (listPerson.Count < 1)
                        {
                            IEnumerable<T_FM_DEPARTMENT> listDep = GetEntities<T_FM_DEPARTMENT>(e => e.IS_DELETED == false && e.DEPARTMENT_TYPE == 0);
                            IEnumerable<T_PF_APPROVAL_ROLE> listRole = GetEntities<T_PF_APPROVAL_ROLE>(e => e.IS_DELETED == false && (e.NAME == "部门负责人" || e.NAME == "部门安全员" || e.NAME == "安环部负责人" || e.NAME == "安环部安全员"));
                            if (listDep != null && listDep.Any()
                                && listRole != null && listRole.Any())
                            {
                                // The IDs are flattened into lists so the Contains calls in the
                                // user query can be applied to plain values.
                                List<Guid> ids = listDep.Select(e => e.ID).ToList();
                                List<Guid> idsApprove = listRole.Select(e => e.ID).ToList();

                                // A user qualifies only if enabled, not deleted, and has both a
                                // department and an approval role in these lists. Department and
                                // person with post are loaded.
                                IEnumerable<T_FM_USER> listUser = GetEntities<T_FM_USER>(e =>
                                    e.IS_DELETED == false
                                    && e.ENABLE_STATUS == (int)EnableStatusEnum.Enable
                                    && e.DEPARTMENT_ID != null && ids.Contains(e.DEPARTMENT_ID.Value)
                                    && e.APPROVE_ROLE_ID != null && idsApprove.Contains(e.APPROVE_ROLE_ID.Value)
                                    , null, "Nav_Department", "Nav_Person.Nav_Post");
                                if (listUser != null && listUser.Any())
                                {
                                    // Ordering by DEPARTMENT_ID keeps people of one department
                                    // together in the returned rows.
                                    listPerson = listUser.OrderBy(e => e.DEPARTMENT_ID).ToList();
                                }
                            }
                        }
                        #endregion  
                    }
                    else
                    {
                        // For non-emergency types, this finds a non-deleted meeting of the same
                        // type started by the current user that has a plan set and at least one
                        // attendee row.
                        var model = GetEntity<T_SC_MT_MEETING>(e => e.USER_ID_ORIGINATOR == LoginID && e.MEETINGTYPE == MEETINGTYPE && e.PLANSET_ID != null && e.IS_DELETED == false && e.Nav_ListPAll != null && e.Nav_ListPAll.Any(), BaseFilter, "Nav_ListPAll");
                        if (model != null && model.Nav_ListPAll != null && model.Nav_ListPAll.Any())
                        {
                            //先取之前开会参会人员，方便后继优化
                            IEnumerable<Guid> listUserId = model.Nav_ListPAll.Where(e => e.PERSONNATURE == PersonNature.DEVELOP).Select(e => e.USER_ID).Distinct();
                            // Earlier attendees who are now disabled, deleted or without a
                            // department drop out of the proposal.
                            listPerson = GetEntities<T_FM_USER>(e => listUserId.Contains(e.ID) && e.IS_DELETED == false && e.ENABLE_STATUS == (int)EnableStatusEnum.Enable && e.DEPARTMENT_ID != null,
                                null, "Nav_Department", "Nav_Person.Nav_Post").OrderBy(e => e.DEPARTMENT_ID).ToList();
                        }
                        else
                        {
                            //没有之前的会议，按发起人部门提供参会人员
                            var modelLogin = GetEntity<T_FM_USER>(LoginID.Value, "Nav_Department", "Nav_Person.Nav_Post");
                            // With no earlier meeting, only WORK meetings get a default list from
                            // the originator's department type; other types return an empty list.
                            // The originator is loaded just above with department and person, and
                            // the switch reads that department.
                            if (MEETINGTYPE == SCMEETINGTYPE.WORK)
                            {
                                //按部门类型获取参会人员
                                switch (modelLogin.Nav_Department.DEPARTMENT_TYPE)
                                {
                                    // Department types 0 and 1 take their list from
                                    // GetUserContentNextHead for the originator's department.
                                    case 0:
                                    case 1:
                                        listPerson = FMUserService.GetUserContentNextHead(modelLogin.DEPARTMENT_ID.Value);
                                        break;
                                    // Types 2 and 3 use GetDownUser with department and post
                                    // included; any other department type leaves the list empty.
                                    case 2:
                                    case 3:
                                        listPerson = FMUserService.GetDownUser(modelLogin.DEPARTMENT_ID.Value, "Nav_Department", "Nav_Person.Nav_Post");
                                        break;
                                    default:
                                        break;
                                }


                            }
                        }
                    }

                    //查询的用户里面如果没有带入部门和人员，从新查询
                    if (listPerson != null && listPerson.Any() && (listPerson[0].Nav_Department == null || listPerson[0].Nav_Person == null))
                    {
                        // Only the first user is checked for missing navigation. When it lacks
                        // them, all departments and persons are loaded in two queries and matched
                        // back by ID. Example: three users in two departments means two department
                        // IDs, three person IDs and two queries.
                        IEnumerable<Guid> listDepID = listPerson.Where(e => e.DEPARTMENT_ID != null).Select(e => e.DEPARTMENT_ID.Value).Distinct();
                        IEnumerable<Guid> listPersonID = listPerson.Where(e => e.PERSON_ID != null).Select(e => e.PERSON_ID.Value).Distinct();
                        // If no user has a PERSON_ID (or none has a department), nothing is
                        // attached at all, not even the other side.
                        if (listDepID.Any() && listPersonID.Any())
                        {
                            var listD = GetEntities<T_FM_DEPARTMENT>(e => listDepID.Contains(e.ID));
                            var listP = GetEntities<T_FM_PERSON>(e => listPersonID.Contains(e.ID), null, "Nav_Post");
                            foreach (var item in listPerson)
                            {
                                // A department or person not found in the fetched set leaves the
                                // navigation null.
                                if (item.DEPARTMENT_ID != null)
                                    item.Nav_Department = listD.FirstOrDefault(e => e.ID == item.DEPARTMENT_ID);
                                if (item.PERSON_ID != null)
                                    item.Nav_Person = listP.FirstOrDefault(e => e.ID == item.PERSON_ID);
                            }
                        }
                    }
                    // Keyword must be a GUID string. It is parsed only after the user queries, so
                    // a bad value fails late with a format exception.
                    Guid MEETING_ID = new Guid(filter.Keyword);
                    //填充参会人员
                    for (int i = 0; i < listPerson.Count; i++)
                    {
                        // Each proposed user becomes a new JOIN row with a fresh ID, the meeting
                        // and org from the filter, and Nav_User for display. Nothing here is
                        // written to the database.
                        T_SC_MT_MEETING_PALL model = new T_SC_MT_MEETING_PALL();
                        model.ID = Guid.NewGuid();
                        model.MEETING_ID = MEETING_ID;
                        model.USER_ID = listPerson[i].ID;
                        model.Nav_User = listPerson[i];
                        model.ORG_ID = filter.OrgId;
                        model.PERSONTYPE = SCMEETINGPERSONTYPE.JOIN;
                        list.Add(model);
                    }
                }
                // Returned unsaved; FullUpdate persists whatever rows the client sends back.
                return list;
            });



        }

        /// <summary>
        /// Turns selected agenda name IDs into unsaved content rows. Keyword is a comma-separated
        /// ID list and Parameter1 the meeting ID.
        /// </summary>
        [HttpPost]
        [Route("GetListContent")]
        public JsonActionResult<List<T_SC_MT_MEETING_CONTENT>> GetListContent([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<T_SC_MT_MEETING_CONTENT> list = new List<T_SC_MT_MEETING_CONTENT>();
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // RemoveEmptyEntries drops blanks, so "a,,b" yields two IDs. Any other
                    // malformed item makes new Guid throw.
                    List<Guid> ids = filter.Keyword.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(i => new Guid(i)).ToList();
                    // Parameter1 is parsed only when Keyword is non-empty and must be a valid
                    // GUID.
                    Guid MEETING_ID = new Guid(filter.Parameter1);
                    // Results are ordered by ID, not by their order in Keyword. Unknown IDs are
                    // skipped, and a repeated ID still matches its record only once.
                    var listName = GetEntities<T_SC_MT_CONTENT_NAME>(e => ids.Contains(e.ID)).OrderBy(e => e.ID);
                    if (listName.Any())
                    {
                        List<T_SC_MT_CONTENT_NAME> listModelName = listName.ToList();
                        for (int i = 0; i < listModelName.Count; i++)
                        {
                            // Only the navigation name object is set here. FullUpdate clears
                            // Nav_ContentName again before saving these rows.
                            T_SC_MT_MEETING_CONTENT model = new T_SC_MT_MEETING_CONTENT();
                            model.ID = Guid.NewGuid();
                            model.MEETING_ID = MEETING_ID;
                            model.Nav_ContentName = listModelName[i];
                            list.Add(model);
                        }
                    }
                }

                return list;
            });
        }


        #region  所有界面通用////////////////

        /// <summary>
        /// Saves a meeting either as a draft (status Draft) or as a published notice (status
        /// Going). Both go through the same ownership, type, level, duplicate and host checks.
        /// Publishing also requires time, recorder and attendees, and creates tasks and optional
        /// notices.
        /// </summary>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SC_MT_MEETING entity)
        {
            return SafeExecute(() =>
            {
                // A meeting without a department is refused; the message also covers a super
                // administrator, who has no department.
                if (entity.DEPARTMENT_ID == Guid.Empty)
                {
                    throw new Exception("会议部门不能为空或者超级管理员不能发布会议！");
                }

                // Throws if the session has no user.
                Guid LoginID = AppContext.CurrentSession.UserID.Value;
                #region 该对象已经生成审批对象，当操作不能后处理

                // Ownership: if the stored meeting has an originator, only that user may save, and
                // the stored originator overwrites the incoming one. If there is no stored
                // originator, the incoming originator must be empty or the current user.
                var storedMeeting = GetEntity<T_SC_MT_MEETING>(entity.ID);
                if (storedMeeting != null && storedMeeting.USER_ID_ORIGINATOR != Guid.Empty)
                {
                    if (storedMeeting.USER_ID_ORIGINATOR != LoginID)
                    {
                        string userName = GetEntity<T_FM_USER>(storedMeeting.USER_ID_ORIGINATOR).NAME;

                        throw new Exception("您不是" + userName + "不能操作此会议通知！");
                    }
                    entity.USER_ID_ORIGINATOR = storedMeeting.USER_ID_ORIGINATOR;
                }
                else if (entity.USER_ID_ORIGINATOR != Guid.Empty && entity.USER_ID_ORIGINATOR != LoginID)
                {
                    // Uses the sent navigation name when present, otherwise loads the user just to
                    // build the message.
                    string userName = entity.Nav_User_Originator != null ? entity.Nav_User_Originator.NAME : GetEntity<T_FM_USER>(entity.USER_ID_ORIGINATOR).NAME;

                    throw new Exception("您不是" + userName + "不能操作此会议通知！");
                }
                #endregion

                // Only Draft and Going continue past this point.
                if (entity.STATUS != PFStandardStatus.Draft && (entity.STATUS != PFStandardStatus.Going))
                {
                    throw new Exception("获取操作方式有误！");
                }
                #region 判断必输项
                // NONE means no meeting type was chosen.
                if (entity.MEETINGTYPE == SCMEETINGTYPE.NONE)
                {
                    throw new Exception("请选择会议类型！");
                }
                // Loaded here because the level lookup below reads DEPARTMENT_TYPE.
                if (entity.Nav_Department == null)
                {
                    entity.Nav_Department = GetEntity<T_FM_DEPARTMENT>(entity.DEPARTMENT_ID);
                }
                //应急会等级都是公司级，其他会议按部门类型决定会议等级
                if (entity.LEVELVALUE == null)
                {
                    // A missing level is derived. Emergency meetings are fixed at 3. Other
                    // meetings use the T_FM_ENUMS row with CODE "HMLevleEnum" whose VALUE equals
                    // the department type; for example, department type 2 picks the row with VALUE
                    // 2, and both its ID and VALUE are stored.
                    if (entity.MEETINGTYPE == SCMEETINGTYPE.EMERGENCY)
                    {
                        entity.LEVELVALUE = 3;
                    }
                    else
                    {


                        var value = GetEntity<T_FM_ENUMS>(e => e.CODE == "HMLevleEnum" && e.VALUE == entity.Nav_Department.DEPARTMENT_TYPE);
                        entity.CheckLevel_ENUMS_ID = value.ID;
                        entity.LEVELVALUE = value.VALUE;

                    }

                }
                #endregion

                // Each child collection is copied to a local and the entity property set to null.
                // This way UpdateEntityNoCommit writes only the meeting header, and each list is
                // batch-saved explicitly in the commit below.
                var listPAll = entity.Nav_ListPAll;
                entity.Nav_ListPAll = null;
                #region 判断参会人员
                if (listPAll != null && listPAll.Any())
                {
                    //标记重复参会人员
                    List<Guid> listPAllLittle = new List<Guid>();
                    // index counts only non-deleted rows, so the reported row number skips deleted
                    // ones. Rows [A, deleted B, A] give index 1 for A and 2 for the second A, so
                    // the error reports row 2.
                    int index = 0;
                    foreach (var item in listPAll)
                    {
                        if (item.IS_DELETED)
                            continue;
                        index++;
                        if (listPAllLittle.Contains(item.USER_ID))
                            throw new Exception("参会人员：行" + index + "重复！");
                        listPAllLittle.Add(item.USER_ID);
                    }
                }
                #endregion

                #region 内容名主键信息为空的会导致后台添加 明细和主表修改出错
                // The content rows themselves are kept and batch-saved; only each nested name
                // object is dropped.
                var contentName = entity.Nav_ListMeetingContent;
                if (contentName != null)
                {
                    foreach (var item in contentName)
                    {
                        item.Nav_ContentName = null;
                    }
                }
                entity.Nav_ListMeetingContent = null;
                #endregion

                #region 文件表有主表外键,两边都要关联添加和修改保存关联
                // Both file lists are detached the same way and saved in batch inside the commit.
                var filesOffice = entity.Nav_FilesOfficialseal;
                entity.Nav_FilesOfficialseal = null;

                var files = entity.Nav_Files;
                entity.Nav_Files = null;
                #endregion

                // Reviewer rows are kept in PReView for the duplicate checks and the batch save.
                var PReView = entity.Nav_ListPReView;
                entity.Nav_ListPReView = null;

                // A draft may omit the time, but a time that is given must be later than the
                // server's current local time.
                if (entity.BEGIN_TIME != null)
                {
                    if (entity.BEGIN_TIME <= DateTime.Now)
                    {
                        throw new Exception("会议时间不能小于当前时间！");
                    }
                }
                // Emergency and work meetings need themes. THEME becomes the comma-joined theme
                // names, so themes "A" and "B" give "A,B". Each row must carry Nav_MeetingTheme
                // for that join.
                var listThemes = entity.Nav_ListThemes;
                //应急会，工作会有会议主题
                if (entity.MEETINGTYPE == SCMEETINGTYPE.EMERGENCY || entity.MEETINGTYPE == SCMEETINGTYPE.WORK)
                {
                    if (listThemes == null || !listThemes.Any())
                    {
                        throw new Exception("请选择会议主题！");
                    }
                    entity.THEME = string.Join(",", entity.Nav_ListThemes.Select(e => e.Nav_MeetingTheme.NAME).ToList());
                    // Detached and stripped of the nested theme like the other lists; the rows are
                    // saved from listThemes.
                    entity.Nav_ListThemes = null;

                    //关联外键也要为空
                    foreach (var item in listThemes)
                    {
                        item.Nav_MeetingTheme = null;
                    }
                }
                // A host is required for drafts as well as for publishing.
                if (entity.USER_ID_HOST == null)
                {
                    throw new Exception("请选择主持人！");
                }

                #region 判断单据状态做处理

                // Draft save: one UnifiedCommit writes the header and every non-empty child list.
                // No attendees are added and no tasks or notices are created.
                if (entity.STATUS == PFStandardStatus.Draft)
                {
                   
                    UnifiedCommit(() =>
                    {
                        if (entity != null)
                            UpdateEntityNoCommit(entity);
                        if (listThemes != null && listThemes.Any())
                            BantchSaveEntityNoCommit(listThemes);
                        if (listPAll != null && listPAll.Any())
                            BantchSaveEntityNoCommit(listPAll);
                        if (PReView != null && PReView.Any())
                            BantchSaveEntityNoCommit(PReView);

                        if (contentName != null && contentName.Any())
                            BantchSaveEntityNoCommit(contentName);

                        if (filesOffice != null && filesOffice.Any())
                            BantchSaveEntityNoCommit(filesOffice);

                        if (files != null && files.Any())
                            BantchSaveEntityNoCommit(files);
                    });

                }
                else if (entity.STATUS == PFStandardStatus.Going)
                {
                    #region 检查
                    // Publish checks: a time, reviewers for REVIEW meetings, a recorder and at
                    // least one attendee.
                    if (entity.BEGIN_TIME == null)
                    {
                        throw new Exception("请选择会议时间！");
                    }
                    if (entity.MEETINGTYPE == SCMEETINGTYPE.REVIEW && (PReView == null || !PReView.Any()))
                    {
                        throw new Exception("文件审核会中，评审人员不能未空！");
                    }
                    if (entity.USER_ID_RECORDER == null)
                    {
                        throw new Exception("请选择记录人！");
                    }
                    if (listPAll == null || !listPAll.Any())
                    {
                        throw new Exception("请选择参会人员！");
                    }
                    // De-duplicates non-deleted rows by walking a copy from the end, so removing
                    // from listPAll does not disturb the indexes. The last occurrence of a user is
                    // kept: [A, B, A] becomes [B, A]. listPAllCheckLittle ends as the set of
                    // attending user IDs, which is used again for reviewers.
                    List<T_SC_MT_MEETING_PALL> listPAllCheck = listPAll.ToList();
                    List<Guid> listPAllCheckLittle = new List<Guid>();
                    for (int i = listPAllCheck.Count - 1; i > -1; i--)
                    {
                        if (listPAllCheck[i].IS_DELETED)
                            continue;
                        if (listPAllCheckLittle.Contains(listPAllCheck[i].USER_ID))
                        {
                            listPAll.Remove(listPAllCheck[i]);
                        }
                        else
                        {
                            listPAllCheckLittle.Add(listPAllCheck[i].USER_ID);
                        }
                    }
                    #endregion

                    #region 对评审人名单做自动添加到人员名单并且校验重复


                    // Reviewer pass. A reviewer who is also a non-deleted attendee, or who appears
                    // in another non-deleted reviewer row, stops the save. A remaining non-deleted
                    // reviewer not yet attending is appended as a REVIEW attendee row.
                    if (PReView != null && PReView.Any())
                    {
                        //要先去掉外键关联对象，否则保存时还是会强制关联外键对象
                        foreach (var item in PReView)
                        {
                            item.Nav_User = null;
                        }
                        var Review = PReView.ToList();
                        for (int i = 0; i < Review.Count; i++)
                        {
                            // This check runs before the IS_DELETED test below, so a deleted
                            // reviewer row whose user is an attendee also throws.
                            IEnumerable<T_SC_MT_MEETING_PALL> listPerson = listPAll.Where(e => e.USER_ID == Review[i].USER_ID && e.IS_DELETED == false);
                            if (listPerson != null && listPerson.Any())
                            {
                                var modelTempOne = GetEntity<T_FM_USER>(Review[i].USER_ID);
                                throw new Exception("评审人员不能和参会人员重复【" + modelTempOne.NAME + "】！");
                            }

                            //不同就不算重复
                            var modelTempTwo = PReView.FirstOrDefault(e => e.ID != Review[i].ID && e.USER_ID == Review[i].USER_ID && e.IS_DELETED == false);
                            if (modelTempTwo != null)
                            {
                                var modelTempOne = GetEntity<T_FM_USER>(Review[i].USER_ID);
                                throw new Exception("评审人员不能重复【" + modelTempOne.NAME + "】！");
                            }

                            if (!Review[i].IS_DELETED)
                            {
                                if (!listPAllCheckLittle.Contains(Review[i].USER_ID))
                                {
                                    // The new row takes MEETING_ID and ORG_ID from the reviewer
                                    // row, not from the meeting entity.
                                    T_SC_MT_MEETING_PALL modelPAll = new T_SC_MT_MEETING_PALL();
                                    modelPAll.ID = Guid.NewGuid();
                                    modelPAll.MEETING_ID = Review[i].MEETING_ID;
                                    modelPAll.PERSONTYPE = SCMEETINGPERSONTYPE.REVIEW;
                                    modelPAll.USER_ID = Review[i].USER_ID;
                                    modelPAll.ORG_ID = Review[i].ORG_ID;
                                    listPAll.Add(modelPAll);
                                }
                            }
                        }
                    }
                    #endregion

                    #region 主持人，记录人都作为参加会议人员
                    #region 主持人作为参会人员
                    // Host and recorder are appended as new JOIN rows with HOST and RECORDER
                    // nature on every publish, even if they already have a row. Recipients are
                    // de-duplicated by user ID further down.
                    T_SC_MT_MEETING_PALL modelHost = new T_SC_MT_MEETING_PALL();
                    modelHost.ID = Guid.NewGuid();
                    modelHost.MEETING_ID = entity.ID;
                    modelHost.PERSONTYPE = SCMEETINGPERSONTYPE.JOIN;
                    modelHost.PERSONNATURE = PersonNature.HOST;
                    modelHost.USER_ID = entity.USER_ID_HOST.Value;
                    modelHost.ORG_ID = entity.ORG_ID;
                    listPAll.Add(modelHost);
                    #endregion
                    #region 记录人员作为参会人员
                    T_SC_MT_MEETING_PALL modelRecorder = new T_SC_MT_MEETING_PALL();
                    modelRecorder.ID = Guid.NewGuid();
                    modelRecorder.MEETING_ID = entity.ID;
                    modelRecorder.PERSONTYPE = SCMEETINGPERSONTYPE.JOIN;
                    modelRecorder.PERSONNATURE = PersonNature.RECORDER;
                    modelRecorder.USER_ID = entity.USER_ID_RECORDER.Value;
                    modelRecorder.ORG_ID = entity.ORG_ID;
                    listPAll.Add(modelRecorder);
                    #endregion
                    #endregion

                    #region 计划通知做已经完成处理
                    // When the meeting came from a task, GetEntityTask returns it for form
                    // SC028_SHOWPRINT, and the returned task is updated in the commit.
                    T_FM_NOTIFICATION_TASK taskEnd = null;
                        if (entity.TaskID != Guid.Empty)
                        {
                            taskEnd = FMNotificActionTaskService.GetEntityTask(entity.TaskID, "SC028_SHOWPRINT", -1);
                        }

                    #endregion
                    #region 通知企管部负责人上传生产作业计划

                    T_FM_NOTIFICATION_TASK sendNotice = null;
                    // Only for creation type APPKHNotice40. A parameter row found by a fixed name
                    // supplies the user, who gets a task asking for next year's production plan
                    // upload. Without that row no task is made.
                    if (entity.CREACTTYPE == CREACTTYPEEnum.APPKHNotice40)
                    {
                        var param = GetEntity<T_FM_PARAM_SET>(t => t.NAME == "企管部负责人", "Nav_User");
                        if (param != null)
                        {
                            sendNotice = FMNotificActionTaskService.InsertUserNoticeTaskModel("请上传下年度生产作业计划至文件库。", entity.ID, entity.ORG_ID, param.USER_ID.Value, param.Nav_User.NAME, DateTime.Now, 2, "PF135", FMTASKTYPE.ADDFILE207, null, null, null);
                        }

                    }
                    #endregion
                    #region 生成各参会人员的参会通知

                    // Recipients are distinct user IDs of non-deleted attendee rows in list order.
                    // Host, recorder and any reviewers still on the entity are appended if they
                    // are missing.
                    List<Guid> ListNoticeAll = new List<Guid>();
                    List<string> ListNoticeAllName = new List<string>();
                    List<Guid> IListPAll = listPAll.Where(e => e.IS_DELETED == false).Select(e => e.USER_ID).ToList();
                    for (int i = 0; i < IListPAll.Count; i++)
                    {
                        if (!ListNoticeAll.Contains(IListPAll[i]))
                            ListNoticeAll.Add(IListPAll[i]);
                    }
                    if (!ListNoticeAll.Contains(entity.USER_ID_HOST.Value))
                        ListNoticeAll.Add(entity.USER_ID_HOST.Value);
                    if (!ListNoticeAll.Contains(entity.USER_ID_RECORDER.Value))
                        ListNoticeAll.Add(entity.USER_ID_RECORDER.Value);

                    if (entity.Nav_ListPReView != null && entity.Nav_ListPReView.Any())
                    {
                        List<T_SC_MT_MEETING_PREVIEW> IList = entity.Nav_ListPReView.ToList();
                        for (int i = 0; i < IList.Count; i++)
                        {
                            if (!ListNoticeAll.Contains(IList[i].USER_ID))
                                ListNoticeAll.Add(IList[i].USER_ID);
                        }
                    }

                    // dicPhone exists only when IS_SEND is set, and it is read only under that
                    // same flag.
                    Dictionary<Guid, string> dicPhone = null;
                    if (entity.IS_SEND)
                    {
                        dicPhone = new Dictionary<Guid, string>();
                    }
                    if (ListNoticeAll != null && ListNoticeAll.Any())
                    {
                        // Only enabled users receive tasks. A missing or disabled ID is removed
                        // and i is decremented so the next ID, now at the same index, is checked:
                        // [A, X, B] with X disabled removes X and checks B next. ListNoticeAllName
                        // stays index-aligned with ListNoticeAll.
                        var listUser = GetEntities<T_FM_USER>(e => ListNoticeAll.Contains(e.ID) && e.ENABLE_STATUS == (int?)EnableStatusEnum.Enable);
                        T_FM_USER modelUser = null;
                        for (int i = 0; i < ListNoticeAll.Count; i++)
                        {
                            modelUser = listUser.FirstOrDefault(e => e.ID == ListNoticeAll[i]);
                            if (modelUser == null)
                            {
                                //移除候选人
                                ListNoticeAll.RemoveAt(i);
                                i--;
                                continue;
                            }
                            ListNoticeAllName.Add(modelUser.NAME);
                            if (entity.IS_SEND)
                            {
                                if (!dicPhone.ContainsKey(modelUser.ID))
                                {
                                    dicPhone.Add(modelUser.ID, modelUser.PHONE);
                                }
                            }
                        }
                    }
                   
                    #region 批量插入工作记录到各个参加会议人员

                    // The task title is the meeting type description plus a fixed suffix. Tasks
                    // run from now until the meeting start under form SC028_SHOWPRINT, and SendMsg
                    // later finds them by that form code and the suffix.
                    string taskName = entity.MEETINGTYPE.GetDescription() + "参会通知";
                    var listNoticeDeals = FMNotificActionTaskService.InsertUserNoticeTaskModels(taskName, entity.ID, entity.ORG_ID, ListNoticeAll, ListNoticeAllName, DateTime.Now, entity.BEGIN_TIME.Value, 0, "SC028_SHOWPRINT");
                        // If the start time is already past, every task is created already marked
                        // done.
                        if(entity.BEGIN_TIME.Value<DateTime.Now)
                        {
                            foreach (var item in listNoticeDeals)
                            {
                                item.NOTICE_STATUS = (int)NotificationTask.Have;
                            }
                        }
                    // The originator's own task is closed at once with TASK_DT now, and their
                    // first attendee row is marked as joined.
                    var listNoticeDeal = listNoticeDeals.FirstOrDefault(e => e.USER_ID == entity.USER_ID_ORIGINATOR);
                    if (listNoticeDeal != null)
                    {
                        listNoticeDeal.NOTICE_STATUS = (int)NotificationTask.Have;
                        listNoticeDeal.TASK_DT = DateTime.Now;
                        var plllModel = listPAll.FirstOrDefault(e => e.USER_ID == entity.USER_ID_ORIGINATOR);
                        if (plllModel != null)
                        {
                            plllModel.JOINRESULT = JoinTaskResult.HaveJoin;
                        }
                    }

                    #endregion
                    #endregion

                    #region 主题开启降级处理
                    // Clears the nested theme objects again for any theme rows, on this path as on
                    // the draft path.
                    if (listThemes != null && listThemes.Any())
                    {
                        foreach (var item in listThemes)
                        {
                            item.Nav_MeetingTheme = null;
                        }
                    }
                    #endregion

                    #region 创建方式
                    // Defaults: creation type NORMAL20, and a code of "HY" followed by twelve
                    // digits for the current year through minute.
                    if (entity.CREACTTYPE == null)
                        entity.CREACTTYPE = CREACTTYPEEnum.NORMAL20;
                    if (string.IsNullOrEmpty(entity.CODE))
                        entity.CODE = "HY" + DateTime.Now.ToString("yyyyMMddHHmm");
                    // For plan-created or normal meetings with CONTENT32 text, GetCREACTTYPE may
                    // refine the creation type; a null result keeps the current value.
                    if ((entity.CREACTTYPE == CREACTTYPEEnum.JOBPLAN10 || entity.CREACTTYPE == CREACTTYPEEnum.NORMAL20) && !string.IsNullOrEmpty(entity.CONTENT32))
                    {
                        var CREACTTYPE = GetCREACTTYPE(entity.MEETINGTYPE, entity.CONTENT32);
                        if (CREACTTYPE != null)
                        {
                            entity.CREACTTYPE = CREACTTYPE;
                        }
                    }

                    #endregion

                    #region 插入短信
                    // One notice per task except the current user's own. All notices share one
                    // KEY, and TEL comes from dicPhone or is empty. The title is the task title
                    // plus the start time as yyyy-MM-dd HH:mm.
                    List<T_FM_NOTICE> listNotice = null;
                    if (entity.IS_SEND)
                    {
                        // The meeting is flagged as sent before the commit, so the flag is saved
                        // together with the notice records.
                        entity.IS_SENDED = true;
                        listNotice = new List<T_FM_NOTICE>();
                        Guid KEY = Guid.NewGuid();
                        foreach (var item in listNoticeDeals)
                        {
                            if (item.USER_ID == LoginID)
                                continue;
                            listNotice.Add(new T_FM_NOTICE()
                            {
                                ID = Guid.NewGuid(),
                                KEY = KEY,
                                ORG_ID = item.ORG_ID,
                                CREATE_TIME = DateTime.Now,
                                CREATER_ID = LoginID,
                                NOTICETYPE = NOTICETYPE.OA,
                                TEMPLATE_ID = NOTICETYPE.OA.GetDescription(),
                                TABLENAME = "T_SC_MT_MEETING",
                                DATA_ID = entity.ID,
                                USER_ID = item.USER_ID,
                                USERNAME = item.USER_NAME,
                                TEL = dicPhone.ContainsKey(item.USER_ID) ? dicPhone[item.USER_ID] : "",
                                NOTICE_STATUS = FMNoticeStatus.WAIT,
                                TRYCOUNT = 0,
                                TITLE = item.NOTICE_TITLE + "[" + entity.BEGIN_TIME.Value.ToString("yyyy-MM-dd HH:mm") + "]",
                                ENDDT = item.TASK_ENDDT
                            });
                        }
                    }
                    #endregion
                    // Publish commit writes the header, all child lists, the closed source task,
                    // the new tasks, the plan-upload task and the notice records through one
                    // UnifiedCommit call.
                    UnifiedCommit(() =>
                    {
                        if (entity != null)
                            UpdateEntityNoCommit(entity);
                        if (listThemes != null && listThemes.Any())
                            BantchSaveEntityNoCommit(listThemes);
                        if (listPAll != null && listPAll.Any())
                            BantchSaveEntityNoCommit(listPAll);
                        if (PReView != null && PReView.Any())
                            BantchSaveEntityNoCommit(PReView);
                        if (contentName != null && contentName.Any())
                            BantchSaveEntityNoCommit(contentName);
                        if (filesOffice != null && filesOffice.Any())
                            BantchSaveEntityNoCommit(filesOffice);

                        if (files != null && files.Any())
                            BantchSaveEntityNoCommit(files);

                        if (taskEnd != null)
                            UpdateEntityNoCommit(taskEnd);

                        if (listNoticeDeals != null && listNoticeDeals.Any())
                            BantchSaveEntity(listNoticeDeals);
                        if (sendNotice != null)
                            UpdateEntityNoCommit(sendNotice);

                        if (listNotice != null && listNotice.Any())
                            BantchSaveEntityNoCommit(listNotice);
                    });
                    // Dispatch happens after the commit and any exception is swallowed. Publishing
                    // still returns true, and the saved notices stay in WAIT status.
                    if (entity.IS_SEND)
                    {
                        try
                        {
                            FMNoticeService.SendMsg(NOTICETYPE.OA, entity.ID, null);
                        }
                        catch
                        {

                        }
                    }
                }
                else
                {
                    // Falls back to an error that names the status's description.
                    throw new Exception("会议通知状态【" + entity.STATUS.GetDescription() + "】操作失败！");
                }
                #endregion
                return true;
            });

        }

        /// <summary>
        /// Maps meeting type and content text to a creation type by substring search for enum
        /// descriptions, checked in the order written; the first hit wins. Some hits return null on
        /// purpose, which ends the search and leaves the caller's creation type unchanged.
        /// Emergency, work and other types always return null.
        /// </summary>
        private CREACTTYPEEnum? GetCREACTTYPE(SCMEETINGTYPE MEETINGTYPE, string CONTENT)
        {
            // Empty content gives null before any comparison.
            if (string.IsNullOrEmpty(CONTENT))
                return null;
            switch (MEETINGTYPE)
            {
                // For special meetings, text containing the description of METACHANGE11 yields
                // CONTENTSC37. If the text contains several descriptions, the earliest check
                // decides.
                case SCMEETINGTYPE.SPECIAL:
                    if (CONTENT.Contains(ConnToOther.METACHANGE11.GetDescription()))
                        return CREACTTYPEEnum.CONTENTSC37;
                    if (CONTENT.Contains(ConnToOther.METACONTENTCZ13.GetDescription()))
                        return CREACTTYPEEnum.CONTENTCZ39;
                    if (CONTENT.Contains(ConnToOther.METACONTENTTZ15.GetDescription()))
                        return CREACTTYPEEnum.CONTENTTZ41;
                    if (CONTENT.Contains(ConnToOther.METACONTENTSAFE17.GetDescription()))
                        return CREACTTYPEEnum.CONTENTSAFE43;
                    // An explicit null here stops the search, so later checks in this case are
                    // never tried, even when they would match.
                    if (CONTENT.Contains(ConnToOther.METACONTENTAPP19.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTBUHUAN21.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTBREAK23.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTSAFEPRODUCT25.GetDescription()))
                        return CREACTTYPEEnum.CONTENTSAFEPRODUC53;
                    if (CONTENT.Contains(ConnToOther.METACONTENTTASK27.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPjqjswj29.GetDescription()))
                        return CREACTTYPEEnum.NORMAL35;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPjhjscgxx31.GetDescription()))
                        return CREACTTYPEEnum.NormalSC36;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPrybm33.GetDescription()))
                        return CREACTTYPEEnum.NORMALRYBM38;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPgsddjsj35.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPcsanaj37.GetDescription()))
                        return CREACTTYPEEnum.CSANAJ57;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPxyjs39.GetDescription()))
                        return CREACTTYPEEnum.NormalXY42;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPfkylfxjwt41.GetDescription()))
                        return CREACTTYPEEnum.NORMALFKYL44;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPyqylzb43.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPkqbh45.GetDescription()))
                        return null;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPfkgsbj47.GetDescription()))
                        return CREACTTYPEEnum.NORMALFKBJ50;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPward49.GetDescription()))
                        return CREACTTYPEEnum.NORMALAED52;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPOTHER51.GetDescription()))
                        return CREACTTYPEEnum.NORMALOBJ110;
                    if (CONTENT.Contains(ConnToOther.METACONTENTOBJTYPOTHER53.GetDescription()))
                        return CREACTTYPEEnum.NORMALOBJ112;
                    // No description matched, so control falls to the final return null.
                    break;
                // Plan meetings map several item stages; many descriptions share NORMALOTHER.
                case SCMEETINGTYPE.PLAN:
                    if (CONTENT.Contains(ConnToOther.METAITEMGATHER51.GetDescription()))
                        return CREACTTYPEEnum.ITEMGATHER81;
                    if (CONTENT.Contains(ConnToOther.METAITEMSTART53.GetDescription()))
                        return CREACTTYPEEnum.ITEMSTART83;
                    if (CONTENT.Contains(ConnToOther.METAITEMMIDDLE55.GetDescription()))
                        return CREACTTYPEEnum.ITEMMIDDLE85;
                    if (CONTENT.Contains(ConnToOther.METAITEMEND57.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAPRODUCETASKPRODUCECHAIR59.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAPRODUCETASKACCIDENTCHAIR61.GetDescription()))
                        return CREACTTYPEEnum.ACCIDENTCHAIR88;
                    if (CONTENT.Contains(ConnToOther.METAGETPACTMONTHCHAIR63.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAGETPACTTECHNIQUECHAIR65.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAPACTADDCHAIR67.GetDescription()))
                        return CREACTTYPEEnum.NormalYSADD59;
                    if (CONTENT.Contains(ConnToOther.METAPLAN69.GetDescription()))
                        return CREACTTYPEEnum.PLAN100;
                    if (CONTENT.Contains(ConnToOther.METAPRODUCEPERFORMMONITOR7.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    break;
                // Review meetings follow the same first-match rule; the document-review
                // description returns null.
                case SCMEETINGTYPE.REVIEW:
                    if (CONTENT.Contains(ConnToOther.METAREVIEWCONFIG69.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWDEAL1.GetDescription()))
                        return CREACTTYPEEnum.NormalDelayDeal2;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWMANAGER3.GetDescription()))
                        return CREACTTYPEEnum.NormalManager3;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWSTANDARD5.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWSTANDARDHG7.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWPROCEDURE9.GetDescription()))
                        return CREACTTYPEEnum.NormalStand11;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWPROCEDUREHG11.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWOPERATION13.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWOPERATIONHG15.GetDescription()))
                        return CREACTTYPEEnum.NormalOA13;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWSAFEPRODUCT17.GetDescription()))
                        return CREACTTYPEEnum.NORMALOTHER;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWSAFEPRODUCTHG19.GetDescription()))
                        return CREACTTYPEEnum.NORMAAFLOW11;
                    if (CONTENT.Contains(ConnToOther.METAREVIEWDOCUMENT21.GetDescription()))
                        return null;
                    break;
                // Emergency and work meetings never change the creation type here.
                case SCMEETINGTYPE.EMERGENCY:
                    break;
                case SCMEETINGTYPE.WORK:
                    break;
                default:
                    break;
            }
            return null;
        }


        #endregion
        #region 发送会议消息
        /// <summary>
        /// Resends meeting notices on demand. It requires a config row with IS_SENDMSG, a valid
        /// meeting GUID in Keyword, and a caller who is the originator or a user whose CODE is
        /// "admin".
        /// </summary>
        [HttpPost]
        [Route("SendMsg")]
        public JsonActionResult<bool> SendMsg([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                //参数配置处理
                var baseconfig = GetEntity<T_SC_MT_CONFIG>(e => e.IS_SENDMSG);
                if (baseconfig == null)
                {
                    throw new Exception("暂未查询到短信开通信息！");
                }
                if (string.IsNullOrEmpty(filter.Keyword))
                {
                    throw new Exception("获取参数失败！");
                }
                // A parse failure and an all-empty GUID are both reported as the same parameter
                // error.
                Guid MeetingID = Guid.Empty;
                try
                {
                    MeetingID = Guid.Parse(filter.Keyword);
                }
                catch
                {
                    MeetingID = Guid.Empty;
                }
                if (MeetingID == Guid.Empty)
                {
                    throw new Exception("获取参数失败！");
                }
                //获取登录人，及系统参数配置对应处理
                Guid? LoginID = AppContext.CurrentSession.UserID;

                // The permission check right after this compares the originator with the current
                // user, then falls back to the admin code lookup.
                T_SC_MT_MEETING meeting = GetEntity<T_SC_MT_MEETING>(MeetingID);
                //只有会议发起人或管理员有发送权限
                if ((meeting.USER_ID_ORIGINATOR != LoginID) && GetEntity<T_FM_USER>(e => e.ID == LoginID)?.CODE != "admin")
                {
                    throw new Exception("只有发起人才有发送短信的权限！");
                }
                // Recipients are the distinct users of the meeting's attendee rows; these queries
                // filter only on meeting and user ID.
                var listUserID = GetEntities<T_SC_MT_MEETING_PALL>(e => e.MEETING_ID == MeetingID).Select(e => e.USER_ID).Distinct();
                var listM = GetEntities<T_FM_USER>(e => listUserID.Contains(e.ID));

                //检查如果超过了截止的时间不允许在插入
                Guid KEY = Guid.NewGuid();
                // The end date comes from the attendee task FullUpdate created (form
                // SC028_SHOWPRINT, title ending in the notice suffix); without that task it falls
                // back to the meeting start.
                DateTime? ENDDT = null;
                var notic = GetEntity<T_FM_NOTIFICATION_TASK>(e => e.SOURCE_DATA_ID != null && e.SOURCE_DATA_ID.Value == MeetingID && e.SOURCE_FORMCODE == "SC028_SHOWPRINT" && e.NOTICE_TITLE.EndsWith("通知"));
                if (notic == null)
                {
                    ENDDT = meeting.BEGIN_TIME;
                }
                else
                {
                    ENDDT = notic.TASK_ENDDT;
                }
                List<T_FM_NOTICE> listNoticeSend = new List<T_FM_NOTICE>();
                // Each notice shares one new KEY and takes the phone straight from the user
                // record. The title repeats the format FullUpdate uses.
                foreach (var item in listM)
                {
                    listNoticeSend.Add(new T_FM_NOTICE()
                    {
                        ID = Guid.NewGuid(),
                        KEY = KEY,
                        ORG_ID = item.ORG_ID,
                        CREATE_TIME = DateTime.Now,
                        CREATER_ID = LoginID,
                        NOTICETYPE = NOTICETYPE.OA,
                        TEMPLATE_ID = NOTICETYPE.OA.GetDescription(),
                        TABLENAME = "T_SC_MT_MEETING",
                        DATA_ID = meeting.ID,
                        USER_ID = item.ID,
                        USERNAME = item.NAME,
                        TEL = item.PHONE,
                        NOTICE_STATUS = FMNoticeStatus.WAIT,
                        TRYCOUNT = 0,
                        TITLE = meeting.MEETINGTYPE.GetDescription() + "参会通知" + "[" + meeting.BEGIN_TIME.Value.ToString("yyyy-MM-dd HH:mm") + "]",
                        ENDDT = ENDDT
                    });
                }

                // With at least one notice, the meeting is flagged as sent and saved with the
                // notices in one commit. Dispatch then uses the batch KEY instead of the meeting
                // ID, and unlike FullUpdate it does not catch exceptions.
                if (listNoticeSend != null && listNoticeSend.Count > 0)
                {
                    meeting.IS_SENDED = true;
                    UnifiedCommit(() =>
                    {
                        UpdateEntityNoCommit(meeting);
                        BantchSaveEntityNoCommit(listNoticeSend);
                    });
                    FMNoticeService.SendMsg(NOTICETYPE.OA, null, KEY);
                }
                return true;
            });
        }
        #endregion

        #region 审核回调确认//////////////////////////////////////////
        /// <summary>
        /// Approval callback: passes id and this action's own route string to
        /// ApproveCallBackService.CallBack and returns its result.
        /// </summary>
        [HttpGet]
        [Route("MeetingNoticeBack")]
        public JsonActionResult<bool> MeetingNoticeBack(string id)
        {
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("SC/SCMTMeeting/MeetingNoticeBack", id);
            });
        }
        #endregion
    }
}
