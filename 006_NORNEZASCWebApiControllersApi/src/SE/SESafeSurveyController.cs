/*
 * Manages safety-awareness survey records and their per-user answer papers. FullUpdate validates
 * and saves a survey. When asked to publish, it draws random tests for each participant by
 * knowledge point, post and question type, creates the paper rows and creates the to-do
 * notifications. SavePapers scores one user's answers against the stored tests and completes that
 * user's task. Approve moves the survey to 结束, GetReportList lists ended surveys, and GetReport
 * turns paper correctness into a percentage table grouped by department, post or person. The first
 * T_SE_SECONFIG record supplies the question counts and per-type scores, and
 * NotificationTaskService creates and finishes the tasks.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    /// <summary>
    /// Every action below sits under this route prefix. The entity helpers used throughout
    /// (GetEntity, GetEntities, UnifiedCommit, the NoCommit savers) are inherited from the base
    /// controller.
    /// </summary>
    [Route("api/SE/SESafeSurvey")]
    public class SESafeSurveyController : AuthorizeApiController<T_SE_SAFE_SURVEY>
    {
        /// <summary>
        /// 自动DI
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// The injected service is used to build new user tasks when a survey is published and to
        /// build finish models for tasks whose forms are completed.
        /// </summary>
        public SESafeSurveyController(IFMNotificationTaskService notificationTaskService)
        {
            this.NotificationTaskService = notificationTaskService;
        }

        /// <summary>
        /// 保存发起的问卷
        /// </summary>
        /// <param name="entity" ekey="SE005,SE015"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_SAFE_SURVEY entity)
        {
            // Every validation failure below throws inside this delegate before UnifiedCommit
            // runs, so no partial survey, papers or notices are written.
            return this.SafeExecute(() =>
            {
                var curLoginUserId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                // The child collections are kept in locals because they are detached from the
                // entity before saving and then written by separate batch calls.
                var Nav_JoinDepartment = entity.Nav_JoinDepartment;
                var Nav_Points = entity.Nav_Points;
                var Nav_Files = entity.Nav_Files;
                // Papers and notices stay null unless the survey is published, so a plain save
                // commits only the survey and its link rows.
                List<T_SE_SAFE_SURVEY_LIST_PAPER> Nav_Papers = null;

                List<T_FM_NOTIFICATION_TASK> noticeTask = null;
                T_FM_NOTIFICATION_TASK? finishNotice = null;
                // Only surveys still in 填写 can be edited.
                if (entity.STATUS != SESafeSurveyStatus.填写) throw new Exception("当前状态数据不可编辑");
                // The first condition always holds after the check above. A LAUNCH_USER_ID of
                // Guid.Empty means no launcher is set yet, so any user may fill it in and becomes
                // the launcher on the next lines.
                if (entity.STATUS == SESafeSurveyStatus.填写 && entity.LAUNCH_USER_ID != curLoginUserId.Value && entity.LAUNCH_USER_ID != Guid.Empty) throw new Exception("只能由本部门安全员填写!");
                if (entity.LAUNCH_TIME is null) entity.LAUNCH_TIME = DateTime.Now;
                if (entity.LAUNCH_USER_ID == Guid.Empty) entity.LAUNCH_USER_ID = curLoginUserId.Value;
                if (entity.END_TIME is null) throw new Exception("请设置截止时间");
                // For example, a launch at 09:00 on day 1 needs an END_TIME of at least 09:00 on
                // day 4, otherwise the save is refused.
                if (entity.LAUNCH_TIME.Value.AddDays(3) > entity.END_TIME) throw new Exception("截止时间至少比发起时间要大三天");
                if (Nav_JoinDepartment is null) throw new Exception("参与人员不可为空");
                entity.Nav_JoinDepartment = null;
                if (Nav_Points is null) throw new Exception("调查内容不可为空");
                if (entity.LAUNCH_DEPARTMENT_ID is null)
                {
                    // When no launch department is given, the launcher's own department is used.
                    // The null-forgiving operator means a missing user record fails here with a
                    // null reference.
                    entity.LAUNCH_DEPARTMENT_ID = GetEntity<T_FM_USER>(entity.LAUNCH_USER_ID.ToString())!.DEPARTMENT_ID;
                }
                // Only the value "SaveAndNotify" publishes. Any other value saves the survey as a
                // draft and leaves STATUS at 填写.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    if (entity.TaskID != Guid.Empty)
                        finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE005_SHOWPRINT");
                    Nav_Papers = new List<T_SE_SAFE_SURVEY_LIST_PAPER>();
                    entity.STATUS = SESafeSurveyStatus.发起;
                    // The first config record supplies the question counts. A missing config or a
                    // count of zero or less falls back to 1, so M_TEST_COUNT = 0 still draws one
                    // multiple-choice test.
                    var config = GetEntity<T_SE_SECONFIG>(t => true);
                    var SCOUNT = 1;
                    var MCOUNT = 1;
                    var CCOUNT = 1;
                    if (config != null)
                    {
                        if (config.M_TEST_COUNT > 0) MCOUNT = config.M_TEST_COUNT;
                        if (config.S_TEST_COUNT > 0) SCOUNT = config.S_TEST_COUNT;
                        if (config.C_TEST_COUNT > 0) CCOUNT = config.C_TEST_COUNT;
                    }
                    List<Guid> ret = new List<Guid>();

                    //绑定知识点
                    var pointIDS = Nav_Points.Where(t => !t.IS_DELETED).Select(t => t.POINT_ID!.Value).ToList();

                    //绑定人
                    var allUsersIds = GetDepartmentUsers(Nav_JoinDepartment.Select(t => t.DEPARTMENT_ID).ToList(), entity.ORG_ID);

                    //获取的生成问卷的部门，获取生成问卷部门类型，如果是管理岗则增加所有班长职能岗
                    var launchDep = GetEntity<T_FM_DEPARTMENT>(t => t.ID == entity.LAUNCH_DEPARTMENT_ID);
                    // If the launching department has one of these four names, all enabled users
                    // in department-type-3 departments of the org are added. Union drops any user
                    // who is already listed.
                    if (launchDep != null && (launchDep.NAME == "安全环保管理部" || launchDep.NAME == "安全环保科" || launchDep.NAME == "安全环保部" || launchDep.NAME == "安环部"))
                    {
                        var userBZ = GetEntities<T_FM_USER>(t => t.Nav_Department.DEPARTMENT_TYPE == 3 && t.ENABLE_STATUS == 0, new BaseFilter(orgId: entity.ORG_ID)).Select(t => t.ID);
                        allUsersIds = allUsersIds.Union(userBZ).ToList();
                    }


                    //绑定岗位  以便从表单指定的试题库中随机挑选试题
                    List<Guid> bindSuccessUser = new List<Guid>();
                    List<string> noticeSendUserName = new List<string>();
                    List<Guid?> allUserDepIds = new List<Guid?>();
                    List<Guid?> allUserPostIdS = new List<Guid?>();
                    var queryUseFilter = new BaseFilter(orgId: entity.ORG_ID);
                    queryUseFilter.Include = new List<string>() { "Nav_Person" };
                    // Disabled users and users whose code contains "admin" are not loaded. They
                    // are also skipped in the paper loop below because no matching user is found.
                    var allUsers = GetEntities<T_FM_USER>(t => !t.CODE.Contains("admin") && t.ENABLE_STATUS == 0 && allUsersIds.Contains(t.ID), queryUseFilter);
                    // allUserDepIds and allUserPostIdS are kept index-aligned with allUsersIds. A
                    // user who was not loaded gets null entries, which keeps later allUsersIds[i]
                    // lookups in step.
                    foreach (var user in allUsersIds)
                    {
                        var item = allUsers.FirstOrDefault(t => t.ID == user);
                        allUserDepIds.Add(item?.DEPARTMENT_ID);
                        allUserPostIdS.Add(item?.Nav_Person.POST_ID);
                    }

                    #region 读取试题库,防空题目
                    var queryTestFilter = new BaseFilter(orgId: entity.ORG_ID);
                    queryTestFilter.Include = new List<string>() { "Nav_Points", "Nav_Posts" };
                    //查找本问卷所有的试题
                    var allTests = GetEntities<T_SE_TEST>(st => st.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID.Value)) && (st.Nav_Posts.Any(pt => allUserPostIdS.Contains(pt.POST_ID)) || !st.Nav_Posts.Any()), queryTestFilter).ToList();
                    var bigPointErrMsg = "";
                    // Each chosen point needs at least one candidate test, or the save fails and
                    // lists the names of the empty points. The check looks at all participants'
                    // posts together, so a single user can still fail later in CreateTestList.
                    foreach (var testPoint in pointIDS)
                    {
                        var ps = allTests.Where(st => st.Nav_Points.Any(pt => pt.POINT_ID == testPoint));
                        if (ps.Count() < 1)
                        {
                            var pEntity = GetEntity<T_SE_TEST_ENUM_POINT>(testPoint);
                            bigPointErrMsg += pEntity.NAME + ",";
                        }
                    }
                    if (bigPointErrMsg != "")
                        throw new Exception("知识点 " + bigPointErrMsg + " 没有题目!");
                    #endregion

                    // Each loaded user gets CCOUNT 判断, SCOUNT 单选 and MCOUNT 多选 tests. With counts
                    // 5, 3 and 2 that is 10 paper rows per user. A shortfall for any type throws
                    // and aborts the whole publish.
                    for (int i = 0; i < allUsersIds.Count; i++)
                    {
                        var user = allUsers.FirstOrDefault(t => t.ID == allUsersIds[i]);
                        if (user != null)
                        {
                            // ret is reused for every user, so it is cleared first. Otherwise one
                            // user's test IDs would carry over into the next user's paper.
                            ret.Clear();
                            CreateTestList(allTests, ret, pointIDS, allUserPostIdS[i], (int)SETestTypeEnum.判断, CCOUNT);
                            CreateTestList(allTests, ret, pointIDS, allUserPostIdS[i], (int)SETestTypeEnum.单选, SCOUNT);
                            CreateTestList(allTests, ret, pointIDS, allUserPostIdS[i], (int)SETestTypeEnum.多选, MCOUNT);
                            if (ret.Count != 0)
                            {
                                ret.ForEach(testid =>
                                {
                                    // ANSWER = 0 marks an unanswered question. SavePapers and
                                    // GetReport both treat 0 as not correct.
                                    var p = new T_SE_SAFE_SURVEY_LIST_PAPER()
                                    {
                                        SAFE_ID = entity.ID,
                                        ID = Guid.NewGuid(),
                                        ORG_ID = entity.ORG_ID,
                                        USER_ID = allUsersIds[i],
                                        DEPARTMENT_ID = allUserDepIds[i],
                                        TEST_ID = testid,
                                        ANSWER = 0
                                    };
                                    Nav_Papers.Add(p);
                                });
                                // Only users who received at least one paper are sent a notice.
                                // Their names are collected in the same order as their IDs.
                                bindSuccessUser.Add(allUsersIds[i]);
                                noticeSendUserName.Add(user.NAME);
                            }
                        }
                    }
                    // If no paper was produced, the in-memory status goes back to 填写 and the
                    // publish fails with guidance about points, posts and configuration.
                    if (bindSuccessUser.Count == 0 || Nav_Papers.Count == 0) { entity.STATUS = SESafeSurveyStatus.填写; throw new Exception("出题失败。问卷会按照知识点、责任制岗位以及基础配置来抽取试题，请确认你的表单输入是否正确，以及题库是否有相应的试题供抽取"); }
                    // One task per bound user, titled with the survey name, running from now until
                    // END_TIME. It uses the form code SESafeSurveyTest, and SavePapers later
                    // finishes it through TaskID.
                    noticeTask = NotificationTaskService.InsertUserNoticeTaskModels("安全意识调查问卷-" + entity.NAME, entity.ID, entity.ORG_ID, bindSuccessUser, noticeSendUserName, DateTime.Now, entity.END_TIME.Value, 0, "SESafeSurveyTest");
                }
                // The navigation collections are cleared so the survey update carries only its own
                // row. The children are written explicitly inside the commit.
                entity.Nav_JoinDepartment = null;
                entity.Nav_Points = null;
                entity.Nav_Papers = null;
                entity.Nav_Files = null;
                // Back-references from the link rows to department and point entities are cleared,
                // so only the link rows themselves go to the batch save.
                Nav_JoinDepartment?.ForEach(p => p.Nav_Department = null!);
                Nav_Points?.ForEach(p => p.Nav_Point = null!);
                // The survey, links, files, papers, notices and the finished task are written in
                // one unified commit.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit(entity);
                    if (Nav_JoinDepartment != null) BantchSaveEntityNoCommit(Nav_JoinDepartment);
                    if (Nav_Points != null && Nav_Points.Any()) BantchSaveEntityNoCommit(Nav_Points);
                    if (Nav_Files != null && Nav_Files.Any()) BantchSaveEntityNoCommit(Nav_Files);
                    if (Nav_Papers != null && Nav_Papers.Any()) BantchAddEntityNoCommit(Nav_Papers);
                    if (noticeTask != null && noticeTask.Any()) BantchAddEntityNoCommit(noticeTask);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                });
                return true;
            });
        }


        /// <summary>
        /// 产生考试的试卷
        /// </summary>
        /// <param name="allTests"></param>
        /// <param name="ret"></param>
        /// <param name="pointIDS"></param>
        /// <param name="allUserPostIdS"></param>
        /// <param name="type"></param>
        /// <param name="count"></param>
        /// <exception cref="Exception"></exception>
        private void CreateTestList(List<T_SE_TEST> allTests,List<Guid> ret, List<Guid> pointIDS, Guid? allUserPostIdS, int type,int count)
        {
            // Filters by question type, chosen points and the user's post (or no post), shuffles
            // by ordering on fresh GUIDs, and takes up to count tests. The query is deferred and
            // evaluated when counted and selected.
            var testTypes = allTests
                            .Where(t => t.TYPE == (SETestTypeEnum)type &&
                                        t.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID!.Value))
                                        && (t.Nav_Posts.Any(pt => pt.POST_ID == allUserPostIdS) || !t.Nav_Posts.Any()))
                            .OrderBy(t => Guid.NewGuid())
                            .Take(count);
            if (testTypes != null)
            {
                // Having fewer candidates than required is fatal. For example, needing 3 单选 with
                // only 2 available throws a message naming the type, the 2 found and the 3
                // required.
                if (testTypes.Count() < count)
                    throw new Exception(((SETestTypeEnum)type).ToString() + "题库" +testTypes.Count().ToString()+"数量不足" + count.ToString() + "题,无法生成试卷");
                // IDs are appended to the caller's list, so the three calls per user build one
                // combined paper.
                ret.AddRange(testTypes.Select(t => t.ID));
            }
        }



        /// <summary>
        /// 问卷调查试卷数据
        /// </summary>
        public class SafeSurveyPaperModel
        {
            /// <summary>
            /// Serves as the GetPapers response and as the SavePapers request. In a request, TaskID
            /// names the to-do task that the submission finishes.
            /// </summary>
            public List<T_SE_SAFE_SURVEY_LIST_PAPER>? Nav_Papers { get; set; }
            public T_SE_SECONFIG? Nav_Config { get; set; }
            public Guid? TaskID { get; set; }

        }
        [HttpPost]
        [Route("GetPapers")]
        public JsonActionResult<SafeSurveyPaperModel> Papers([FromBody] KeywordFilter filter)
        {
            // Returns the papers matched by the filter together with the first config record,
            // which gives the client the scoring setup. TotalCount is fixed at 1 because the data
            // is a single model.
            var query = GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(null, filter).ToList();
            var config = GetEntity<T_SE_SECONFIG>(t => true);
            return new()
            {
                Data = new SafeSurveyPaperModel()
                {
                    Nav_Papers = query,
                    Nav_Config = config
                },
                IsSuccessful = true,
                TotalCount = 1,
                ErrorMessage = ""
            };
        }
        /// <summary>
        /// 安全问卷换报告模型
        /// </summary>
        public class Row
        {
            /// <summary>
            /// Label of one report group: a person with code, a post name, or a department path.
            /// </summary>
            public string NAME { get; set; }
            /// <summary>
            /// Sized [number of points, 2]. [i,0] counts papers whose test touches point i, and
            /// [i,1] counts how many of those were answered correctly.
            /// </summary>
            public int[,] COL { get; set; }
        }
        public class SafeSurveyReportModel
        {
            /// <summary>
            /// Holds the surveys the report covers. It is a public field rather than a property,
            /// unlike the other members.
            /// </summary>
            public List<T_SE_SAFE_SURVEY> SURVEY;
            public Guid? TASK_ID { get; set; }
            public Guid? SURVEY_ID { get; set; }
            public string TYPE { get; set; }
            /// <summary>
            /// First a header row, then one row per group, then a total row. All cells are strings,
            /// and the point cells are whole-number percentages.
            /// </summary>
            public List<List<string>> ROWS { get; set; }
        }
        /// <summary>
        /// 同意按钮，接待办功能
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        [HttpPost]
        [Route("Approve")]
        public JsonActionResult<bool> Approve([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                // Parameter2 must carry the to-do task ID and Parameter1 the survey ID. A
                // malformed GUID string throws when it is parsed on the next line.
                if (filter.Parameter2 is null)
                {
                    throw new Exception("请从待办完成该表单!");
                }
                var taskID = new Guid(filter.Parameter2);
                var entity = GetEntity<T_SE_SAFE_SURVEY>(filter.Parameter1);
                if (entity is null) throw new Exception("未查到有效数据");
                // Moving to 结束 makes the survey eligible for GetReportList and causes SavePapers
                // to reject further submissions.
                entity.STATUS = SESafeSurveyStatus.结束;
                // The task finish model is requested with an empty form code. A null result is
                // tolerated and simply skipped in the commit.
                var finishNoitice = NotificationTaskService.GetTaskFinishModel(taskID, "");
                UnifiedCommit(() =>
                {
                    // Only the STATUS column is written, so the survey's other fields are not
                    // touched.
                    UpdateEntityNoCommit(entity, "STATUS");
                    if (finishNoitice is not null) UpdateEntityNoCommit(finishNoitice);
                });
                return true;
            });
        }

        [HttpPost]
        [Route("GetUsers")]
        public JsonActionResult<IEnumerable<T_FM_USER>> GetUsers([FromBody] KeywordFilter filter)
        {
            // Returns the distinct users who own papers matching the filter, deduplicated by user
            // ID.
            return this.SafeExecute<IEnumerable<T_FM_USER>>(() =>
            { return GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(null, filter).Select(it => it.Nav_User!).Distinct(t => t.ID).ToList(); });
        }
        [HttpPost]
        [Route("SavePapers")]
        public JsonActionResult<bool> SavePapers([FromBody] SafeSurveyPaperModel entity)
        {
            return SafeExecute(() =>
            {
                // A submission is one user's papers for one survey. The survey is taken from the
                // first paper, and every other paper is checked against it below.
                if (entity.Nav_Papers == null || entity.Nav_Papers.Count == 0) throw new Exception("试卷不能为空");
                var safeID = entity.Nav_Papers[0].SAFE_ID;
                var t = GetEntity<T_SE_SAFE_SURVEY>(it => it.ID == safeID);
                if (t == null) throw new Exception("未查到有效数据");

                // Answers are accepted only while the survey is in 发起, that is, after publishing
                // and before Approve.
                if (t.STATUS != SESafeSurveyStatus.发起) throw new Exception("问卷已结束，不可提交");

                var totalScore = 0;
                //S,M,C->type
                var config = GetEntity<T_SE_SECONFIG>(c => true);
                // Per-type scores come from the first config record. With no config, every type
                // scores 0.
                var CScore = config?.C_TEST_SCORE ?? 0;
                var SScore = config?.S_TEST_SCORE ?? 0;
                var MScore = config?.M_TEST_SCORE ?? 0;
                var paperIds = entity.Nav_Papers.Select(p => p.ID).ToList();
                // Stored rows are loaded with their tests, so correctness and ownership are judged
                // from the database and not from the client's copy.
                var storedPapers = GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(p => paperIds.Contains(p.ID), null, new string[] { "Nav_Test" }).ToList();
                var curUserId = NORNEZA.Infrastructure.Api.AppContext.CurrentSession.UserID;
                foreach (var ex in entity.Nav_Papers)
                {
                    var stored = storedPapers.FirstOrDefault(p => p.ID == ex.ID);
                    // Each submitted row must exist, belong to the same survey both as stored and
                    // as sent, and be owned by the current user. Otherwise the whole submission
                    // fails.
                    if (stored == null || stored.SAFE_ID != safeID || ex.SAFE_ID != safeID || stored.USER_ID != curUserId) throw new Exception("试卷数据有误");
                    var test = stored.Nav_Test;
                    // An answer scores only when it is non-zero and exactly equals the stored
                    // test's ANSWER.
                    if (test != null && ex.ANSWER != 0 && ex.ANSWER == test.ANSWER)
                    {
                        if (test.TYPE == SETestTypeEnum.判断)
                        {
                            totalScore += CScore;
                        }
                        else if (test.TYPE == SETestTypeEnum.单选)
                        {
                            totalScore += SScore;
                        }
                        else if (test.TYPE == SETestTypeEnum.多选)
                        {
                            totalScore += MScore;
                        }
                    }
                }
                // The same total is written to every row. For example, 5 correct 判断 at 2 points
                // plus 1 correct 单选 at 3 gives 13 on each row.
                foreach (var ex in entity.Nav_Papers)
                {
                    ex.SCORE = totalScore;
                }
                // TaskID must be set, since .Value throws when it is null. The finish model for
                // that task is committed together with the answers.
                var noticeTask = NotificationTaskService.GetTaskFinishModel(entity.TaskID.Value);
                UnifiedCommit(() =>
                {
                    // The rows sent by the client are saved, carrying their ANSWER values and the
                    // computed SCORE.
                    BantchSaveEntityNoCommit(entity.Nav_Papers);
                    UpdateEntityNoCommit(noticeTask);
                });
                return true;
            });
        }

        /// <summary>
        /// Lists surveys that are in 结束, have a TASK_ID and were launched in the current calendar
        /// year. There is one entry per TASK_ID, pairing it with a launch time for choosing a
        /// report.
        /// </summary>
        [HttpPost]
        [Route("GetReportList")]
        public JsonActionResult<IEnumerable<KeyValuePair<Guid, DateTime>>> GetReportIndex([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                List<KeyValuePair<Guid, DateTime>> ret = new List<KeyValuePair<Guid, DateTime>>();
                var dt = DateTime.Now;
                var tasks = GetEntities<T_SE_SAFE_SURVEY>(it => it.STATUS == SESafeSurveyStatus.结束 && it.TASK_ID != null && it.LAUNCH_TIME != null && it.LAUNCH_TIME.Value.Year == dt.Year).Distinct(it => it.TASK_ID)
                                                                                                                                                      .ToList();
                if (tasks != null)
                {
                    tasks.ForEach(it =>
                    {
                        ret.Add(new KeyValuePair<Guid, DateTime>(it.TASK_ID!.Value, it.LAUNCH_TIME!.Value));
                    });
                }
                return ret.AsEnumerable();
            });
        }
        [HttpPost]
        [Route("GetReport")]
        public JsonActionResult<SafeSurveyReportModel> GetReport([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var ret = new SafeSurveyReportModel()
                {
                    ROWS = new List<List<string>>(),
                    SURVEY = new List<T_SE_SAFE_SURVEY>()
                };
                List<string> n = new List<string>();
                List<Row> Rows = new List<Row>();
                List<T_SE_TEST_ENUM_POINT> points = new List<T_SE_TEST_ENUM_POINT>();
                List<Guid> surveyIds = new List<Guid>();
                // A survey ID in Parameter1 takes precedence. Otherwise Parameter2 is read as a
                // task ID, and if both are missing the call fails.
                if (filter.Parameter1 is not null)
                {
                    ret.SURVEY_ID = new Guid(filter.Parameter1);
                }
                else if (filter.Parameter2 is not null)
                {
                    ret.TASK_ID = new Guid(filter.Parameter2);
                }
                else
                {
                    throw new Exception("参数有误");
                }
                ret.TYPE = filter.Parameter3!;
                // Any grouping other than 部门, 岗位 or 人员, including null, falls back to 部门.
                if (ret.TYPE != "部门" && ret.TYPE != "岗位" && ret.TYPE != "人员")
                {
                    ret.TYPE = "部门";
                }
                var include = new string[] { "Nav_Points", "Nav_Points.Nav_Point", "Nav_LaunchDepartment", "Nav_LaunchUser", "Nav_JoinDepartment", "Nav_JoinDepartment.Nav_Department" };
                if (ret.SURVEY_ID is not null)
                {
                    // Single-survey report: the columns are that survey's points in link order.
                    var item = GetEntity<T_SE_SAFE_SURVEY>(t => t.ID == ret.SURVEY_ID.Value, null, include);
                    if (item != null)
                    {
                        surveyIds.Add(ret.SURVEY_ID.Value);
                        points.AddRange(item.Nav_Points.Select(it => it.Nav_Point));
                        ret.SURVEY.Add(item);
                    }
                    else
                    {
                        throw new Exception("未查到相应数据");
                    }
                }
                else
                {
                    // Task report: every survey sharing the task ID is included. Their points are
                    // merged, and a point already in the list by ID is not added again.
                    var items = GetEntities<T_SE_SAFE_SURVEY>(t => t.TASK_ID != null && t.TASK_ID.Value == ret.TASK_ID.Value,null, include)
                    .ToList();
                    if (items != null && items.Count > 0)
                    {
                        ret.SURVEY.AddRange(items);
                        surveyIds.AddRange(items.Select(it => it.ID));
                        items.ForEach(it =>
                        {
                            it.Nav_Points.ForEach(p =>
                            {
                                if (points.Find((f) => f.ID == p.POINT_ID!.Value) is null)
                                {
                                    points.Add(p.Nav_Point);
                                }
                            });
                        });
                    }
                    else
                    {
                        throw new Exception("未查到相应数据");
                    }
                }
                var linkFilter = new BaseFilter(filter.GetOrgId());
                List<T_SE_SAFE_SURVEY_LIST_PAPER> query = new List<T_SE_SAFE_SURVEY_LIST_PAPER>();
                // There is one column per point, and the column index i matches points[i] and
                // n[i].
                var colscount = points.Count;
                for (int i = 0; i < points.Count; i++)
                {
                    n.Add(points[i].NAME);
                }
                // Maps a group key (user, post or department ID) to its index in Rows, so each
                // group gets exactly one row.
                var MAP = new Dictionary<Guid, int>();

                if (ret.TYPE == "人员")
                {
                    // SelectField limits which fields are loaded for each paper.
                    linkFilter.SelectField = new string[] { "ANSWER", "Nav_User.NAME", "Nav_Test.Nav_Points.POINT_ID", "Nav_Test.ANSWER" };
                    query = GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(t => surveyIds.Contains(t.SAFE_ID), linkFilter).ToList();
                    query.ForEach((paper) =>
                    {
                        int r = 0;
                        // The first paper of a user creates that user's row, and later papers from
                        // the same user reuse it through MAP.
                        if (!MAP.TryGetValue(paper.USER_ID!.Value, out r))
                        {
                            r = Rows.Count;
                            Rows.Add(new Row());
                            Rows[r].NAME = paper.Nav_User.NAME + "(" + paper.Nav_User.CODE + ")";
                            Rows[r].COL = new int[colscount, 2];
                            MAP[paper.USER_ID!.Value] = r;
                        }

                        // A test linked to several chosen points is counted in each of those
                        // columns.
                        for (int i = 0; i < points.Count; i++)
                        {
                            if (paper.Nav_Test.Nav_Points.Find(p => p.POINT_ID!.Value == points[i].ID) != null)
                            {
                                Rows[r].COL[i, 0]++;
                                if (paper.ANSWER != 0 && paper.ANSWER == paper.Nav_Test.ANSWER)
                                {
                                    Rows[r].COL[i, 1]++;
                                }
                            }
                        }
                    });



                }
                else if (ret.TYPE == "岗位")
                {
                    linkFilter.SelectField = new string[] { "ANSWER", "Nav_User.Nav_Person.Nav_Post.NAME", "Nav_Test.Nav_Points.POINT_ID", "Nav_Test.ANSWER" };
                    query = GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(t => surveyIds.Contains(t.SAFE_ID) , linkFilter).ToList();
                    query.ForEach((paper) =>
                    {
                        // Papers whose user has no post are left out of the post report.
                        if (paper.Nav_User.Nav_Person.Nav_Post != null)
                        {
                            int r = 0;
                            if (!MAP.TryGetValue(paper.Nav_User.Nav_Person.Nav_Post!.ID, out r))
                            {
                                r = Rows.Count;
                                Rows.Add(new Row());
                                Rows[r].NAME = paper.Nav_User.Nav_Person.Nav_Post.NAME!;
                                Rows[r].COL = new int[colscount, 2];
                                MAP[paper.Nav_User.Nav_Person.Nav_Post!.ID] = r;
                            }

                            for (int i = 0; i < points.Count; i++)
                            {
                                if (paper.Nav_Test.Nav_Points.Find(p => p.POINT_ID!.Value == points[i].ID) != null)
                                {
                                    Rows[r].COL[i, 0]++;
                                    if (paper.ANSWER != 0 && paper.ANSWER == paper.Nav_Test.ANSWER)
                                    {
                                        Rows[r].COL[i, 1]++;
                                    }
                                }
                            }
                        }
                    });

                }
                else if (ret.TYPE == "部门")
                {
                    linkFilter.SelectField = new string[] { "ANSWER", "Nav_User.Nav_Department.NAME", "Nav_Department.NAME", "Nav_Test.Nav_Points.POINT_ID", "Nav_Test.ANSWER" };
                    query = GetEntities<T_SE_SAFE_SURVEY_LIST_PAPER>(t => surveyIds.Contains(t.SAFE_ID), linkFilter).ToList();
                    query.ForEach(paper =>
                    {
                        int r = 0;
                        // oldDep is the department stored on the paper when it was drawn, and dep
                        // is the user's current department. If they differ and dep's parent is not
                        // oldDep, the row is keyed on dep's parent instead. For example, stored A
                        // and current B under A gives row "A/B", while current C under D gives
                        // "A/D".
                        var oldDep = paper.Nav_Department;
                        var dep = paper.Nav_User.Nav_Department;
                        if (oldDep.ID != dep.ID)
                        {
                            var pd = dep.Nav_Parent;
                            if (dep.Nav_Parent != null)
                            {
                                if (pd.ID != oldDep.ID)
                                {
                                    dep = dep.Nav_Parent;
                                }
                            }
                        }
                        if (!MAP.TryGetValue(dep.ID, out r))
                        {
                            r = Rows.Count;
                            Rows.Add(new Row());
                            Rows[r].NAME = oldDep.NAME!;
                            // This one department name is shown under the label 公司领导 instead.
                            if (oldDep.NAME == "示例集团") Rows[r].NAME = "公司领导";
                            // The row is named from the first paper that creates it. Later papers
                            // with the same key reuse that name even if their stored department
                            // differs.
                            if (oldDep.ID != dep.ID) Rows[r].NAME += "/"+dep.NAME;
                            Rows[r].COL = new int[colscount, 2];
                            MAP[dep.ID] = r;
                        }

                        for (int i = 0; i < points.Count; i++)
                        {
                            if (paper.Nav_Test.Nav_Points.Find(p => p.POINT_ID!.Value == points[i].ID) != null)
                            {
                                Rows[r].COL[i, 0]++;
                                if (paper.ANSWER != 0 && paper.ANSWER == paper.Nav_Test.ANSWER)
                                {
                                    Rows[r].COL[i, 1]++;
                                }
                            }
                        }
                    });

                }

                // Header row: the grouping label, one cell per point name, and a final 合计 column.
                var rows = new List<string>();
                // Accumulates the per-point totals across all groups for the final 合计 row.
                int[,] cols = new int[colscount, 2];
                rows.Add("统计维度(" + ret.TYPE + ")");
                for (int c = 0; c < n.Count; c++)
                {
                    rows.Add(n[c]);
                }
                rows.Add("合计");
                ret.ROWS.Add(rows);
                for (int i = 0; i < Rows.Count; i++)
                {
                    int sum = 0;
                    int sumj = 0;
                    var r = new List<string>();
                    r.Add(Rows[i].NAME);
                    for (int j = 0; j < Rows[i].COL.GetLength(0); j++)
                    {
                        sum += Rows[i].COL[j, 0];
                        sumj += Rows[i].COL[j, 1];
                        cols[j, 0] += Rows[i].COL[j, 0];
                        cols[j, 1] += Rows[i].COL[j, 1];
                        // A point with no papers in the group shows "0" instead of dividing by
                        // zero.
                        if (Rows[i].COL[j, 0] == 0)
                        {
                            r.Add("0");
                        }
                        else
                        {
                            // The result is rounded with Math.Round's default to-even mode. For
                            // example, 1 of 3 gives 33.33 and shows "33", and 1 of 8 gives 12.5
                            // and shows "12".
                            r.Add(Math.Round(Rows[i].COL[j, 1] * 100.0 / Rows[i].COL[j, 0]).ToString());
                        }
                    }
                    // The row total pools all point columns. A paper counted under two points
                    // therefore weighs twice here.
                    if (sum == 0)
                    {
                        r.Add("0");
                    }
                    else
                    {
                        r.Add(Math.Round(sumj * 100.0 / sum).ToString());
                    }
                    ret.ROWS.Add(r);
                }
                // The final row applies the same percentage rules to the column sums collected
                // over every group.
                int total = 0;
                int totalj = 0;
                var dep = new List<string>();
                dep.Add("合计");
                for (int j = 0; j < cols.GetLength(0); j++)
                {
                    total += cols[j, 0];
                    totalj += cols[j, 1];
                    if (cols[j, 0] == 0)
                    {
                        dep.Add("0");
                    }
                    else
                    {
                        dep.Add(Math.Round(cols[j, 1] * 100.0 / cols[j, 0]).ToString());
                    }
                }
                if (total == 0)
                {
                    dep.Add("0");
                }
                else
                {
                    dep.Add(Math.Round(totalj * 100.0 / total).ToString());
                }
                ret.ROWS.Add(dep);
                return ret;
            });

        }

        /// <summary>
        /// 获取部门下的用户
        /// </summary>
        /// <param name="departmentIDs"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetDepartmentUsers")]
        public List<Guid> GetDepartmentUsers(List<Guid> departmentIDs, Guid? orgId)
        {

            // If any requested department has type 3, the result is every enabled non-admin user
            // of the org, regardless of department. Otherwise the requested departments are
            // expanded to all their descendants.
            List<Guid> users = new List<Guid>();
            var depIds = GetEntities<T_FM_DEPARTMENT>(t => departmentIDs.Contains(t.ID), new BaseFilter(orgId));
            var items = depIds.Where(x => x.DEPARTMENT_TYPE == 3).ToList();
            if (items != null && items.Any())
            {
                List<Guid> depUsers = GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0 && !i.CODE.Contains("admin"), new BaseFilter(orgId)).Select(t => t.ID).ToList().Distinct().ToList();
                users.AddRange(depUsers);
                return users;
            }
            List<Guid> outputDepartmentIds = new List<Guid>();
            // outputDepartmentIds collects the requested IDs plus every descendant department
            // before users are queried.
            GetDepartmentIds(departmentIDs, orgId, ref outputDepartmentIds);
            // Users without a department, disabled users and codes containing "admin" are
            // excluded.
            var depUser = GetEntities<T_FM_USER>(i => i.ENABLE_STATUS == 0 && i.DEPARTMENT_ID != null && outputDepartmentIds.Contains((Guid)i.DEPARTMENT_ID) && !i.CODE.Contains("admin"), new BaseFilter(orgId)).Select(t => t.ID).ToList();
            users.AddRange(depUser);
            return users;
        }

        /// <summary>
        /// Adds the current level of IDs, then queries their direct children and recurses on them.
        /// It makes one query per level and stops when a level has no children.
        /// </summary>
        private void GetDepartmentIds(List<Guid> departmentIdList, Guid? orgId, ref List<Guid> departmentIds)
        {
            departmentIds.AddRange(departmentIdList);
            var depments = GetEntities<T_FM_DEPARTMENT>(t => t.PARENT_ID != null && departmentIdList.Contains((Guid)t.PARENT_ID), new BaseFilter(orgId)).ToList();
            if (depments != null && depments.Any())
            {
                List<Guid> depIds = depments.Select(t => t.ID).ToList().Distinct().ToList();
                GetDepartmentIds(depIds, orgId, ref departmentIds);
            }
        }
    }
}
