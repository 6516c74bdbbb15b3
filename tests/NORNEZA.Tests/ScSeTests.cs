/*
 * Drives the safety-training (SE) and safety-meeting and post (SC) endpoints over HTTP against a
 * freshly migrated tenant, then reads the stored rows back to check what each save produced. Each
 * test seeds its own master data, builds anonymous payloads through local functions so one shape
 * can be sent with different field values, and checks rejected inputs by their exact error message
 * before a valid save. Multi-step flows pass notification tasks seeded just beforehand as TaskID,
 * then check that the task was closed by its TASK_DT being set. Status moves, such as draft to
 * archived or company level to workshop level to complete, are checked in the order the endpoints
 * must be called.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's safety training (SE) and safety meeting / post (SC) jobs through the program.
    /// </summary>
    [Collection("Program")]
    public class ScSeTests : ProgramTestBase
    {
        public ScSeTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// The first config fails the score check and the second passes it. Total =
        /// S_TEST_COUNT×S_TEST_SCORE + M_TEST_COUNT×M_TEST_SCORE + C_TEST_COUNT×C_TEST_SCORE =
        /// 10×single + 5×4 + 10×2. With single = 5 the total is 90 and the save is refused. With
        /// single = 6 it is exactly 100 and the save goes through.
        /// </summary>
        [Fact]
        public async Task ConfigScoresMustAddUpToAHundredAndTheDeadlineEndsTheDay()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            // The same id is reused, so the second call updates the row the first call would have
            // made. The deadline is sent at 08:00 so the stored value shows the time being moved.
            object Config(int single) => new { ID = id, ORG_ID = Org, S_TEST_COUNT = 10, S_TEST_SCORE = single, M_TEST_COUNT = 5, M_TEST_SCORE = 4, C_TEST_COUNT = 10, C_TEST_SCORE = 2, DEP_TRAIN_PLAN_END_TIME = "2026-03-05T08:00:00" };
            Assert.Equal("请注意试题总分是否为100分!", await Error(tenant, "api/SE/SEConfig/FullUpdate", Config(5)));
            await Ok(tenant, "api/SE/SEConfig/FullUpdate", Config(6));
            using var db = Db(tenant);
            // The deadline keeps its date but is pushed to the last second of that day, 23:59:59,
            // whatever time of day was sent.
            Assert.Equal(new DateTime(2026, 3, 5, 23, 59, 59), db.Set<T_SE_SECONFIG>().Single(t => t.ID == id).DEP_TRAIN_PLAN_END_TIME);
        }

        /// <summary>
        /// Covers a department training plan from draft to submission. A plan with status 10 is
        /// refused as not editable. A draft is saved with its detail tree. Sending it with
        /// SaveAndNotify moves it on, after which the same draft payload is refused again.
        /// </summary>
        [Fact]
        public async Task DepartmentTrainPlanIsSavedWithDetailsAndContentsThenSentForApproval()
        {
            var tenant = await program.MigratedTenantAsync();
            var department = Guid.NewGuid();
            // Seeds a user with id Me inside a new department, so the saved plan's launch fields
            // can be compared with this user and department.
            Seed(tenant, new T_FM_DEPARTMENT { ID = department, NAME = "Safety", ORG_ID = Org }, new T_FM_USER { ID = Me, NAME = "Me", DEPARTMENT_ID = department, ORG_ID = Org });
            var plan = Guid.NewGuid();
            // Each call makes a fresh detail id and two contents pointing to it. With two details
            // per plan, one save stores 2 details and 4 contents.
            object Detail() { var d = Guid.NewGuid(); return new { ID = d, ORG_ID = Org, Nav_DepTrainPlanContent = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, DEP_TRAIN_PLAN_DETAIL_ID = d }, new { ID = Guid.NewGuid(), ORG_ID = Org, DEP_TRAIN_PLAN_DETAIL_ID = d } } }; }
            // Launch user and department are sent as Guid.Empty, so the values asserted after
            // saving can only have been filled in by the server.
            object Plan(int status, string publish) => new { ID = plan, ORG_ID = Org, STATUS = status, PUBLISH = publish, LAUNCH_USER_ID = Guid.Empty, LAUNCH_DEPARTMENT_ID = Guid.Empty, Nav_DepTrainPlanDetail = new[] { Detail(), Detail() } };
            Assert.Equal("当前状态数据不可编辑", await Error(tenant, "api/SE/SEDepTrainPlan/FullUpdate", Plan(10, null)));
            await Ok(tenant, "api/SE/SEDepTrainPlan/FullUpdate", Plan(0, null));
            using (var db = Db(tenant))
            {
                var saved = db.Set<T_SE_DEP_TRAIN_PLAN>().Single(t => t.ID == plan);
                Assert.Equal(Me, saved.LAUNCH_USER_ID);
                Assert.Equal(department, saved.LAUNCH_DEPARTMENT_ID);
                // PLAN_YEAR is not in the payload, and the saved plan carries the current calendar
                // year.
                Assert.Equal(DateTime.Now.Year, saved.PLAN_YEAR);
                Assert.Equal(2, db.Set<T_SE_DEP_TRAIN_PLAN_DETAIL>().Count(t => t.DEP_TRAIN_PLAN_ID == plan));
                // Contents are counted over the whole table. That is exact here only because this
                // tenant holds no other plan: 2 details × 2 contents = 4.
                Assert.Equal(4, db.Set<T_SE_DEP_TRAIN_PLAN_CONTENT>().Count());
            }
            await Ok(tenant, "api/SE/SEDepTrainPlan/FullUpdate", Plan(0, "SaveAndNotify"));
            using (var db = Db(tenant))
            {
                // no approval template: approved at once, its call-back puts it in force
                Assert.Equal(PFStandardStatus.Archived, db.Set<T_SE_DEP_TRAIN_PLAN>().Single(t => t.ID == plan).STATUS);
                // Exactly one approval row is tied to this plan's id.
                Assert.Single(db.Set<T_PF_APPROVE>().Where(t => t.DATA_ID == plan));
            }
            // a submitted plan is no longer editable
            Assert.Equal("当前状态数据不可编辑", await Error(tenant, "api/SE/SEDepTrainPlan/FullUpdate", Plan(0, null)));
        }

        /// <summary>
        /// Covers a training-effect survey and its linked task. A survey whose END_TIME has passed
        /// is refused. Submitting with no results is refused. A valid submit stores the results and
        /// closes the task, and a second submit is refused.
        /// </summary>
        [Fact]
        public async Task EffectSurveyIsFilledOnceBeforeItsEndTime()
        {
            var tenant = await program.MigratedTenantAsync();
            var survey = Guid.NewGuid();
            var task = Guid.NewGuid();
            // The task's SOURCE_DATA_ID is the survey id, which ties the task to the survey sent
            // with TaskID = task.
            Seed(tenant, new T_FM_NOTIFICATION_TASK { ID = task, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = survey, TASK_ENDDT = DateTime.Now.AddDays(1) });
            object Survey(string end, int status, string publish, bool results = true) => new
            {
                ID = survey, ORG_ID = Org, END_TIME = end, STATUS = status, PUBLISH = publish, TaskID = task,
                Nav_ResultList = results ? new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, TRAINING_EFFECT_EVALUATION_SURVEY_ID = survey, RESULT = 4 }, new { ID = Guid.NewGuid(), ORG_ID = Org, TRAINING_EFFECT_EVALUATION_SURVEY_ID = survey, RESULT = 5 } } : null,
            };
            // The "s" format gives a sortable local timestamp without an offset, the same form as
            // the other date strings sent.
            var later = DateTime.Now.AddDays(1).ToString("s");
            // END_TIME is yesterday, so the save is refused by the end-time check before the
            // results are looked at.
            Assert.Equal("调查时间已到，待办关闭！", await Error(tenant, "api/SE/SETrainingEffectEvaluationSurvey/FullUpdate", Survey(DateTime.Now.AddDays(-1).ToString("s"), 0, null)));
            Assert.Equal("培训效果评估调查表结果不可为空", await Error(tenant, "api/SE/SETrainingEffectEvaluationSurvey/FullUpdate", Survey(later, 0, "SaveAndNotify", false)));
            // The payload carries two results, 4 and 5, which the sum below checks.
            await Ok(tenant, "api/SE/SETrainingEffectEvaluationSurvey/FullUpdate", Survey(later, 0, "SaveAndNotify"));
            using (var db = Db(tenant))
            {
                // After submitting, the survey is in the FILLOUTED state.
                Assert.Equal(SETrainningEffectSurveyStatus.FILLOUTED, db.Set<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>().Single(t => t.ID == survey).STATUS);
                // The stored results add up to 4 + 5 = 9, so both rows were saved with their
                // values.
                Assert.Equal(9, db.Set<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>().Where(t => t.TRAINING_EFFECT_EVALUATION_SURVEY_ID == survey).Sum(t => t.RESULT));
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == task).TASK_DT);
            }
            // The payload now carries status 1, and the server answers with its "already
            // completed" error instead of saving again.
            Assert.Equal("调查已完成，不可重复提交", await Error(tenant, "api/SE/SETrainingEffectEvaluationSurvey/FullUpdate", Survey(later, 1, "SaveAndNotify")));
        }

        /// <summary>
        /// A library sent without Nav_Details fails. A library with two details, each holding one
        /// file, stores 2 details and 2 files.
        /// </summary>
        [Fact]
        public async Task DocumentLibraryIsSavedWithDetailsAndTheirFiles()
        {
            var tenant = await program.MigratedTenantAsync();
            var library = Guid.NewGuid();
            // Each detail gets its own id, and its one file points to that id through
            // DOCUMENT_LIBRARY_DETAIL_ID.
            object Detail() { var d = Guid.NewGuid(); return new { ID = d, ORG_ID = Org, DOCUMENT_LIBRARY_ID = library, Nav_Files = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, DOCUMENT_LIBRARY_DETAIL_ID = d } } }; }
            // The response's IsSuccessful flag is read directly, because only failure is checked
            // here and no particular message is expected.
            Assert.False((bool)(await program.PostAsync(tenant, "api/SC/SCDocumentLibrary/FullUpdate", new { ID = library, ORG_ID = Org, NAME = "Rules" }))["IsSuccessful"]);
            await Ok(tenant, "api/SC/SCDocumentLibrary/FullUpdate", new { ID = library, ORG_ID = Org, NAME = "Rules", Nav_Details = new[] { Detail(), Detail() } });
            using var db = Db(tenant);
            Assert.Equal("Rules", db.Set<T_SC_DOCUMENT_LIBRARY>().Single(t => t.ID == library).NAME);
            var details = db.Set<T_SC_DOCUMENT_LIBRARY_DETAIL>().Where(t => t.DOCUMENT_LIBRARY_ID == library).Select(t => t.ID).ToList();
            Assert.Equal(2, details.Count);
            // DOCUMENT_LIBRARY_DETAIL_ID is nullable, so .Value is used to match files against the
            // saved detail ids.
            Assert.Equal(2, db.Set<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE>().Count(t => details.Contains(t.DOCUMENT_LIBRARY_DETAIL_ID.Value)));
        }

        /// <summary>
        /// Which trigger fields are required depends on the frequency. Week needs WEEKDATA. Quarter
        /// with only WEEKDATA is still refused for lack of DATA. Month with DATA = 15 is accepted
        /// and keeps both department links.
        /// </summary>
        [Fact]
        public async Task MeetingPlanSetNeedsItsTriggerDayAndKeepsItsDepartments()
        {
            var tenant = await program.MigratedTenantAsync();
            var deps = new[] { Guid.NewGuid(), Guid.NewGuid() };
            Seed(tenant, deps.Select(d => (object)new T_FM_DEPARTMENT { ID = d, NAME = "D", ORG_ID = Org }).ToArray());
            var set = Guid.NewGuid();
            object Set(BSPLANCHECKFREQUENCYEnum frequency, int? week, int? day) => new
            {
                ID = set, ORG_ID = Org, PLANCHECKFREQUENCY = frequency, WEEKDATA = week, DATA = day,
                Nav_ListSetDepartment = deps.Select(d => new { ID = Guid.NewGuid(), ORG_ID = Org, PLAN_SET_ID = set, DEPARTMENT_ID = d, Nav_Department = new { ID = d, NAME = "D" } }).ToArray(),
            };
            Assert.Equal("请选择触发星期", await Error(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set(BSPLANCHECKFREQUENCYEnum.Week, null, null)));
            // Quarter is sent with WEEKDATA = 2 but no DATA, so the day check still fails even
            // though a week value is present.
            Assert.Equal("请选择日", await Error(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set(BSPLANCHECKFREQUENCYEnum.Quarter, 2, null)));
            await Ok(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set(BSPLANCHECKFREQUENCYEnum.Month, null, 15));
            using var db = Db(tenant);
            Assert.Equal(15, db.Set<T_SC_MT_PLAN_SET>().Single(t => t.ID == set).DATA);
            Assert.Equal(2, db.Set<T_SC_MT_PLAN_SET_DEPARTMENT>().Count(t => t.PLAN_SET_ID == set));
        }

        /// <summary>
        /// CHECKTYPE 0 is refused. Type 1 saves with its two answer options. A second content with
        /// the same name, meeting type, title and type 1 is refused as a duplicate. The same title
        /// with type 2 is accepted, so the check matches on CHECKTYPE as well.
        /// </summary>
        [Fact]
        public async Task MeetingContentIsCheckedAndNotRepeated()
        {
            var tenant = await program.MigratedTenantAsync();
            var name = Guid.NewGuid();
            // This seeded content name is what every payload points at through CONTENTNAME_ID.
            Seed(tenant, new T_SC_MT_CONTENT_NAME { ID = name, NAME = "Safety", MEETINGTYPE = SCMEETINGTYPE.ORDINARY, ORG_ID = Org });
            object Content(Guid id, int type, string title) => new
            {
                ID = id, ORG_ID = Org, MEETINGTYPE = 1, CONTENTNAME_ID = name, CHECKTYPE = type, TITLE = title,
                Nav_ListContentDeal = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, CONTENT_ID = id, CONTENTDETAIL = "Yes" }, new { ID = Guid.NewGuid(), ORG_ID = Org, CONTENT_ID = id, CONTENTDETAIL = "No" } },
            };
            var first = Guid.NewGuid();
            Assert.Equal("请选择题型！", await Error(tenant, "api/SC/SCMTContent/FullUpdate", Content(first, 0, "Q")));
            await Ok(tenant, "api/SC/SCMTContent/FullUpdate", Content(first, 1, "Q"));
            using (var db = Db(tenant))
                Assert.Equal(2, db.Set<T_SC_MT_CONTENT_DEAL>().Count(t => t.CONTENT_ID == first));
            // A new id with the same fields as the first saved content triggers the duplicate
            // message, so the check looks at field values and not at the id.
            Assert.Equal("会议意见基础库不能重复！", await Error(tenant, "api/SC/SCMTContent/FullUpdate", Content(Guid.NewGuid(), 1, "Q")));
            await Ok(tenant, "api/SC/SCMTContent/FullUpdate", Content(Guid.NewGuid(), 2, "Q"));
        }

        /// <summary>
        /// A post with two department links is stored. Each link holds one child post, stored as a
        /// further T_SC_DEPARTMENT_POST row whose DEPT_ID is the link's id. Saving again with one
        /// department leaves one live link.
        /// </summary>
        [Fact]
        public async Task PostIsSavedWithDepartmentLinksAndTheirChildPosts()
        {
            var tenant = await program.MigratedTenantAsync();
            var deps = new[] { Guid.NewGuid(), Guid.NewGuid() };
            Seed(tenant, deps.Select(d => (object)new T_FM_DEPARTMENT { ID = d, NAME = "D", ORG_ID = Org }).ToArray());
            var post = Guid.NewGuid();
            // The link's own id is the one its child posts refer to as DEPT_ID, which is how the
            // check below finds them. The payload sets DEPARTMENT_ID on the child and no DEPT_ID.
            object Link(Guid dep) { var l = Guid.NewGuid(); return new { ID = l, DEPARTMENT_ID = dep, Nav_Posts = new[] { new { ID = Guid.NewGuid(), DEPARTMENT_ID = dep } } }; }
            await Ok(tenant, "api/SC/Post/FullUpdate", new { ID = post, ORG_ID = Org, NAME = "Operator", Nav_Depts = deps.Select(Link).ToArray() });
            using var db = Db(tenant);
            var saved = db.Set<T_SC_POST>().Single(t => t.ID == post);
            // CODE is not sent. The saved code begins with today's date as yyyyMMdd, for example
            // 20260305 on 5 March 2026.
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), saved.CODE);
            var links = db.Set<T_SC_DEPARTMENT_POST>().Where(t => t.POST_ID == post).Select(t => t.ID).ToList();
            Assert.Equal(2, links.Count);
            // Counts rows whose DEPT_ID is one of the two link ids. One child per link gives 2.
            Assert.Equal(2, db.Set<T_SC_DEPARTMENT_POST>().Count(t => t.DEPT_ID != null && links.Contains(t.DEPT_ID.Value)));
            // saved again with one department: the old links go
            await Ok(tenant, "api/SC/Post/FullUpdate", new { ID = post, ORG_ID = Org, NAME = "Operator", Nav_Depts = new[] { Link(deps[0]) } });
            // Only rows not flagged IS_DELETED are counted, so the check holds whether the dropped
            // link was removed or only flagged.
            Assert.Single(db.Set<T_SC_DEPARTMENT_POST>().AsNoTracking().Where(t => t.POST_ID == post && !t.IS_DELETED));
        }
    

        /// <summary>
        /// Follows a three-level safety education card through its whole path. The card creates a
        /// company-level record for the safety officer. Signing that record creates a
        /// workshop-level record for the department safety officer. The trainee signs both, which
        /// completes the card and sends it to the head. The head's approval confirms the card.
        /// </summary>
        [Fact]
        public async Task ThreeLevelEducationGoesFromCardToCompanyThenWorkshopRecordAndSignIn()
        {
            var tenant = await program.MigratedTenantAsync();
            // The parts of Org and the new ids are named so the seeded users can be told apart by
            // role: trainee, safety officer, department safety officer and head.
            Guid org = Org, dep = Guid.NewGuid(), trainee = Guid.NewGuid(), officer = Guid.NewGuid(), depOfficer = Guid.NewGuid(), head = Guid.NewGuid();
            Guid roleSafety = Guid.NewGuid(), roleDep = Guid.NewGuid(), roleHead = Guid.NewGuid(), person = Guid.NewGuid();
            Guid card = Guid.NewGuid(), company = Guid.NewGuid(), workshop = Guid.NewGuid(), task = Guid.NewGuid();
            // The three approval roles are found by the names seeded here. Each of officer,
            // depOfficer and head holds one of them, and the tasks are then checked against these
            // user ids.
            Seed(tenant,
                new T_PF_APPROVAL_ROLE { ID = roleSafety, NAME = "安环部安全员", ORG_ID = org }, new T_PF_APPROVAL_ROLE { ID = roleDep, NAME = "部门安全员", ORG_ID = org },
                new T_PF_APPROVAL_ROLE { ID = roleHead, NAME = "安环部负责人", ORG_ID = org },
                new T_FM_DEPARTMENT { ID = dep, NAME = "Office", DEPARTMENT_TYPE = 0, ORG_ID = org },
                new T_FM_PERSON { ID = person, NAME = "Trainee", ORG_ID = org },
                new T_FM_USER { ID = trainee, NAME = "Trainee", DEPARTMENT_ID = dep, PERSON_ID = person, ID_CARD = "110101199001011234", ENTRYTIME = DateTime.Today.AddDays(-3), ORG_ID = org },
                new T_FM_USER { ID = officer, NAME = "Officer", APPROVE_ROLE_ID = roleSafety, DEPARTMENT_ID = dep, ORG_ID = org },
                new T_FM_USER { ID = depOfficer, NAME = "DepOfficer", APPROVE_ROLE_ID = roleDep, DEPARTMENT_ID = dep, ORG_ID = org },
                new T_FM_USER { ID = head, NAME = "Head", APPROVE_ROLE_ID = roleHead, DEPARTMENT_ID = dep, ORG_ID = org },
                new T_FM_USER { ID = Me, NAME = "Me", DEPARTMENT_ID = dep, ORG_ID = org },
                new T_SE_THREE_LEVEL_SAFE_CONTENT { ID = company, THREE_LEVEL_SAFE_TRAIN_TYPE = SEThreeLevelSafeTrainStatus.公司级, ORG_ID = org },
                new T_SE_THREE_LEVEL_SAFE_CONTENT { ID = workshop, THREE_LEVEL_SAFE_TRAIN_TYPE = SEThreeLevelSafeTrainStatus.车间级, ORG_ID = org });
            // Nav_TrainRecordList is sent empty, so the record found later was created by the
            // server.
            object Card(string idCard, string publish) => new { ID = card, ORG_ID = Org, USER_ID = trainee, ID_CARD_NUMBER = idCard, IN_TIME = DateTime.Today.AddDays(-3), PUBLISH = publish, STATUS = 0, Nav_TrainRecordList = new object[0] };
            // "1101" has 4 characters, short of the 18 required, so the ID-card check refuses it.
            Assert.Equal("身份证号码不足18位", await Error(tenant, "api/SE/SEThreeLevelSafeEduCard/FullUpdate", Card("1101", "SaveAndNotify")));
            // a draft sent without its (still empty) record list
            await Ok(tenant, "api/SE/SEThreeLevelSafeEduCard/FullUpdate", new { ID = card, ORG_ID = Org, USER_ID = trainee, ID_CARD_NUMBER = "110101199001011234", IN_TIME = DateTime.Today.AddDays(-3), STATUS = 0 });
            // Publishing with SaveAndNotify moves the card to company level and creates its first
            // record.
            await Ok(tenant, "api/SE/SEThreeLevelSafeEduCard/FullUpdate", Card("110101199001011234", "SaveAndNotify"));
            Guid first;
            using (var db = Db(tenant))
            {
                var saved = db.Set<T_SE_THREE_LEVEL_SAFE_EDU_CARD>().Single(t => t.ID == card);
                Assert.Equal(SEThreeLevelSafeTrainStatus.公司级, saved.STATUS);
                // DEPARTMENT_ID is not sent. It comes out as dep, the department of the card's
                // user.
                Assert.Equal(dep, saved.DEPARTMENT_ID);
                var record = db.Set<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>().Single(t => t.EDU_CARD_ID == card);
                Assert.Equal(company, record.CONTENT_ID);
                first = record.ID;
                // The company-level record's task goes to officer, the holder of the role named
                // 安环部安全员.
                Assert.Equal(officer, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == first).USER_ID);
            }
            // the company-level record is signed: the workshop-level one goes to the department's safety officer
            Seed(tenant, new T_FM_NOTIFICATION_TASK { ID = task, ORG_ID = org, USER_ID = officer, TASK_ENDDT = DateTime.Now.AddDays(1) });
            object Record(string hours) => new { ID = first, ORG_ID = Org, EDU_CARD_ID = card, CONTENT_ID = company, THREE_LEVEL_SAFE_TRAIN_TYPE = 1, TRAINNING_TIME = hours, START_TIME = DateTime.Today.ToString("s"), END_TIME = DateTime.Today.ToString("s"), PUBLISH = "SaveAndNotify", TaskID = task };
            // TRAINNING_TIME "0" is refused by the hours check. "8" is accepted.
            Assert.Equal("学时不能为0!", await Error(tenant, "api/SE/SEThreeLevelSafeTrainRecord/FullUpdate", Record("0")));
            await Ok(tenant, "api/SE/SEThreeLevelSafeTrainRecord/FullUpdate", Record("8"));
            Guid second;
            using (var db = Db(tenant))
            {
                // Signing the company record moves the card to workshop level.
                Assert.Equal(SEThreeLevelSafeTrainStatus.车间级, db.Set<T_SE_THREE_LEVEL_SAFE_EDU_CARD>().Single(t => t.ID == card).STATUS);
                var next = db.Set<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD>().Single(t => t.EDU_CARD_ID == card && t.ID != first);
                Assert.Equal(workshop, next.CONTENT_ID);
                second = next.ID;
                // The workshop record's task goes to depOfficer, the holder of 部门安全员.
                Assert.Equal(depOfficer, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == second).USER_ID);
                // The trainee now also has a task tied to the first record, which is the sign-in
                // used below.
                Assert.Contains(trainee, db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == first).Select(t => t.USER_ID).ToList());
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == task).TASK_DT);
            }
            // signing in: while a record waits, the card stays; when none waits, the card is complete and goes to the head
            var signTask = Guid.NewGuid();
            Seed(tenant, new T_FM_NOTIFICATION_TASK { ID = signTask, ORG_ID = org, USER_ID = trainee, TASK_ENDDT = DateTime.Now.AddDays(1) });
            // Signs the company record as the trainee. The second record has not been signed yet,
            // so the card status must not move.
            Assert.True((bool)(await AsUser(tenant, HttpMethod.Post, "api/SE/SEThreeLevelSafeTrainRecord/PersonalAgree", new { Parameter1 = first.ToString(), Parameter2 = signTask.ToString() }, trainee))["IsSuccessful"]);
            using (var db = Db(tenant))
                Assert.Equal(SEThreeLevelSafeTrainStatus.车间级, db.Set<T_SE_THREE_LEVEL_SAFE_EDU_CARD>().Single(t => t.ID == card).STATUS);
            // With both records signed none is waiting, so the card becomes 完成 and a task for the
            // card goes to head.
            Assert.True((bool)(await AsUser(tenant, HttpMethod.Post, "api/SE/SEThreeLevelSafeTrainRecord/PersonalAgree", new { Parameter1 = second.ToString(), Parameter2 = signTask.ToString() }, trainee))["IsSuccessful"]);
            using (var db = Db(tenant))
            {
                Assert.Equal(SEThreeLevelSafeTrainStatus.完成, db.Set<T_SE_THREE_LEVEL_SAFE_EDU_CARD>().Single(t => t.ID == card).STATUS);
                Assert.Equal(head, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == card).USER_ID);
            }
            // the head approves: the card is confirmed and the task closed
            var approveTask = NewTask(tenant, org, head);
            await Ok(tenant, "api/SE/SEThreeLevelSafeEduCard/Approve", new { Parameter1 = card.ToString(), Parameter2 = approveTask.ToString() });
            using (var db = Db(tenant))
            {
                // After approval the status is BackConfirm, and the approval task now carries a
                // TASK_DT.
                Assert.Equal(SEThreeLevelSafeTrainStatus.BackConfirm, db.Set<T_SE_THREE_LEVEL_SAFE_EDU_CARD>().Single(t => t.ID == card).STATUS);
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == approveTask).TASK_DT);
            }
        }

        /// <summary>
        /// Seeds an open notification task for the given user, due one day from now, and returns
        /// its id. Flows that take a TaskID then close this task. The id is random, so each call
        /// gives a distinct task.
        /// </summary>
        private Guid NewTask(string tenant, Guid org, Guid user)
        {
            var id = Guid.NewGuid();
            Seed(tenant, new T_FM_NOTIFICATION_TASK { ID = id, ORG_ID = org, USER_ID = user, TASK_ENDDT = DateTime.Now.AddDays(1) });
            return id;
        }
    

        /// <summary>
        /// A training notify is saved with its people. A list naming A twice is refused. Of the
        /// three people, only a and b receive tasks. After a notify is sent it cannot be changed.
        /// Once a has confirmed and b has timed out, the notify waits for its record. People
        /// flagged IS_DELETED in a notify's list get no task.
        /// </summary>
        [Fact]
        public async Task TrainNotifyIsSentToItsPeopleWhoConfirmUntilTheRecordIsDue()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid org = Org, dep = Guid.NewGuid(), post = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid(), notify = Guid.NewGuid(), point = Guid.NewGuid();
            // each user with a person of its own (a person's user is the one that names it)
            T_FM_PERSON PersonOf(Guid user) => new T_FM_PERSON { ID = user, NAME = "P", POST_ID = post, ORG_ID = org };
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Office", ORG_ID = org }, new T_FM_USER_POST { ID = post, NAME = "Clerk", ORG_ID = org },
                PersonOf(Me), PersonOf(a), PersonOf(b),
                new T_FM_USER { ID = Me, NAME = "Me", DEPARTMENT_ID = dep, PERSON_ID = Me, ORG_ID = org },
                new T_FM_USER { ID = a, NAME = "A", DEPARTMENT_ID = dep, PERSON_ID = a, ORG_ID = org },
                new T_FM_USER { ID = b, NAME = "B", DEPARTMENT_ID = dep, PERSON_ID = b, ORG_ID = org },
                new T_SE_TEST_ENUM_POINT { ID = point, NAME = "Fire", ORG_ID = org });
            // Each call makes a new row id, so repeating a user in Notify gives different rows for
            // the same USER_ID. That is the case the duplicate check catches.
            object Person(Guid user) => new { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = notify, USER_ID = user };
            object Notify(params Guid[] users) => new
            {
                ID = notify, ORG_ID = Org, NAME = "Fire drill", HOURS = 2, CREATE_NOTIFY_RECORD = true, RECORD_USER_ID = Me, PUBLISH = "SaveAndNotify",
                Nav_TrainContentList = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = notify, POINT_ID = point } },
                Nav_TrainUserList = users.Select(Person).ToArray(),
            };
            // The message names the repeated user by NAME, here "A".
            Assert.Equal("人员:A 重复!", await Error(tenant, "api/SE/SETrainNotify/FullUpdate", Notify(a, a, b)));
            await Ok(tenant, "api/SE/SETrainNotify/FullUpdate", Notify(Me, a, b));
            using (var db = Db(tenant))
            {
                var saved = db.Set<T_SE_TRAIN_NOTIFY>().Single(t => t.ID == notify);
                Assert.Equal(SETrainNotifyStatus.NotAttend, saved.STATUS);
                Assert.Equal(dep, saved.LAUNCH_DEPARTMENT_ID);
                var people = db.Set<T_SE_TRAIN_NOTIFY_PERSONS>().Where(t => t.NOTIFY_ID == notify).ToList();
                Assert.Equal(3, people.Count);
                Assert.All(people, t => Assert.Equal("Clerk", t.POST_NAME));
                // The row for Me carries IS_LEAVE = Yes; Me is also the RECORD_USER_ID.
                Assert.Equal(SETrainYesNoEnum.Yes, people.Single(t => t.USER_ID == Me).IS_LEAVE);
                // Tasks exist only for a and b, so no task is made for Me. Both sides are sorted
                // because the order of the task rows is not fixed.
                Assert.Equal(new[] { a, b }.OrderBy(t => t), db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == notify).Select(t => t.USER_ID).ToList().OrderBy(t => t));
            }
            // Sending status 1 with empty lists is refused with the "sent, cannot change" message.
            Assert.Equal("通知发送，不可更改", await Error(tenant, "api/SE/SETrainNotify/FullUpdate", new { ID = notify, ORG_ID = Org, STATUS = 1, Nav_TrainContentList = new object[0], Nav_TrainUserList = new object[0] }));
            // A confirms, B's time runs out: nobody is left and the notify waits for its record
            var taskA = NewTask(tenant, org, a);
            // a confirms while b has not answered, so the notify stays NotAttend.
            await Ok(tenant, "api/SE/SETrainNotify/TrainPersonStatus", new { NOTIFY_ID = notify, USER_ID = a, IS_LEAVE = 1, LEAVE_REASON = "", TaskID = taskA });
            using (var db = Db(tenant))
                Assert.Equal(SETrainNotifyStatus.NotAttend, db.Set<T_SE_TRAIN_NOTIFY>().Single(t => t.ID == notify).STATUS);
            // b's time runs out through overTimeSign, and a confirms again after it. With nobody
            // left to answer, the status moves to NotRecord.
            await Ok(tenant, "api/SE/SETrainNotify/overTimeSign", new { NOTIFY_ID = notify, USER_ID = b, TaskID = NewTask(tenant, org, b) });
            await Ok(tenant, "api/SE/SETrainNotify/TrainPersonStatus", new { NOTIFY_ID = notify, USER_ID = a, IS_LEAVE = 1, LEAVE_REASON = "", TaskID = NewTask(tenant, org, a) });
            using (var db = Db(tenant))
            {
                Assert.Equal(SETrainNotifyStatus.NotRecord, db.Set<T_SE_TRAIN_NOTIFY>().Single(t => t.ID == notify).STATUS);
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == taskA).TASK_DT);
            }
            var got = await Ok(tenant, "api/SE/SETrainNotify/Get", new { Parameter1 = notify.ToString(), OrgId = Org });
            // Get wraps the notify in Data.mainNotify and returns all three people, along with
            // each content's point loaded through Nav_Point.
            Assert.Equal(3, ((JArray)got["Data"]["mainNotify"]["Nav_TrainUserList"]).Count);
            Assert.Equal("Fire", (string)got["Data"]["mainNotify"]["Nav_TrainContentList"][0]["Nav_Point"]["NAME"]);

            // a participant taken off the list is not told
            var second = Guid.NewGuid();
            await Ok(tenant, "api/SE/SETrainNotify/FullUpdate", new
            {
                ID = second, ORG_ID = Org, NAME = "Ladders", HOURS = 1, PUBLISH = "SaveAndNotify",
                Nav_TrainContentList = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = second, POINT_ID = point } },
                Nav_TrainUserList = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = second, USER_ID = a, IS_DELETED = false }, new { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = second, USER_ID = b, IS_DELETED = true } },
            });
            // Only one task is tied to the second notify, and it belongs to a, because b's row was
            // sent with IS_DELETED = true.
            Assert.Equal(a, Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == second).USER_ID);
        }
    

        /// <summary>
        /// A year plan with details for this month and next month is saved as a draft, which
        /// creates no notify. Publishing archives the plan and turns only the current month's
        /// detail into a training notify for its responsible user, marking that detail as sent.
        /// </summary>
        [Fact]
        public async Task YearTrainPlanIsDraftedThenArchivedSendingThisMonthsNotices()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid org = Org, dep = Guid.NewGuid(), role = Guid.NewGuid(), owner = Guid.NewGuid(), check = Guid.NewGuid(), point = Guid.NewGuid(), plan = Guid.NewGuid();
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Safety", ORG_ID = org }, new T_PF_APPROVAL_ROLE { ID = role, NAME = "安环部负责人", ORG_ID = org },
                new T_FM_USER { ID = owner, NAME = "Owner", DEPARTMENT_ID = dep, APPROVE_ROLE_ID = role, ORG_ID = org },
                new T_SE_TRAIN_CHECK_TYPE_ENUM { ID = check, NAME = "Exam", ORG_ID = org }, new T_SE_TEST_ENUM_POINT { ID = point, NAME = "Fire", ORG_ID = org });
            Guid nowId = Guid.NewGuid(), laterId = Guid.NewGuid();
            // The detail and its single content row share one id, in separate tables. The content
            // points at the seeded test point.
            object Detail(Guid id, string name, int month)
            {
                return new
                {
                    ID = id, ORG_ID = Org, YEAR_TRAIN_PLAN_ID = plan, NAME = name, MOON = month, SEND = 0, RESPONSIBILITY_DEP_ID = dep, RESPONSIBILITY_USER_ID = owner, CHECK_TYPE_ID = check,
                    Nav_YearTrainPlanContent = new[] { new { ID = id, ORG_ID = Org, YEAR_TRAIN_PLAN_DETAIL_ID = id, CONTENT_ID = point } },
                };
            }
            // The "Later" detail always falls in the month after this one: month % 12 + 1 gives 4
            // in March and 1 in December, so it never matches the current month.
            var month = DateTime.Now.Month;
            object Plan(int status, string publish) => new
            {
                ID = plan, ORG_ID = Org, STATUS = status, PUBLISH = publish,
                Nav_YearTrainPlanDepartment = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, YEAR_TRAIN_PLAN_ID = plan, DEPARTMENT_ID = dep } },
                Nav_YearTrainPlanDetail = new[] { Detail(nowId, "Now", month), Detail(laterId, "Later", month % 12 + 1) },
                Nav_Files = new object[0],
            };
            // A plan sent as Archived is refused as not editable.
            Assert.Equal("当前状态数据不可编辑", await Error(tenant, "api/SE/SEYearTrainPlan/FullUpdate", Plan((int)PFStandardStatus.Archived, null)));
            await Ok(tenant, "api/SE/SEYearTrainPlan/FullUpdate", Plan(0, null));
            // Get is called with the plan id as both Keyword and an ID filter rule. Data comes
            // back as the plan with its details and each content's Nav_TestEnumPoint.
            var got = await Ok(tenant, "api/SE/SEYearTrainPlan/Get", new { Keyword = plan.ToString(), OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Value = plan.ToString() } } } });
            Assert.Equal(2, ((JArray)got["Data"]["Nav_YearTrainPlanDetail"]).Count);
            Assert.Equal("Fire", (string)got["Data"]["Nav_YearTrainPlanDetail"][0]["Nav_YearTrainPlanContent"][0]["Nav_TestEnumPoint"]["NAME"]);
            using (var db = Db(tenant))
                Assert.Empty(db.Set<T_SE_TRAIN_NOTIFY>());
            await Ok(tenant, "api/SE/SEYearTrainPlan/FullUpdate", Plan(0, "SaveAndNotify"));
            using (var db = Db(tenant))
            {
                Assert.Equal(PFStandardStatus.Archived, db.Set<T_SE_YEAR_TRAIN_PLAN>().Single(t => t.ID == plan).STATUS);
                // One notify only: the "Now" detail produced it, and "Later" did not.
                var notify = db.Set<T_SE_TRAIN_NOTIFY>().Single();
                Assert.Equal("Now", notify.NAME);
                Assert.Equal(owner, notify.RECORD_USER_ID);
                Assert.Equal(point, db.Set<T_SE_TRAIN_NOTIFY_CONTENT_REL>().Single(t => t.NOTIFY_ID == notify.ID).POINT_ID);
                Assert.Equal(owner, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == notify.ID).USER_ID);
                // SEND goes from 0 to 1 on the detail that produced a notify.
                Assert.Equal(1, db.Set<T_SE_YEAR_TRAIN_PLAN_DETAIL>().Single(t => t.NAME == "Now").SEND);
            }
        }
    

        /// <summary>
        /// No role named 安环部负责人 is seeded, and Get still returns the plan.
        /// </summary>
        [Fact]
        public async Task YearTrainPlanIsReadWhenNoOneHoldsTheSafetyHeadRole()
        {
            var tenant = await program.MigratedTenantAsync();
            var plan = Guid.NewGuid();
            Seed(tenant, new T_SE_YEAR_TRAIN_PLAN { ID = plan, PLAN_NAME = "2026", ORG_ID = Org });
            var got = await Ok(tenant, "api/SE/SEYearTrainPlan/Get", new { Keyword = plan.ToString(), OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Value = plan.ToString() } } } });
            Assert.Equal("2026", (string)got["Data"]["PLAN_NAME"]);
        }

        /// <summary>
        /// A survey is published to the people of a chosen department and those below it. One
        /// person submits demands. The report is submitted once the survey is under review.
        /// GetDepartmentUsers is then checked to take in sub-departments.
        /// </summary>
        [Fact]
        public async Task TrainSurveyReachesTheDepartmentsPeopleWhoSubmitTheirDemands()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid org = Org, shop = Guid.NewGuid(), team = Guid.NewGuid(), other = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid(), point = Guid.NewGuid(), survey = Guid.NewGuid();
            // team sits under shop, and other is a separate department, the one seeded for Me. The
            // user with CODE "admin" is in team, yet the checks below never list it.
            Seed(tenant, new T_FM_DEPARTMENT { ID = shop, NAME = "Shop", DEPARTMENT_TYPE = 1, ORG_ID = org }, new T_FM_DEPARTMENT { ID = team, NAME = "Team", DEPARTMENT_TYPE = 2, PARENT_ID = shop, ORG_ID = org },
                new T_FM_DEPARTMENT { ID = other, NAME = "Other", DEPARTMENT_TYPE = 1, ORG_ID = org },
                new T_FM_USER { ID = Me, NAME = "Me", CODE = "me", DEPARTMENT_ID = other, ORG_ID = org },
                new T_FM_USER { ID = a, NAME = "A", CODE = "a", DEPARTMENT_ID = shop, ORG_ID = org },
                new T_FM_USER { ID = b, NAME = "B", CODE = "b", DEPARTMENT_ID = team, ORG_ID = org },
                new T_FM_USER { ID = Guid.NewGuid(), NAME = "Admin", CODE = "admin", DEPARTMENT_ID = team, ORG_ID = org },
                new T_SE_TEST_ENUM_POINT { ID = point, NAME = "Fire", ORG_ID = org });
            object Survey(string end, string publish) => new
            {
                ID = survey, ORG_ID = Org, STATUS = 0, END_TIME = end, PUBLISH = publish, LAUNCH_USER_ID = Guid.Empty,
                Nav_JoinDepartment = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, SURVEY_ID = survey, DEPARTMENT_ID = shop } },
                Nav_Points = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, SURVEY_ID = survey, POINT_ID = point } },
            };
            // An END_TIME only 5 hours ahead is refused: it must be more than a day after the
            // launch.
            Assert.Equal("截止时间至少比发起时间要大于一天", await Error(tenant, "api/SE/SETrainSurvey/FullUpdate", Survey(DateTime.Now.AddHours(5).ToString("s"), null)));
            await Ok(tenant, "api/SE/SETrainSurvey/FullUpdate", Survey(DateTime.Now.AddDays(3).ToString("s"), "SaveAndNotify"));
            Guid demandA;
            using (var db = Db(tenant))
            {
                var saved = db.Set<T_SE_TRAIN_SURVEY>().Single(t => t.ID == survey);
                Assert.Equal(SETrainSurveyStatus.已发布, saved.STATUS);
                // LAUNCH_USER_ID is sent as Guid.Empty, and the launch department saved is other,
                // the department seeded for Me.
                Assert.Equal(other, saved.LAUNCH_DEPARTMENT_ID);
                var demands = db.Set<T_SE_TRAIN_SURVEY_LIST_DEMAND>().Where(t => t.SURVEY_ID == survey).ToList();
                // Demands go to a in shop and b in team, which is under shop. Me in other and the
                // "admin" user in team get none.
                Assert.Equal(new[] { a, b }.OrderBy(t => t), demands.Select(t => t.USER_ID).OrderBy(t => t));
                demandA = demands.Single(t => t.USER_ID == a).ID;
                Assert.Equal(a, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == demandA).USER_ID);
            }
            var task = NewTask(tenant, org, a);
            object Demand(string other, params Guid[] items) => new
            {
                ID = demandA, ORG_ID = Org, SURVEY_ID = survey, USER_ID = a, OK = 0, OTHER = other, PUBLISH = "SaveAndNotify", TaskID = task,
                Nav_Items = items.Select(i => new { ID = i, ORG_ID = Org, DEMAND_ID = demandA, POINT_ID = point }).ToArray(),
            };
            // Sending neither items nor OTHER is refused. AsUser returns the body, so the message
            // is read from its ErrorMessage field.
            Assert.Equal("请选择需求或填写其他", (string)(await AsUser(tenant, HttpMethod.Post, "api/SE/SETrainSurvey/SubmitUserDemand", Demand(null), a))["ErrorMessage"]);
            // Two new item ids are sent, each pointing at the seeded point.
            Assert.True((bool)(await AsUser(tenant, HttpMethod.Post, "api/SE/SETrainSurvey/SubmitUserDemand", Demand(null, Guid.NewGuid(), Guid.NewGuid()), a))["IsSuccessful"]);
            using (var db = Db(tenant))
            {
                // OK goes from 0 to 1 once the demand is submitted, and both items are stored.
                Assert.Equal(1, db.Set<T_SE_TRAIN_SURVEY_LIST_DEMAND>().Single(t => t.ID == demandA).OK);
                Assert.Equal(2, db.Set<T_SE_TRAIN_SURVEY_DEMAND_ITEM>().Count(t => t.DEMAND_ID == demandA));
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == task).TASK_DT);
            }
            // the report is submitted only while it is being reviewed
            var review = NewTask(tenant, org, Me);
            // The survey is still 已发布, so SubmitReport is refused.
            Assert.Equal("当前状记不可提交审阅", await Error(tenant, "api/SE/SETrainSurvey/SubmitReport", new { Parameter1 = survey.ToString(), Parameter2 = review.ToString() }));
            using (var db = Db(tenant))
            {
                // Sets the survey to 审阅中 directly in the database so that SubmitReport's status
                // check can pass.
                db.Set<T_SE_TRAIN_SURVEY>().Single(t => t.ID == survey).STATUS = SETrainSurveyStatus.审阅中;
                db.SaveChanges();
            }
            await Ok(tenant, "api/SE/SETrainSurvey/SubmitReport", new { Parameter1 = survey.ToString(), Parameter2 = review.ToString() });
            using (var db = Db(tenant))
                Assert.Equal(SETrainSurveyStatus.已完成, db.Set<T_SE_TRAIN_SURVEY>().Single(t => t.ID == survey).STATUS);

            // a section's people are its own and those below it, besides those of the other departments chosen
            Guid section = Guid.NewGuid(), office = Guid.NewGuid(), clerk = Guid.NewGuid();
            // office is a child of section, and clerk works in office.
            Seed(tenant, new T_FM_DEPARTMENT { ID = section, NAME = "Section", DEPARTMENT_TYPE = 0, ORG_ID = org }, new T_FM_DEPARTMENT { ID = office, NAME = "Office", DEPARTMENT_TYPE = 1, PARENT_ID = section, ORG_ID = org },
                new T_FM_USER { ID = clerk, NAME = "Clerk", CODE = "clerk", DEPARTMENT_ID = office, ORG_ID = org });
            // departmentIDs is repeated in the query string to pass two ids. orgId goes in the
            // query as well, and the request has no body.
            var request = program.Request(HttpMethod.Post, tenant, "api/SE/SETrainSurvey/GetDepartmentUsers?orgId=" + Org + "&departmentIDs=" + section + "&departmentIDs=" + team);
            // This endpoint answers with a bare JSON array of user ids, not the envelope with Data
            // that the other calls read.
            var users = JArray.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
            // section gives clerk through its child office. team gives b but not the "admin" user.
            Assert.Equal(new[] { b, clerk }.Select(t => t.ToString()).OrderBy(t => t), users.Select(t => (string)t).OrderBy(t => t));
        }

        /// <summary>
        /// The department link ids stay fixed between saves. Leaving link2 out of the second save
        /// drops its row, and an empty list drops every link. Day frequency needs no WEEKDATA or
        /// DATA.
        /// </summary>
        [Fact]
        public async Task MeetingPlanSetLosesTheDepartmentsTakenOffIt()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid set = Guid.NewGuid(), d1 = Guid.NewGuid(), d2 = Guid.NewGuid(), link1 = Guid.NewGuid(), link2 = Guid.NewGuid();
            Seed(tenant, new T_FM_DEPARTMENT { ID = d1, NAME = "D1", ORG_ID = Org }, new T_FM_DEPARTMENT { ID = d2, NAME = "D2", ORG_ID = Org });
            object Set(params (Guid link, Guid dep)[] deps) => new
            {
                ID = set, ORG_ID = Org, PLANCHECKFREQUENCY = BSPLANCHECKFREQUENCYEnum.Day,
                Nav_ListSetDepartment = deps.Select(d => new { ID = d.link, ORG_ID = Org, PLAN_SET_ID = set, DEPARTMENT_ID = d.dep }).ToArray(),
            };
            await Ok(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set((link1, d1), (link2, d2)));
            await Ok(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set((link1, d1)));
            // Only d1 remains after link2 was left out.
            Assert.Equal(new[] { d1 }, Db(tenant).Set<T_SC_MT_PLAN_SET_DEPARTMENT>().Where(t => t.PLAN_SET_ID == set).Select(t => t.DEPARTMENT_ID.Value).ToArray());
            await Ok(tenant, "api/SC/SCMTPalnSet/FullUpdate", Set());
            Assert.Empty(Db(tenant).Set<T_SC_MT_PLAN_SET_DEPARTMENT>().Where(t => t.PLAN_SET_ID == set));
        }

        /// <summary>
        /// Two plans each have one detail, and Get for the draft plan returns only the detail of
        /// that plan.
        /// </summary>
        [Fact]
        public async Task DraftYearTrainPlanIsReadWithItsOwnItemsOnly()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid plan = Guid.NewGuid(), other = Guid.NewGuid();
            Seed(tenant, new T_SE_YEAR_TRAIN_PLAN { ID = plan, PLAN_NAME = "2026", ORG_ID = Org }, new T_SE_YEAR_TRAIN_PLAN { ID = other, PLAN_NAME = "2025", ORG_ID = Org },
                new T_SE_YEAR_TRAIN_PLAN_DETAIL { ID = Guid.NewGuid(), YEAR_TRAIN_PLAN_ID = plan, NAME = "Mine", ORG_ID = Org },
                new T_SE_YEAR_TRAIN_PLAN_DETAIL { ID = Guid.NewGuid(), YEAR_TRAIN_PLAN_ID = other, NAME = "Other", ORG_ID = Org });
            var got = await Ok(tenant, "api/SE/SEYearTrainPlan/Get", new { Keyword = plan.ToString(), OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Value = plan.ToString() } } } });
            Assert.Equal("Mine", (string)((JArray)got["Data"]["Nav_YearTrainPlanDetail"]).Single()["NAME"]);
        }

        /// <summary>
        /// Both plans are archived and each has a detail owned by dep. A call made as Me from dep
        /// still gets only the details of the plan asked for.
        /// </summary>
        [Fact]
        public async Task ArchivedYearTrainPlanIsReadByAnotherDepartmentWithItsOwnItemsOnly()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid plan = Guid.NewGuid(), other = Guid.NewGuid(), dep = Guid.NewGuid();
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Shop", ORG_ID = Org },
                new T_SE_YEAR_TRAIN_PLAN { ID = plan, PLAN_NAME = "2026", STATUS = PFStandardStatus.Archived, ORG_ID = Org }, new T_SE_YEAR_TRAIN_PLAN { ID = other, PLAN_NAME = "2025", STATUS = PFStandardStatus.Archived, ORG_ID = Org },
                new T_SE_YEAR_TRAIN_PLAN_DETAIL { ID = Guid.NewGuid(), YEAR_TRAIN_PLAN_ID = plan, NAME = "Mine", RESPONSIBILITY_DEP_ID = dep, ORG_ID = Org },
                new T_SE_YEAR_TRAIN_PLAN_DETAIL { ID = Guid.NewGuid(), YEAR_TRAIN_PLAN_ID = other, NAME = "Other", RESPONSIBILITY_DEP_ID = dep, ORG_ID = Org });
            // This call carries both a user and a department, so the read is made as a member of
            // dep.
            var got = await AsUser(tenant, HttpMethod.Post, "api/SE/SEYearTrainPlan/Get", new { Keyword = plan.ToString(), OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Value = plan.ToString() } } } }, Me, dep);
            Assert.Equal("Mine", (string)((JArray)got["Data"]["Nav_YearTrainPlanDetail"]).Single()["NAME"]);
        }
    }
}
