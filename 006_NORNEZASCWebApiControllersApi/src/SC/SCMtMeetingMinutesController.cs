/*
 * Serves the meeting-minutes HTTP API: reading a minutes record with its meeting, people, content
 * items and resolutions, saving or submitting it, signing it, collecting resolution feedback and
 * effect ratings, and paging lists. Read actions fetch the minutes and its meeting in separate
 * queries, load every referenced user in one batch query, and attach users, departments and
 * persons to the rows in memory. Write actions validate the posted graph and detach child
 * collections. They then save everything in one UnifiedCommit, or in the callback handed to the
 * flow service's InsertApprove, together with any notification tasks. A minutes record moves
 * through FullUpdate (Draft or WAIT, where WAIT creates sign-in tasks), MeetingMinutesSign (the
 * last signer either starts approval or creates follow-up tasks), UpdateDeal (owner feedback) and
 * UpdateDealEffect (effect rating and approval).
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
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;


namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    /// <summary>
    /// 会议纪要_API interface
    /// </summary>
    [Route("api/SC/SCMtMeetingMinutes")]
    public class SCMtMeetingMinutesController : AuthorizeApiController<T_SC_MT_MEETING_MINUTES>
    {

        /// <summary>
        /// 申请计划审批流程服务
        /// </summary>
        IFMFlowPermitService MFlowPermitService { get; set; }

        /// <summary>
        /// 用户服务
        /// </summary>
        IFMUserService FMUserService { get; set; }
        /// <summary>
        /// 审批回调处理
        /// </summary>
        IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// 待办处理
        /// </summary>
        IFMNotificationTaskService FMNotificActionTaskService { get; set; }
        /// <summary>
        /// 用户通知任务创建
        /// </summary>
        IFMNotificationTaskService NotificationTaskService
        {
            get;
            set;
        }
        /// <summary>
        /// 编码规则服务
        /// </summary>
        IPFCodeRuleService CodeRuleService { get; set; }

        /// <summary>
        /// 会议纪要
        /// </summary>
        /// <param name="fMUserService"></param>
        /// <param name="mFlowPermitService"></param>
        /// <param name="approveCallBackService"></param>
        /// <param name="codeRuleService"></param>
        /// <param name="fMNotificActionTaskService"></param>
        /// <param name="notificationTaskService"></param>
        public SCMtMeetingMinutesController(IFMUserService fMUserService, IFMFlowPermitService mFlowPermitService, IPFApproveCallBackService approveCallBackService, IPFCodeRuleService codeRuleService, IFMNotificationTaskService fMNotificActionTaskService, IFMNotificationTaskService notificationTaskService)
        {
            // The six services are the controller's only fields; data access itself goes through
            // the GetEntity, GetEntities, UnifiedCommit and NoCommit helpers that this class calls
            // without defining.
            this.FMUserService = fMUserService;
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
            // FMNotificActionTaskService and NotificationTaskService share the interface
            // IFMNotificationTaskService; in this controller the first is used to look up existing
            // tasks through GetEntityTask and the second to build new tasks through
            // InsertUserNoticeTaskModel(s).
            this.FMNotificActionTaskService = fMNotificActionTaskService;
            this.NotificationTaskService = notificationTaskService;
            this.CodeRuleService = codeRuleService;
        }


        /// <summary>
        /// 获取表头以及一级
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("Get")]
        [HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES> Get([FromBody]KeywordFilter filter)
        {
            // Fetches one minutes record for display. When the filter carries an "ID" rule, that
            // rule is taken out, and the record, its meeting, its content items and all referenced
            // users are loaded by separate queries and joined in memory. Without that rule the
            // filter goes unchanged to the generic GetEntity. Both paths then share the attendee
            // filtering, content sorting and client-specific display text at the end.
            return SafeExecute(() =>
            {
                Guid ID = Guid.Empty;
                if (filter.FilterGroup.Rules != null && filter.FilterGroup.Rules.Any())
                {
                    foreach (var rule in filter.FilterGroup.Rules)
                    {
                        if (rule.Field == "ID")
                        {
                            // new Guid throws a FormatException when the rule value is not a GUID
                            // string, so a malformed ID fails the whole request rather than
                            // falling back to the filter.
                            ID = new Guid(rule.Value.ToString());
                            filter.FilterGroup.Rules.Remove(rule);
                            // The break is needed: the rule was just removed from the collection
                            // being enumerated, and continuing the foreach over a standard list
                            // would throw InvalidOperationException. Only the first "ID" rule is
                            // taken.
                            break;
                        }
                    }
                }

                T_SC_MT_MEETING_MINUTES entity = null;
                // Guid.Empty here means no "ID" rule was found; the filter then still holds all
                // its rules and includes.
                if (ID == Guid.Empty)
                {
                    entity = GetEntity<T_SC_MT_MEETING_MINUTES>(null, filter);
                }
                else
                {

                    // Each requested include path goes into one of four buckets: meeting paths,
                    // content paths, person-list paths through Nav_User, and everything else,
                    // which goes to the main query. The Substring offsets strip the prefix and its
                    // dot: "Nav_Meeting." is 12 characters and "Nav_ListContent." is 16. So
                    // "Nav_Meeting.Nav_ListPAll" becomes "Nav_ListPAll" and
                    // "Nav_ListContent.Nav_ListContentDeal" becomes "Nav_ListContentDeal". The
                    // offsets assume the path starts with that prefix.
                    ICollection<string> includes = new List<string>();
                    bool ListPjoinUser = false;
                    List<string> ListContentInclude = new List<string>();
                    List<string> MeetingInclude = new List<string>();
                    List<string> ListPJInclude = new List<string>();

                    foreach (var include in filter.Include)
                    {
                        if (include.Contains("Nav_Meeting"))
                        {
                            // The bare meeting path and its host and recorder paths are dropped
                            // because the meeting is loaded by its own query, and the host and
                            // recorder users are filled from the batch user query further down.
                            if (include != "Nav_Meeting" && include != "Nav_Meeting.Nav_UserHost" && include != "Nav_Meeting.Nav_UserRecorder")
                            {
                                MeetingInclude.Add(include.Substring(12));
                            }
                        }
                        else if (include.Contains("Nav_ListContent"))
                        {
                            // A bare "Nav_ListContent" adds nothing; content rows are loaded by
                            // the separate content query only when at least one content sub-path
                            // was requested.
                            if (include != "Nav_ListContent")
                                ListContentInclude.Add(include.Substring(16));
                        }
                        else if (include.Contains("Nav_User") && include.StartsWith("Nav_ListP"))
                        {
                            // For a path such as "Nav_ListPJoin.Nav_User.Nav_Department",
                            // Split(".Nav_User")[0] yields "Nav_ListPJoin", so the main query
                            // loads just the person rows and their users are attached later from
                            // the batch user query.
                            if (include.Contains("Nav_UserSignFiles"))
                            {
                                ListPJInclude.Add(include);
                            }
                            includes.Add(include.Split(".Nav_User")[0]);
                            // ListPjoinUser turns on only for paths that go past Nav_User:
                            // "Nav_ListPJoin.Nav_User.Nav_Person" contains ".Nav_User." and sets
                            // it, while "Nav_ListPJoin.Nav_User" does not. It decides whether
                            // departments and persons are loaded for attendees and reviewers.
                            if (!ListPjoinUser && include.Contains(".Nav_User."))
                            {
                                ListPjoinUser = true;
                            }
                        }
                        else
                        {
                            includes.Add(include);
                        }
                    }
                    // The filter's includes are replaced by the reduced list, matching what the
                    // main query below actually loads.
                    filter.Include = includes;
                    entity = GetEntity<T_SC_MT_MEETING_MINUTES>(e => e.ID == ID, includes.ToArray());
                    // The meeting is read by the minutes' MEETING_ID with only the meeting
                    // sub-paths; it is attached to the minutes after its host and recorder users
                    // have been filled in.
                    T_SC_MT_MEETING meeting = GetEntity<T_SC_MT_MEETING>(e => e.ID == entity.MEETING_ID, MeetingInclude.ToArray());

                    if (ListContentInclude != null && ListContentInclude.Count > 0)
                    {
                        // When content deal rows are requested, their Nav_ContentDeal is added as
                        // well, because the shared sort at the end orders deal rows by
                        // Nav_ContentDeal.CONTENT_DEAL_NO and needs it loaded.
                        if (ListContentInclude.Contains("Nav_ListContentDeal") && !ListContentInclude.Contains("Nav_ListContentDeal.Nav_ContentDeal"))
                        {
                            ListContentInclude.Add("Nav_ListContentDeal.Nav_ContentDeal");
                        }
                        // Content rows are read by the minutes ID with the stripped content paths;
                        // an empty result becomes an empty list so later code sees a non-null
                        // collection.
                        var detailListC = GetEntities<T_SC_MT_MEETING_MINUTES_CONTENT>(e => e.MEETING_MINUTES_ID == ID, null, ListContentInclude.ToArray());
                        if (detailListC != null && detailListC.Any())
                        {
                            entity.Nav_ListContent = detailListC.ToList();
                        }
                        else
                        {
                            entity.Nav_ListContent = new List<T_SC_MT_MEETING_MINUTES_CONTENT>();
                        }

                    }

                    // listUserID gathers the host, the recorder and every user in the four person
                    // lists, so all of them come back from a single user query. listUserIDSign
                    // holds only attendees, whose signature files are loaded as well. A user may
                    // appear in several lists, which the Distinct below collapses: a host who is
                    // also an attendee gives one ID.
                    List<Guid> listUserID = new List<Guid>();
                    List<Guid> listUserIDSign = new List<Guid>();
                    if (meeting.USER_ID_HOST.HasValue)
                    {
                        listUserID.Add(meeting.USER_ID_HOST.Value);
                    }
                    if (meeting.USER_ID_RECORDER.HasValue)
                    {
                        listUserID.Add(meeting.USER_ID_RECORDER.Value);
                    }
                    if (entity.Nav_ListPReview != null && entity.Nav_ListPReview.Any())
                    {
                        listUserID.AddRange(entity.Nav_ListPReview.Select(e => e.USER_ID));
                    }
                    if (entity.Nav_ListPAskForLeave != null && entity.Nav_ListPAskForLeave.Any())
                    {
                        listUserID.AddRange(entity.Nav_ListPAskForLeave.Select(e => e.USER_ID));
                    }
                    if (entity.Nav_ListPAbsence != null && entity.Nav_ListPAbsence.Any())
                    {
                        listUserID.AddRange(entity.Nav_ListPAbsence.Select(e => e.USER_ID));
                    }
                    if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                    {
                        listUserID.AddRange(entity.Nav_ListPJoin.Select(e => e.USER_ID));
                        listUserIDSign.AddRange(entity.Nav_ListPJoin.Select(e => e.USER_ID));
                    }


                    if (listUserID.Count > 0)
                    {
                        listUserID = listUserID.Distinct().ToList();
                        var listUser = GetEntities<T_FM_USER>(e => listUserID.Contains(e.ID));
                        // Signature files, with their image file and file record, are loaded for
                        // attendees in one query and grouped onto each attendee's user; an
                        // attendee with no files gets an empty list.
                        if (listUser != null && listUser.Any() && listUserIDSign.Count > 0)
                        {
                            var listUserSign = GetEntities<T_FM_USER_SIGN_FILE>(e => listUserIDSign.Contains(e.USER_ID), null, new string[] { "Nav_ImgFile.Nav_File" });

                            foreach (var item in listUser)
                            {
                                if (listUserIDSign.Contains(item.ID))
                                {
                                    item.Nav_UserSignFiles = listUserSign.Where(e => e.USER_ID == item.ID).ToList();
                                }
                            }
                        }
                        // Each person row receives its user object from the batch result;
                        // FirstOrDefault leaves Nav_User null when no user with that USER_ID was
                        // returned.
                        if (entity.Nav_ListPReview != null && entity.Nav_ListPReview.Any())
                        {
                            foreach (var item in entity.Nav_ListPReview)
                            {
                                item.Nav_User = listUser.FirstOrDefault(e => e.ID == item.USER_ID);
                            }
                        }
                        if (entity.Nav_ListPAskForLeave != null && entity.Nav_ListPAskForLeave.Any())
                        {
                            foreach (var item in entity.Nav_ListPAskForLeave)
                            {
                                item.Nav_User = listUser.FirstOrDefault(e => e.ID == item.USER_ID);
                            }
                        }
                        if (entity.Nav_ListPAbsence != null && entity.Nav_ListPAbsence.Any())
                        {
                            foreach (var item in entity.Nav_ListPAbsence)
                            {
                                item.Nav_User = listUser.FirstOrDefault(e => e.ID == item.USER_ID);
                            }
                        }
                        if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                        {
                            foreach (var item in entity.Nav_ListPJoin)
                            {
                                item.Nav_User = listUser.FirstOrDefault(e => e.ID == item.USER_ID);
                            }
                        }
                        if (meeting.USER_ID_HOST.HasValue)
                        {
                            meeting.Nav_UserHost = listUser.FirstOrDefault(e => e.ID == meeting.USER_ID_HOST.Value);
                        }
                        if (meeting.USER_ID_RECORDER.HasValue)
                        {
                            meeting.Nav_UserRecorder = listUser.FirstOrDefault(e => e.ID == meeting.USER_ID_RECORDER.Value);
                        }

                        // Runs only when a path past Nav_User was requested. Departments and
                        // persons of attendees and reviewers are collected, de-duplicated and
                        // loaded in one query each, then assigned to the users. This step reads
                        // Nav_ListPJoin, Nav_ListPReview and each row's Nav_User directly, so it
                        // relies on both lists being present and every user having been found.
                        if (ListPjoinUser)
                        {

                            List<Guid> listDepID = new List<Guid>();
                            List<Guid> listPersonID = new List<Guid>();

                            listDepID.AddRange(entity.Nav_ListPJoin.Where(e => e.Nav_User.DEPARTMENT_ID.HasValue).Select(e => e.Nav_User.DEPARTMENT_ID.Value).ToList());
                            listDepID.AddRange(entity.Nav_ListPReview.Where(e => e.Nav_User.DEPARTMENT_ID.HasValue).Select(e => e.Nav_User.DEPARTMENT_ID.Value).ToList());
                            listPersonID.AddRange(entity.Nav_ListPJoin.Where(e => e.Nav_User.PERSON_ID.HasValue).Select(e => e.Nav_User.PERSON_ID.Value).ToList());
                            listPersonID.AddRange(entity.Nav_ListPReview.Where(e => e.Nav_User.PERSON_ID.HasValue).Select(e => e.Nav_User.PERSON_ID.Value).ToList());

                            listDepID = listDepID.Distinct().ToList();
                            listPersonID = listPersonID.Distinct().ToList();
                            // ToList never returns null, so this department query runs whenever
                            // the branch is reached; with an empty ID list it matches no rows and
                            // each user keeps no department.
                            if (listDepID != null)
                            {
                                var listDep = GetEntities<T_FM_DEPARTMENT>(e => listDepID.Contains(e.ID));
                                foreach (var item in entity.Nav_ListPJoin)
                                {
                                    if (item.Nav_User.DEPARTMENT_ID.HasValue)
                                        item.Nav_User.Nav_Department = listDep.FirstOrDefault(e => item.Nav_User.DEPARTMENT_ID == e.ID);
                                }
                                foreach (var item in entity.Nav_ListPReview)
                                {
                                    if (item.Nav_User.DEPARTMENT_ID.HasValue)
                                        item.Nav_User.Nav_Department = listDep.FirstOrDefault(e => item.Nav_User.DEPARTMENT_ID == e.ID);
                                }
                            }
                            if (listPersonID != null && listPersonID.Any())
                            {
                                // Persons are loaded with Nav_Post so the caller can show each
                                // attendee's and reviewer's post.
                                var listPer = GetEntities<T_FM_PERSON>(e => listPersonID.Contains(e.ID), null, new string[] { "Nav_Post" });
                                foreach (var item in entity.Nav_ListPJoin)
                                {
                                    if (item.Nav_User.PERSON_ID.HasValue)
                                        item.Nav_User.Nav_Person = listPer.FirstOrDefault(e => item.Nav_User.PERSON_ID == e.ID);
                                }
                                foreach (var item in entity.Nav_ListPReview)
                                {
                                    if (item.Nav_User.PERSON_ID.HasValue)
                                        item.Nav_User.Nav_Person = listPer.FirstOrDefault(e => item.Nav_User.PERSON_ID == e.ID);
                                }
                            }

                        }
                    }
                    entity.Nav_Meeting = meeting;
                }

                // Shared by both paths: attendee rows are narrowed to AUTOFUZZYJOIN rows and
                // ordered by ISRECORDRED, false before true, then by MODIFY_TIME, so attendees who
                // have not yet signed come first. For example, rows (true, 09:00), (false, 09:30),
                // (false, 09:10) end up as (false, 09:10), (false, 09:30), (true, 09:00).
                if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                {
                    entity.Nav_ListPJoin = entity.Nav_ListPJoin.Where(e => e.PERSONTYPE == SCMEETINGPERSONTYPE.AUTOFUZZYJOIN).OrderBy(e => e.ISRECORDRED).ThenBy(e => e.MODIFY_TIME).ToList();
                }

                if (entity.Nav_ListContent != null && entity.Nav_ListContent.Any())
                {
                    // Content rows are ordered by their content's CONTENT_NO then CONTENTNAME_ID,
                    // and the deal rows inside each by CONTENT_DEAL_NO. This reads Nav_Content on
                    // every row, so content rows must come with their content loaded.
                    var listContent = entity.Nav_ListContent.OrderBy(e => e.Nav_Content.CONTENT_NO).ThenBy(e => e.Nav_Content.CONTENTNAME_ID).ToList();
                    foreach (var item in listContent)
                    {
                        if (item.Nav_ListContentDeal != null && item.Nav_ListContentDeal.Any())
                            item.Nav_ListContentDeal = item.Nav_ListContentDeal.OrderBy(e => e.Nav_ContentDeal.CONTENT_DEAL_NO).ToList();
                        if (item.Nav_Content.Nav_ListContentDeal != null && item.Nav_Content.Nav_ListContentDeal.Any())
                            item.Nav_Content.Nav_ListContentDeal = item.Nav_Content.Nav_ListContentDeal.OrderBy(e => e.CONTENT_DEAL_NO).ToList();
                    }
                    entity.Nav_ListContent = listContent;
                }

                // Only for requests whose headers mark a PDA client, each resolution with a
                // DEALEFFECT value gets that value's description text in DEALEFFECTSHOW; other
                // clients receive the field untouched.
                if (DataHelper.GetRequestType(Request.Headers) == (int)RequestClientType.PDA)
                {
                    //手机端显示决议是否有效
                    if (entity.Nav_ListMinutesDetail != null && entity.Nav_ListMinutesDetail.Any())
                    {
                        foreach (var item in entity.Nav_ListMinutesDetail)
                        {
                            if (item.DEALEFFECT.HasValue)
                            {
                                item.DEALEFFECTSHOW = item.DEALEFFECT.Value.GetDescription();
                            }
                        }
                    }
                }

                return entity;
            });
        }

        /// <summary>
        /// 会议记录pc端获取信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetDevelop")]
        [HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES> GetDevelop([FromBody]KeywordFilter filter)
        {
            // Loads a minutes record for the PC page. Unlike Get, the four person lists are always
            // read by their own queries, whatever the includes say. Users are attached to the
            // rows, but their signature files, departments and persons are not. With no "ID" rule
            // the filter is passed unchanged to GetEntity, and the final attendee filtering,
            // content sorting and PDA text are the same as in Get.
            return SafeExecute(() =>
            {
                Guid ID = Guid.Empty;
                if (filter.FilterGroup.Rules != null && filter.FilterGroup.Rules.Any())
                {
                    foreach (var rule in filter.FilterGroup.Rules)
                    {
                        if (rule.Field == "ID")
                        {
                            ID = new Guid(rule.Value.ToString());
                            // Same extraction as in Get: the first "ID" rule is taken out of the
                            // filter, and the break ends enumeration of the collection it was
                            // removed from.
                            filter.FilterGroup.Rules.Remove(rule);
                            break;
                        }
                    }
                }

                T_SC_MT_MEETING_MINUTES entity = null;
                if (ID == Guid.Empty)
                {
                    entity = GetEntity<T_SC_MT_MEETING_MINUTES>(null, filter);
                }
                else
                {

                    ICollection<string> includes = new List<string>();
                    List<string> MeetingInclude = new List<string>();
                    List<string> ListContentInclude = new List<string>();

                    // Only meeting and content paths are separated here; every other path,
                    // including person-list paths through Nav_User, goes to the main query as
                    // given.
                    foreach (var include in filter.Include)
                    {
                        if (include.Contains("Nav_Meeting"))
                        {
                            if (include != "Nav_Meeting" && include != "Nav_Meeting.Nav_UserHost" && include != "Nav_Meeting.Nav_UserRecorder")
                                MeetingInclude.Add(include.Substring(12));
                        }
                        else if (include.Contains("Nav_ListContent"))
                        {
                            if (include != "Nav_ListContent")
                                ListContentInclude.Add(include.Substring(16));
                        }
                        else
                        {
                            includes.Add(include);
                        }
                    }
                    filter.Include = includes;
                    entity = GetEntity<T_SC_MT_MEETING_MINUTES>(e => e.ID == ID, includes.ToArray());
                    T_SC_MT_MEETING meeting = GetEntity<T_SC_MT_MEETING>(e => e.ID == entity.MEETING_ID, MeetingInclude.ToArray());

                    // Each person list is replaced by a query on MEETING_MINUTES_ID, overwriting
                    // whatever the main query loaded for it.
                    entity.Nav_ListPReview = GetEntities<T_SC_MT_MINUTES_PREVIEW>(e => e.MEETING_MINUTES_ID == entity.ID).ToList();
                    entity.Nav_ListPAskForLeave = GetEntities<T_SC_MT_MEETING_PASKFORLEAVE>(e => e.MEETING_MINUTES_ID == entity.ID).ToList();
                    entity.Nav_ListPAbsence = GetEntities<T_SC_MT_MEETING_PABSENCE>(e => e.MEETING_MINUTES_ID == entity.ID).ToList();
                    entity.Nav_ListPJoin = GetEntities<T_SC_MT_MEETING_PJOIN>(e => e.MEETING_MINUTES_ID == entity.ID).ToList();


                    List<Guid> listUserID = new List<Guid>();

                    if (meeting.USER_ID_HOST.HasValue)
                    {
                        listUserID.Add(meeting.USER_ID_HOST.Value);
                    }
                    if (meeting.USER_ID_RECORDER.HasValue)
                    {
                        listUserID.Add(meeting.USER_ID_RECORDER.Value);
                    }
                    if (entity.Nav_ListPReview != null && entity.Nav_ListPReview.Any())
                    {
                        var listReviewID = entity.Nav_ListPReview.Select(e => e.USER_ID);
                        if (listReviewID.Any())
                        {
                            listUserID.AddRange(listReviewID);
                        }
                    }
                    if (entity.Nav_ListPAskForLeave != null && entity.Nav_ListPAskForLeave.Any())
                    {
                        var listAskFLID = entity.Nav_ListPAskForLeave.Select(e => e.USER_ID);
                        if (listAskFLID.Any())
                        {
                            listUserID.AddRange(listAskFLID);
                        }
                    }
                    if (entity.Nav_ListPAbsence != null && entity.Nav_ListPAbsence.Any())
                    {
                        var listAbID = entity.Nav_ListPAbsence.Select(e => e.USER_ID);
                        if (listAbID.Any())
                        {
                            listUserID.AddRange(listAbID);
                        }
                    }
                    if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                    {
                        var listJoinID = entity.Nav_ListPJoin.Select(e => e.USER_ID);
                        if (listJoinID.Any())
                        {
                            listUserID.AddRange(listJoinID);
                        }
                    }

                    if (listUserID != null && listUserID.Any())
                    {
                        listUserID = listUserID.Distinct().ToList();
                        // One query returns every user referenced by the meeting and the four
                        // lists after duplicates are removed; each row then gets its user by
                        // matching USER_ID, or null when absent.
                        var listUserS = GetEntities<T_FM_USER>(e => listUserID.Contains(e.ID));

                        if (entity.Nav_ListPReview != null && entity.Nav_ListPReview.Any())
                        {
                            entity.Nav_ListPReview.ForEach(e => e.Nav_User = listUserS.FirstOrDefault(eu => eu.ID == e.USER_ID));
                        }
                        if (entity.Nav_ListPAskForLeave != null && entity.Nav_ListPAskForLeave.Any())
                        {
                            entity.Nav_ListPAskForLeave.ForEach(e => e.Nav_User = listUserS.FirstOrDefault(eu => eu.ID == e.USER_ID));
                        }
                        if (entity.Nav_ListPAbsence != null && entity.Nav_ListPAbsence.Any())
                        {
                            entity.Nav_ListPAbsence.ForEach(e => e.Nav_User = listUserS.FirstOrDefault(eu => eu.ID == e.USER_ID));
                        }
                        if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                        {
                            entity.Nav_ListPJoin.ForEach(e => e.Nav_User = listUserS.FirstOrDefault(eu => eu.ID == e.USER_ID));
                        }
                        if (meeting.USER_ID_HOST != null)
                        {
                            meeting.Nav_UserHost = listUserS.FirstOrDefault(e => e.ID == meeting.USER_ID_HOST);
                        }
                        if (meeting.USER_ID_RECORDER != null)
                        {
                            meeting.Nav_UserRecorder = listUserS.FirstOrDefault(e => e.ID == meeting.USER_ID_RECORDER);
                        }
                    }
                    // The meeting is attached after its host and recorder are set; content rows
                    // are loaded afterwards by the same rule as in Get, adding Nav_ContentDeal
                    // when deal rows are requested.
                    entity.Nav_Meeting = meeting;

                    if (ListContentInclude != null && ListContentInclude.Count > 0)
                    {
                        if (ListContentInclude.Contains("Nav_ListContentDeal") && !ListContentInclude.Contains("Nav_ListContentDeal.Nav_ContentDeal"))
                        {
                            ListContentInclude.Add("Nav_ListContentDeal.Nav_ContentDeal");
                        }
                        var detailListC = GetEntities<T_SC_MT_MEETING_MINUTES_CONTENT>(e => e.MEETING_MINUTES_ID == ID, null, ListContentInclude.ToArray());
                        if (detailListC != null && detailListC.Any())
                        {
                            entity.Nav_ListContent = detailListC.ToList();
                        }
                        else
                        {
                            entity.Nav_ListContent = new List<T_SC_MT_MEETING_MINUTES_CONTENT>();
                        }
                    }
                }

                if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                {
                    entity.Nav_ListPJoin = entity.Nav_ListPJoin.Where(e => e.PERSONTYPE == SCMEETINGPERSONTYPE.AUTOFUZZYJOIN).OrderBy(e => e.ISRECORDRED).ThenBy(e => e.MODIFY_TIME).ToList();
                }

                if (entity.Nav_ListContent != null && entity.Nav_ListContent.Any())
                {
                    var listContent = entity.Nav_ListContent.OrderBy(e => e.Nav_Content.CONTENT_NO).ThenBy(e => e.Nav_Content.CONTENTNAME_ID).ToList();
                    foreach (var item in listContent)
                    {
                        if (item.Nav_ListContentDeal != null && item.Nav_ListContentDeal.Any())
                            item.Nav_ListContentDeal = item.Nav_ListContentDeal.OrderBy(e => e.Nav_ContentDeal.CONTENT_DEAL_NO).ToList();
                        if (item.Nav_Content.Nav_ListContentDeal != null && item.Nav_Content.Nav_ListContentDeal.Any())
                            item.Nav_Content.Nav_ListContentDeal = item.Nav_Content.Nav_ListContentDeal.OrderBy(e => e.CONTENT_DEAL_NO).ToList();
                    }
                    entity.Nav_ListContent = listContent;
                }

                if (DataHelper.GetRequestType(Request.Headers) == (int)RequestClientType.PDA)
                {
                    //手机端显示决议是否有效
                    if (entity.Nav_ListMinutesDetail != null && entity.Nav_ListMinutesDetail.Any())
                    {
                        foreach (var item in entity.Nav_ListMinutesDetail)
                        {
                            if (item.DEALEFFECT.HasValue)
                            {
                                item.DEALEFFECTSHOW = item.DEALEFFECT.Value.GetDescription();
                            }
                        }
                    }
                }

                return entity;
            });
        }

        [Route("FullUpdate")]
        [HttpPost]
        public JsonActionResult<bool> FullUpdate([FromBody]T_SC_MT_MEETING_MINUTES entity)
        {
            // Saves a minutes record sent in full by the client, either as Draft or as WAIT
            // (submit), and only the meeting's recorder may call it. It validates content results,
            // attendance and resolutions, reconciles the person lists against the database, and
            // writes all rows in one commit. Submitting also creates sign-in tasks for attendees
            // and reviewers and marks the recorder as signed.
            return SafeExecute(() =>
            {
                // UserID is nullable; .Value throws when the session has no user ID, so the action
                // needs a logged-in user.
                Guid LoginID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID.Value;
                // When the record already exists, its stored MEETING_ID replaces the posted one,
                // so the recorder check below uses the meeting the minutes belong to.
                var dbMinutes = GetEntity<T_SC_MT_MEETING_MINUTES>(entity.ID);
                if (dbMinutes != null) entity.MEETING_ID = dbMinutes.MEETING_ID;
                // The meeting is loaded with its recorder, its Nav_ListPAll rows with their users,
                // and its reviewers. The recorder's name goes into the rejection message, and the
                // Nav_ListPAll rows drive the attendance check on submit.
                var entityMeeting = GetEntity<T_SC_MT_MEETING>(entity.MEETING_ID, new string[] { "Nav_UserRecorder", "Nav_ListPAll.Nav_User", "Nav_ListPReView" });
                if (entityMeeting.USER_ID_RECORDER != LoginID)
                {
                    throw new Exception("您不是" + entityMeeting.Nav_UserRecorder.NAME + "不能操作此会议纪要！");
                }
                // Only Draft and WAIT are accepted; any other posted status is rejected with its
                // description.
                if (entity.STATUS != PFStandardStatus.Draft && entity.STATUS != PFStandardStatus.WAIT)
                {
                    throw new Exception("纪要状态【" + entity.STATUS.GetDescription() + "】，操作失败！");
                }
                // The content rows are taken off the entity before it is saved; only their deal
                // rows, gathered in listContentDetail, are written, by a batch update.
                var listContent = entity.Nav_ListContent;
                entity.Nav_ListContent = null;
                List<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL> listContentDetail = new List<T_SC_MT_MEETING_MINUTES_CONTENT_DEAL>();
                if (listContent != null && listContent.Any())
                {
                    //全部会议意见需要添加会议结果，待保存；0、会议意见已做归纳不需要填写会议意见结果
                    int row = 0;
                    string rowStr = string.Empty;
                    // row counts every content row, skipped ones included, so the numbers in the
                    // error match each row's 1-based position. Rows without CONTENT_ID or without
                    // deal rows are skipped. For contents whose CHECKTYPE is not NOTDEAL, all deal
                    // rows are kept. For NOTDEAL contents at least one deal must be checked;
                    // otherwise the row number is added to rowStr, e.g. "2，5" for the second and
                    // fifth rows, and the request fails after the loop.
                    foreach (var item in listContent)
                    {
                        row++;
                        if (item.CONTENT_ID == Guid.Empty) continue;
                        if (item.Nav_ListContentDeal == null || !item.Nav_ListContentDeal.Any()) continue;
                        // The content definition is read once per content row to get its
                        // CHECKTYPE.
                        var conentMode = GetEntity<T_SC_MT_CONTENT>(item.CONTENT_ID);
                        if (conentMode.CHECKTYPE != CHECKTYPE.NOTDEAL)
                        {
                            listContentDetail.AddRange(item.Nav_ListContentDeal);
                        }
                        else
                        {
                            var checks = item.Nav_ListContentDeal.Where(e => e.ISCHECK);
                            if (checks == null || checks.Count() < 1)
                            {
                                rowStr += (string.IsNullOrEmpty(rowStr) ? "" : "，") + row.ToString();
                            }
                            else
                            {
                                // Deal rows are collected only while no row has failed, which is
                                // enough because any failure throws after the loop and nothing is
                                // saved.
                                if (string.IsNullOrEmpty(rowStr)) //校验结果是否符合
                                {
                                    listContentDetail.AddRange(item.Nav_ListContentDeal);
                                    var listCheck = checks.OrderByDescending(e => e.MODIFY_TIME).ToList();
                                    // Among checked deals only the most recently modified stays
                                    // checked. With checked rows modified at 10:00, 10:05 and
                                    // 10:02, index 0 after the descending sort is 10:05, and the
                                    // other two get ISCHECK false.
                                    for (int i = 1; i < listCheck.Count; i++)
                                    {
                                        listCheck[i].ISCHECK = false;
                                    }
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(rowStr))
                    {
                        throw new Exception("请选择【" + rowStr + "】项会议意见的结果！");
                    }
                }

                ICollection<T_SC_MT_MEETING_PJOIN> Join = entity.Nav_ListPJoin;
                // At least one attendee row is required for both saving and submitting.
                if (Join == null || !Join.Any())
                {
                    throw new Exception("参会人不能为空！");
                }
                var listJoin = Join.ToList();      //出席人员信息

                foreach (var item in listJoin)
                {
                    // Each posted row's user object is given the row's USER_ID, so the duplicate
                    // and missing-person checks compare users by the ID the row actually points
                    // to. Every attendee, leave and absence row must therefore arrive with
                    // Nav_User set.
                    item.Nav_User.ID = item.USER_ID;
                }

                ICollection<T_SC_MT_MEETING_PASKFORLEAVE> AskForLeave = entity.Nav_ListPAskForLeave;   //请假人员信息
                ICollection<T_SC_MT_MEETING_PABSENCE> Absence = entity.Nav_ListPAbsence;               //缺勤人员信息
                ICollection<T_SC_MT_MINUTES_PREVIEW> Review = entity.Nav_ListPReview;                  //评审人员信息

                // The user lists hold only rows not flagged IS_DELETED. They feed the attendance
                // check, and the attendee and reviewer lists also supply the recipients of the
                // sign-in tasks. The leave, absence and reviewer lists stay null when the client
                // sent none.
                var listUser = Join.Where(e => !e.IS_DELETED).Select(e => e.Nav_User).ToList();  //出席人员信息
                List<T_FM_USER> listUserAskL = null;      //请假人员信息
                List<T_FM_USER> listUserAb = null;        //缺勤人员信息
                List<T_FM_USER> listUserReview = null;    //评审人员信息

                List<T_FM_USER> listEmpty = new List<T_FM_USER>();            //参会情况丢失人员
                List<T_FM_USER> listMore = new List<T_FM_USER>();             //参会情况重复人员
                if (AskForLeave != null && AskForLeave.Any())
                {
                    foreach (var item in AskForLeave)
                    {
                        item.Nav_User.ID = item.USER_ID;
                    }
                    //请假人员信息
                    listUserAskL = AskForLeave.Where(e => !e.IS_DELETED).Select(e => e.Nav_User).ToList();
                }
                if (Absence != null && Absence.Any())
                {
                    foreach (var item in Absence)
                    {
                        item.Nav_User.ID = item.USER_ID;
                    }
                    //缺席人员信息
                    listUserAb = Absence.Where(e => !e.IS_DELETED).Select(e => e.Nav_User).ToList();
                }
                if (Review != null && Review.Any())
                {
                    //评审人员信息
                    listUserReview = Review.Where(e => !e.IS_DELETED).Select(e => e.Nav_User).ToList();
                }

                var listMinutesDetail = entity.Nav_ListMinutesDetail;
                var files = entity.Nav_Files;

                //数据提交时进行人员信息的校验
                if (entity.STATUS == PFStandardStatus.WAIT)
                {

                    // Submission checks: the meeting record text is required, and leadership and
                    // duty meetings must have at least one resolution.
                    if (string.IsNullOrEmpty(entity.MEETINGRECORD))
                    {
                        throw new Exception("会议记录不能为空！");
                    }
                    if (entity.MEETINGTYPE == SCMEETINGTYPE.LEADERSHIP || entity.MEETINGTYPE == SCMEETINGTYPE.DUTY)
                    {
                        if (entity.Nav_ListMinutesDetail == null || !entity.Nav_ListMinutesDetail.Any())
                        {
                            throw new Exception("请填写" + entity.MEETINGTYPE.GetDescription() + "的会议决议！");
                        }
                    }

                    // Every Nav_ListPAll user who is not deleted, not of SPECIAL type and of
                    // INTERNAL nature must appear exactly once across attendees, leave, absence
                    // and reviewers. A duplicate within one list fails at once, naming that list.
                    // Otherwise the per-user total decides: 0 puts the user in listEmpty and more
                    // than 1 in listMore; e.g. a user listed as attendee and on leave gives 1 + 1
                    // = 2.
                    var listMeetingRules = entityMeeting.Nav_ListPAll.Where(e => !e.IS_DELETED && e.PERSONTYPE != SCMEETINGPERSONTYPE.SPECIAL && e.PERSONNATURE == PersonNature.INTERNAL).Select(e => e.Nav_User).ToList();
                    int Count;
                    foreach (var item in listMeetingRules)
                    {
                        List<T_FM_USER> enItemUL = null;
                        List<T_FM_USER> enItemUA = null;
                        List<T_FM_USER> enItemUR = null;
                        var enItemU = listUser.FindAll(e => e.ID == item.ID);
                        if (enItemU.Count > 1) throw new Exception("参会人员重复：" + item.NAME + "！");
                        if (listUserAskL != null)
                        {
                            enItemUL = listUserAskL.FindAll(e => e.ID == item.ID);
                            if (enItemUL.Count > 1) throw new Exception("请假人员重复：" + item.NAME + "！");
                        }
                        if (listUserAb != null)
                        {
                            enItemUA = listUserAb.FindAll(e => e.ID == item.ID);
                            if (enItemUA.Count > 1) throw new Exception("缺勤人员重复：" + item.NAME + "！");
                        }
                        if (listUserReview != null)
                        {
                            enItemUR = listUserReview.FindAll(e => e.ID == item.ID);
                            if (enItemUR.Count > 1) throw new Exception("评审人员重复：" + item.NAME + "！");
                        }
                        Count = (enItemU == null ? 0 : enItemU.Count) + (enItemUL == null ? 0 : enItemUL.Count) + (enItemUA == null ? 0 : enItemUA.Count) + (enItemUR == null ? 0 : enItemUR.Count);
                        if (Count == 0)
                        {
                            listEmpty.Add(item);
                        }
                        else if (Count > 1)
                        {
                            listMore.Add(item);
                        }
                    }

                    // Both problem lists are reported in one message, joined by "；", so the
                    // recorder sees every missing and every repeated name together.
                    string strS = string.Empty;
                    if (listEmpty.Count > 0)
                    {
                        strS = "以下人员参会情况丢失：" + string.Join(",", listEmpty.Select(e => e.NAME).ToList());
                    }
                    if (listMore.Count > 0)
                    {
                        strS += (string.IsNullOrEmpty(strS) ? "" : "；") + "以下人员重复：" + string.Join(",", listMore.Select(e => e.NAME).ToList()) + "！";
                    }

                    if (!string.IsNullOrEmpty(strS))
                    {
                        throw new Exception(strS);
                    }
                    //判断会议决议确保以下信息不为空
                    if (listMinutesDetail != null && listMinutesDetail.Count > 0)
                    {
                        var intnum = 0;
                        foreach (var item in listMinutesDetail)
                        {
                            intnum++;
                            if (string.IsNullOrEmpty(item.RESOLUTION))
                            {
                                throw new Exception("第【" + intnum + "】行，会议决议不能为空！");
                            }
                            if (item.ISNEEDDEAL)
                            {
                                if (!item.DEAL_DEPARTMENT_ID.HasValue)
                                {
                                    throw new Exception("第【" + intnum + "】行，落实部门不能为空！");
                                }
                                if (!item.DEAL_USER_ID.HasValue)
                                {
                                    throw new Exception("第【" + intnum + "】行，落实责任不能为空！");
                                }
                                if (!item.LIMITDATETIME.HasValue)
                                {
                                    throw new Exception("第【" + intnum + "】行，落实期限不能为空！");
                                }
                                if (item.LIMITDATETIME.Value.Date <= DateTime.Now.Date)
                                {
                                    throw new Exception("第【" + intnum + "】行，落实期限不能小于当前时间！");
                                }
                                item.LIMITDATETIME = item.LIMITDATETIME.Value.Date.AddDays(1).AddSeconds(-1);
                            }
                            else   //不需要落实情况
                            {
                                if (item.DEAL_DEPARTMENT_ID.HasValue && item.DEAL_DEPARTMENT_ID != Guid.Empty)
                                {
                                    throw new Exception("第【" + intnum + "】行，无需填写落实部门！");
                                }
                                if (item.DEAL_USER_ID.HasValue && item.DEAL_USER_ID != Guid.Empty)
                                {
                                    throw new Exception("第【" + intnum + "】行，无需填写落实责任人！");
                                }
                            }
                        }
                    }
                }
                #region 数据清洗  将导航属性为空
                // After validation the user objects are cut off the person rows, so only the rows
                // themselves are saved. listUser and the other user lists keep their own
                // references to the users, so IDs and names stay available for the tasks below.
                if (listJoin != null && listJoin.Any())
                {
                    foreach (var item in listJoin)
                    {
                        item.Nav_User = null;
                    }
                }
                if (AskForLeave != null && AskForLeave.Any())
                {
                    foreach (var item in AskForLeave)
                    {
                        item.Nav_User = null;
                    }
                }
                if (Absence != null && Absence.Any())
                {
                    foreach (var item in Absence)
                    {
                        item.Nav_User = null;
                    }
                }
                if (Review != null && Review.Any())
                {
                    foreach (var item in Review)
                    {
                        item.Nav_User = null;
                    }
                }
                #endregion

                //适配下列情况：自参会->主持/记录->出席->请假或缺席情况
                List<Guid> listIDs = new List<Guid>();
                // Database rows of this minutes that are missing from the posted lists are found
                // here and deleted in the commit: attendee rows of AUTOFUZZYJOIN type only, and
                // all leave and absence rows. For example, stored attendees A, B and C with only A
                // and C posted marks B for deletion. listIDs is reset before each query, so an
                // empty posted list deletes every matching stored row. Reviewer rows are not
                // reconciled.
                if (listJoin != null && listJoin.Count > 0)
                {
                    listIDs = listJoin.Select(e => e.ID).ToList();
                }
                var listPJDel = GetEntities<T_SC_MT_MEETING_PJOIN>(e => (int)e.PERSONTYPE == (int)SCMEETINGPERSONTYPE.AUTOFUZZYJOIN && e.MEETING_MINUTES_ID == entity.ID && !listIDs.Contains(e.ID));
                listIDs = new List<Guid>();
                if (AskForLeave != null && AskForLeave.Any())
                {
                    listIDs = AskForLeave.Select(e => e.ID).ToList();
                }
                var listPAskLDel = GetEntities<T_SC_MT_MEETING_PASKFORLEAVE>(e => e.MEETING_MINUTES_ID == entity.ID && !listIDs.Contains(e.ID));
                listIDs = new List<Guid>();
                if (Absence != null && Absence.Any())
                {
                    listIDs = Absence.Select(e => e.ID).ToList();
                }
                var listPAbsDel = GetEntities<T_SC_MT_MEETING_PABSENCE>(e => e.MEETING_MINUTES_ID == entity.ID && !listIDs.Contains(e.ID));

                #region 保存
                // Draft: in one commit the record, deal rows, person rows, resolutions and files
                // are saved and stale person rows are deleted; no tasks are created.
                if (entity.STATUS == PFStandardStatus.Draft)
                {
                    UnifiedCommit(() =>
                    {
                        //会议纪要
                        if (entity != null) UpdateEntityNoCommit(entity);
                        //会议纪要内容特性
                        if (listContentDetail != null && listContentDetail.Count > 0) BantchUpdateEntityNoCommit(listContentDetail);

                        //会议纪要内部人员
                        if (listJoin != null && listJoin.Any()) BantchSaveEntityNoCommit(Join);

                        //会议纪要请假人员
                        if (AskForLeave != null && AskForLeave.Any()) BantchSaveEntityNoCommit(AskForLeave);

                        //会议纪要缺席人员
                        if (Absence != null && Absence.Any()) BantchSaveEntityNoCommit(Absence);

                        //会议纪要决议
                        if (listMinutesDetail != null && listMinutesDetail.Any()) BantchSaveEntityNoCommit(listMinutesDetail);

                        //会议纪要附件
                        if (files != null && files.Any()) BantchSaveEntityNoCommit(files);

                        if (listPJDel != null && listPJDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PJOIN>(listPJDel.Select(e => e.ID).ToList());
                        if (listPAskLDel != null && listPAskLDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PASKFORLEAVE>(listPAskLDel.Select(e => e.ID).ToList());
                        if (listPAbsDel != null && listPAbsDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PABSENCE>(listPAbsDel.Select(e => e.ID).ToList());
                    });
                }
                #endregion
                #region 提交
                else if (entity.STATUS == PFStandardStatus.WAIT)
                {
                    // Submit: the task matching entity.TaskID and the form code SC030_SHOWPRINT is
                    // looked up so it can be updated inside the same commit.
                    var taskModel = FMNotificActionTaskService.GetEntityTask(entity.TaskID, "SC030_SHOWPRINT");

                    List<Guid> UserPids = new List<Guid>();
                    List<string> userNames = new List<string>();

                    // The sign-in tasks go to every non-deleted attendee followed by every
                    // non-deleted reviewer, with names in the same order as IDs.
                    foreach (var item in listUser)
                    {
                        UserPids.Add(item.ID);
                        userNames.Add(item.NAME);
                    }
                    if (listUserReview != null && listUserReview.Count > 0)
                    {
                        foreach (var item in listUserReview)
                        {
                            UserPids.Add(item.ID);
                            userNames.Add(item.NAME);
                        }
                    }

                    // The new pending tasks, with form code SC030_SHOWPRINT, are built here and
                    // saved only in the commit below.
                    var listTaskRread = NotificationTaskService.InsertUserNoticeTaskModels("会议纪要签到", entity.ID, entity.ORG_ID, UserPids, userNames
                        , DateTime.Now, 0, "SC030_SHOWPRINT", FMTASKTYPE.PENDING);

                    //改变对应会议纪要参会人状态
                    var jopinModel = listJoin.Where(e => e.USER_ID == LoginID);
                    // Submitting counts as the recorder's own sign-in. The recorder's attendee
                    // rows get ISRECORDRED true, and the reviewer rows matching the recorder are
                    // marked too; those are the only reviewer rows saved.
                    foreach (var item in listJoin)
                    {
                        if (item.USER_ID == LoginID)
                        {
                            item.ISRECORDRED = true;
                        }
                    }

                    //改变对应会议纪要评审人状态
                    List<T_SC_MT_MINUTES_PREVIEW> listPReview = null;
                    if (Review != null && Review.Any())
                    {
                        //会议纪要评审人员
                        foreach (var item in Review)
                        {
                            if (item.USER_ID == LoginID)
                            {
                                if (listPReview == null)
                                {
                                    listPReview = new List<T_SC_MT_MINUTES_PREVIEW>();
                                }
                                item.ISRECORDRED = true;
                                listPReview.Add(item);
                            }
                        }
                    }
                    // The recorder's own new sign-in task is marked done at once, with
                    // NOTICE_STATUS 1 and the current time; only the first match is changed.
                    foreach (var item in listTaskRread)
                    {
                        if (item.USER_ID == LoginID)
                        {
                            item.TASK_DT = DateTime.Now;
                            item.NOTICE_STATUS = 1;
                            break;
                        }
                    }
                    // For PDA requests, Nav_ContentDeal is cleared on the deal rows before their
                    // batch update.
                    if (listContentDetail != null && listContentDetail.Any() && DataHelper.GetRequestType(Request.Headers) == (int)RequestClientType.PDA)
                    {
                        foreach (var item in listContentDetail)
                        {
                            item.Nav_ContentDeal = null;
                        }
                    }

                    // Everything for the submission is written in one commit: the record, deal
                    // rows, attendees, the recorder's reviewer rows, leave and absence rows,
                    // resolutions, files, new tasks and the looked-up task, plus the deletion of
                    // stale person rows.
                    UnifiedCommit(() =>
                    {
                        //会议纪要
                        if (entity != null) UpdateEntityNoCommit(entity);
                        //会议纪要内容特性
                        if (listContentDetail != null && listContentDetail.Count > 0) BantchUpdateEntityNoCommit(listContentDetail);

                        //会议纪要内部人员
                        if (listJoin != null && listJoin.Any()) BantchSaveEntityNoCommit(listJoin);
                        //会议纪要评审人员
                        if (listPReview != null && listPReview.Any()) BantchSaveEntityNoCommit(listPReview);

                        //会议纪要请假人员
                        if (AskForLeave != null && AskForLeave.Any()) BantchSaveEntityNoCommit(AskForLeave);

                        //会议纪要缺席人员
                        if (Absence != null && Absence.Any()) BantchSaveEntityNoCommit(Absence);

                        //会议纪要决议
                        if (listMinutesDetail != null && listMinutesDetail.Any()) BantchSaveEntityNoCommit(listMinutesDetail);

                        //会议纪要附件
                        if (files != null && files.Any()) BantchSaveEntityNoCommit(files);

                        //会议纪要签到
                        if (listTaskRread != null && listTaskRread.Any()) BantchSaveEntityNoCommit(listTaskRread);

                        //自动签到的待办需要在点击提交的时候完成
                        if (taskModel != null) UpdateEntity(taskModel);

                        if (listPJDel != null && listPJDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PJOIN>(listPJDel.Select(e => e.ID).ToList());
                        if (listPAskLDel != null && listPAskLDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PASKFORLEAVE>(listPAskLDel.Select(e => e.ID).ToList());
                        if (listPAbsDel != null && listPAbsDel.Count() > 0) BantchDeleteEntityNoCommit<T_SC_MT_MEETING_PABSENCE>(listPAbsDel.Select(e => e.ID).ToList());
                    });

                }
                #endregion
                // Returns true after either branch; other statuses were already rejected above.
                return true;
            });
        }

        /// <summary>
        /// 纪要整改客户端录入
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("UpdateDeal")]
        [HttpPost]
        public JsonActionResult<bool> UpdateDeal([FromBody]T_SC_MT_MEETING_MINUTES entity)
        {
            // Records the responsible users' feedback on resolutions, and every posted resolution
            // row must belong to this minutes and to the logged-in user. BACK saves the rows and
            // files only. FEEDBACK also updates the caller's task and, when no other follow-up row
            // of the minutes is still open, creates a task for the meeting host to rate the
            // effect.
            return SafeExecute(() =>
            {
                Guid LoginId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID.Value;
                if (entity.Nav_ListMinutesDetail == null || !entity.Nav_ListMinutesDetail.Any())
                    throw new Exception("未获取到纪要落实信息，操作失败！");
                var list_detail = entity.Nav_ListMinutesDetail.ToList();
                // The first row's STATUS applies to the whole submission: posting rows with BACK,
                // FEEDBACK, FEEDBACK saves all three as BACK.
                var DetailStatus = list_detail[0].STATUS;

                foreach (var item in list_detail)
                {
                    item.STATUS = DetailStatus;
                }
                // Each row is checked against the stored resolution: it must exist, belong to this
                // minutes and name the caller as DEAL_USER_ID. OPINION and DEALBACK are required
                // and limited to 500 characters; row is 1-based for the messages.
                int row = 1;
                foreach (var item in list_detail)
                {
                    var dbDetail = GetEntity<T_SC_MT_MEETING_MINUTES_DETAIL>(item.ID);
                    if (dbDetail == null || dbDetail.MEETING_MINUTES_ID != entity.ID || dbDetail.DEAL_USER_ID != LoginId)
                        throw new Exception("第【" + row + "】行不是您负责的决议，操作失败！");
                    if (string.IsNullOrEmpty(item.OPINION))
                        throw new Exception("第【" + row + "】行责任人意见不能未空！");
                    if (item.OPINION.Length > 500)
                        throw new Exception("第【" + row + "】行责任人意见不能超过500个字符！");

                    if (string.IsNullOrEmpty(item.DEALBACK))
                        throw new Exception("第【" + row + "】行落实情况反馈不能未空！");

                    if (item.DEALBACK.Length > 500)
                        throw new Exception("第【" + row + "】行落实情况反馈不能超过500个字符！");
                    row++;
                }

                List<T_SC_MT_MEETING_MINUTES_DETAIL_FILE> files = null;

                // Attachments are taken off the resolution rows and saved as their own batch;
                // files stays null when no row carries any.
                foreach (var item in list_detail)
                {
                    if (item.Nav_Files != null)
                    {
                        if (files == null)
                        {
                            files = new List<T_SC_MT_MEETING_MINUTES_DETAIL_FILE>();
                        }
                        files.AddRange(item.Nav_Files.ToList());
                        item.Nav_Files = null;
                    }
                }

                // BACK saves rows and files only, leaving tasks untouched.
                if (DetailStatus == MINUTES_DETAIL_STATUS.BACK)
                {
                    UnifiedCommit(() =>
                    {
                        if (list_detail != null && list_detail.Any())
                            this.BantchSaveEntityNoCommit(list_detail);
                        //附件
                        if (files != null && files.Any())
                            this.BantchSaveEntityNoCommit(files);
                    });
                }
                else if (DetailStatus == MINUTES_DETAIL_STATUS.FEEDBACK)   //反馈后连同反馈任务消息一起提交
                {
                    //取消通知待办
                    var taskModel = FMNotificActionTaskService.GetEntityTask(entity.TaskID, "SC030_SHOWPRINTPER");

                    //决议单ID集合
                    var listDetailID = list_detail.Select(e => e.ID).ToList();

                    // Looks for other resolution rows of this minutes that need follow-up, are not
                    // in this submission, and are still CREATE or BACK; the check only asks
                    // whether any exists. If none remain, feedback is complete and the host
                    // receives a task with form code SC030_2. Building that task needs the
                    // meeting's USER_ID_HOST to be set.
                    var listDetail = GetEntity<T_SC_MT_MEETING_MINUTES>(e => e.ID == entity.ID, "Nav_ListMinutesDetail").Nav_ListMinutesDetail
                        .Where(e => e.ISNEEDDEAL && !listDetailID.Contains(e.ID) && (e.STATUS == MINUTES_DETAIL_STATUS.CREATE || e.STATUS == MINUTES_DETAIL_STATUS.BACK))
                        .Select(e => e.Nav_MeetingMinutes.Nav_ListMinutesDetail);

                    //如果没有反馈完成的情况（一个人提交反馈后不允许对本责任单位反馈情况进行修改）
                    if (listDetail == null || !listDetail.Any()) //反馈完成
                    {
                        //会议组织者
                        var modelMeeting = GetEntity<T_SC_MT_MEETING>(entity.MEETING_ID, "Nav_UserHost");
                        //向组织者发送待办
                        var taskHost = NotificationTaskService.InsertUserNoticeTaskModel("会议决议落实效果", entity.ID, entity.ORG_ID, modelMeeting.USER_ID_HOST.Value, modelMeeting.Nav_UserHost.NAME,
                        DateTime.Now, 0, "SC030_2");
                        // The caller's task update, the rows, the host task and the files are
                        // saved together, so the host task exists only if the feedback is stored.
                        UnifiedCommit(() =>
                        {
                            if (taskModel != null) UpdateEntityNoCommit(taskModel);
                            if (list_detail != null && list_detail.Any())
                                BantchSaveEntityNoCommit(list_detail);
                            AddEntityNoCommit(taskHost);
                            //附件
                            if (files != null && files.Any())
                                BantchSaveEntityNoCommit(files);
                        });
                    }
                    else //反馈未完成
                    {
                        // The feedback is stored and the caller's task updated, but the host gets
                        // no task until the last open row is answered.
                        UnifiedCommit(() =>
                         {
                             if (taskModel != null) UpdateEntityNoCommit(taskModel);
                             if (list_detail != null && list_detail.Any())
                                 BantchSaveEntityNoCommit(list_detail);
                             //附件
                             if (files != null && files.Any())
                                 BantchSaveEntityNoCommit(files);
                         });
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// 纪要整改客户端录入-有效性和组织者落实情况反馈
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [Route("UpdateDealEffect")]
        [HttpPost]
        public JsonActionResult<bool> UpdateDealEffect([FromBody]T_SC_MT_MEETING_MINUTES entity)
        {
            // Saves the host's rating of resolution effects. WAIT sets every posted row to
            // FEEDBACK and saves the record and rows. END sets every row to RESPONSE and requires
            // a DEALEFFECT other than NORMAL on each. It then starts an approval whose callback
            // saves the record and rows.
            return SafeExecute(() =>
            {
                if (entity.Nav_ListMinutesDetail == null || !entity.Nav_ListMinutesDetail.Any())
                    throw new Exception("未获取到纪要落实信息，操作失败！");
                var list_detail = entity.Nav_ListMinutesDetail;
                if (entity.STATUS == PFStandardStatus.WAIT)
                {
                    foreach (var item in list_detail)
                    {
                        item.STATUS = MINUTES_DETAIL_STATUS.FEEDBACK;
                    }
                    UnifiedCommit(() =>
                    {
                        UpdateEntityNoCommit(entity);
                        if (list_detail != null && list_detail.Any())
                            BantchSaveEntityNoCommit(list_detail);
                    });
                }
                else if (entity.STATUS == PFStandardStatus.END)
                {
                    int row = 0;
                    // The check throws on the first unrated row, numbered from 1, before anything
                    // is saved; rows earlier in the loop carry RESPONSE only in memory.
                    foreach (var item in list_detail)
                    {
                        row++;
                        item.STATUS = MINUTES_DETAIL_STATUS.RESPONSE;
                        if (item.DEALEFFECT == DEALEFFECT.NORMAL)
                            throw new Exception("请选择第【" + row + "】行的落实效果！");
                    }
                    //会议记录审批id
                    entity.APPROVE_ID = Guid.NewGuid();
                    //会议纪要记录信息
                    var modelMeeting = GetEntity<T_SC_MT_MEETING>(entity.MEETING_ID);
                    // The approval level is the meeting's LEVELVALUE as text, so that value must
                    // be set; leadership meetings override it.
                    var level = modelMeeting.LEVELVALUE.Value.ToString();
                    //如果是领导办公会默认公司级
                    if (modelMeeting.MEETINGTYPE == SCMEETINGTYPE.LEADERSHIP) level = "3"; //公司级
                    // The two approval codes are the meeting CODE with "1" and "2" appended: a
                    // meeting coded X gives X1 and X2.
                    List<string> codes = new List<string>();
                    codes.Add(modelMeeting.CODE + "1");
                    codes.Add(modelMeeting.CODE + "2");

                    // The record and row saves are passed to InsertApprove as a callback rather
                    // than committed here, together with a fresh APPROVE_ID, the meeting
                    // originator and the second code.
                    MFlowPermitService.InsertApprove(codes[0], "SC030", level, entity.ID, "SC030_SHOWPRINT", entity.TaskID, true, () =>
                    {
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (list_detail != null && list_detail.Any())
                            BantchSaveEntityNoCommit(list_detail);
                    }, entity.APPROVE_ID, modelMeeting.USER_ID_ORIGINATOR, codes[1], frontFormCode: "SC030_SHOWPRINT");
                }
                return true;
            });
        }


        /// <summary>
        /// 会议指定人手机确认会议纪要
        /// </summary>
        /// <returns></returns>
        [Route("MeetingMinutesSign")]
        [HttpPost]
        public JsonActionResult<bool> MeetingMinutesSign([FromBody]KeywordFilter filter)
        {
            // Records one participant's sign-in on the minutes through their task: Parameter1
            // carries the task ID, and Keyword the minutes ID, which must match the task's source.
            // The caller's attendee rows, and reviewer row if any, are marked signed. If other
            // sign-in tasks are still pending, only this sign-in is saved. Otherwise the last
            // signer either starts approval, when no resolution needs follow-up, or creates
            // follow-up tasks for the responsible users.
            return SafeExecute(() =>
            {
                // new Guid throws on a malformed Parameter1; an all-zero ID is rejected by the
                // explicit check.
                Guid TaskID = new Guid(filter.Parameter1);
                if (TaskID == Guid.Empty)
                {
                    throw new Exception("获取数据【待办ID】传参失败！");
                }
                var task = FMNotificActionTaskService.GetEntityTask(TaskID);
                // The Keyword must equal the task's source record ID, so a task cannot be used to
                // sign another minutes.
                if (task.SOURCE_DATA_ID != new Guid(filter.Keyword))
                {
                    throw new Exception("传参有误！");
                }
                var entity = GetEntity<T_SC_MT_MEETING_MINUTES>(task.SOURCE_DATA_ID.Value);
                int NOTICE_STATUS = 0;
                // Other tasks on the same record and form code that still have NOTICE_STATUS 0 are
                // the sign-ins not yet done; the current task is excluded by ID.
                var listTask = GetEntities<T_FM_NOTIFICATION_TASK>(e => e.SOURCE_DATA_ID == task.SOURCE_DATA_ID && e.NOTICE_STATUS == NOTICE_STATUS && e.ID != TaskID && e.SOURCE_FORMCODE == task.SOURCE_FORMCODE);
                //已签到的人对应操作
                var LoginID = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                // The caller must have at least one attendee row on this minutes; all of them are
                // marked signed.
                var listModelJoin = GetEntities<T_SC_MT_MEETING_PJOIN>(e => e.MEETING_MINUTES_ID == entity.ID && e.USER_ID == LoginID);//参会
                T_SC_MT_MINUTES_PREVIEW modelReview = null;//列席
                if (listModelJoin == null || listModelJoin.Count() < 1)
                {
                    throw new Exception("您未参加该会议，操作失败！");
                }
                foreach (var item in listModelJoin)
                {
                    item.ISRECORDRED = true;
                }
                // A non-deleted reviewer row for the caller, if present, is marked signed as well.
                modelReview = GetEntity<T_SC_MT_MINUTES_PREVIEW>(e => e.MEETING_MINUTES_ID == entity.ID && e.USER_ID == LoginID && e.IS_DELETED == false);
                if (modelReview != null && modelReview.ID != Guid.Empty)
                {
                    modelReview.ISRECORDRED = true;
                }
                //根据纪要ID查询所有代办任务如果没有则会议纪要执行人完成后直接流程到会议组织者其他人进行操作
                if (listTask == null || listTask.Count() < 1)
                {
                    // No other sign-in is pending, so this caller is the last. The meeting and the
                    // resolution rows with their responsible users are loaded to choose the next
                    // step.
                    entity.Nav_Meeting = GetEntity<T_SC_MT_MEETING>(entity.MEETING_ID);
                    entity.Nav_ListMinutesDetail = GetEntities<T_SC_MT_MEETING_MINUTES_DETAIL>(e => e.MEETING_MINUTES_ID == entity.ID, null, new string[] { "Nav_UserDeal" }).ToList();


                    // isNoTask stays true when there are no resolution rows or none has
                    // ISNEEDDEAL.
                    bool isNoTask = true;
                    if (entity.Nav_ListMinutesDetail != null && entity.Nav_ListMinutesDetail.Any())
                    {
                        var listDetail = entity.Nav_ListMinutesDetail.Where(e => e.ISNEEDDEAL);
                        if (listDetail != null && listDetail.Any())
                        {
                            isNoTask = false;
                        }
                    }

                    //会议纪要保持流程到会议组织者
                    if (isNoTask)
                    {
                        // With nothing to follow up, the minutes is ended and sent to approval.
                        // The codes are "HY", then the current time as yyyyMMddHHmmss (14 digits),
                        // then "1" or "2". The level comes from the meeting's LEVELVALUE, which
                        // must be set.
                        List<string> codes = new List<string>() { "HY" + DateTime.Now.ToString("yyyyMMddHHmmss") + "1", "HY" + DateTime.Now.ToString("yyyyMMddHHmmss") + "2" };
                        entity.STATUS = PFStandardStatus.END;
                        entity.APPROVE_ID = Guid.NewGuid();
                        var level = entity.Nav_Meeting.LEVELVALUE.Value.ToString();
                        //如果是领导办公会默认公司级
                        if (entity.Nav_Meeting.MEETINGTYPE == SCMEETINGTYPE.LEADERSHIP) level = "3"; //公司级

                        // The record, the caller's task and attendee rows are saved through the
                        // callback handed to InsertApprove, with the meeting's originator passed
                        // along.
                        MFlowPermitService.InsertApprove(codes[0], "SC030", level, entity.ID, "SC030_SHOWPRINT", entity.TaskID, true, () =>
                        {
                            if (entity != null) UpdateEntityNoCommit(entity);
                            if (task != null) UpdateEntityNoCommit(task);
                            if (listModelJoin != null && listModelJoin.Count() > 0) BantchUpdateEntityNoCommit(listModelJoin);
                        }, entity.APPROVE_ID, entity.Nav_Meeting.USER_ID_ORIGINATOR, codes[1]);
                    }
                    else  //会议纪要整改
                    {
                        // One follow-up task is made per distinct responsible user: a user
                        // responsible for rows 1 and 3 gets a single task whose deadline is row
                        // 1's LIMITDATETIME. Each row needing follow-up must have Nav_UserDeal and
                        // LIMITDATETIME loaded.
                        List<T_FM_NOTIFICATION_TASK> listTaskRread = new List<T_FM_NOTIFICATION_TASK>();
                        //决议落实信息需要落实的跳转
                        //去除参会人需要落实多条决议单时仅保留首条待办信息
                        List<Guid> userDealIds = new List<Guid>();
                        foreach (var item in entity.Nav_ListMinutesDetail)
                        {
                            if (!item.ISNEEDDEAL || userDealIds.Contains(item.Nav_UserDeal.ID))
                            {
                                //不需要落实或该改决议落实人已添加待办
                                continue;
                            }
                            userDealIds.Add(item.Nav_UserDeal.ID);
                            listTaskRread.Add(NotificationTaskService.InsertUserNoticeTaskModel("会议纪要落实", entity.ID, entity.ORG_ID, item.Nav_UserDeal.ID, item.Nav_UserDeal.NAME, DateTime.Now, item.LIMITDATETIME.Value, 0, "SC030_1"));
                        }


                        // The caller's task, attendee rows and the new follow-up tasks are saved
                        // together.
                        UnifiedCommit(() =>
                        {
                            if (task != null) UpdateEntityNoCommit(task);
                            if (listModelJoin != null && listModelJoin.Count() > 0) BantchUpdateEntityNoCommit(listModelJoin);
                            if (listTaskRread != null && listTaskRread.Any()) BantchSaveEntityNoCommit(listTaskRread);
                        });
                    }
                }
                else //有会议纪要代办任务说明参会人还没完成会议纪要签到 只操作当前会议信息
                {
                    // Other participants have not signed yet, so only the caller's task, attendee
                    // rows and reviewer row are saved.
                    UnifiedCommit(() =>
                    {
                        if (task != null) UpdateEntityNoCommit(task);
                        if (listModelJoin != null && listModelJoin.Count() > 0) BantchUpdateEntityNoCommit(listModelJoin);
                        if (modelReview != null) UpdateEntityNoCommit(modelReview);
                    });
                }
                return true;
            });
        }


        /// <summary>
        /// 根据决议单ID获取其他决议单单
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetByDetailDeal")]
        [HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES> GetByDetailDeal([FromBody]KeywordFilter filter)
        {
            // Returns a minutes record for the logged-in responsible user. Attendees are narrowed
            // to AUTOFUZZYJOIN rows, and resolution rows to those needing follow-up and assigned
            // to the caller, or null when none are.
            return SafeExecute(() =>
            {
                Guid LoginId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID.Value;
                var entity = GetEntity<T_SC_MT_MEETING_MINUTES>(null, filter);
                if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                {
                    entity.Nav_ListPJoin = entity.Nav_ListPJoin.Where(e => e.PERSONTYPE == SCMEETINGPERSONTYPE.AUTOFUZZYJOIN).ToList();
                }
                if (entity.Nav_ListMinutesDetail != null && entity.Nav_ListMinutesDetail.Any())
                {
                    var densl = entity.Nav_ListMinutesDetail.Where(e => e.ISNEEDDEAL && e.DEAL_USER_ID == LoginId);
                    if (densl != null && densl.Any())
                        entity.Nav_ListMinutesDetail = densl.ToList();
                    else
                        entity.Nav_ListMinutesDetail = null;
                }
                return entity;

            });
        }


        /// <summary>
        /// 纪要整改结果加载指定责任人
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetDetailEffect")]
        [HttpPost]
        public JsonActionResult<T_SC_MT_MEETING_MINUTES> GetDetailEffect([FromBody]KeywordFilter filter)
        {
            // Returns a minutes record for rating resolution effects. It refuses while any
            // follow-up row has a STATUS whose enum value is below FEEDBACK. Otherwise it returns
            // only rows needing follow-up, with attendees narrowed to AUTOFUZZYJOIN rows.
            return SafeExecute(() =>
            {
                Guid LoginId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID.Value;
                var entity = GetEntity<T_SC_MT_MEETING_MINUTES>(null, filter);
                if (entity.Nav_ListPJoin != null && entity.Nav_ListPJoin.Any())
                {
                    entity.Nav_ListPJoin = entity.Nav_ListPJoin.Where(e => e.PERSONTYPE == SCMEETINGPERSONTYPE.AUTOFUZZYJOIN).ToList();
                }
                if (entity.Nav_ListMinutesDetail != null && entity.Nav_ListMinutesDetail.Any())
                {
                    var eunno = entity.Nav_ListMinutesDetail.Where(e => e.ISNEEDDEAL && e.STATUS < MINUTES_DETAIL_STATUS.FEEDBACK);
                    if (eunno != null && eunno.Count() > 0)
                    {
                        throw new Exception("会议决议中所有整改责任人都提交了整改信息后，才能填写落实结果！");
                    }
                    entity.Nav_ListMinutesDetail = entity.Nav_ListMinutesDetail.Where(e =>  e.ISNEEDDEAL).ToList();
                }
                return entity;
            });
        }

        /// <summary>
        /// 会议纪要审批回调
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet, Route("MeetingMinutesBack")]
        public JsonActionResult<bool> MeetingMinutesBack(string id)
        {
            // Approval callback entry: the route string and the id are handed to
            // ApproveCallBackService.CallBack, whose result is returned.
            return SafeExecute<bool>(() =>
            {
                return ApproveCallBackService.CallBack("SC/SCMtMeetingMinutes/MeetingMinutesBack", id);
            });

        }

        /// <summary>
        /// 会议记录实体分页返回
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [Route("OrderPaged")]
        [HttpPost]
        public PagedActionResult<T_SC_MT_MEETING_MINUTES> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            // Pages minutes records by menu: MenuParameter "40" shows leadership and duty
            // meetings, any other non-empty value shows commit, special and project meetings, and
            // an empty value adds no meeting-type condition.
            PagedActionResult<T_SC_MT_MEETING_MINUTES> entityData = null;
            if (!string.IsNullOrEmpty(pageFilter.MenuParameter))
            {
                if (pageFilter.MenuParameter == "40")
                {
                    entityData = WitOrderPaged(e => e.MEETINGTYPE == SCMEETINGTYPE.LEADERSHIP || e.MEETINGTYPE == SCMEETINGTYPE.DUTY, pageFilter);
                }
                else
                {
                    entityData = WitOrderPaged(e => e.MEETINGTYPE == SCMEETINGTYPE.COMMIT || e.MEETINGTYPE == SCMEETINGTYPE.SPECIAL || e.MEETINGTYPE == SCMEETINGTYPE.PROJECT, pageFilter);
                }
            }
            else
            {
                entityData = WitOrderPaged(null, pageFilter);
            }
            //pad端显示会议纪要状态
            if (entityData.Data != null && entityData.Data.Any() && DataHelper.GetRequestType(Request.Headers) == (int)RequestClientType.PDA)
            {
                foreach (var item in entityData.Data)
                {
                    item.STATUSSHOW = item.STATUS.GetDescription();
                }
            }
            return entityData;
        }


    }
}
