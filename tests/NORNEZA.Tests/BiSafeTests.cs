/*
 * Tests the BI dashboard, safety-check and statistical-analysis actions end to end. Each test
 * seeds a new tenant database with hand-built entities, posts a request, and checks the returned
 * counts, rates and orderings against values derived from the seeds. Most actions answer with an
 * IsSuccessful/Data envelope, read by Data and Failed. PreShiftMeetingCount uses its own code/data
 * shape, and FormAsync reads the form-posted actions that return a bare array. RiskTenantAsync,
 * SafeTenantAsync and TaskTenantAsync build fixed data sets that several tests share, and static
 * ids tie SafeTenantAsync's rows to the expected orderings.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using static NORNEZA.MS.Domain.Enums.BI.BIEnums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BI dashboards: BIController, BISafeController and the BIStatiscialAnalysis pieces .FormRunAnalyzeAndTotalCount and .PreShiftMeetingAnalysis,
    /// on data written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BiSafeTests : ProgramTestBase
    {
        /// <summary>
        /// Route prefixes for the three controllers under test.
        /// </summary>
        private const string BI = "api/BI/BIController/";
        private const string Safe = "api/BI/BISafe/";
        private const string Stat = "api/BI/BIStatiscialAnalysisController/";

        public BiSafeTests(ProgramFixture program) : base(program)
        {
        }

        private static JToken Data(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result["Data"];
        }

        /// <summary>
        /// Expects a failed result whose ErrorMessage contains the text. An empty text accepts any
        /// error message.
        /// </summary>
        private static void Failed(JObject result, string message)
        {
            Assert.False((bool)result["IsSuccessful"], result.ToString());
            Assert.Contains(message, (string)result["ErrorMessage"]);
        }

        private static int[] Ints(JToken token) => token.Select(t => (int)t).ToArray();

        private static string[] Strings(JToken token) => token.Select(t => (string)t).ToArray();

        /// <summary>
        /// Used by actions bound from form fields instead of a JSON body. The HTTP status is
        /// asserted, and the body is parsed as a JToken because these actions return a bare JSON
        /// array.
        /// </summary>
        private async Task<JToken> FormAsync(string tenant, string path, Dictionary<string, string> form)
        {
            var request = program.Request(HttpMethod.Post, tenant, path);
            request.Content = new FormUrlEncodedContent(form);
            var response = await program.Client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, response.StatusCode + " " + text);
            return JToken.Parse(text);
        }

        #region BIController

        [Fact]
        public async Task PreShiftMeetingCountListsTheMeetingFormsOfTheTenantsOrganization()
        {
            // a tenant the code doesn't name reads the rows of the empty organization
            var tenant = await TenantWithAsync(
                new T_FM_DEPARTMENT_COMPLETION { ORG_ID = Guid.Empty, FORM_NAME = "班前会议", TEAM_NAME = "一班", WAITTING_COUNT = 2, TOTAL_COUNT = 5 },
                new T_FM_DEPARTMENT_COMPLETION { ORG_ID = Guid.Empty, FORM_NAME = "班前会议", TEAM_NAME = "二班", WAITTING_COUNT = 0, TOTAL_COUNT = 3 },
                new T_FM_DEPARTMENT_COMPLETION { ORG_ID = Guid.Empty, FORM_NAME = "岗位当班", TEAM_NAME = "三班", WAITTING_COUNT = 1, TOTAL_COUNT = 1 },
                new T_FM_DEPARTMENT_COMPLETION { FORM_NAME = "班前会议", TEAM_NAME = "四班", WAITTING_COUNT = 1, TOTAL_COUNT = 1 });
            // The body is empty and carries no OrgId.
            var result = await program.PostAsync(tenant, BI + "PreShiftMeetingCount", new { });
            // This action answers with lowercase code and data fields, not the IsSuccessful/Data
            // envelope.
            Assert.Equal(200, (int)result["code"]);
            Assert.Equal(new[] { "班组名称", "待办", "总数" }, Strings(result["data"]["dimensions"]));
            // The rows are sorted by team name because the response order is not asserted. The
            // other form's row (三班) and the row without an explicit empty organization (四班) are
            // expected to be left out.
            var source = result["data"]["source"].Select(t => ((string)t["班组名称"], (int)t["待办"], (int)t["总数"])).OrderBy(t => t.Item1).ToList();
            Assert.Equal(new[] { ("一班", 2, 5), ("二班", 0, 3) }, source);
        }

        [Fact]
        public async Task UserCountCountsTheEnabledUsersOfTheOrganization()
        {
            var tenant = await TenantWithAsync(
                new T_FM_USER { NAME = "a" }, new T_FM_USER { NAME = "b" }, new T_FM_USER { NAME = "c", ENABLE_STATUS = 1 },
                new T_FM_USER { NAME = "d", ORG_ID = Guid.NewGuid() });
            // a and b count. c, with ENABLE_STATUS 1, and d, in another organization, do not,
            // which leaves 2.
            Assert.Equal(2, (int)Data(await program.PostAsync(tenant, BI + "userCount", new { OrgId = Org })));
        }

        [Fact]
        public async Task SavesouceDepartmentSetsTheRisksSourceDepartmentFromTheLiableDepartmentsType()
        {
            var company = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "公司", DEPARTMENT_TYPE = 0 };
            var workshop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "车间", DEPARTMENT_TYPE = 1, PARENT_ID = company.ID };
            var team = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "班组", DEPARTMENT_TYPE = 2, PARENT_ID = workshop.ID };
            // A second type-0 department with no parent, used as a risk's own liable department
            // and as a preset source.
            var other = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "其他", DEPARTMENT_TYPE = 0 };
            var byTeam = new T_HM_EVALUATE_RISK { NAME = "r1", DEPARTMENT_LIABLE_ID = team.ID };
            var byWorkshop = new T_HM_EVALUATE_RISK { NAME = "r2", DEPARTMENT_LIABLE_ID = workshop.ID };
            var byCompany = new T_HM_EVALUATE_RISK { NAME = "r3", DEPARTMENT_LIABLE_ID = other.ID };
            var set = new T_HM_EVALUATE_RISK { NAME = "r4", DEPARTMENT_LIABLE_ID = team.ID, SOURCE_DEPARTMENT_ID = other.ID };
            // STATUS 1 marks this risk as one the action leaves alone.
            var closed = new T_HM_EVALUATE_RISK { NAME = "r5", DEPARTMENT_LIABLE_ID = team.ID, STATUS = 1 };
            var tenant = await TenantWithAsync(company, workshop, team, other, byTeam, byWorkshop, byCompany, set, closed);

            // Data is only true on success, so the effect is checked by reading the risks back.
            Assert.True((bool)Data(await program.PostAsync(tenant, BI + "savesouceDepartment", new { OrgId = Org })));

            // A new context reads the rows exactly as the action stored them.
            using var db = new MigrationContext(program.TenantConn(tenant));
            var source = db.Set<T_HM_EVALUATE_RISK>().ToDictionary(t => t.ID, t => t.SOURCE_DEPARTMENT_ID);
            // Team and workshop risks take their type-0 ancestor, the company. A risk liable to a
            // type-0 department takes that department, an already-set source is kept, and the
            // STATUS 1 risk stays null.
            Assert.Equal(company.ID, source[byTeam.ID]);
            Assert.Equal(company.ID, source[byWorkshop.ID]);
            Assert.Equal(other.ID, source[byCompany.ID]);
            Assert.Equal(other.ID, source[set.ID]);
            Assert.Null(source[closed.ID]);
        }

        /// <summary>
        /// Two companies, two areas, two risk types; risks of every level, hazards, measures and operation links.
        /// </summary>
        private async Task<string> RiskTenantAsync()
        {
            var c1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一公司", DEPARTMENT_TYPE = 0 };
            var c2 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "二公司", DEPARTMENT_TYPE = 0 };
            var a1 = new T_HM_RISK_AREA { ID = Guid.NewGuid(), NAME = "采场" };
            var a2 = new T_HM_RISK_AREA { ID = Guid.NewGuid(), NAME = "选厂" };
            var t1 = new T_HM_RISK_TYPE { ID = Guid.NewGuid(), NAME = "机械伤害" };
            var t2 = new T_HM_RISK_TYPE { ID = Guid.NewGuid(), NAME = "触电" };
            T_HM_EVALUATE_RISK Risk(T_FM_DEPARTMENT c, T_HM_RISK_AREA a, T_HM_RISK_TYPE t, EvaluateLevelEnum level, int status = 0)
                => new T_HM_EVALUATE_RISK { NAME = "r", SOURCE_DEPARTMENT_ID = c.ID, AREA_ID = a.ID, TYPE_ID = t.ID, EVALUATE_LEVEL = level, STATUS = status };
            // Of six risks, only four are open and have a source department. Three hazards include
            // one closed. Three management measures include a repeated name, and there are one
            // individual measure and three operation links over two task levels.
            return await TenantWithAsync(c1, c2, a1, a2, t1, t2,
                Risk(c1, a1, t1, EvaluateLevelEnum.Major), Risk(c1, a1, t1, EvaluateLevelEnum.Lower), Risk(c1, a2, t2, EvaluateLevelEnum.Lower),
                Risk(c2, a1, t1, EvaluateLevelEnum.General), Risk(c2, a1, t1, EvaluateLevelEnum.Large, status: 1),
                new T_HM_EVALUATE_RISK { NAME = "no source", EVALUATE_LEVEL = EvaluateLevelEnum.Major },
                new T_HM_EVALUATE_HAZARD(), new T_HM_EVALUATE_HAZARD(), new T_HM_EVALUATE_HAZARD { STATUS = 1 },
                new T_HM_MANAGEMENT_MEASURES { NAME = "m" }, new T_HM_MANAGEMENT_MEASURES { NAME = "m" }, new T_HM_MANAGEMENT_MEASURES { NAME = "n" },
                new T_HM_INDIVIDUAL_MEASURES { NAME = "p" },
                new T_HM_OPERATION_LINK { TASK_LEVEL = 1 }, new T_HM_OPERATION_LINK { TASK_LEVEL = 2 }, new T_HM_OPERATION_LINK { TASK_LEVEL = 2 });
        }

        [Fact]
        public async Task GetRiskDataCountsTheOpenRisksByCompanyAreaAndMonth()
        {
            var tenant = await RiskTenantAsync();
            var data = Data(await program.PostAsync(tenant, BI + "getRiskData", new { OrgId = Org }));
            // Open risks with a source are c1's three and c2's General. c2's STATUS 1 Large risk
            // and the Major risk without a source are not counted, which gives 4. Two of the three
            // hazards are open.
            Assert.Equal(4, (int)data["RISKTOTALCOUNT"]);
            Assert.Equal(2, (int)data["HAZARDTOTALCOUNT"]);
            Assert.Equal(3, (int)data["MEASURESTOTALCOUNT"]);
            var levels = data["RISKLEVELCOUNTS"].ToDictionary(t => (string)t["NAME"], t => new[] { (int)t["LEVEL1"], (int)t["LEVEL2"], (int)t["LEVEL3"], (int)t["LEVEL4"] });
            // LEVEL1 to LEVEL4 follow Major, Large, General and Lower: c1 has one Major and two
            // Lower, and c2 has one open General.
            Assert.Equal(new[] { 1, 0, 0, 2 }, levels["一公司"]);
            Assert.Equal(new[] { 0, 0, 1, 0 }, levels["二公司"]);
            // an area is listed once, whichever companies have risks in it
            Assert.Equal(new[] { ("选厂", 1), ("采场", 3) }, data["AREACOUNTS"].Select(t => ((string)t["AREANAME"], (int)t["AREACOUNT"])).ToList());
            // the running totals of each month this year, risks (type 0) and hazards (type 1)
            var months = data["DATECOUNTS"];
            // There are two entries for each month from January to now.
            Assert.Equal(2 * DateTime.Now.Month, months.Count());
            // The last two are this month's running totals, 4 risks and 2 hazards. They are sorted
            // because their order is not asserted.
            Assert.Equal(new[] { 4, 2 }, months.Skip(months.Count() - 2).Select(t => (int)t["COUNT"]).OrderByDescending(t => t));
        }

        [Fact]
        public async Task GetRiskPerformanceDataChartsTheRisksByLevelTypeAndTask()
        {
            var tenant = await RiskTenantAsync();
            var data = Data(await program.PostAsync(tenant, BI + "getRiskPerformanceData", new { OrgId = Org }));
            // By level Major, Large, General and Lower the counts are 1, 0, 1 and 2, the same
            // figures as the values in CHARTFXDJ2.
            Assert.Equal(new[] { 1, 0, 1, 2 }, Ints(data["CHARTFXDJ1"]["LEVEL1"]));
            Assert.Equal(new[] { 1, 0, 1, 2 }, data["CHARTFXDJ2"].Select(t => (int)t["value"]));
            // risk types sorted by their totals
            Assert.Equal(new[] { "机械伤害", "触电" }, Strings(data["CHARTLIST"][1]["NAME"]));
            // Operation links by task level: one at level 1, two at level 2, and 0 in the third
            // column.
            Assert.Equal(new[] { 1, 2, 0 }, Ints(data["CHARTZYRW1"]["LEVEL1"]));
        }

        [Fact]
        public async Task GetRiskPerformanceDataCountsEachProductionUnitsOwnRisks()
        {
            var source = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一公司" };
            var team = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一班", DEPARTMENT_TYPE = 2 };
            T_HM_EVALUATE_RISK Risk(int unit, EvaluateLevelEnum level)
                => new T_HM_EVALUATE_RISK { NAME = "r", SOURCE_DEPARTMENT_ID = source.ID, DEPARTMENT_LIABLE_ID = team.ID, LEVEL = FMDepartmentType.班组, MineType = unit, EVALUATE_LEVEL = level };
            var tenant = await TenantWithAsync(source, team, Risk(10, EvaluateLevelEnum.Major), Risk(20, EvaluateLevelEnum.Lower));
            var data = Data(await program.PostAsync(tenant, BI + "getRiskPerformanceData", new { OrgId = Org }));
            // 全公司, 大通区, 露天矿, 选矿厂, 尾矿库
            Assert.Equal(new[] { 0, 0, 1, 0, 0 }, Ints(data["CHARTLIST"][0]["LEVEL1"]));
            // The Lower risk of unit 20 lands in LEVEL4, fourth column.
            Assert.Equal(new[] { 0, 0, 0, 1, 0 }, Ints(data["CHARTLIST"][0]["LEVEL4"]));
            // 尾矿库, 露天矿, 选矿厂, 全公司: a count for each department level, a name for each count
            var units = data["SCDYLIST"];
            Assert.Equal(new[] { "公司", "部门", "车间", "班组" }, Strings(units[1]["NAME"]));
            // Only the second unit's team column holds the Major risk, and every other cell is
            // zero.
            Assert.Equal(new[] { new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 1 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 } }, units.Select(u => Ints(u["LEVEL1"])).ToArray());
            // The second and third units each total one risk.
            Assert.Equal(new[] { 0, 1, 1, 0 }, data["TEAMLIST"].Select(u => Ints(u["TOTAL"]).Sum()).ToArray());
        }

        [Fact]
        public async Task EachEnumValueHasOneNameSoTheRiskChartHasOneColumnALevel()
        {
            var source = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一公司" };
            // Writes one Major risk for each department level, with the source department put
            // first in the row list.
            var tenant = await TenantWithAsync(new[] { FMDepartmentType.公司, FMDepartmentType.部门, FMDepartmentType.车间, FMDepartmentType.班组 }
                .Select(level => (MesEntityBase)new T_HM_EVALUATE_RISK { NAME = "r", SOURCE_DEPARTMENT_ID = source.ID, LEVEL = level, EVALUATE_LEVEL = EvaluateLevelEnum.Major }).Prepend(source).ToArray());
            var chart = Data(await program.PostAsync(tenant, BI + "getRiskPerformanceData", new { OrgId = Org }))["CHARTLIST"][3];
            // The chart has six name columns, and 车间 is not among them.
            Assert.Equal(new[] { "部门", "班组", "公司", "Subspecialty", "Group", "Device" }, Strings(chart["NAME"]));
            // The 部门, 班组 and 公司 risks count once each, and the 车间 risk appears in no column.
            Assert.Equal(new[] { 1, 1, 1, 0, 0, 0 }, Ints(chart["LEVEL1"]));
            // Each listed enum is read through the generic enum endpoint.
            foreach (var name in new[] { "FOUserShiftStatusEnum", "FOPreMeetingStatusEnum", "PFStandardStatus", "FMNoticeStatusEnum", "FMDepartmentType", "EvaluateLevelEnum",
                "SCSystemEditStatus", "SESafeSurveyStatus", "SETestTypeEnum", "SCMEETINGTYPE", "BSPLANCHECKFREQUENCYEnum", "FMTASKTYPE", "EnableStatusEnum", "FMEnableStatus",
                "FMEnableStatusEnum", "FMNoticeStatus", "WFDisableStatusEnum", "SEThreeLevelSafeTrainStatus", "SETrainYesNoEnum", "SETrainRecordStatus", "HMModifyEnum",
                "SETrainNeedSuvey", "SETrainNotifyStatus", "DbOrder" })
            {
                var ids = Data(await program.GetAsync(tenant, "api/PF/Extend/GetEnum?name=" + name)).Select(t => (int)t["ID"]).ToArray();
                // Each enum needs more than one value with no ID repeated, and a failing name is
                // reported with its IDs.
                Assert.True(ids.Length > 1 && ids.Distinct().Count() == ids.Length, name + ": " + string.Join(",", ids));
            }
        }

        [Fact]
        public async Task GetSafeTrainDataReportsThisMonthsTrainingRecords()
        {
            var users = Enumerable.Range(0, 3).Select(i => new T_FM_USER { ID = Guid.NewGuid(), NAME = "u" + i }).ToArray();
            var written = new T_SE_TRAIN_CHECK_TYPE_ENUM { ID = Guid.NewGuid(), NAME = "笔试" };
            var notify = new T_SE_TRAIN_NOTIFY
            {
                ID = Guid.NewGuid(), NAME = "安全规程培训", CHECK_TYPE_ID = written.ID, NEED_EVALUATION = SETrainNeedSuvey.Yes,
                Nav_TrainUserList = users.Select(u => new T_SE_TRAIN_NOTIFY_PERSONS { ID = Guid.NewGuid(), USER_ID = u.ID, ORG_ID = Org }).ToList(),
            };
            var record = new T_SE_TRAIN_RECORD
            {
                ID = Guid.NewGuid(), NOTIFY_ID = notify.ID,
                Nav_Users = users.Take(2).Select(u => new T_SE_TRAIN_RECORD_USER { ID = Guid.NewGuid(), USER_ID = u.ID, ORG_ID = Org }).ToList(),
            };
            var evaluation = new T_SE_TRAINING_EFFECT_EVALUATION
            {
                SURVEY_ID = notify.ID,
                Nav_ResultList = new List<T_SE_TRAINING_EFFECT_EVALUATION_RESULT>
                {
                    new() { ID = Guid.NewGuid(), GOOD_RATION = "60%", BETTER_RATION = "20%", ORG_ID = Org },
                    new() { ID = Guid.NewGuid(), GOOD_RATION = "50%", BETTER_RATION = "10%", ORG_ID = Org },
                },
            };
            var tenant = await TenantWithAsync(users.Concat(new MesEntityBase[]
            {
                written, notify, record, evaluation,
                new T_SE_TRAIN_RECORD_PAPER { RECORD_ID = record.ID, USER_ID = users[0].ID, SCORE = 90 },
                new T_SE_TRAIN_RECORD_PAPER { RECORD_ID = record.ID, USER_ID = users[1].ID, SCORE = 70 },
                new T_SE_TEST(), new T_SE_TEST(), new T_SE_THREE_LEVEL_SAFE_EDU_CARD(),
            }).ToArray());

            // Without Parameter1 the call is refused.
            Failed(await program.PostAsync(tenant, BI + "getSafeTrainData", new { OrgId = Org }), "");
            var data = Data(await program.PostAsync(tenant, BI + "getSafeTrainData", new { OrgId = Org, Parameter1 = DateTime.Today.ToString("yyyy-MM-dd") }));
            Assert.Equal(1, (int)data["NUM2"]);
            Assert.Equal(1, (int)data["NUM3"]);
            Assert.Equal(2, (int)data["NUM7"]);
            var train = data["trainRecords"].Single();
            Assert.Equal("安全规程培训", (string)train["NAME"]);
            // The three notice persons give SHOULD_TRAINER, and the two record users give
            // ACTUAL_TRAINER.
            Assert.Equal(3, (int)train["SHOULD_TRAINER"]);
            Assert.Equal(2, (int)train["ACTUAL_TRAINER"]);
            Assert.Equal("笔试", (string)train["METHOD"]);
            // Of the paper scores 90 and 70, one passes, so the pass rate is 0.5.
            Assert.Equal(0.5, double.Parse((string)train["PASS_RATE"]));
            // The two results' good-plus-better shares, 80 and 60, average to the expected 70.
            Assert.Equal(70, double.Parse((string)train["EFFORT_RATE"]));
            // There is one entry per month of this year so far, and the current month holds the
            // one record.
            Assert.Equal(DateTime.Now.Month, data["dateCountModel"].Count());
            Assert.Equal(1, (int)data["dateCountModel"].Last()["COUNT"]);
        }

        [Fact]
        public async Task GetVersionReadsTheVersionOfTheDefaultDatabase()
        {
            // The "default" connection is used directly, so the version is read from the default
            // database whichever tenant asks.
            var conn = program.TenantConn("default");
            using (var db = new MigrationContext(conn))
            {
                db.Database.Migrate();
                // Earlier rows are removed so that only these two decide the result, and the
                // deleted 0.9 row is passed over.
                db.Set<T_OP_VERSION>().RemoveRange(db.Set<T_OP_VERSION>());
                db.Add(new T_OP_VERSION { ID = Guid.NewGuid(), VERSION_NO = "0.9", IS_DELETED = true });
                db.Add(new T_OP_VERSION { ID = Guid.NewGuid(), VERSION_NO = "1.2.3" });
                db.SaveChanges();
            }
            var tenant = await program.MigratedTenantAsync();
            Assert.Equal("1.2.3", (string)Data(await program.PostAsync(tenant, BI + "getVersion", new { })));
        }

        [Fact]
        public async Task GetNotificationTaskCountsEachFormsTasksSinceTheDate()
        {
            var since = DateTime.Today.AddDays(-10);
            // Task dates are not set, and the creation time goes back daysAgo days, one by
            // default.
            T_FM_NOTIFICATION_TASK NewTask(string form, int status, int daysAgo = 1)
                => new T_FM_NOTIFICATION_TASK { SOURCE_FORMCODE = form, NOTICE_STATUS = status, CREATE_TIME = DateTime.Today.AddDays(-daysAgo) };
            var tenant = await TenantWithAsync(
                new T_PF_FORM { CODE = "F1", NAME = "表单一" }, new T_PF_FORM { CODE = "F2", NAME = "表单二" },
                NewTask("F1", 0), NewTask("F1", 1), NewTask("F1", 2), NewTask("F1", 1, daysAgo: 30));

            // Without a start date the call is refused.
            Failed(await program.PostAsync(tenant, BI + "getNotificationTask", new { OrgId = Org }), "");
            // F2 has no tasks, so the only row is F1's. Its 30-day-old task lies before since.
            var row = Data(await program.PostAsync(tenant, BI + "getNotificationTask", new { OrgId = Org, Parameter1 = since.ToString("yyyy-MM-dd") })).Single();
            Assert.Equal(("F1", "表单一"), ((string)row["NAME1"], (string)row["NAME2"]));
            // F1 has three tasks in the period, with statuses 0, 1 and 2. NAME7 is the total of 3,
            // and NAME4 = 2 and NAME3 = 1 give NAME5 66.67 = 2/3 and NAME6 33.33 = 1/3.
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { (double)row["NAME3"], (double)row["NAME4"], (double)row["NAME7"] });
            Assert.Equal(("66.67", "33.33"), ((string)row["NAME5"], (string)row["NAME6"]));
        }

        [Fact]
        public async Task GetSchedulingShowsTheEnabledTeamsShiftsAroundToday()
        {
            var a = new T_FM_TEAM { ID = Guid.NewGuid(), NAME = "甲班" };
            var b = new T_FM_TEAM { ID = Guid.NewGuid(), NAME = "乙班", ENABLE_STATUS = 1 };
            T_FM_DEPARTMENT_SCHEDULING Shift(T_FM_TEAM team, int day, int hour, bool run)
                => new T_FM_DEPARTMENT_SCHEDULING
                {
                    TEAM_ID = team.ID, DATE_TIME = DateTime.Today.AddDays(day), START_TIME = DateTime.Today.AddDays(day).AddHours(hour),
                    END_TIME = DateTime.Today.AddDays(day).AddHours(hour + 8), RUN_STATUS = run,
                };
            // b is disabled. a runs today from 8 to 16 and has a shift tomorrow from 16 to 24 that
            // is not running.
            var tenant = await TenantWithAsync(a, b, Shift(a, 0, 8, true), Shift(a, 1, 16, false), Shift(b, 0, 0, true));
            // Single holds because the disabled team's shift yields no row.
            var row = Data(await program.PostAsync(tenant, BI + "getScheduling", new { OrgId = Org })).Single();
            Assert.Equal("甲班", (string)row["NAME1"]);
            Assert.StartsWith("1|✔|❌|", (string)row["NAME3"]);
            Assert.StartsWith("1|❌|❌|", (string)row["NAME4"]);
            Assert.Equal("", (string)row["NAME2"]);
            Assert.Equal(8, (int)row["NAME7"]);
        }

        #endregion

        #region BISafeController

        [Fact]
        public async Task GetShowReadsTheSafetyCheckSnapshotOfOneTimeTypeAndUnit()
        {
            var tenant = await TenantWithAsync(
                new T_BI_BSSAFECHECK { TimeType = FilterTimeType.Month, MineType = BSMineTypeEnum.datongqu, TEAMNAME = "B" },
                new T_BI_BSSAFECHECK { TimeType = FilterTimeType.Month, MineType = BSMineTypeEnum.datongqu, TEAMNAME = "A" },
                new T_BI_BSSAFECHECK { TimeType = FilterTimeType.Year, MineType = BSMineTypeEnum.datongqu, TEAMNAME = "C" },
                new T_BI_BSCHECKTYPE { TimeType = FilterTimeType.Month, MineType = BSMineTypeEnum.datongqu, name = "日常检查" },
                new T_BI_SUMMARY { TimeType = FilterTimeType.Month, MineType = BSMineTypeEnum.datongqu, CODE = "BI002_BSSAFECHECK", Count1 = 7 },
                new T_BI_SUMMARY { TimeType = FilterTimeType.Month, MineType = BSMineTypeEnum.datongqu, CODE = "BI001", Count1 = 1 });
            // The (object) cast gives Value the type object in both rules, so the two anonymous
            // objects share one type and can form an array, and unit may be null.
            object Rules(object unit) => new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "Parameter1", Value = (object)"2" }, new { Field = "Parameter2", Value = unit } } } };

            var data = Data(await program.PostAsync(tenant, Safe + "GetShow", Rules("1")));
            // With Parameter1 "2" and unit "1", the Month rows of datongqu come back sorted by
            // TEAMNAME, and the Year row C is left out.
            Assert.Equal(new[] { "A", "B" }, data["listSafeCheck"].Select(t => (string)t["TEAMNAME"]));
            Assert.Equal("日常检查", (string)data["listCheckType"].Single()["name"]);
            // The summary is the BI002_BSSAFECHECK row, not the BI001 row.
            Assert.Equal(7, (int)data["summary"]["Count1"]);
            // a unit that isn't a number gives an empty snapshot; a missing one is refused
            Assert.False(Data(await program.PostAsync(tenant, Safe + "GetShow", Rules("x")))["listSafeCheck"]?.HasValues ?? false);
            Failed(await program.PostAsync(tenant, Safe + "GetShow", Rules(null)), "参数2为空");
        }

        /// <summary>
        /// These ids are fixed for the class, so SafeTenantAsync's rows and the expected orderings
        /// refer to the same values. Each call writes them into a new tenant.
        /// </summary>
        private static readonly Guid L1 = Guid.NewGuid(), L2 = Guid.NewGuid(), M1 = Guid.NewGuid(), M2 = Guid.NewGuid();
        private static readonly Guid P = Guid.NewGuid(), Q = Guid.NewGuid(), D1 = Guid.NewGuid(), D2 = Guid.NewGuid();

        /// <summary>
        /// Two levels and two units (T_FM_ENUMS); check types P (total of details D1, D2) and Q; checks and hazards this year.
        /// </summary>
        private async Task<string> SafeTenantAsync()
        {
            var tl1 = new T_BS_CHECK_TYPE_LEVEL { ID = Guid.NewGuid(), CheckLevel_ENUMS_ID = L1 };
            var tl2 = new T_BS_CHECK_TYPE_LEVEL { ID = Guid.NewGuid(), CheckLevel_ENUMS_ID = L2 };
            // CHECKOBJECT is the unit number, with null for none, and the check time defaults to
            // now.
            T_BS_SAFE_CHECK Check(int? unit, T_BS_CHECK_TYPE_LEVEL level, Guid type, DateTime? time = null)
                => new T_BS_SAFE_CHECK { CHECKOBJECT = unit, CHECK_TYPE_LEVEL_ID = level.ID, CHECK_TYPE_ID = type, CHECKTIME = time ?? DateTime.Now };
            // s1 reports under unit 1 with type D1, and s2 under unit 2 with type Q.
            var s1 = new T_BS_RISK_SUBMIT { ID = Guid.NewGuid(), CHECKOBJECT = (BSMineTypeEnum)1, CHECK_TYPE_ID = D1 };
            var s2 = new T_BS_RISK_SUBMIT { ID = Guid.NewGuid(), CHECKOBJECT = (BSMineTypeEnum)2, CHECK_TYPE_ID = Q };
            T_BS_RISK_SUBMIT_CONTENT Content(T_BS_RISK_SUBMIT submit, int? state, string text)
                => new T_BS_RISK_SUBMIT_CONTENT { SUBMIT_ID = submit.ID, RiskContentState = state, DESCREPTION = text };
            // An audited-finished hazard carries this state value. The other contents carry 0 or
            // null.
            var finished = (int)RiskSubmitContentStatusEnum.AUDIT_FINISH;
            // The unit enums are written out of NUM order, so the expected 露天矿-then-选矿厂 order
            // comes from NUM.
            return await TenantWithAsync(
                new T_FM_ENUMS { ID = L1, CODE = "HMLevleEnum", NAME = "公司级", VALUE = 0, NUM = 1 },
                new T_FM_ENUMS { ID = L2, CODE = "HMLevleEnum", NAME = "部门级", VALUE = 1, NUM = 2 },
                new T_FM_ENUMS { ID = M2, CODE = "BSMineTypeEnum", NAME = "选矿厂", VALUE = 2, NUM = 2 },
                new T_FM_ENUMS { ID = M1, CODE = "BSMineTypeEnum", NAME = "露天矿", VALUE = 1, NUM = 1 },
                new T_BS_CHECK_TYPE { ID = P, NAME = "综合检查", NUM = 1 }, new T_BS_CHECK_TYPE { ID = Q, NAME = "季节性检查", NUM = 2 },
                new T_BS_CHECK_TYPE { ID = D1, NAME = "日常检查", PARENT_ID = P, NUM = 1 }, new T_BS_CHECK_TYPE { ID = D2, NAME = "专项检查", PARENT_ID = P, NUM = 2 },
                new T_BS_CHECK_TYPE_MINETYPE { CHECK_TYPE_ID = P, MINETYPE_ENUMS_ID = M1 }, new T_BS_CHECK_TYPE_MINETYPE { CHECK_TYPE_ID = D1, MINETYPE_ENUMS_ID = M1 },
                new T_BS_CHECK_TYPE_MINETYPE { CHECK_TYPE_ID = Q, MINETYPE_ENUMS_ID = M2 },
                tl1, tl2, Check(1, tl1, D1), Check(1, tl1, D2), Check(2, tl2, Q), Check(1, tl2, D1, DateTime.Now.AddYears(-1)), Check(null, tl1, D1),
                s1, s2, Content(s1, finished, "护栏缺失"), Content(s1, 0, "护栏缺失"), Content(s2, 0, "照明不足"), Content(s2, null, "照明不足"));
        }

        /// <summary>
        /// Months 1..now of this year: 0 but the current month's value.
        /// </summary>
        private static T[] ThisMonth<T>(T value, T zero)
            => Enumerable.Range(1, DateTime.Now.Month).Select(m => m == DateTime.Now.Month ? value : zero).ToArray();

        [Fact]
        public async Task GetBI056MainCountsChecksAndHazardsByUnitLevelAndType()
        {
            var empty = await program.MigratedTenantAsync();
            // A tenant without the enum rows is refused.
            Failed(await program.PostAsync(empty, Safe + "GetBI056Main", new { OrgId = Org }), "获取生成单元、组织层级等枚举信息失败");

            var data = Data(await program.PostAsync(await SafeTenantAsync(), Safe + "GetBI056Main", new { OrgId = Org }));
            // The units follow NUM order even though M2 was written first.
            Assert.Equal(new[] { "露天矿", "选矿厂" }, Strings(data["lisMineTypeOrder"]));
            Assert.Equal(new[] { "公司级", "部门级" }, Strings(data["lisLevelOrder"]));
            // Counts are level by unit. Level 1, unit 1 has D1 and D2, which is 2, and level 2,
            // unit 2 has Q, which is 1.
            Assert.Equal(new[] { new[] { 2, 0 }, new[] { 0, 1 } }, data["Count1_1"].Select(Ints).ToArray());
            Assert.Equal(new[] { "综合检查", "季节性检查", "日常检查", "专项检查" }, Strings(data["lisCheckTypeName"]));
            // Counts are unit by type, in the order 综合, 季节性, 日常, 专项. For unit 1, P = 2 as the
            // total of D1 and D2, with D1 at 1 and D2 at 1, and unit 2 has Q at 1.
            Assert.Equal(new[] { new[] { 2, 0, 1, 1 }, new[] { 0, 1, 0, 0 } }, data["Count3_1"].Select(Ints).ToArray());
            // For hazards, s1's two contents count under D1 and under P's total. s2's state-0
            // content counts under Q, and its null-state content is not counted.
            Assert.Equal(new[] { new[] { 2, 0, 2, 0 }, new[] { 0, 1, 0, 0 } }, data["Count3_2"].Select(Ints).ToArray());
            // Unit 1 has s1's two contents and unit 2 has one, since the null-state content is
            // again left out.
            Assert.Equal(new[] { 2, 1 }, Ints(data["listRiskMineCount1_2"]));
            Assert.Equal(ThisMonth(1, 0), Ints(data["listFinish2_1"]));
            Assert.Equal(ThisMonth(2, 0), Ints(data["listNotFinish2_1"]));
            // This month 1 of 3 is finished, which gives 33.33. Months without hazards show 100.
            Assert.Equal(ThisMonth(33.33m, 100m), data["listFinish2_1Percent"].Select(t => (decimal)t).ToList());
            Assert.Equal(new[] { "护栏缺失", "照明不足" }, Strings(data["ListDescreption2_2"]));
            // 护栏缺失 occurs twice and 照明不足 once, without its null-state copy.
            Assert.Equal(new[] { 2, 1 }, Ints(data["Count2_2"]));
        }

        [Fact]
        public async Task GetBI056_1_1CountsTheQuartersChecksByLevelMonthAndUnit()
        {
            var tenant = await SafeTenantAsync();
            // A non-numeric quarter is refused.
            Failed(await program.PostAsync(tenant, Safe + "GetBI056_1_1", new { OrgId = Org, Keyword = "x" }), "");
            // This is the quarter of the current month; in May, (5 + 2) / 3 = 2.
            var quarter = (DateTime.Now.Month + 2) / 3;
            var data = Data(await program.PostAsync(tenant, Safe + "GetBI056_1_1", new { OrgId = Org, Keyword = quarter.ToString() }));
            // each level: the quarter's months up to now, each month the units in order
            var months = Enumerable.Range(quarter * 3 - 2, 3).Where(m => m <= DateTime.Now.Month).ToList();
            // Builds one pair of unit counts per month, nonzero only in the current month. It
            // reads months when called, so reassigning months below changes its output.
            int[] Flat(int u1, int u2) => months.SelectMany(m => m == DateTime.Now.Month ? new[] { u1, u2 } : new[] { 0, 0 }).ToArray();
            // Level 1 has 2 checks in unit 1, and level 2 has 1 in unit 2.
            Assert.Equal(new[] { Flat(2, 0), Flat(0, 1) }, data["Count"].Select(Ints).ToArray());
            // no quarter: the months of this year up to now
            var year = Data(await program.PostAsync(tenant, Safe + "GetBI056_1_1", new { OrgId = Org }));
            months = Enumerable.Range(1, DateTime.Now.Month).ToList();
            Assert.Equal(new[] { Flat(2, 0), Flat(0, 1) }, year["Count"].Select(Ints).ToArray());
        }

        [Fact]
        public async Task GetBI056_1_2CountsEveryHazardByUnitAndMonth()
        {
            var data = Data(await program.PostAsync(await SafeTenantAsync(), Safe + "GetBI056_1_2", new { OrgId = Org }));
            // Here s2's null-state content counts too, so each unit has 2 this month.
            Assert.Equal(new[] { ThisMonth(2, 0), ThisMonth(2, 0) }, data["ListCount"].Select(Ints).ToArray());
        }

        [Fact]
        public async Task GetBI056_2_1SplitsTheHazardsIntoRectifiedAndOpenByUnit()
        {
            var data = Data(await program.PostAsync(await SafeTenantAsync(), Safe + "GetBI056_2_1", new { OrgId = Org }));
            // Unit 1 has one finished content, and unit 2 has none.
            Assert.Equal(new[] { ThisMonth(1, 0), ThisMonth(0, 0) }, data["listFinish2_1"].Select(Ints).ToArray());
            // Each unit has one open content; s2's null-state content is not counted.
            Assert.Equal(new[] { ThisMonth(1, 0), ThisMonth(1, 0) }, data["listNotFinish2_1"].Select(Ints).ToArray());
            // Unit 1 is 1 of 2 = 50 and unit 2 is 0, while months without hazards show 100.
            Assert.Equal(new[] { ThisMonth(50m, 100m), ThisMonth(0m, 100m) }, data["listFinish2_1Percent"].Select(l => l.Select(t => (decimal)t).ToArray()).ToArray());
        }

        [Fact]
        public async Task GetBI056_2_2ListsEachUnitsMostFrequentHazards()
        {
            var data = Data(await program.PostAsync(await SafeTenantAsync(), Safe + "GetBI056_2_2", new { OrgId = Org }));
            // Each unit lists its single description, and unit 2's count includes both 照明不足
            // contents.
            Assert.Equal(new[] { new[] { "护栏缺失" }, new[] { "照明不足" } }, data["ListDescreption"].Select(Strings).ToArray());
            Assert.Equal(new[] { new[] { 2 }, new[] { 2 } }, data["ListCount"].Select(Ints).ToArray());
        }

        [Fact]
        public async Task GetBI056_3_1And3_2CountByTheUnitsCheckTypesAndMonth()
        {
            var tenant = await SafeTenantAsync();
            var checks = Data(await program.PostAsync(tenant, Safe + "GetBI056_3_1", new { OrgId = Org }));
            // Types are linked to units through T_BS_CHECK_TYPE_MINETYPE and kept in NUM order. D2
            // has no link, so it is not listed.
            Assert.Equal(new[] { new[] { "综合检查", "日常检查" }, new[] { "季节性检查" } }, checks["lisMineCheckTypeOrder"].Select(Strings).ToArray());
            // In unit 1, P is 2 because D2's check rolls into its parent, and D1 is 1.
            Assert.Equal(new[] { ThisMonth(2, 0), ThisMonth(1, 0) }, checks["Count3_1"][0].Select(Ints).ToArray());
            Assert.Equal(new[] { ThisMonth(1, 0) }, checks["Count3_1"][1].Select(Ints).ToArray());

            var hazards = Data(await program.PostAsync(tenant, Safe + "GetBI056_3_2", new { OrgId = Org }));
            Assert.Equal(new[] { new[] { "综合检查", "日常检查" }, new[] { "季节性检查" } }, hazards["lisMineCheckType"].Select(Strings).ToArray());
            // Hazards give P and D1 both 2 from s1's two contents, and Q 1.
            Assert.Equal(new[] { ThisMonth(2, 0), ThisMonth(2, 0) }, hazards["Count3_1"][0].Select(Ints).ToArray());
            Assert.Equal(new[] { ThisMonth(1, 0) }, hazards["Count3_1"][1].Select(Ints).ToArray());
        }

        #endregion

        #region BIStatiscialAnalysisController .FormRunAnalyzeAndTotalCount and .PreShiftMeetingAnalysis

        /// <summary>
        /// Department D with team T below it and another department O; a user in each; tasks of every status.
        /// </summary>
        private async Task<string> TaskTenantAsync()
        {
            var d = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一车间" };
            var t = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一班", PARENT_ID = d.ID };
            var o = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "二车间" };
            var ud = new T_FM_USER { ID = Guid.NewGuid(), NAME = "张三", DEPARTMENT_ID = d.ID };
            var ut = new T_FM_USER { ID = Guid.NewGuid(), NAME = "李四", DEPARTMENT_ID = t.ID };
            var uo = new T_FM_USER { ID = Guid.NewGuid(), NAME = "王五", DEPARTMENT_ID = o.ID };
            // The task dates run from today to tomorrow, and the creation time goes back daysAgo
            // days.
            T_FM_NOTIFICATION_TASK NewTask(string title, T_FM_USER user, int status, int daysAgo = 0)
                => new T_FM_NOTIFICATION_TASK { NOTICE_TITLE = title, USER_ID = user.ID, NOTICE_STATUS = status, CREATE_TIME = DateTime.Now.AddDays(-daysAgo), TASK_STARTDT = DateTime.Today, TASK_ENDDT = DateTime.Today.AddDays(1) };
            // The three unfinished statuses are spread over the team, the department and the other
            // department, alongside one task with status 1 and an old open task.
            return await TenantWithAsync(d, t, o, ud, ut, uo,
                NewTask("班组待办", ut, (int)FMNoticeStatusEnum.未办理), NewTask("车间转办", ud, (int)FMNoticeStatusEnum.Transferred),
                NewTask("外部请示", uo, (int)FMNoticeStatusEnum.Requested), NewTask("已办", ut, 1), NewTask("早前待办", ut, 0, daysAgo: 40));
        }

        /// <summary>
        /// The period runs from days before today through tomorrow; the default of 5 spans seven
        /// days.
        /// </summary>
        private static object Period(int days = 5)
            => new { OrgId = Org, Parameter1 = DateTime.Today.AddDays(-days).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") };

        [Fact]
        public async Task GetFormRunAnalyzeListsTheUnfinishedTasks()
        {
            var tenant = await TaskTenantAsync();
            Failed(await program.PostAsync(tenant, Stat + "GetFormRunAnalyze", new { OrgId = Org }), "请先选择开始时间");
            // Forty days back through tomorrow is 42 days, so the call is refused.
            Failed(await program.PostAsync(tenant, Stat + "GetFormRunAnalyze", Period(days: 40)), "查询时间不能超过32天");

            var rows = Data(await program.PostAsync(tenant, Stat + "GetFormRunAnalyze", Period()));
            var byTitle = rows.ToDictionary(r => (string)r["NAME"], r => ((string)r["CREATE_NAME"], (string)r["DEPARTMENT_NAME"]));
            // All four unfinished tasks are listed, including the one created 40 days ago. The
            // status-1 task is left out.
            Assert.Equal(new[] { "外部请示", "早前待办", "班组待办", "车间转办" }, byTitle.Keys.OrderBy(k => k));
            // The creator and department names come from the task's user.
            Assert.Equal(("李四", "一班"), byTitle["班组待办"]);
            Assert.Equal(("张三", "一车间"), byTitle["车间转办"]);

            var transferred = Data(await program.PostAsync(tenant, Stat + "GetFormRunAnalyze",
                new { OrgId = Org, Parameter1 = DateTime.Today.ToString("yyyy-MM-dd"), Parameter2 = DateTime.Today.ToString("yyyy-MM-dd"), Parameter3 = "5" })).Single();
            Assert.Equal(("车间转办", "Transferred"), ((string)transferred["NAME"], (string)transferred["STATUS_NAME"]));
        }

        [Fact]
        public async Task GetFormRunAnalyzeDayListsTheDepartmentsUnfinishedTasksOfThePeriod()
        {
            var tenant = await TaskTenantAsync();
            // Without Keyword naming a department, the call is refused.
            Failed(await program.PostAsync(tenant, Stat + "GetFormRunAnalyzeDay",
                new { OrgId = Org, Parameter1 = DateTime.Today.ToString("yyyy-MM-dd"), Parameter2 = DateTime.Today.ToString("yyyy-MM-dd") }), "未传入组织");
            Failed(await program.PostAsync(tenant, Stat + "GetFormRunAnalyzeDay",
                new { OrgId = Org, Keyword = "三车间", Parameter1 = DateTime.Today.ToString("yyyy-MM-dd"), Parameter2 = DateTime.Today.ToString("yyyy-MM-dd") }), "组织三车间不存在");

            var body = new { OrgId = Org, Keyword = "一车间", Parameter1 = DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") };
            var rows = Data(await program.PostAsync(tenant, Stat + "GetFormRunAnalyzeDay", body));
            // Only 一车间's own task and its team's task appear. The other department's task and the
            // 40-day-old task are left out here.
            Assert.Equal(new[] { "班组待办", "车间转办" }, rows.Select(r => (string)r["NAME"]).OrderBy(n => n));
            Assert.Equal("一班", (string)rows.Single(r => (string)r["NAME"] == "班组待办")["DEPARTMENT_NAME"]);
        }

        [Fact]
        public async Task GetTotalCountCountsTheFieldFormsAndTheirFinishRates()
        {
            var tenant = await TenantWithAsync(
                new T_FO_PRE_SHIFT_MEETING_RECORD { PRE_MEETING_STATUS = FOPreMeetingStatusEnum.Finish }, new T_FO_PRE_SHIFT_MEETING_RECORD(),
                new T_FO_PRE_SHIFT_MEETING_RECORD { IS_DELETED = true },
                new T_FO_CHANGE_SHIFT_RECORD { SHIFT_STATUS = 3 }, new T_FO_CHANGE_SHIFT_RECORD { SHIFT_STATUS = 1 },
                new T_FO_CURRENT_CLASS_RECORD { SHIFT_STATUS = 4 }, new T_FO_CURRENT_CLASS_RECORD { SHIFT_STATUS = 4 }, new T_FO_CURRENT_CLASS_RECORD { SHIFT_STATUS = 1 },
                new T_HM_OPERATION_LINK(), new T_FO_JOB_EVENT_RECORD(), new T_FO_JOB_EVENT_RECORD(), new T_FO_TEAM_ACTIVITY());
            var data = Data(await program.PostAsync(tenant, Stat + "GetTotalCount", new { OrgId = Org }));
            // The counts match two live pre-shift meetings (the deleted one is not counted), three
            // current-class records, two change-shift records and one team activity.
            Assert.Equal(new[] { 2, 0, 1, 3, 2, 1 }, new[] { "ordinaryCount", "crucialCount", "activityCount", "postCount", "postChangeCount", "taskCount" }.Select(k => (int)data[k]));
            // Rates are whole-percent strings: 1 of 2 meetings finished gives 50, 2 of 3
            // current-class records at status 4 give 67, and 1 of 2 change-shift records at status
            // 3 give 50.
            Assert.Equal(new[] { "50", "67", "50" }, new[] { "shiftMeetingFinishRate", "postFinishRate", "postChangeFinishRate" }.Select(k => (string)data[k]));
        }

        [Fact]
        public async Task GetWorkingSafetyPretaskListsTheNewestTrainingAndMeetingForms()
        {
            var notify = new T_SE_TRAIN_NOTIFY { ID = Guid.NewGuid(), NAME = "通知一", STATUS = SETrainNotifyStatus.Finish };
            var request = new T_HM_REQUEST { ID = Guid.NewGuid(), NAME = "辨识要求" };
            var dep = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "一车间" };
            var user = new T_FM_USER { ID = Guid.NewGuid(), NAME = "张三", DEPARTMENT_ID = dep.ID };
            // The six surveys are created a minute apart, with 调查1 the newest.
            var surveys = Enumerable.Range(1, 6).Select(i => new T_SE_TRAIN_SURVEY { NAME = "调查" + i, LAUNCH_USER_ID = user.ID, CREATER_ID = user.ID, CREATE_TIME = DateTime.Now.AddMinutes(-i) });
            var tenant = await TenantWithAsync(surveys.Concat(new MesEntityBase[]
            {
                dep, user, notify, request,
                new T_SE_YEAR_TRAIN_PLAN { PLAN_NAME = "年度计划" },
                new T_HM_RISK_RECORD { CODE = "RR-1", REQUEST_ID = request.ID },
                new T_SE_TRAIN_RECORD { NOTIFY_ID = notify.ID, STATUS = SETrainRecordStatus.END },
            }).ToArray());
            var rows = await FormAsync(tenant, Stat + "GetWorkingSafetyPretask", new Dictionary<string, string> { ["OrgId"] = Org.ToString() });
            // The five newest surveys come first and 调查6 is dropped. Then come the year plan, the
            // risk record by CODE, and the notice name twice: once for the notice and once for the
            // training record pointing at it.
            Assert.Equal(new[] { "调查1", "调查2", "调查3", "调查4", "调查5", "年度计划", "RR-1", "通知一", "通知一" }, rows.Select(r => (string)r["NAME"]));
            // The first row's creator and department come from the survey's user.
            Assert.Equal(("张三", "一车间"), ((string)rows[0]["CREATE_NAME"], (string)rows[0]["DEPARTMENT_NAME"]));
        }

        [Fact]
        public async Task GetWorkingQualityRanksTheTeamsByOnTimeRate()
        {
            var a = Guid.NewGuid();
            var b = Guid.NewGuid();
            // Each row is one form's totals for a team, stamped with a department name and a
            // creation time.
            T_FM_DEPARTMENT_COMPLETION Row(Guid team, string name, string form, int total, int onTime, string dept = "一车间", int daysAgo = 0)
                => new T_FM_DEPARTMENT_COMPLETION { TEAM_ID = team, TEAM_NAME = name, DEPARTMENT_NAME = dept, FORM_NAME = form, TOTAL_COUNT = total, ONTIME_COUNT = onTime, CREATE_TIME = DateTime.Now.AddDays(-daysAgo) };
            var tenant = await TenantWithAsync(
                Row(a, "甲班", "班前会议", 5, 4), Row(a, "甲班", "岗位当班", 5, 3), Row(b, "乙班", "班前会议", 4, 1),
                Row(a, "甲班", "岗位交接班", 5, 5, daysAgo: 10), Row(Guid.NewGuid(), "丙班", "班前会议", 1, 1, dept: "二车间"));
            var rows = await FormAsync(tenant, Stat + "GetWorkingQuality", new Dictionary<string, string>
            {
                ["OrgId"] = Org.ToString(), ["Keyword"] = "一车间", ["TimeStart"] = DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"),
            });
            // a team once, its post rows of the period folded into its rate
            Assert.Equal(new[] { ("甲班", 0.7, 1), ("乙班", 0.25, 2) }, rows.Select(r => ((string)r["TEAM_NAME"], Math.Round((double)r["CALC"], 2), (int)r["NUM"])));
        }

        #endregion
    }
}
