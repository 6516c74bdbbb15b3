/*
 * Drives the standards, safety-survey, training-record, training-survey, plan-approval,
 * certificate and meeting-content endpoints end to end through the hosted program's HTTP client,
 * then checks the outcome in the tenant database. Most tests start from TenantWithPeopleAsync,
 * which seeds one department with three users on one post, a knowledge point, a test config and
 * one test of each type; the survey and training flows draw their papers from these seeded tests.
 * Requests go out through the base helpers, through FromDepartmentAsync, which adds the department
 * header, or through UploadAsync, which builds an Excel workbook in memory and posts it as
 * multipart form data. Within a test the steps build on each other: later calls read the rows and
 * notification task ids that earlier calls created, so their order matters.
 */
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's standards (SC/SCStandardCreate), safety surveys (SE/SESafeSurvey) and training records (SE/SETrainRecord) through the program.
    /// </summary>
    [Collection("Program")]
    public class ScStandardSurveyTests : ProgramTestBase
    {
        /// <summary>
        /// These ids are instance fields shared by the seeding helper, the request helpers and the
        /// test bodies; xUnit builds a new instance for each test, so each test gets fresh ids.
        /// </summary>
        private readonly Guid dep = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid(), post = Guid.NewGuid(), point = Guid.NewGuid();

        public ScStandardSurveyTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// A post from a user of the department (the departmentId header names it)
        /// </summary>
        private async Task<JObject> FromDepartmentAsync(string tenant, string path, object body)
        {
            // The departmentId header carries this class's department id; the standards test
            // checks that the saved record takes that department.
            var request = program.Request(HttpMethod.Post, tenant, path, body);
            request.Headers.Add("departmentId", dep.ToString());
            // The body is parsed as JSON whatever the status code, so callers read IsSuccessful or
            // Data themselves.
            return JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Builds a query body with a single filter rule (operator 1) on the given field against
        /// the id's string form, plus the navigation properties to include; the GetUsers calls use
        /// it with SAFE_ID or RECORD_ID.
        /// </summary>
        private static object Where(string field, Guid id, params string[] include) => new { FilterGroup = new { Rules = new[] { new { Field = field, Operate = 1, Value = id.ToString() } } }, Include = include };

        private async Task<JObject> UploadAsync(string tenant, string path, string[][] rows, string name = "data.xlsx")
        {
            // Each inner array becomes one row of a sheet named data, and every cell is set as a
            // string, so dates and numbers reach the importer as text.
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = workbook.CreateSheet("data");
            for (var r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (var c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using var excel = new MemoryStream();
            // The workbook is written to a memory stream and its bytes are sent, so nothing
            // touches disk.
            workbook.Write(excel, true);
            var request = program.Request(HttpMethod.Post, tenant, path);
            // The form has two parts: the organization id as the OrgId field and the workbook as
            // the file part under the given file name.
            request.Content = new MultipartFormDataContent { { new StringContent(Org.ToString()), "OrgId" }, { new ByteArrayContent(excel.ToArray()), "file", name } };
            return JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
        }

        /// <summary>
        /// A department with Me, A and B (each on a post), a knowledge point and one test of each type on it.
        /// </summary>
        private async Task<string> TenantWithPeopleAsync()
        {
            // Only TenantWithPeopleAsync seeds people; the meeting-content test uses a bare
            // migrated tenant.
            var tenant = await program.MigratedTenantAsync();
            Guid pm = Guid.NewGuid(), pa = Guid.NewGuid(), pb = Guid.NewGuid();
            // The three persons share the Welder post, which the training test later reads back as
            // POST_NAME. The config asks for one test of each type, so each person's paper holds
            // three questions; it sets the scores to 20, 30 and 50.
            Seed(tenant,
                new T_FM_DEPARTMENT { ID = dep, NAME = "Workshop", DEPARTMENT_TYPE = 1, ORG_ID = Org },
                new T_FM_USER_POST { ID = post, NAME = "Welder", ORG_ID = Org },
                new T_FM_PERSON { ID = pm, NAME = "Me", POST_ID = post, ORG_ID = Org }, new T_FM_PERSON { ID = pa, NAME = "A", POST_ID = post, ORG_ID = Org }, new T_FM_PERSON { ID = pb, NAME = "B", POST_ID = post, ORG_ID = Org },
                new T_FM_USER { ID = Me, NAME = "Me", CODE = "me", DEPARTMENT_ID = dep, PERSON_ID = pm, ORG_ID = Org },
                new T_FM_USER { ID = a, NAME = "A", CODE = "a", DEPARTMENT_ID = dep, PERSON_ID = pa, ORG_ID = Org },
                new T_FM_USER { ID = b, NAME = "B", CODE = "b", DEPARTMENT_ID = dep, PERSON_ID = pb, ORG_ID = Org },
                new T_SE_TEST_ENUM_POINT { ID = point, NAME = "Fire", ORG_ID = Org },
                new T_SE_SECONFIG { ID = Guid.NewGuid(), ORG_ID = Org, C_TEST_COUNT = 1, S_TEST_COUNT = 1, M_TEST_COUNT = 1, C_TEST_SCORE = 20, S_TEST_SCORE = 30, M_TEST_SCORE = 50 });
            // One test per type, each linked to the Fire point through a list-point row, with
            // seeded answers 1, 2 and 6; the tests later answer the multiple choice with 1, so
            // that one is always wrong.
            foreach (var (type, answer) in new[] { (SETestTypeEnum.判断, 1), (SETestTypeEnum.单选, 2), (SETestTypeEnum.多选, 6) })
            {
                var test = Guid.NewGuid();
                Seed(tenant, new T_SE_TEST { ID = test, ORG_ID = Org, TYPE = type, ANSWER = answer, TRAINNAME = "Fire drill" },
                    new T_SE_TEST_LIST_POINT { ID = Guid.NewGuid(), ORG_ID = Org, TEST_ID = test, POINT_ID = point });
            }
            return tenant;
        }

        [Fact]
        public async Task StandardsAreNumberedFiledRevisedApprovedAndImported()
        {
            var tenant = await TenantWithPeopleAsync();
            // The expected codes are built from the test's own clock as yyyyMMdd, so they match
            // only while the server numbers on the same day; the sequence starts at 00001 in a
            // fresh tenant.
            var day = DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal("ZRZ" + day + "00001", (string)(await Ok(tenant, "api/SC/SCStandardCreate/GetFileCode", new { Keyword = "1", OrgId = Org }))["Data"]);

            // filed as a draft, numbered by its type, content kept as html
            var standard = Guid.NewGuid();
            // Every call of Standard uses the same ID, so the second FullUpdate changes the draft
            // instead of adding a row. A null publish saves a draft, and "SaveAndNotify"
            // publishes; the body carries one attached file row.
            object Standard(string publish, int import) => new
            {
                ID = standard, ORG_ID = Org, NAME = "Hot work", TYPE = SCType.System, IMPORT_TYPE = import, PUBLISH = publish, DEPARTMENT_TYPE = 1, FILE_CONTENT = "Line one\nLine two",
                Nav_Files = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org } },
            };
            Assert.True((bool)(await FromDepartmentAsync(tenant, "api/SC/SCStandardCreate/FullUpdate", Standard(null, 1)))["IsSuccessful"]);
            using (var db = Db(tenant))
            {
                var saved = db.Set<T_SC_STANDARD_CREATE>().Single(t => t.ID == standard);
                // A system-type standard gets ZD plus the day plus 00001, status NewArchives and
                // version 1.
                Assert.Equal(("ZD" + day + "00001", SCSystemEditStatus.NewArchives, 1m), (saved.CODE, saved.STATUS, saved.VERSION.Value));
                // Trace of the stored form: each space becomes &nbsp; and the newline becomes <br
                // /> followed by four &nbsp;, so "Line one\nLine two" is stored as shown.
                Assert.Equal("Line&nbsp;one<br />&nbsp;&nbsp;&nbsp;&nbsp;Line&nbsp;two", saved.FILE_CONTENT);
                Assert.Equal(dep, saved.DEPARTMENT_ID);
                Assert.Single(db.Set<T_SC_STANDARD_CREATE_FILE>().Where(t => t.STANDARD_CREATE_ID == standard));
            }
            // published without approval it is in force at once
            Assert.True((bool)(await FromDepartmentAsync(tenant, "api/SC/SCStandardCreate/FullUpdate", Standard("SaveAndNotify", 1)))["IsSuccessful"]);
            // The same row, now published, is expected with both the edit status and the file
            // status at Normal.
            Assert.Equal((SCSystemEditStatus.Normal, SCSystemFileStatus.Normal), Db(tenant).Set<T_SC_STANDARD_CREATE>().Where(t => t.ID == standard).AsEnumerable().Select(t => (t.STATUS, t.FILE_STATUS)).Single());
            var edit = (await Ok(tenant, "api/SC/SCStandardCreate/GetEdit", ById(standard)))["Data"];
            // GetEdit turns the stored html back into the plain text that was sent, newline
            // included.
            Assert.Equal("Line one\nLine two", (string)edit["FILE_CONTENT"]);

            // a revision is a new version that goes to approval; with no approval template it is approved at once
            // and its call-back (BackUpdate) puts it in force
            var stored = Db(tenant).Set<T_SC_STANDARD_CREATE>().Single(t => t.ID == standard);
            object Revision(int status) => new { ID = standard, ORG_ID = Org, CODE = stored.CODE, NAME = "Hot work", TYPE = 0, STATUS = status, VERSION = 1.0, DEPARTMENT_TYPE = 1, PUBLISH = "SaveAndNotify", REASON = "New law" };
            // A revision that claims the Auditing status is refused; the same body with Normal is
            // accepted.
            Assert.False((bool)(await program.PostAsync(tenant, "api/SC/SCStandardCreate/FullRevisionUpdate", Revision((int)SCSystemEditStatus.Auditing)))["IsSuccessful"]);
            await Ok(tenant, "api/SC/SCStandardCreate/FullRevisionUpdate", Revision((int)SCSystemEditStatus.Normal));
            T_SC_STANDARD_CREATE revision;
            using (var db = Db(tenant))
            {
                // The revision is a separate row that shares the code but has a new id; its
                // version goes from 1 to 2.
                revision = db.Set<T_SC_STANDARD_CREATE>().Single(t => t.CODE == stored.CODE && t.ID != standard);
                Assert.Equal((2m, SCSystemEditStatus.Normal, SCSystemFileStatus.Normal), (revision.VERSION.Value, revision.STATUS, revision.FILE_STATUS));
                // Exactly one approval row exists for the revision, with code SC052 and approve
                // status 1.
                Assert.Equal(("SC052", 1), db.Set<T_PF_APPROVE>().Where(t => t.DATA_ID == revision.ID).AsEnumerable().Select(t => (t.APPROVE_CODE, t.APPROVE_STATUS)).Single());
            }

            // the versions of one standard, newest first; the list shows each standard once, in its newest version
            var versions = (JArray)(await Ok(tenant, "api/SC/SCStandardCreate/FullOrderPaged", new { Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = standard.ToString() } } } }))["Data"];
            Assert.Equal(new[] { "2.0", "1.0" }, versions.Select(t => (string)t["VERSION_NAME"]));
            Assert.Equal(new[] { "New law", "/" }, versions.Select(t => (string)t["REASON"]));

            // taken over in bulk, numbered on from the last
            await Ok(tenant, "api/SC/SCStandardCreate/FullImport", new { Nav_Details = new[] { new { NAME = "Ladders", TYPE = 0, DEPARTMENT_ID = dep }, new { NAME = "Cranes", TYPE = 0, DEPARTMENT_ID = dep } } });
            var all = (JArray)(await Ok(tenant, "api/SC/SCStandardCreate/OrderPagedNew", new { Limit = 10 }))["Data"];
            // 3 = Hot work (listed once, at version 2) + Ladders + Cranes; the names are sorted
            // because the list order is not checked.
            Assert.Equal(3, all.Count);
            Assert.Equal("2.0", ((JArray)all).Where(t => (string)t["CODE"] == stored.CODE).Select(t => ((decimal)t["VERSION"]).ToString("0.0")).Single());
            Assert.Equal(new[] { "Cranes", "Hot work", "Ladders" }, all.Select(t => (string)t["NAME"]).OrderBy(t => t));

            // imported from Excel: type, unit of production, name, department, level, dates
            string[] head = { "类型", "生产单元", "名称", "编制单位", "部门类型", "编制时间", "发布时间" };
            // Both rows name an unknown compiling unit; the expected message names Nowhere once,
            // even though two rows use it.
            var wrong = await UploadAsync(tenant, "api/SC/SCStandardCreate/GetImportData", new[] { head, new[] { "制度", "全公司", "Masks", "Nowhere", "部门级", "", "" }, new[] { "制度", "露天矿", "Belts", "Nowhere", "部门级", "", "" } });
            Assert.Equal("编制单位:Nowhere未找到", (string)wrong["ErrorMessage"]);
            // Masks carries a compile date, which is checked below; Belts has a different
            // production unit and level, also checked below.
            var imported = await UploadAsync(tenant, "api/SC/SCStandardCreate/GetImportData", new[] { head, new[] { "制度", "全公司", "Masks", "Workshop", "部门级", "2026-01-05", "" }, new[] { "制度", "露天矿", "Belts", "Workshop", "车间级", "", "" } }, "good.xlsx");
            Assert.Equal("导入成功！", (string)imported["Data"]["Data"]);
            // This upload has no assertion of its own; its codes are compared with the first
            // import's below.
            await UploadAsync(tenant, "api/SC/SCStandardCreate/GetImportData", new[] { head, new[] { "制度", "全公司", "Boots", "Workshop", "部门级", "", "" }, new[] { "制度", "全公司", "Gloves", "Workshop", "部门级", "", "" } }, "more.xlsx");
            // a sheet of one standard
            Assert.Equal("导入成功！", (string)(await UploadAsync(tenant, "api/SC/SCStandardCreate/GetImportData", new[] { head, new[] { "制度", "全公司", "Aprons", "Workshop", "部门级", "", "" } }, "one.xlsx"))["Data"]["Data"]);
            // an emergency plan taken over in bulk is numbered as one
            await Ok(tenant, "api/SC/SCStandardCreate/FullImport", new { Nav_Details = new[] { new { NAME = "Flood", TYPE = SCType.EmergencyPlan, DEPARTMENT_ID = dep } } });
            using (var db = Db(tenant))
            {
                var belts = db.Set<T_SC_STANDARD_CREATE>().Single(t => t.NAME == "Belts");
                // The Belts row's cells are expected to become the open-pit production unit, the
                // workshop level and the department whose name was given.
                Assert.Equal((FMProductionUnitOpenPit, SCDepartmentType.Workshop, dep), ((int)belts.MineType.Value, belts.DEPARTMENT_TYPE, belts.DEPARTMENT_ID.Value));
                Assert.Equal(new DateTime(2026, 1, 5), db.Set<T_SC_STANDARD_CREATE>().Single(t => t.NAME == "Masks").COMPILE_TIME);
                // the second import numbers on from the first
                string Last(params string[] names) => db.Set<T_SC_STANDARD_CREATE>().Where(t => names.Contains(t.NAME)).AsEnumerable().Max(t => t.CODE);
                // Last returns the highest code among the named rows. Codes of one type and day
                // differ only in their zero-padded sequence, so an ordinally greater code means a
                // later number.
                Assert.True(string.CompareOrdinal(Last("Boots", "Gloves"), Last("Masks", "Belts")) > 0);
                // The emergency plan gets its own prefix, YJYA, followed by the day.
                Assert.StartsWith("YJYA" + day, db.Set<T_SC_STANDARD_CREATE>().Single(t => t.NAME == "Flood").CODE);
            }
        }

        [Fact]
        public async Task LatestVersionsArePagedAndCountedOncePerStandard()
        {
            // Hot work in two versions, Ladders in one: two standards, each on its own page of one
            var now = DateTime.Now;
            // Three rows are seeded directly; two of them share the code ZD1, as versions 1 and 2
            // of one standard.
            var tenant = await TenantWithAsync(
                new T_SC_STANDARD_CREATE { CODE = "ZD1", NAME = "Hot work", VERSION = 1, CREATE_TIME = now.AddDays(-2) },
                new T_SC_STANDARD_CREATE { CODE = "ZD1", NAME = "Hot work", VERSION = 2, CREATE_TIME = now.AddDays(-1) },
                new T_SC_STANDARD_CREATE { CODE = "ZD2", NAME = "Ladders", VERSION = 1, CREATE_TIME = now });
            // Two pages with Limit 1 are asked for, so each page can hold only one standard.
            var pages = new[] { await Ok(tenant, "api/SC/SCStandardCreate/OrderPagedNew", new { Limit = 1, PageIndex = 1 }), await Ok(tenant, "api/SC/SCStandardCreate/OrderPagedNew", new { Limit = 1, PageIndex = 2 }) };
            // TotalCount is 2 on both pages: the three rows count as two standards because the two
            // ZD1 versions count once.
            Assert.Equal(new[] { 2, 2 }, pages.Select(t => (int)t["TotalCount"]));
            // Only the newest ZD1 version appears. The versions come back as decimals and are cut
            // to int for the text, and the result is sorted because the order across pages is not
            // checked.
            Assert.Equal(new[] { "Hot work 2", "Ladders 1" }, pages.SelectMany(t => t["Data"]).Select(t => (string)t["NAME"] + " " + (int)(decimal)t["VERSION"]).OrderBy(t => t));
        }

        /// <summary>
        /// The enum is cast to int so it can be compared in a tuple with (int)MineType.Value.
        /// </summary>
        private const int FMProductionUnitOpenPit = (int)NORNEZA.BaseData.Domain.Enums.FMProductionUnit.OpenPitMine;

        [Fact]
        public async Task SafetySurveyDrawsPapersScoresThemAndReports()
        {
            var tenant = await TenantWithPeopleAsync();
            // round is the survey's TASK_ID; the report list later returns it as its key.
            Guid survey = Guid.NewGuid(), round = Guid.NewGuid();
            // Only END_TIME varies between calls. The survey joins the department and covers the
            // Fire point, so its papers draw on the seeded tests.
            object Survey(DateTime end) => new
            {
                ID = survey, ORG_ID = Org, NAME = "Fire awareness", STATUS = 0, TASK_ID = round, PUBLISH = "SaveAndNotify", LAUNCH_TIME = DateTime.Now.ToString("s"), END_TIME = end.ToString("s"),
                Nav_JoinDepartment = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, SAFE_SURVEY_ID = survey, DEPARTMENT_ID = dep } },
                Nav_Points = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, SAFE_SURVEY_ID = survey, POINT_ID = point } },
            };
            // An end time one day after launch is refused with this message, and five days is
            // accepted.
            Assert.Equal("截止时间至少比发起时间要大三天", await Error(tenant, "api/SE/SESafeSurvey/FullUpdate", Survey(DateTime.Now.AddDays(1))));
            await Ok(tenant, "api/SE/SESafeSurvey/FullUpdate", Survey(DateTime.Now.AddDays(5)));
            using (var db = Db(tenant))
            {
                // After publishing, the survey has the launched status and the caller as its
                // launch user.
                Assert.Equal((SESafeSurveyStatus.发起, Me), db.Set<T_SE_SAFE_SURVEY>().Where(t => t.ID == survey).AsEnumerable().Select(t => (t.STATUS, t.LAUNCH_USER_ID)).Single());
                // one test of each type for each of the department's three people
                Assert.Equal(9, db.Set<T_SE_SAFE_SURVEY_LIST_PAPER>().Count(t => t.SAFE_ID == survey));
                // One notification task, titled with the survey's name, goes to each of the three
                // people.
                Assert.Equal(3, db.Set<T_FM_NOTIFICATION_TASK>().Count(t => t.SOURCE_DATA_ID == survey && t.NOTICE_TITLE == "安全意识调查问卷-Fire awareness"));
            }
            // the people of the chosen departments and the ones below them
            var request = program.Request(HttpMethod.Post, tenant, "api/SE/SESafeSurvey/GetDepartmentUsers?orgId=" + Org + "&departmentIDs=" + dep);
            var users = JArray.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
            // Both sides are sorted because the order of the returned ids is not checked.
            Assert.Equal(new[] { a, b, Me }.Select(t => t.ToString()).OrderBy(t => t), users.Select(t => (string)t).OrderBy(t => t));
            Assert.Equal(new[] { "A", "B", "Me" }, ((JArray)(await Ok(tenant, "api/SE/SESafeSurvey/GetUsers", Where("SAFE_ID", survey, "Nav_User")))["Data"]).Select(t => (string)t["NAME"]).OrderBy(t => t));

            // Me answers: right on the true/false and the single choice, wrong on the multiple choice
            var paper = (await Ok(tenant, "api/SE/SESafeSurvey/GetPapers", new { FilterGroup = new { Rules = new[] { new { Field = "SAFE_ID", Operate = 1, Value = survey.ToString() }, new { Field = "USER_ID", Operate = 1, Value = Me.ToString() } } }, Include = new[] { "Nav_Test" } }))["Data"];
            // The config comes back with the paper, and the multiple-choice score matches the
            // seeded 50.
            Assert.Equal(50, (int)paper["Nav_Config"]["M_TEST_SCORE"]);
            var papers = (JArray)paper["Nav_Papers"];
            Assert.Equal(3, papers.Count);
            // Each answer is set to the test's seeded answer, except the multiple choice, which
            // gets 1 instead of 6.
            foreach (var p in papers)
                p["ANSWER"] = (int)p["Nav_Test"]["TYPE"] == (int)SETestTypeEnum.多选 ? 1 : (int)p["Nav_Test"]["ANSWER"];
            // Nav_Test is cleared only after the answering loop has read its TYPE and ANSWER, so
            // only the paper rows and their answers go back.
            foreach (var p in papers)
                p["Nav_Test"] = null;
            // SavePapers is tied to Me's own notification task, and saving it sets that task's
            // TASK_DT.
            var myTask = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == survey && t.USER_ID == Me).ID;
            // An empty list of papers is refused before anything is saved.
            Assert.Equal("试卷不能为空", await Error(tenant, "api/SE/SESafeSurvey/SavePapers", new { Nav_Papers = new object[0], TaskID = myTask }));
            await Ok(tenant, "api/SE/SESafeSurvey/SavePapers", new { Nav_Papers = papers, TaskID = myTask });
            using (var db = Db(tenant))
            {
                // Each of Me's rows is expected to hold 50, the same value on every row; 50 equals
                // 20 + 30 from the seeded config, with the third test answered wrong.
                Assert.All(db.Set<T_SE_SAFE_SURVEY_LIST_PAPER>().Where(t => t.SAFE_ID == survey && t.USER_ID == Me).ToList(), t => Assert.Equal(50, t.SCORE));
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == myTask).TASK_DT);
            }

            // closed from the to-do, it counts in this year's rounds and its report
            Assert.Equal("请从待办完成该表单!", await Error(tenant, "api/SE/SESafeSurvey/Approve", new { Parameter1 = survey.ToString() }));
            var close = Guid.NewGuid();
            // A fresh task for Me on the survey is seeded and passed as Parameter2; Approve
            // without it is refused, as the line above shows.
            Seed(tenant, new T_FM_NOTIFICATION_TASK { ID = close, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = survey, TASK_ENDDT = DateTime.Now.AddDays(1) });
            await Ok(tenant, "api/SE/SESafeSurvey/Approve", new { Parameter1 = survey.ToString(), Parameter2 = close.ToString() });
            Assert.Equal(SESafeSurveyStatus.结束, Db(tenant).Set<T_SE_SAFE_SURVEY>().Single(t => t.ID == survey).STATUS);
            // Closing the survey makes its round show up as the single key of the report list.
            Assert.Equal(round.ToString(), (string)(await Ok(tenant, "api/SE/SESafeSurvey/GetReportList", new { }))["Data"].Single()["Key"]);
            // The report is asked for with the person dimension; its rows are the header row, one
            // row per person and the total last.
            var report = (JArray)(await Ok(tenant, "api/SE/SESafeSurvey/GetReport", new { Parameter1 = survey.ToString(), Parameter3 = "人员", OrgId = Org }))["Data"]["ROWS"];
            Assert.Equal(new[] { "统计维度(人员)", "Fire", "合计" }, report[0].Select(t => (string)t));
            // Me got two of three right; nobody else answered
            Assert.Equal(new[] { "Me(me)", "67", "67" }, report.Single(t => (string)t[0] == "Me(me)").Select(t => (string)t));
            // Worked numbers: Me has 2 of 3 right, so 66.7 rounds to 67; across all 9 drawn
            // questions only 2 are right, so 22.2 rounds to 22.
            Assert.Equal(new[] { "合计", "22", "22" }, report.Last().Select(t => (string)t));
            // A report request without parameters is refused.
            Assert.Equal("参数有误", await Error(tenant, "api/SE/SESafeSurvey/GetReport", new { }));
        }

        [Fact]
        public async Task TrainingRecordIsSubmittedSignedExaminedReviewedAndImported()
        {
            var tenant = await TenantWithPeopleAsync();
            Guid notify = Guid.NewGuid(), record = Guid.NewGuid(), check = Guid.NewGuid(), role = Guid.NewGuid(), task = Guid.NewGuid();
            Seed(tenant,
                new T_SE_TRAIN_CHECK_TYPE_ENUM { ID = check, NAME = "笔试", ORG_ID = Org },
                new T_SE_TRAIN_NOTIFY { ID = notify, ORG_ID = Org, NAME = "Fire drill", CHECK_TYPE_ID = check, HOURS = 4, NEED_EVALUATION = SETrainNeedSuvey.Yes, LAUNCH_USER_ID = Me, TRAIN_START_TIME = DateTime.Now.AddHours(-3), TRAIN_END_TIME = DateTime.Now.AddHours(-1) },
                new T_SE_TRAIN_NOTIFY_CONTENT_REL { ID = Guid.NewGuid(), ORG_ID = Org, NOTIFY_ID = notify, POINT_ID = point },
                new T_SE_TRAINING_SURVEY_SUBJECT { ID = Guid.NewGuid(), ORG_ID = Org }, new T_SE_TRAINING_SURVEY_SUBJECT { ID = Guid.NewGuid(), ORG_ID = Org },
                new T_PF_APPROVAL_ROLE { ID = role, NAME = "安环部负责人", ORG_ID = Org },
                new T_SE_TRAIN_RECORD { ID = record, ORG_ID = Org, NOTIFY_ID = notify, STATUS = SETrainRecordStatus.SAVED },
                new T_FM_NOTIFICATION_TASK { ID = task, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = record, TASK_ENDDT = DateTime.Now.AddDays(1) });
            using (var db = Db(tenant))
            {
                // User A gets the seeded approval role; this is why A later receives the review
                // task.
                db.Set<T_FM_USER>().Single(t => t.ID == a).APPROVE_ROLE_ID = role;
                db.SaveChanges();
            }
            // In the record, Me is not yet signed in and A is on leave; TaskID links the
            // submission to a to-do.
            object Record(Guid taskId) => new
            {
                ID = record, ORG_ID = Org, NOTIFY_ID = notify, PUBLISH = "SaveAndNotify", TaskID = taskId,
                Nav_Users = new[]
                {
                    new { ID = Guid.NewGuid(), ORG_ID = Org, RECORD_ID = record, USER_ID = Me, STATUS = (int)SETrainRecordUserStatusEnum.NOTSIGN },
                    new { ID = Guid.NewGuid(), ORG_ID = Org, RECORD_ID = record, USER_ID = a, STATUS = (int)SETrainRecordUserStatusEnum.LEAVE },
                },
            };
            // A submission with an empty TaskID is refused.
            Assert.Equal("未关联到培训通知", await Error(tenant, "api/SE/SETrainRecord/FullUpdate", Record(Guid.Empty)));
            await Ok(tenant, "api/SE/SETrainRecord/FullUpdate", Record(task));
            Guid sign;
            using (var db = Db(tenant))
            {
                Assert.Equal(SETrainRecordStatus.WAITING_SIGN, db.Set<T_SE_TRAIN_RECORD>().Single(t => t.ID == record).STATUS);
                // POST_NAME is filled from the person's post, which was seeded as Welder.
                Assert.Equal("Welder", db.Set<T_SE_TRAIN_RECORD_USER>().Single(t => t.RECORD_ID == record && t.USER_ID == Me).POST_NAME);
                // only who attends is asked to sign in
                sign = db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == record && t.NOTICE_TITLE == "培训记录签到-Fire drill").ID;
                // The sign-in task goes only to Me, the one attendee who is not on leave.
                Assert.Equal(Me, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == sign).USER_ID);
                // Submitting completes the to-do it came from.
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == task).TASK_DT);
            }
            // Once the record is waiting for sign-in, submitting it again is refused.
            Assert.Equal("当前状态不可提交", await Error(tenant, "api/SE/SETrainRecord/FullUpdate", Record(task)));

            // signing in draws the written test, asks for the effect survey and, the last one in, hands the record for review
            await Ok(tenant, "api/SE/SETrainRecord/SignIn", new { Keyword = record.ToString(), Parameter1 = sign.ToString(), OrgId = Org });
            using (var db = Db(tenant))
            {
                Assert.Equal(SETrainRecordStatus.RECORDING, db.Set<T_SE_TRAIN_RECORD>().Single(t => t.ID == record).STATUS);
                Assert.True(db.Set<T_SE_TRAIN_RECORD_USER>().Single(t => t.RECORD_ID == record && t.USER_ID == Me).OK);
                // Three paper rows are drawn for Me, one per seeded test, following the config's
                // counts of one per type.
                Assert.Equal(3, db.Set<T_SE_TRAIN_RECORD_PAPER>().Count(t => t.RECORD_ID == record && t.USER_ID == Me));
                var effect = db.Set<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>().Single(t => t.NOTIFY_ID == notify);
                // The effect survey has two result rows, as many as the seeded survey subjects.
                Assert.Equal(2, db.Set<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>().Count(t => t.TRAINING_EFFECT_EVALUATION_SURVEY_ID == effect.ID));
                // The review to-do goes to A, the holder of the approval role, even though A is on
                // leave.
                Assert.Equal(a, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.NOTICE_TITLE == "培训记录完成待审阅-Fire drill").USER_ID);
                Assert.Single(db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.NOTICE_TITLE == "培训记录在线答题-Fire drill"));
            }

            // the test: right on the true/false and the single choice
            var mine = new { FilterGroup = new { Rules = new[] { new { Field = "RECORD_ID", Operate = 1, Value = record.ToString() }, new { Field = "USER_ID", Operate = 1, Value = Me.ToString() } } }, Include = new[] { "Nav_Test" } };
            // GetUserPapers returns the record's papers under Data.Nav_Papers, each with its test
            // included for answering.
            var papers = (JArray)(await Ok(tenant, "api/SE/SETrainRecord/GetUserPapers", mine))["Data"]["Nav_Papers"];
            Assert.Equal(3, papers.Count);
            foreach (var p in papers)
            {
                // Same answers as in the survey, and Nav_Test is cleared after it has been read.
                p["ANSWER"] = (int)p["Nav_Test"]["TYPE"] == (int)SETestTypeEnum.多选 ? 1 : (int)p["Nav_Test"]["ANSWER"];
                p["Nav_Test"] = null;
            }
            var exam = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.NOTICE_TITLE == "培训记录在线答题-Fire drill").ID;
            Assert.Equal("试卷不能为空", await Error(tenant, "api/SE/SETrainRecord/SavePapers", new { Nav_Papers = new object[0], TaskID = exam }));
            await Ok(tenant, "api/SE/SETrainRecord/SavePapers", new { Nav_Papers = papers, TaskID = exam });
            // Every paper row of the record is expected to score 50, as in the survey.
            Assert.All(Db(tenant).Set<T_SE_TRAIN_RECORD_PAPER>().Where(t => t.RECORD_ID == record).ToList(), t => Assert.Equal(50, t.SCORE));
            // GetUsers lists only Me, while the paged user list below counts both rows, A on leave
            // included.
            Assert.Equal(new[] { "Me" }, ((JArray)(await Ok(tenant, "api/SE/SETrainRecord/GetUsers", Where("RECORD_ID", record, "Nav_User")))["Data"]).Select(t => (string)t["NAME"]));
            var page = await Ok(tenant, "api/SE/SETrainRecord/OrderPagedUsers", new { Parameter1 = record.ToString(), PageIndex = 1, Limit = 1, OrgId = Org });
            // Two user rows with a page size of 1 give TotalCount 2 and one row of data.
            Assert.Equal(2, (int)page["TotalCount"]);
            Assert.Single((JArray)page["Data"]);
            // The total of 4 hours matches the notification's HOURS for the single training.
            Assert.Equal(4m, (decimal)(await Ok(tenant, "api/SE/SETrainRecord/GetTrainHours", new { }))["Data"]["TOTAL_HOURS"]);

            // reviewed: the record ends and who was on leave is told, the organizer too
            var review = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.NOTICE_TITLE == "培训记录完成待审阅-Fire drill").ID;
            await Ok(tenant, "api/SE/SETrainRecord/Submit", new { Keyword = record.ToString(), Parameter1 = review.ToString(), OrgId = Org });
            using (var db = Db(tenant))
            {
                Assert.Equal(SETrainRecordStatus.END, db.Set<T_SE_TRAIN_RECORD>().Single(t => t.ID == record).STATUS);
                // Form PF135 to-dos go to A, who was on leave, and to Me, the organizer.
                var told = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == record && t.SOURCE_FORMCODE == "PF135").ToList();
                Assert.Equal(new[] { "A", "Me" }, told.Select(t => t.USER_NAME).OrderBy(t => t));
                // Me's title starts with the list of people who were on leave or absent, here only
                // A.
                Assert.StartsWith("请假和缺席人员:A ", told.Single(t => t.USER_ID == Me).NOTICE_TITLE);
            }
            // Submitting an unknown record id is refused.
            Assert.Equal("未查到相应数据", await Error(tenant, "api/SE/SETrainRecord/Submit", new { Keyword = Guid.NewGuid().ToString(), Parameter1 = review.ToString() }));

            // training done elsewhere, imported from Excel
            string[] head = { "单位", "工号", "姓名", "级别", "部门", "班组", "开始", "结束", "类别", "课时", "形式", "分数" };
            // The hours column holds the word "four", which is not a number, so the whole upload
            // fails.
            var wrong = await UploadAsync(tenant, "api/SE/SETrainRecord/GetImportData", new[] { head, new[] { "Plant", "001", "Li", "1", "Ops", "T1", "2026-01-05 08:00", "2026-01-05 12:00", "Fire", "four", "Class", "90" } });
            Assert.False((bool)wrong["IsSuccessful"]);
            var imported = await UploadAsync(tenant, "api/SE/SETrainRecord/GetImportData", new[] { head,
                new[] { "Plant", "001", "Li", "1", "Ops", "T1", "2026-01-05 08:00", "2026-01-05 12:00", "Fire", "4", "Class", "90" },
                new[] { "Plant", "002", "Wu", "1", "Ops", "T2", "2026-01-06 08:00", "2026-01-06 10:00", "Fire", "2", "Online", "75" } }, "good.xlsx");
            Assert.Equal("导入成功！", (string)imported["Data"]["Data"]);
            using (var db = Db(tenant))
            {
                // The rows are ordered by CODE, the employee-number column, so the expected tuples
                // line up with the sheet rows.
                var rows = db.Set<T_SE_TRAIN_RECORD_REPORT>().OrderBy(t => t.CODE).ToList();
                Assert.Equal(new[] { ("001", 4, 90), ("002", 2, 75) }, rows.Select(t => (t.CODE, t.TRAIN_HOUR, t.TRAIN_SCORE)));
            }
        }

        [Fact]
        public async Task LastSignInStartsTheRecordingWhenNobodyReviews()
        {
            var tenant = await TenantWithPeopleAsync();
            Guid notify = Guid.NewGuid(), record = Guid.NewGuid(), task = Guid.NewGuid();
            // There is no approval-role holder here, and the record is already waiting for sign-in
            // with Me as its only user.
            Seed(tenant,
                new T_SE_TRAIN_NOTIFY { ID = notify, ORG_ID = Org, NAME = "Ladders", HOURS = 1, LAUNCH_USER_ID = Me },
                new T_SE_TRAIN_RECORD { ID = record, ORG_ID = Org, NOTIFY_ID = notify, STATUS = SETrainRecordStatus.WAITING_SIGN },
                new T_SE_TRAIN_RECORD_USER { ID = Guid.NewGuid(), ORG_ID = Org, RECORD_ID = record, USER_ID = Me },
                new T_FM_NOTIFICATION_TASK { ID = task, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = record, TASK_ENDDT = DateTime.Now.AddDays(1) });
            // Me's sign-in is the last one, and the record moves to recording without any review
            // to-do.
            await Ok(tenant, "api/SE/SETrainRecord/SignIn", new { Keyword = record.ToString(), Parameter1 = task.ToString(), OrgId = Org });
            Assert.Equal(SETrainRecordStatus.RECORDING, Db(tenant).Set<T_SE_TRAIN_RECORD>().Single(t => t.ID == record).STATUS);
        }

        [Fact]
        public async Task TrainSurveyPeopleDemandsPlanApprovalsAndCertificatesImport()
        {
            var tenant = await TenantWithPeopleAsync();
            Guid shop = Guid.NewGuid(), c = Guid.NewGuid(), survey = Guid.NewGuid(), plan = Guid.NewGuid(), year = Guid.NewGuid(), welding = Guid.NewGuid();
            // Shop is a child department of the main department and holds user C, who is not on
            // the seeded post.
            Seed(tenant, new T_FM_DEPARTMENT { ID = shop, NAME = "Shop", DEPARTMENT_TYPE = 2, PARENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = c, NAME = "C", CODE = "c", DEPARTMENT_ID = shop, ORG_ID = Org },
                new T_SE_TRAIN_SURVEY { ID = survey, ORG_ID = Org, NAME = "Needs", LAUNCH_USER_ID = Me },
                new T_SE_TRAIN_SURVEY_LIST_DEMAND { ID = Guid.NewGuid(), ORG_ID = Org, SURVEY_ID = survey, USER_ID = Me, OTHER = "More fire drills" },
                new T_SE_TRAIN_SURVEY_LIST_DEMAND { ID = Guid.NewGuid(), ORG_ID = Org, SURVEY_ID = survey, USER_ID = a, OTHER = "Ladders" },
                new T_SE_CERTIFICATE_TYPE { ID = welding, NAME = "Welding", ORG_ID = Org });

            // the people of a department and the ones below it
            var request = program.Request(HttpMethod.Post, tenant, "api/SE/SETrainSurvey/GetDepartmentUsers?orgId=" + Org + "&departmentIDs=" + dep);
            var users = JArray.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
            // Unlike the survey's list, C is included, because the child department's people count
            // too.
            Assert.Equal(new[] { a, b, c, Me }.Select(t => t.ToString()).OrderBy(t => t), users.Select(t => (string)t).OrderBy(t => t));

            // my own demand of a survey
            object OfSurvey(Guid id) => new { FilterGroup = new { Rules = new[] { new { Field = "SURVEY_ID", Operate = 1, Value = id.ToString() } } } };
            // Both Me and A have demands on the survey; the call returns only the caller's own.
            Assert.Equal("More fire drills", (string)(await Ok(tenant, "api/SE/SETrainSurvey/GetUserDemand", OfSurvey(survey)))["Data"]["OTHER"]);
            Assert.Equal("未查到相应数据", await Error(tenant, "api/SE/SETrainSurvey/GetUserDemand", OfSurvey(Guid.NewGuid())));

            // the plans' approval callbacks finish their approvals
            Seed(tenant, new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = plan, CODE = "D1" }, new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = year, CODE = "Y1" });
            // The call has a null body and the id in the query; Data is true when an approval was
            // found.
            Assert.True((bool)(await Ok(tenant, "api/SE/SEDepTrainPlan/departmentTrainPlanAgree?id=" + plan, null))["Data"]);
            Assert.True((bool)(await Ok(tenant, "api/SE/SEYearTrainPlan/yearTrainPlanAgree?id=" + year, null))["Data"]);
            // Both callbacks leave their approval row with status 1.
            Assert.All(Db(tenant).Set<T_PF_APPROVE>().ToList(), t => Assert.Equal(1, t.APPROVE_STATUS));
            // An id with no approval row gives false in Data.
            Assert.False((bool)(await Ok(tenant, "api/SE/SEYearTrainPlan/yearTrainPlanAgree?id=" + Guid.NewGuid(), null))["Data"]);

            // certificates to renew, imported from Excel: person, type, name, number, authority, issued, expires, review
            string[] head = { "姓名", "类别", "名称", "编号", "发证机关", "发证日期", "有效期", "复审日期" };
            // An unknown person's name is refused, and the message quotes the name.
            var wrong = await UploadAsync(tenant, "api/SE/SEConfig/GetImportData", new[] { head, new[] { "Nobody", "Welding", "Welder", "W-1", "Bureau", "2024-01-01", "2030-01-01", "2027-01-01" } }, "certs-bad.xlsx");
            Assert.Equal("人员:Nobody未找到", (string)wrong["ErrorMessage"]);
            var imported = await UploadAsync(tenant, "api/SE/SEConfig/GetImportData", new[] { head,
                new[] { "A", "Welding", "Welder", "W-1", "Bureau", "2024-01-01", "2030-01-01", "2027-01-01" },
                new[] { "B", "Welding", "Welder", "W-2", "Bureau", "2024-02-01", "2030-02-01", "2027-02-01" } }, "certs.xlsx");
            using (var db = Db(tenant))
            {
                // The certificates are ordered by number, so W-1 and W-2 line up with A and B.
                var certs = db.Set<T_SE_RENEWAL_TRAIN>().OrderBy(t => t.CERTIFICATE_CODE).ToList();
                Assert.Equal(new[] { (a, "W-1"), (b, "W-2") }, certs.Select(t => (t.USER_ID, t.CERTIFICATE_CODE)));
                // The type column's name resolves to the seeded certificate type's id.
                Assert.All(certs, t => Assert.Equal(welding, t.CERTIFICATE_TYPE_ID));
            }
            // the authority and the dates may be left empty
            await UploadAsync(tenant, "api/SE/SEConfig/GetImportData", new[] { head, new[] { "C", "Welding", "Welder", "W-3", "", "", "", "" } }, "certs-short.xlsx");
            // C's row is stored with a null issue date when the date cells are empty.
            Assert.Single(Db(tenant).Set<T_SE_RENEWAL_TRAIN>().Where(t => t.USER_ID == c && t.ISSUE_DATE == null));
        }

        [Fact]
        public async Task MeetingContentsAreImportedFromExcel()
        {
            // No people are needed here, since meeting contents don't refer to users.
            var tenant = await program.MigratedTenantAsync();
            // The sheet starts with three rows, a title, a note and the header, before any data.
            string[] title = { "会议内容导入" }, note = { "说明" }, head = { "会议内容", "会议类型", "题型", "题目", "选项" };
            // a meeting type the list doesn't know is refused with its row
            var wrong = await UploadAsync(tenant, "api/SC/SCMTContent/GetImportData", new[] { title, note, head, new[] { "Safety", "Tea party", "单选", "PPE worn?", "是 否" } }, "contents-wrong.xlsx");
            // The bad row is reported as row 1, the first data row after the three leading rows.
            Assert.Equal("行：1会议类型有误！", (string)wrong["ErrorMessage"]);

            // the second row continues the content named above it; options split on the separators
            var imported = await UploadAsync(tenant, "api/SC/SCMTContent/GetImportData", new[] { title, note, head,
                new[] { "Safety", "普通会议", "单选", "PPE worn?", "是 否" }, new[] { "", "普通会议", "复选", "Which hazards?", "噪声/粉尘/高温" } }, "contents.xlsx");
            Assert.Equal("导入成功！", (string)imported["Data"]["Data"]);
            using var db = Db(tenant);
            // Both rows end up under a single content name, because the second row's blank name
            // continues the first.
            var name = db.Set<T_SC_MT_CONTENT_NAME>().Single();
            Assert.Equal(("Safety", SCMEETINGTYPE.ORDINARY), (name.NAME, name.MEETINGTYPE));
            var contents = db.Set<T_SC_MT_CONTENT>().OrderBy(t => t.CONTENT_NO).ToList();
            // CONTENT_NO follows the sheet order, 1 then 2, and the question-type cell decides
            // CHECKTYPE.
            Assert.Equal(new[] { ("PPE worn?", CHECKTYPE.RADION, 1), ("Which hazards?", CHECKTYPE.CHECKTYPE, 2) }, contents.Select(t => (t.TITLE, t.CHECKTYPE, t.CONTENT_NO)));
            Assert.All(contents, t => Assert.Equal(name.ID, t.CONTENTNAME_ID));
            // The options split into 2 rows on the space and into 3 rows on the slashes.
            Assert.Equal(new[] { 2, 3 }, contents.Select(c => db.Set<T_SC_MT_CONTENT_DEAL>().Count(t => t.CONTENT_ID == c.ID)));
        }
    }
}
