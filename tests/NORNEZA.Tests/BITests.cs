using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Entities.SC.BI;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BI statistics (BIStatiscialAnalysisController) on data written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BITests : ProgramTestBase
    {

        public BITests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Rows kept as given: no creation time is filled in.
        /// </summary>
        private new async Task<string> TenantWithAsync(params MesEntityBase[] rows)
        {
            var tenant = await program.MigratedTenantAsync();
            using var db = new MigrationContext(program.TenantConn(tenant));
            foreach (var row in rows)
            {
                if (row.ID == Guid.Empty)
                    row.ID = Guid.NewGuid();
                row.ORG_ID ??= Org;
                db.Add(row);
            }
            db.SaveChanges();
            return tenant;
        }

        private static List<(string, int)> Levels(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result["Data"].Select(t => ((string)t["RISK_LEVEL"], (int)t["COUNT"])).ToList();
        }

        [Fact]
        public async Task LicenseJobsAreCountedByApprovalLevel()
        {
            var tenant = await TenantWithAsync(
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 1 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 1 },
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 2 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 0 },
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 7 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 4, IS_DELETED = true });
            var expected = new List<(string, int)> { ("一级审批", 2), ("二级审批", 1), ("三级审批", 0), ("四级审批", 0), ("无审批层级", 1) };
            Assert.Equal(expected, Levels(await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/GetLicenseJob", new { OrgId = Org })));
            Assert.Equal(expected, Levels(await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/GetApprovalAuditLevel", new { OrgId = Org })));
        }

        /// <summary>
        /// A logged callback that was not run: its interface is the program's route and its id the unit's.
        /// </summary>
        private static T_PF_SYS_LOG CallBackLog(string callBack, string id)
            => new T_PF_SYS_LOG { LOG_TYPE = 80, LOG_DATA = "未执行回调：" + callBack + "ID DATA_ID(" + id + ")" };

        private async Task RetriesCallBacksAsync(Func<string, Task<JObject>> run)
        {
            var unit = new T_FM_UNIT { ID = Guid.NewGuid(), CODE = "KG", NAME = "Kilogram" };
            var done = CallBackLog("FM/Unit/Delete", unit.ID.ToString());
            var unknown = CallBackLog("FM/Nothing/BackUpdate", Guid.NewGuid().ToString());
            var unparsed = new T_PF_SYS_LOG { LOG_TYPE = 80, LOG_DATA = "未执行回调 without separators" };
            var other = new T_PF_SYS_LOG { LOG_TYPE = 81, LOG_DATA = "已执行回调：FM/Unit/DeleteID DATA_ID(" + unit.ID + ")" };
            var tenant = await TenantWithAsync(unit, done, unknown, unparsed, other);

            await run(tenant);

            using var db = new MigrationContext(program.TenantConn(tenant));
            var logs = db.Set<T_PF_SYS_LOG>().ToDictionary(t => t.ID);
            Assert.Equal(81, logs[done.ID].LOG_TYPE);
            Assert.StartsWith("已执行回调：", logs[done.ID].LOG_DATA);
            Assert.Equal(82, logs[unknown.ID].LOG_TYPE);
            Assert.StartsWith("未执行回调且跑批失败：", logs[unknown.ID].LOG_DATA);
            Assert.Equal(80, logs[unparsed.ID].LOG_TYPE);
            Assert.Equal(other.LOG_DATA, logs[other.ID].LOG_DATA);
            Assert.Empty(db.Set<T_FM_UNIT>());
        }

        [Fact]
        public async Task ExecuteLogRunsTheLoggedCallBacks()
            => await RetriesCallBacksAsync(async tenant =>
            {
                var result = await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/ExecuteLog", new { OrgId = Org });
                Assert.True((bool)result["IsSuccessful"] && (bool)result["Data"], result.ToString());
                return result;
            });

        [Fact]
        public async Task ShowCallBackLogRunsTheLoggedCallBacks()
            => await RetriesCallBacksAsync(async tenant =>
            {
                var response = await program.Client.SendAsync(program.Request(HttpMethod.Get, tenant, "api/BI/BIStatiscialAnalysisController/ShowCallBackLog?OrgId=" + Org));
                Assert.Equal("true", await response.Content.ReadAsStringAsync());
                return null;
            });

        private const string Api = "api/BI/BIStatiscialAnalysisController/";

        [Fact]
        public async Task LoginInfosGroupTheLastMonthsLoginsOfTheUser()
        {
            var now = DateTime.Now;
            var tenant = await TenantWithAsync(
                new T_BI_LOGIN_RECORD { USER_ID = Me, FROM = "APP", VERSION = "1", CREATE_TIME = now.AddHours(-1) },
                new T_BI_LOGIN_RECORD { USER_ID = Me, FROM = "APP", VERSION = "2", CREATE_TIME = now.AddDays(-3) },
                new T_BI_LOGIN_RECORD { USER_ID = Me, FROM = "PC", VERSION = "3", CREATE_TIME = now.AddDays(-3) },
                new T_BI_LOGIN_RECORD { USER_ID = Me, FROM = "PC", CREATE_TIME = now.AddMonths(-2) },
                new T_BI_LOGIN_RECORD { USER_ID = Guid.NewGuid(), FROM = "PC", CREATE_TIME = now.AddHours(-1) },
                new T_FM_USER { ID = Me, NAME = "tester", ENABLE_STATUS = 0 });

            var data = (await program.PostAsync(tenant, Api + "GetLoginInfos", new { }))["Data"];
            Assert.Equal(new[] { "1", "2", "3" }, data["retDetailData"].Select(t => (string)t["VERSION"]).OrderBy(v => v));
            Assert.Equal("1", (string)data["retDetailData"][0]["VERSION"]);
            Assert.Equal(2, (int)data["groupData"].Single(t => (string)t["FROM"] == "APP")["QTY"]);
            Assert.Equal(1, (int)data["groupData"].Single(t => (string)t["FROM"] == "PC")["QTY"]);
            Assert.Equal(3, data["retChartData"].Sum(t => (int)t["QTY"]));
            Assert.Equal(2, (int)data["retChartData"].Single(t => ((DateTime)t["CREATE_TIME"]).Date == now.AddDays(-3).Date)["QTY"]);

            // Another user named by Keyword: the same rules over that user's logins.
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, Api + "GetLoginInfos", new { Keyword = "tester" }))["Data"]["retDetailData"]).Count);
            var unknown = await program.PostAsync(tenant, Api + "GetLoginInfos", new { Keyword = "nobody" });
            Assert.False((bool)unknown["IsSuccessful"]);
        }

        [Fact]
        public async Task CermlListCarriesTheLastRateIntoLaterEmptyMonths()
        {
            T_BI_DEPARTMENT_MONTH_RUN Month(string name, int month, string rate, string normal)
                => new T_BI_DEPARTMENT_MONTH_RUN { DEPARTMENT_NAME = name, MONTH = new DateTime(2026, month, 1), FINISH_RATE = rate, NORMAL_FINISH_RATE = normal };
            var tenant = await TenantWithAsync(Month("Shop", 1, "80", "70"), Month("Shop", 2, "0", "0"), Month("Shop", 3, "0", "0"),
                Month("Shop", 4, "90", "90"), Month("Other", 2, "10", "10"));

            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "SearchCermlList?Parameter1=2026-01-01&Parameter2=2026-04-01&Keyword=Shop", new { }));
            var rows = JArray.Parse(await response.Content.ReadAsStringAsync());
            Assert.Equal(new[] { "80", "80", "80" }, rows.Select(t => (string)t["FINISH_RATE"]));
            Assert.Equal(new[] { "70", "70", "70" }, rows.Select(t => (string)t["NORMAL_FINISH_RATE"]));

            response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "SearchCermlList?Parameter1=2026-01-01&Parameter2=2026-04-01", new { }));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, response.StatusCode);
        }

        [Fact]
        public async Task DepartmentMonthRunRatesEachUsersTasksByMonth()
        {
            var a = new T_FM_USER { NAME = "A", CODE = "a", ENABLE_STATUS = 0 };
            var b = new T_FM_USER { NAME = "B", CODE = "b", ENABLE_STATUS = 0 };
            var admin = new T_FM_USER { NAME = "Admin", CODE = "admin", ENABLE_STATUS = 0 };
            a.ID = Guid.NewGuid(); b.ID = Guid.NewGuid(); admin.ID = Guid.NewGuid();
            T_FM_NOTIFICATION_TASK Task(T_FM_USER user, int month, int status, int type = 0)
                => new T_FM_NOTIFICATION_TASK { USER_ID = user.ID, TASK_STARTDT = new DateTime(2026, month, 10), TASK_ENDDT = new DateTime(2026, month, 20), NOTICE_STATUS = status, NOTICE_TYPE = type };
            var tenant = await TenantWithAsync(a, b, admin, Task(a, 1, 1), Task(a, 1, 0), Task(a, 2, 2), Task(b, 2, 1),
                Task(b, 2, 0, type: 2), Task(admin, 1, 1), Task(a, 3, 1));

            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "LoadDepartmentMonthRunData?Parameter1=2026-01-01&Parameter2=2026-02-28&OrgId=" + Org, new { }));
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, response.StatusCode + text);
            var rows = JObject.Parse(text)["groupData"];
            Assert.True(rows != null, text);
            string Row(string name, int month) => rows.Where(t => (string)t["DEPARTMENT_NAME"] == name && ((DateTime)t["MONTH"]).Month == month)
                .Select(t => t["TOTAL_QTY"] + "/" + t["FINISH_RATE"] + "/" + t["NORMAL_FINISH_RATE"]).Single();
            Assert.Equal(4, rows.Count());
            Assert.Equal(2, ((DateTime)rows[0]["MONTH"]).Month);
            Assert.Equal("2/50.0/50.0", Row("A", 1));
            Assert.Equal("1/100.0/0.0", Row("A", 2));
            Assert.Equal("0/0/0", Row("B", 1));
            Assert.Equal("1/100.0/100.0", Row("B", 2));

            // GetAllPersonAnalyze gives the same rows per user and month.
            var all = (await program.PostAsync(tenant, Api + "GetAllPersonAnalyze", new { Parameter1 = "2026-01-01", Parameter2 = "2026-02-28", OrgId = Org }))["Data"]["groupData"];
            Assert.Equal(rows.Select(t => t["DEPARTMENT_NAME"] + "/" + t["MONTH"] + "/" + t["TOTAL_QTY"] + "/" + t["FINISH_RATE"] + "/" + t["NORMAL_FINISH_RATE"]).OrderBy(t => t),
                all.Select(t => t["DEPARTMENT_NAME"] + "/" + t["MONTH"] + "/" + t["TOTAL_QTY"] + "/" + t["FINISH_RATE"] + "/" + t["NORMAL_FINISH_RATE"]).OrderBy(t => t));
            Assert.False((bool)(await program.PostAsync(tenant, Api + "GetAllPersonAnalyze", new { Parameter1 = "2026-01-01" }))["IsSuccessful"]);

            response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "LoadDepartmentMonthRunData?Parameter1=2026-01-01&Parameter2=2026-07-01", new { }));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, response.StatusCode);
        }

        private static T_BI_NOTIFICATION_TASK_NEW BiTask(int status, Guid? dept = null, Guid? shop = null, Guid? cls = null, string mould = null, int daysAgo = 1)
            => new T_BI_NOTIFICATION_TASK_NEW { NOTICE_STATUS = status, DEPT_DEPARTMENT_ID = dept, SHOP_DEPARTMENT_ID = shop, CLASS_DEPARTMENT_ID = cls, MOUDLE_NAME = mould, USER_ID = Me, CREATE_DATE = DateTime.Now.AddDays(-daysAgo) };

        private static string Rates(JToken row) => row["TOTAL_QTY"] + "/" + row["FINISH_QTY"] + "/" + row["OVER_FINISH_QTY"] + "/" + row["UNFINISH_QTY"] + "/" + row["FINISH_RATE"] + "/" + row["NORMAL_FINISH_RATE"];

        [Fact]
        public async Task SystemRunSummaryCountsTasksAtEachDepartmentLevel()
        {
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Dept", DEPARTMENT_TYPE = 0 };
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Shop", DEPARTMENT_TYPE = 1, PARENT_ID = dept.ID };
            var team = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Team", DEPARTMENT_TYPE = 2, PARENT_ID = shop.ID };
            var tenant = await TenantWithAsync(dept, shop, team, BiTask(1, dept.ID, shop.ID, team.ID), BiTask(2, dept.ID, shop.ID),
                BiTask(0, dept.ID), BiTask(1, dept.ID, daysAgo: 40));
            var range = "?Parameter1=" + DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd") + "&Parameter2=" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetEntities" + range, new { }));
            var rows = JArray.Parse(await response.Content.ReadAsStringAsync());
            JToken Row(T_FM_DEPARTMENT d) => rows.Single(t => (string)t["DEPARTMENT_ID"] == d.ID.ToString());
            Assert.Equal(3, rows.Count);
            Assert.Equal("3/1/1/1/67/33", Rates(Row(dept)));
            Assert.Equal("2/1/1/0/100/50", Rates(Row(shop)));
            Assert.Equal("1/1/0/0/100/100", Rates(Row(team)));
            Assert.Equal(new[] { "Dept", "Shop", "Team" }, new[] { Row(dept), Row(shop), Row(team) }.Select(t => (string)t["DEPARTMENT_NAME"]));
            Assert.Equal(new[] { 0, 1, 2 }, new[] { Row(dept), Row(shop), Row(team) }.Select(t => (int)t["DEPARTMENT_TYPE"]));
            Assert.Equal(shop.ID.ToString(), (string)Row(team)["PARENT_DEPARTMENT_ID"]);

            // GetDepartmentAnalyzeNew: the same counts at each level.
            var analyze = (await program.PostAsync(tenant, Api + "GetDepartmentAnalyzeNew", new { Parameter1 = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") }))["Data"];
            Assert.Equal(rows.Select(t => t["DEPARTMENT_ID"] + Rates(t)).OrderBy(t => t), analyze.Select(t => t["DEPARTMENT_ID"] + Rates(t)).OrderBy(t => t));
            // a period ending on the tasks' day holds the whole day
            var toTheirDay = (await program.PostAsync(tenant, Api + "GetDepartmentAnalyzeNew", new { Parameter1 = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") }))["Data"];
            Assert.Equal("3/1/1/1/67/33", Rates(toTheirDay.Single(t => (string)t["DEPARTMENT_ID"] == dept.ID.ToString())));

            var tooOld = "?Parameter1=" + DateTime.Now.AddMonths(-7).ToString("yyyy-MM-dd") + "&Parameter2=" + DateTime.Now.ToString("yyyy-MM-dd");
            response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetEntities" + tooOld, new { }));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, response.StatusCode);
        }

        [Fact]
        public async Task DepartStatisticalInfoSummarisesDepartmentsAndModulesButNotTheCompany()
        {
            var company = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Company", DEPARTMENT_TYPE = 3 };
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Dept", DEPARTMENT_TYPE = 0, PARENT_ID = company.ID };
            var tenant = await TenantWithAsync(company, dept, BiTask(1, dept.ID, mould: "M1"), BiTask(2, dept.ID, mould: "M1"),
                BiTask(3, dept.ID, mould: "M2"), BiTask(1, company.ID, mould: "M1"), BiTask(1, mould: "M1"));
            var range = "?Parameter1=" + DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd") + "&Parameter2=" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            var result = await program.GetAsync(tenant, Api + "GetDepartStatisticalInfo_New" + range);
            Assert.Equal("3/1/1/0/67/33", Rates(((JArray)result["departData"]).Single()));
            Assert.Equal("Dept", (string)result["departData"][0]["DEPARTMENT_NAME"]);
            Assert.Equal("2/1/1/0/100/50", Rates(result["mouldData"].Single(t => (string)t["MOUDLE_NAME"] == "M1")));
            Assert.Equal("1/0/0/1/0/0", Rates(result["mouldData"].Single(t => (string)t["MOUDLE_NAME"] == "M2")));

            // GetDepartMouldInfos: the same summaries.
            var mould = (await program.PostAsync(tenant, Api + "GetDepartMouldInfos", new { Parameter1 = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") }))["Data"];
            Assert.Equal(result["departData"].Select(Rates), mould["departData"].Select(Rates));
            Assert.Equal(result["mouldData"].Select(t => t["MOUDLE_NAME"] + Rates(t)).OrderBy(t => t), mould["mouldData"].Select(t => t["MOUDLE_NAME"] + Rates(t)).OrderBy(t => t));
            Assert.False((bool)(await program.PostAsync(tenant, Api + "GetDepartMouldInfos", new { Parameter1 = "2026-01-01", Parameter2 = "2027-01-01" }))["IsSuccessful"]);
            // a period ending on the tasks' day holds the whole day
            var toTheirDay = "?Parameter1=" + DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd") + "&Parameter2=" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            Assert.Equal("3/1/1/0/67/33", Rates(((JArray)(await program.GetAsync(tenant, Api + "GetDepartStatisticalInfo_New" + toTheirDay))["departData"]).Single()));
            var mouldToTheirDay = (await program.PostAsync(tenant, Api + "GetDepartMouldInfos", new { Parameter1 = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") }))["Data"];
            Assert.Equal("3/1/1/0/67/33", Rates(((JArray)mouldToTheirDay["departData"]).Single()));
            // a full year is allowed
            Assert.True((bool)(await program.PostAsync(tenant, Api + "GetDepartMouldInfos", new { Parameter1 = "2026-01-01", Parameter2 = "2026-12-31" }))["IsSuccessful"]);
            await program.GetAsync(tenant, Api + "GetDepartStatisticalInfo_New?Parameter1=2026-01-01&Parameter2=2026-12-31");

            var response = await program.Client.SendAsync(program.Request(HttpMethod.Get, tenant, Api + "GetDepartStatisticalInfo_New?Parameter1=2026-01-01"));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, response.StatusCode);
        }

        [Fact]
        public async Task FormTaskAndNotificationDataCountTasksByModule()
        {
            var other = new T_FM_USER { ID = Guid.NewGuid(), NAME = "Off", ENABLE_STATUS = 1 };
            var off = BiTask(1, mould: "M1");
            off.USER_ID = other.ID;
            var tenant = await TenantWithAsync(new T_PF_FORM { CODE = "F1", NAME = "Form 1" }, new T_PF_FORM { CODE = "F2", NAME = "Form 2" },
                new T_PF_FORM { CODE = "F3", NAME = "Off", ENABLE_STATUS = 1 }, new T_FM_USER { ID = Me, NAME = "tester" }, other,
                BiTask(1, mould: "M1"), BiTask(2, mould: "M1"), BiTask(0, mould: "M2"), off, BiTask(1, mould: "M2", daysAgo: 40));
            var from = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd");
            var to = DateTime.Now.ToString("yyyy-MM-dd");

            void Check(JToken data)
            {
                Assert.Equal(2, data["formData"].Count());
                Assert.Equal("tester", (string)data["userData"].Single()["NAME"]);
                Assert.Equal("4/2/1", data["TotalCount"] + "/" + data["doneCount"] + "/" + data["timeOverCount"]);
                var groups = data["groupData"].ToDictionary(t => (string)t["mouldName"], t => t["totalCount"] + "/" + t["doneCount"] + "/" + t["timeOverCount"]);
                Assert.Equal("3/2/1", groups["M1"]);
                Assert.Equal("1/0/0", groups["M2"]);
            }
            Check((await program.PostAsync(tenant, Api + "GetFormTask", new { Parameter1 = from, Parameter2 = to }))["Data"]);
            Check(await program.GetAsync(tenant, Api + "GetNotificationData?Parameter1=" + from + "&Parameter2=" + to));

            var missing = await program.PostAsync(tenant, Api + "GetFormTask", new { Parameter1 = from });
            Assert.False((bool)missing["IsSuccessful"]);
            var tooLong = await program.PostAsync(tenant, Api + "GetFormTask", new { Parameter1 = "2026-01-01", Parameter2 = "2026-06-29" });
            Assert.Contains("6", (string)tooLong["ErrorMessage"]);
        }

        [Fact]
        public async Task PersonAnalyzeCountsOneUsersTasksAndMonths()
        {
            var me = new T_FM_USER { ID = Me, NAME = "tester", CODE = "T1" };
            T_FM_NOTIFICATION_TASK Task(int month, int status, int type = 0, Guid? user = null)
                => new T_FM_NOTIFICATION_TASK { USER_ID = user ?? Me, TASK_STARTDT = new DateTime(2026, month, 10), TASK_ENDDT = new DateTime(2026, month, 20), NOTICE_STATUS = status, NOTICE_TYPE = type };
            var tenant = await TenantWithAsync(me, Task(1, 1), Task(1, 4), Task(1, 0), Task(2, 2), Task(2, 1, type: 7), Task(1, 1, user: Guid.NewGuid()));

            void Check(JToken data)
            {
                Assert.Equal("1/2/1/1/4", data["unfinishCount"] + "/" + data["doneCount"] + "/" + data["timeOverCount"] + "/" + data["timeOverWaitCount"] + "/" + data["TotalCount"]);
                Assert.Equal(new[] { "3/33.3/33.3", "1/100.0/0.0" }, data["groupDataLine"].Select(t => t["TOTAL_QTY"] + "/" + t["FINISH_RATE"] + "/" + t["NORMAL_FINISH_RATE"]));
                Assert.Equal(2, ((DateTime)data["groupData"][0]["MONTH"]).Month);
            }
            Check((await program.PostAsync(tenant, Api + "GetPersonAnalyze", new { Parameter1 = "2026-01-01", Parameter2 = "2026-02-28", Keyword = " T1 " }))["Data"]);
            Check(await program.PostAsync(tenant, Api + "GetListAndStatisticsData", new { Parameter1 = "2026-01-01", Parameter2 = "2026-02-28", Keyword = "tester" }));

            var unknown = await program.PostAsync(tenant, Api + "GetPersonAnalyze", new { Parameter1 = "2026-01-01", Parameter2 = "2026-02-28", Keyword = "nobody" });
            Assert.Equal("该人员或工号不存在或已被禁用，请核对", (string)unknown["ErrorMessage"]);
        }

        [Fact]
        public async Task DepartmentAnalyzeCountsOneDepartmentsModuleTasks()
        {
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Dept", DEPARTMENT_TYPE = 0 };
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Shop", DEPARTMENT_TYPE = 1, PARENT_ID = dept.ID };
            var team = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Team", DEPARTMENT_TYPE = 2, PARENT_ID = shop.ID };
            T_BI_NOTIFICATION_TASK Task(int status, Guid? d, Guid? s, Guid? c, string mould)
                => new T_BI_NOTIFICATION_TASK { NOTICE_STATUS = status, DEPT_DEPARTMENT_ID = d, SHOP_DEPARTMENT_ID = s, CLASS_DEPARTMENT_ID = c, MOUDLE_NAME = mould, CREATE_DATE = DateTime.Now.AddDays(-1) };
            var tenant = await TenantWithAsync(dept, shop, team, Task(1, dept.ID, shop.ID, team.ID, "M1"), Task(2, dept.ID, shop.ID, null, "M1"),
                Task(1, dept.ID, null, null, null), Task(1, Guid.NewGuid(), shop.ID, team.ID, "M1"));
            var body = new { Parameter1 = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd"), Parameter2 = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), Keyword = dept.ID.ToString() };

            var rows = (await program.PostAsync(tenant, Api + "GetDepartmentAnalyze", body))["Data"];
            JToken Row(T_FM_DEPARTMENT d) => rows.Single(t => (string)t["DEPARTMENT_ID"] == d.ID.ToString());
            Assert.Equal(3, rows.Count());
            Assert.Equal("2/1/1/0/100/50", Rates(Row(dept)));
            Assert.Equal("2/1/1/0/100/50", Rates(Row(shop)));
            Assert.Equal("1/1/0/0/100/100", Rates(Row(team)));
            Assert.Equal(dept.ID.ToString(), (string)Row(shop)["PARENT_DEPARTMENT_ID"]);
            // a period ending on the tasks' day holds the whole day
            var toTheirDay = (await program.PostAsync(tenant, Api + "GetDepartmentAnalyze", new { body.Parameter1, Parameter2 = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), body.Keyword }))["Data"];
            Assert.Equal("2/1/1/0/100/50", Rates(toTheirDay.Single(t => (string)t["DEPARTMENT_ID"] == dept.ID.ToString())));

            var noDept = await program.PostAsync(tenant, Api + "GetDepartmentAnalyze", new { body.Parameter1, body.Parameter2 });
            Assert.Equal("部门未传入，请联系管理员", (string)noDept["ErrorMessage"]);
        }

        [Fact]
        public async Task DepartmentAnalysisRatesAYearByMonthAndUser()
        {
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Shop", DEPARTMENT_TYPE = 1 };
            T_BI_NOTIFICATION_TASK_NEW Task(int status, string user, int month, Guid? shopId = null, int year = 2025)
                => new T_BI_NOTIFICATION_TASK_NEW { NOTICE_STATUS = status, USER_NAME = user, SHOP_DEPARTMENT_ID = shopId ?? shop.ID, CREATE_DATE = new DateTime(year, month, 5) };
            var tenant = await TenantWithAsync(shop, Task(1, "A", 3), Task(2, "A", 3), Task(0, "B", 5), Task(3, "B", 5),
                Task(1, "C", 3, Guid.NewGuid()), Task(1, "A", 3, year: 2024));

            var data = (await program.PostAsync(tenant, Api + "GetDepartmentAnalysis", new { Keyword = shop.ID.ToString(), Parameter1 = "2025" }))["Data"];
            Assert.Equal("3/1/2/2", data["TotalCount"] + "/" + data["UnfinishCount"] + "/" + data["finishCount"] + "/" + data["UserCount"]);
            Assert.Equal(66.67, Math.Round((double)data["FinishRate"], 2));
            Assert.Equal(33.33, Math.Round((double)data["NormalFinishRate"], 2));
            Assert.Equal(12, data["LineChart"].Count());
            var march = data["LineChart"].Single(t => (string)t["month"] == "2025-3");
            Assert.Equal("100/50", march["teamDoneRate"] + "/" + march["teamOverDoneRate"]);
            Assert.Equal("0/0", data["LineChart"].Single(t => (string)t["month"] == "2025-5")["teamDoneRate"] + "/" + data["LineChart"].Single(t => (string)t["month"] == "2025-5")["teamOverDoneRate"]);
            Assert.Equal(new[] { "A", "B" }, data["BarAsc"].Select(t => (string)t["name"]));
            Assert.Equal("B", (string)data["UnfinishData"].Single()["USER_NAME"]);

            // A department that does not exist adds no department condition.
            var all = (await program.PostAsync(tenant, Api + "GetDepartmentAnalysis", new { Keyword = Guid.NewGuid().ToString(), Parameter1 = "2025" }))["Data"];
            Assert.Equal(4, (int)all["TotalCount"]);

            // GetNoticeStatusAnalysis: the same year analysis.
            var notice = await program.PostAsync(tenant, Api + "GetNoticeStatusAnalysis?Parameter1=2025&Keyword=" + shop.ID, new { });
            foreach (var field in new[] { "TotalCount", "UnfinishCount", "finishCount", "FinishRate", "NormalFinishRate", "UserCount", "LineChart", "BarAsc" })
                Assert.Equal(data[field].ToString(), notice[field].ToString());
        }

        [Fact]
        public async Task AllTaskGivesTheFixedCounts()
        {
            var data = (await program.PostAsync(await program.MigratedTenantAsync(), Api + "GetAllTask", new { }))["Data"];
            Assert.Equal("4/4/3/1", data["contractChange"] + "/" + data["contractChangeSpecial"] + "/" + data["item_base"] + "/" + data["item_visa"]);
        }

        private static T_FM_DEPARTMENT_COMPLETION Completion(Guid team, string form, int total, int finish, int ontime, string dept = "Dept", int mine = 1, double calc = 0)
            => new T_FM_DEPARTMENT_COMPLETION { TEAM_ID = team, TEAM_NAME = "T" + total, DEPARTMENT_NAME = dept, FORM_NAME = form, TOTAL_COUNT = total, FINISH_COUNT = finish, ONTIME_COUNT = ontime, MINE_TYPE = mine, CALC = calc };

        [Fact]
        public async Task DepartmentSortRanksTeamsByOnTimeShiftForms()
        {
            Guid t1 = Guid.NewGuid(), t2 = Guid.NewGuid(), t3 = Guid.NewGuid();
            var tenant = await TenantWithAsync(Completion(t1, "班前会议", 10, 9, 8), Completion(t1, "岗位当班", 10, 6, 5),
                Completion(t2, "班前会议", 4, 4, 4), Completion(t3, "班前会议", 5, 5, 5, dept: "Other"));

            var rows = (await program.PostAsync(tenant, Api + "GetDepartmentSort", new { Keyword = "Dept", OrgId = Org }))["Data"];
            Assert.Equal(new[] { t2.ToString(), t1.ToString() }, rows.Select(t => (string)t["TEAM_ID"]));
            Assert.Equal(new[] { 1, 2 }, rows.Select(t => (int)t["NUM"]));
            Assert.Equal(0.65, (double)rows[1]["CALC"], 3);
            Assert.Equal("10/9/8/10/6/5/0", string.Join("/", new[] { "TEAM_TOTAL_COUNT", "TEAM_FINISH_COUNT", "TEAM_ONTIME_FINISH_COUNT", "POST_TOTAL_COUNT", "POST_FINISH_COUNT", "POST_ONTIME_FINISH_COUNT", "HANDOVER_TOTAL_COUNT" }.Select(f => (string)rows[1][f])));
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, Api + "GetDepartmentSort", new { OrgId = Org }))["Data"]).Count);
        }

        [Fact]
        public async Task CompletionSortsRankTheTeamsOfAProductionUnit()
        {
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Dept", MineType = 1 };
            var t1 = new T_FM_TEAM { ID = Guid.NewGuid(), NAME = "T1", DEPARTMENT_ID = dept.ID };
            var t2 = new T_FM_TEAM { ID = Guid.NewGuid(), NAME = "T2", DEPARTMENT_ID = dept.ID };
            var elsewhere = Guid.NewGuid();
            var tenant = await TenantWithAsync(dept, t1, t2, Completion(t1.ID, "A", 10, 5, 5, calc: 0.5), Completion(t1.ID, "B", 10, 10, 10, calc: 1),
                Completion(t2.ID, "A", 4, 4, 4, calc: 1), Completion(elsewhere, "A", 4, 1, 1, mine: 2, calc: 0.25));

            var teams = (await program.PostAsync(tenant, Api + "GetDepartmentCompletionSort", new { Keyword = "1" }))["Data"];
            Assert.Equal(new[] { t2.ID.ToString(), t1.ID.ToString() }, teams.Select(t => (string)t["TEAM_ID"]));
            Assert.Equal("15/20/0.75/2", teams[1]["TEAM_FINISH_COUNT"] + "/" + teams[1]["TEAM_TOTAL_COUNT"] + "/" + teams[1]["CALC"] + "/" + teams[1]["NUM"]);
            Assert.Single((await program.PostAsync(tenant, Api + "GetDepartmentCompletionSort", new { Keyword = "1", Parameter1 = "1" }))["Data"]);
            Assert.Empty((await program.PostAsync(tenant, Api + "GetDepartmentCompletionSort", new { Keyword = "9" }))["Data"]);

            var classes = (await program.PostAsync(tenant, Api + "GetClassCompletionSort", new { Keyword = "1", Parameter2 = "false" }))["Data"];
            Assert.Equal(new[] { 1.0, 1.0, 0.5 }, classes.Select(t => (double)t["CALC"]));
            Assert.Equal(new[] { 1, 2, 3 }, classes.Select(t => (int)t["NUM"]));
            var reversed = (await program.PostAsync(tenant, Api + "GetClassCompletionSort", new { Keyword = "1" }))["Data"];
            Assert.Equal(new[] { 1, 2, 3 }, reversed.Select(t => (int)t["OBTUSENUM"]));
            Assert.All(reversed, t => Assert.Equal(0, (int)t["NUM"]));
        }

        [Fact]
        public async Task JobCompletionSortsRankTeamsAndShopsByFinishedTickets()
        {
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1, MineType = 1 };
            var a = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "A", DEPARTMENT_TYPE = 2, MineType = 1, PARENT_ID = shop.ID };
            var b = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "B", DEPARTMENT_TYPE = 2, MineType = 1, PARENT_ID = shop.ID };
            var c = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "C", DEPARTMENT_TYPE = 2, MineType = 2 };
            T_FM_WORK_TICKET_COMPLETION Ticket(T_FM_DEPARTMENT s, T_FM_DEPARTMENT team, int total, int ontime, int over)
                => new T_FM_WORK_TICKET_COMPLETION { SHOP_DEPARTMENT_ID = s?.ID, SHOP_DEPARTMENT_NAME = s?.NAME, TEAM_ID = team.ID, TEAM_NAME = team.NAME, TOTAL_COUNT = total, ONTIME_COUNT = ontime, OVER_FINISH_COUNT = over };
            var tenant = await TenantWithAsync(shop, a, b, c, Ticket(shop, a, 10, 6, 2), Ticket(shop, a, 5, 5, 0), Ticket(shop, b, 10, 2, 0), Ticket(null, c, 4, 4, 0));
            string Team(JToken t) => t["TEAM_NAME"] + ":" + t["TOTAL_COUNT"] + "/" + t["FINISH_COUNT"] + "/" + t["OVER_FINISH_COUNT"] + "/" + t["WAITTING_COUNT"] + "/" + Math.Round((double)t["CALC"], 2) + "/" + t["NUM"];
            var teams = new[] { "A:15/11/2/2/0.87/1", "B:10/2/0/8/0.2/2" };

            Assert.Equal(teams, (await program.PostAsync(tenant, Api + "GetJobCompletionSort", new { Keyword = "1" }))["Data"].Select(Team));
            Assert.Equal(new[] { "S:25/13/2/10/0.6/1" }, (await program.PostAsync(tenant, Api + "GetJobShopCompletionSort", new { Keyword = "1" }))["Data"].Select(Team));
            var top8 = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetStationStandardTimeTop8?Keyword=1", new { }));
            Assert.Equal(new[] { "S:25/13/2/10/0.6/1" }, JArray.Parse(await top8.Content.ReadAsStringAsync()).Select(Team));
            Assert.Equal(teams, (await program.PostAsync(tenant, Api + "GetJobCompletionSortOld", new { Keyword = shop.ID.ToString() }))["Data"].Select(Team));
            Assert.Equal(teams, (await program.PostAsync(tenant, Api + "GetJobCompletionSortOld", new { Keyword = a.ID.ToString() }))["Data"].Select(Team));
            Assert.Empty((await program.PostAsync(tenant, Api + "GetJobCompletionSortOld", new { Keyword = Guid.NewGuid().ToString() }))["Data"]);
            Assert.Empty((await program.PostAsync(tenant, Api + "GetJobCompletionSort", new { Keyword = "7" }))["Data"]);

            var detail = (await program.PostAsync(tenant, Api + "GetJobCompletionDetail", new { Keyword = "1" }))["Data"]["data"];
            Assert.Equal(Enumerable.Range(1, 30), detail.Select(t => (int)t["NUM"]));
            // today's tickets fill the last of the thirty days
            var days = await TenantWithAsync(new T_FM_WORK_TICKET_COMPLETION { MINE_CUSTOMER_ID = "1", START_TIME = DateTime.Today.ToString("yyyyMMdd"), TOTAL_COUNT = 4, FINISH_COUNT = 2, OVER_FINISH_COUNT = 1 });
            var today = (await program.PostAsync(days, Api + "GetJobCompletionDetail", new { Keyword = "1" }))["Data"]["data"].Last();
            Assert.Equal("4/2/1/1/75", today["TOTAL_COUNT"] + "/" + today["FINISH_COUNT"] + "/" + today["OVER_FINISH_COUNT"] + "/" + today["WAITTING_COUNT"] + "/" + today["CALC"]);
        }

        [Fact]
        public async Task JobActivitySortsRateGeneralAndLicensedJobs()
        {
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1 };
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            T_FM_JOB_ACTIVITY_COMPLETION Job(Guid team, string name, string form, int total, int finish)
                => new T_FM_JOB_ACTIVITY_COMPLETION { SHOP_DEPARTMENT_ID = shop.ID, SHOP_DEPARTMENT_NAME = "S", TEAM_ID = team, TEAM_NAME = name, FORM_NAME = form, TOTAL_COUNT = total, FINISH_COUNT = finish };
            var elsewhere = Job(Guid.NewGuid(), "X", "一般作业活动记录", 3, 3);
            elsewhere.SHOP_DEPARTMENT_ID = Guid.NewGuid();
            var tenant = await TenantWithAsync(shop, Job(a, "A", "一般作业活动记录", 10, 8), Job(a, "A", "关键/许可作业活动记录", 4, 2),
                Job(b, "B", "一般作业活动记录", 5, 5), elsewhere);
            string Row(JToken t) => t["TEAM_NAME"] + ":" + t["TEAM_FINISH_COUNT"] + "/" + t["TEAM_TOTAL_COUNT"] + "/" + t["POST_FINISH_COUNT"] + "/" + t["POST_TOTAL_COUNT"] + "/" + t["CALC"] + "/" + t["CALC_LICENSE"];

            var sorted = (await program.PostAsync(tenant, Api + "GetJobDepartmentCompletionSort", new { Keyword = shop.ID.ToString() }))["Data"];
            Assert.Equal(new[] { "A:8/10/2/4/0.8/0.5", "B:5/5/0/0/1/0" }, sorted.Select(Row));
            Assert.Equal(new[] { 1, 2 }, sorted.Select(t => (int)t["NUM"]));
            Assert.Empty((await program.PostAsync(tenant, Api + "GetJobDepartmentCompletionSort", new { Keyword = Guid.NewGuid().ToString() }))["Data"]);

            Assert.Equal(new[] { "A:8/10/2/4/0.8/0.5" }, (await program.PostAsync(tenant, Api + "GetJobClassCompletionSort", new { Keyword = "A" }))["Data"].Select(Row));
            Assert.False((bool)(await program.PostAsync(tenant, Api + "GetJobClassCompletionSort", new { }))["IsSuccessful"]);
        }

        [Fact]
        public async Task FormRunRatesTasksByTheUsersDepartment()
        {
            var company = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Co", DEPARTMENT_TYPE = 3 };
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D", DEPARTMENT_TYPE = 0, PARENT_ID = company.ID };
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1, PARENT_ID = dept.ID };
            var t1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "T1", DEPARTMENT_TYPE = 2, PARENT_ID = shop.ID, NUM = 1 };
            var t2 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "T2", DEPARTMENT_TYPE = 2, PARENT_ID = shop.ID, NUM = 2 };
            var u1 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U1", DEPARTMENT_ID = t1.ID };
            var u2 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U2", DEPARTMENT_ID = t2.ID };
            var u3 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U3", DEPARTMENT_ID = shop.ID };
            T_FM_NOTIFICATION_TASK Task(T_FM_USER user, int status, int daysAgo = 0)
                => new T_FM_NOTIFICATION_TASK { USER_ID = user.ID, NOTICE_STATUS = status, CREATE_TIME = DateTime.Now.AddDays(-daysAgo) };
            var tenant = await TenantWithAsync(company, dept, shop, t1, t2, u1, u2, u3, Task(u1, 1), Task(u1, 2), Task(u2, 0), Task(u3, 1), Task(u3, 3), Task(u1, 1, daysAgo: 60));
            string Row(JToken t) => t["MOUDLE_NAME"] + ":" + t["TOTAL_QTY"] + "/" + t["FINISH_QTY"] + "/" + t["OVER_FINISH_QTY"] + "/" + t["UNFINISH_QTY"] + "/" + t["FINISH_RATE"] + "/" + t["NORMAL_FINISH_RATE"];
            var from = DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd");
            var to = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            var teams = new[] { "T1:2/1/1/0/100%/50%", "T2:1/0/0/1/0%/0%" };
            Assert.Equal(teams, (await program.PostAsync(tenant, Api + "GetFormRunDay", new { Parameter1 = from, Parameter2 = to }))["Data"].Select(Row));
            Assert.Equal(new[] { "S:4/2/1/1/75%/50%" }, (await program.PostAsync(tenant, Api + "GetFormRunDay", new { Parameter1 = from, Parameter2 = to, Keyword = "1" }))["Data"].Select(Row));
            Assert.Equal("查询时间不能超过32天!", (string)(await program.PostAsync(tenant, Api + "GetFormRunDay", new { Parameter1 = "2026-01-01", Parameter2 = "2026-03-01" }))["ErrorMessage"]);

            // GetFormRun: the months of "start,end", here the last one.
            Assert.Equal(teams, (await program.PostAsync(tenant, Api + "GetFormRun", new { Parameter1 = DateTime.Now.ToString("yyyy-MM-dd") + "," + to }))["Data"].Select(Row));
            Assert.Equal(new[] { "S:5/3/1/1/80%/60%" }, (await program.PostAsync(tenant, Api + "GetFormRun", new { Parameter1 = DateTime.Now.AddMonths(-3).ToString("yyyy-MM-dd") + "," + to, Keyword = "1" }))["Data"].Select(Row));

            // GetFormRunSix: this year's tasks by user and status, from the raw SQL.
            var six = (await program.PostAsync(tenant, Api + "GetFormRunSix", new { OrgId = Org }))["Data"];
            var u1Done = DateTime.Now.AddDays(-60).Year == DateTime.Now.Year ? "2/2/0" : "1/1/0";
            Assert.Equal(new[] { "U1:" + u1Done, "U1:1/0/1", "U2:1/0/0", "U3:1/1/0", "U3:1/0/0" }.OrderBy(t => t),
                six.Select(t => t["MOUDLE_NAME"] + ":" + t["TOTAL_QTY"] + "/" + t["FINISH_QTY"] + "/" + t["OVER_FINISH_QTY"]).OrderBy(t => t));
        }

        [Fact]
        public async Task NotificationAndFunctionStatisticsGroupTasksByDepartmentFormAndModule()
        {
            var company = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Co", DEPARTMENT_TYPE = 3 };
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D", DEPARTMENT_TYPE = 0, PARENT_ID = company.ID };
            var team = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "T", DEPARTMENT_TYPE = 2, PARENT_ID = dept.ID };
            var u1 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U1", DEPARTMENT_ID = team.ID };
            var u2 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U2", DEPARTMENT_ID = company.ID };
            T_BI_NOTIFICATION_TASK_NEW Task(T_FM_USER user, string form, int status, string mould)
                => new T_BI_NOTIFICATION_TASK_NEW { USER_ID = user.ID, SOURCE_FORMCODE = form, NOTICE_STATUS = status, MOUDLE_NAME = mould, CREATE_DATE = DateTime.Now };
            var tenant = await TenantWithAsync(company, dept, team, u1, u2, new T_PF_FORM { CODE = "F1", NAME = "Form 1" },
                Task(u1, "F1", 1, "M1"), Task(u1, "F1", 2, "M1"), Task(u1, "F2", 0, "M2"), Task(u2, "F1", 1, "M1"));
            var query = "?Limit=100&Parameter1=" + DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd") + "&Parameter2=" + DateTime.Now.ToString("yyyy-MM-dd");

            var byForm = JObject.Parse(await (await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetNotificationStatistics" + query, new { }))).Content.ReadAsStringAsync());
            Assert.Equal("4/2/1", byForm["TotalCount"] + "/" + byForm["doneCount"] + "/" + byForm["timeOverCount"]);
            Assert.Equal(new[] { ":F1:Form 1:1/1/0", "D:F1:Form 1:2/1/1", "D:F2::1/0/0" },
                byForm["groupData"].Select(t => t["departmentName"] + ":" + t["formCode"] + ":" + t["formName"] + ":" + t["TotalCount"] + "/" + t["doneCount"] + "/" + t["timeOverCount"]).OrderBy(t => t));

            var byModule = JObject.Parse(await (await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetFunctionStatistics" + query, new { }))).Content.ReadAsStringAsync());
            Assert.Equal(new[] { "M1:3/2/1", "M2:1/0/0" }, byModule["groupData"].Select(t => t["mouldName"] + ":" + t["totalCount"] + "/" + t["doneCount"] + "/" + t["timeOverCount"]).OrderBy(t => t));

            var tooLong = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "GetFunctionStatistics?Parameter1=2026-01-01&Parameter2=2026-07-01", new { }));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, tooLong.StatusCode);
        }

        [Fact]
        public async Task DepartmentEntitiesNestFourLevelsUnderTheCompany()
        {
            var co = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Co", DEPARTMENT_TYPE = 3 };
            var d1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D1", DEPARTMENT_TYPE = 0, PARENT_ID = co.ID, NUM = 2 };
            var d2 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D2", DEPARTMENT_TYPE = 0, PARENT_ID = co.ID, NUM = 1 };
            var s1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S1", DEPARTMENT_TYPE = 1, PARENT_ID = d1.ID };
            var t1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "T1", DEPARTMENT_TYPE = 2, PARENT_ID = s1.ID };
            var x = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "X", DEPARTMENT_TYPE = 4, PARENT_ID = t1.ID };
            var tenant = await TenantWithAsync(co, d1, d2, s1, t1, x);

            var tree = (await program.PostAsync(tenant, Api + "GetDepartmentEntities", new { }))["Data"];
            Assert.Equal("Co", (string)tree["departmentName"]);
            Assert.Equal(new[] { "D2", "D1" }, tree["deptInfos"].Select(t => (string)t["departmentName"]));
            var team = tree["deptInfos"][1]["deptInfos"].Single()["deptInfos"].Single();
            Assert.Equal("T1/" + s1.ID, team["departmentName"] + "/" + team["parent_departmentId"]);
            Assert.False(team["deptInfos"]?.HasValues ?? false);

            var none = (await program.PostAsync(await program.MigratedTenantAsync(), Api + "GetDepartmentEntities", new { }))["Data"];
            Assert.Null((string)none["departmentName"]);
        }

        private static T_BI_BSSAFECHECK_YEAR SafeYear(string name, int row, int? january, int? february, int total, int year = 0)
            => new T_BI_BSSAFECHECK_YEAR { NAME = name, ROW_NO = row, COUNTJANUARY = january, COUNTFEBRUARY = february, COUNTTOTAL = total, YEAR = year == 0 ? DateTime.Now.Year : year };

        [Fact]
        public async Task SafeYearShowAddsATotalsRow()
        {
            var year = DateTime.Now.Year;
            var tenant = await TenantWithAsync(SafeYear("B", 1, 1, 1, 2), SafeYear("A", 0, 2, null, 2), SafeYear("Old", 0, 9, 9, 18, year - 1),
                new T_BI_SUMMARY { CODE = "BI051_BSCOMPANYYEAR", Count1 = 5 }, new T_BI_SUMMARY { CODE = "OTHER" },
                new T_BI_BSCHECKTYPE_YEAR { YEAR = year, MONTH = 1, ALLCOUNT = 4 }, new T_BI_BSCHECKTYPE_YEAR { YEAR = year, MONTH = 1, ALLCOUNT = 7, MineType = BSMineTypeEnum.datongqu },
                new T_BI_BSCHECKTYPE_YEAR { YEAR = year - 1, MONTH = 1, ALLCOUNT = 3 }, new T_FM_DEPARTMENT { NAME = "Root" });

            var data = (await program.PostAsync(tenant, "api/BI/BISafeYear/BISafeYearShow", new { }))["Data"];
            Assert.Equal(new[] { "A:0:2::2", "B:1:1:1:2", "合计:2:3:1:4" }, data["listSafeCheckYear"].Select(t => t["NAME"] + ":" + t["ROW_NO"] + ":" + t["COUNTJANUARY"] + ":" + t["COUNTFEBRUARY"] + ":" + t["COUNTTOTAL"]));
            Assert.Equal(5, (int)data["listSummary"].Single()["Count1"]);
            Assert.Equal(4, (int)data["listCheckTypeYear"].Single()["ALLCOUNT"]);
            Assert.Equal("Root", (string)data["NAME"]);
        }

        [Fact]
        public async Task DepartmentSafeYearShowSumsTheChosenProductionUnits()
        {
            var year = DateTime.Now.Year;
            T_BI_BSSAFECHECKTYPE_YEAR Row(int mine, int january) => new T_BI_BSSAFECHECKTYPE_YEAR { MineType = (BSMineTypeEnum)mine, YEAR = year, NAME = "M" + mine, COUNTJANUARY = january, COUNTTOTAL = january };
            var tenant = await TenantWithAsync(Row(1, 2), Row(2, 3), Row(3, 4),
                new T_BI_SUMMARY { CODE = "BI052_BSSafeCheckYear", MineType = (BSMineTypeEnum)1, NUM = 1, PART = 1, Count1 = 10, Count2 = 4, Count3 = 1 },
                new T_BI_SUMMARY { CODE = "BI052_BSSafeCheckYear", MineType = (BSMineTypeEnum)2, NUM = 1, PART = 1, Count1 = 10, Count2 = 1, Count4 = 2 },
                new T_BI_SUMMARY { CODE = "BI052_BSSafeCheckYear", MineType = (BSMineTypeEnum)1, NUM = 2, PART = 3, Count2 = 1 },
                new T_BI_SUMMARY { CODE = "BI052_BSSafeCheckYear", MineType = (BSMineTypeEnum)2, NUM = 2, PART = 3, Count3 = 1 },
                new T_BI_BSCHECKTYPE_YEAR { MineType = (BSMineTypeEnum)1, YEAR = year, MONTH = 1, ALLCOUNT = 4, INTTIMECOUNT = 2, OUTTIMECOUNT = 1, NOTFINISHCOUN = 1 },
                new T_BI_BSCHECKTYPE_YEAR { MineType = (BSMineTypeEnum)2, YEAR = year, MONTH = 1, ALLCOUNT = 6, INTTIMECOUNT = 3, NOTFINISHCOUN = 3 });

            var data = (await program.PostAsync(tenant, "api/BI/BISafeYear/BIDepartmentSafeYearShow", new { Keyword = "type=1_2" }))["Data"];
            Assert.Equal(new[] { "M1:2", "M2:3", "合计:5" }, data["listSafeCheckTypeYear"].Select(t => t["NAME"] + ":" + t["COUNTJANUARY"]));
            var summary = data["listSummary"][0];
            Assert.Equal("20/5/1/2/30%/25%", string.Join("/", new[] { "Count1", "Count2", "Count3", "Count4", "Parameter7", "Parameter8" }.Select(f => (string)summary[f])));
            // merged rows of no checks
            Assert.Equal("0.00%", (string)data["listSummary"][1]["Parameter7"]);
            var month = data["listCheckTypeYear"].Single();
            Assert.Equal("10/5/1/4/60", month["ALLCOUNT"] + "/" + month["INTTIMECOUNT"] + "/" + month["OUTTIMECOUNT"] + "/" + month["NOTFINISHCOUN"] + "/" + month["FINISHPERCENT"]);

            var bad = (await program.PostAsync(tenant, "api/BI/BISafeYear/BIDepartmentSafeYearShow", new { Keyword = "type" }))["Data"];
            Assert.Empty(bad["listSafeCheckTypeYear"]);
            Assert.Empty(bad["listCheckTypeYear"]);
        }

        [Fact]
        public async Task DepartmentCompletionSortOldRanksTheTeamsOfAShop()
        {
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1 };
            T_FM_DEPARTMENT_COMPLETION Row(Guid? shopId, string team, int total, int finish)
                => new T_FM_DEPARTMENT_COMPLETION { SHOP_DEPARTMENT_ID = shopId, TEAM_ID = Guid.NewGuid(), TEAM_NAME = team, TOTAL_COUNT = total, FINISH_COUNT = finish };
            var tenant = await TenantWithAsync(shop, Row(shop.ID, "A", 10, 8), Row(shop.ID, "B", 4, 4), Row(Guid.NewGuid(), "C", 5, 5));

            var rows = (await program.PostAsync(tenant, Api + "GetDepartmentCompletionSortOld", new { Keyword = shop.ID.ToString() }))["Data"];
            Assert.Equal(new[] { "B:4/4:1:1", "A:8/10:0.8:2" }, rows.Select(t => t["TEAM_NAME"] + ":" + t["TEAM_FINISH_COUNT"] + "/" + t["TEAM_TOTAL_COUNT"] + ":" + t["CALC"] + ":" + t["NUM"]));
            Assert.Empty((await program.PostAsync(tenant, Api + "GetDepartmentCompletionSortOld", new { Keyword = Guid.NewGuid().ToString() }))["Data"]);
        }

        [Fact]
        public async Task PlatformDisplayCountsThisYearsRecords()
        {
            var year = DateTime.Now.Year;
            var jan = new DateTime(year, 1, 1);
            var lastYear = jan.AddYears(-1);
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1 };
            var a = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "A", DEPARTMENT_TYPE = 2, PARENT_ID = shop.ID };
            var b = Guid.NewGuid();
            T_FM_WORK_TICKET_COMPLETION Ticket(Guid team, string name, int finish, int ontime, int waiting, int total, DateTime month)
                => new T_FM_WORK_TICKET_COMPLETION { SHOP_DEPARTMENT_ID = shop.ID, SHOP_DEPARTMENT_NAME = "S", TEAM_ID = team, TEAM_NAME = name, FINISH_COUNT = finish, ONTIME_COUNT = ontime, WAITTING_COUNT = waiting, TOTAL_COUNT = total, MONTH = month };
            T_FM_JOB_ACTIVITY_COMPLETION Job(Guid team, string name, string form, int finish, int total, DateTime month)
                => new T_FM_JOB_ACTIVITY_COMPLETION { SHOP_DEPARTMENT_ID = shop.ID, SHOP_DEPARTMENT_NAME = "S", TEAM_ID = team, TEAM_NAME = name, FORM_NAME = form, FINISH_COUNT = finish, TOTAL_COUNT = total, MONTH = month };
            T_BI_DEPARTMENT_MONTH_RUN Run(string team, int duty, string rate)
                => new T_BI_DEPARTMENT_MONTH_RUN { TEAM_NAME = team, TB_DUTY_COUNT = duty, FINISH_RATE = rate, NORMAL_FINISH_RATE = "1.005", POST_LICENSE_FINISH_RATE = "0", PATROL_RATE = "0", PROMPT_RATE = "0", HANDLERATE = "0", MONTH = jan };
            T_BI_NOTIFICATION_TASK_NEW Task(string user, int status, int type = 0)
                => new T_BI_NOTIFICATION_TASK_NEW { USER_ID = user == "U1" ? Me : Guid.Empty, USER_NAME = user, NOTICE_STATUS = status, NOTICE_TYPE = type, CREATE_DATE = DateTime.Now };
            var tenant = await TenantWithAsync(shop, a,
                Ticket(a.ID, "A", 3, 2, 1, 4, jan), Ticket(a.ID, "A", 1, 1, 0, 1, jan.AddMonths(1)), Ticket(b, "B", 2, 2, 0, 2, jan), Ticket(a.ID, "A", 9, 9, 9, 9, lastYear),
                Job(a.ID, "A", "一般作业活动记录", 8, 10, jan), Job(a.ID, "A", "关键/许可作业活动记录", 2, 4, jan), Job(b, "B", "一般作业活动记录", 5, 5, jan), Job(b, "B", "一般作业活动记录", 1, 1, lastYear),
                Run("A", 1, "80"), Run("B", 2, "60"), Run("总合计", 3, "70"),
                new T_BI_LOGIN_RECORD { FROM = "APP", CREATE_TIME = DateTime.Now }, new T_BI_LOGIN_RECORD { FROM = "APP", CREATE_TIME = DateTime.Now },
                new T_BI_LOGIN_RECORD { FROM = "PC", CREATE_TIME = DateTime.Now }, new T_BI_LOGIN_RECORD { FROM = "PC", CREATE_TIME = lastYear },
                Task("U1", 0), Task("U1", 1), Task("U1", 2), Task("U2", 1), Task("U3", 1, type: 1));
            async Task<JToken> Get(string action) => (await program.GetAsync(tenant, Api + action))["Result"];
            string Group(JToken t) => t["departmentName"] + ":" + t["formName"] + ":" + t["doneCount"] + "/" + t["TotalCount"];
            string Sort(JToken t) => t["TEAM_NAME"] + ":" + t["TEAM_FINISH_COUNT"] + "/" + t["TEAM_TOTAL_COUNT"] + ":" + t["POST_FINISH_COUNT"] + "/" + t["POST_TOTAL_COUNT"] + ":" + t["CALC"] + "/" + t["CALC_LICENSE"];

            Assert.Equal(new[] { "A:4/3/1/5", "B:2/2/0/2" }, (await Get("getGroupbyDepartmentCompletion")).Select(t => t["teamName"] + ":" + t["teamDoneCount"] + "/" + t["teamOntimeCount"] + "/" + t["teamUndoneCount"] + "/" + t["teamTotalCount"]).OrderBy(t => t));
            Assert.Equal(new[] { "S:一般作业活动记录:13/15", "S:关键/许可作业活动记录:2/4" }, (await Get("getGroupbyDepartmentId")).Select(Group).OrderBy(t => t));
            Assert.Equal(new[] { "A:一般作业活动记录:8/10", "A:关键/许可作业活动记录:2/4", "B:一般作业活动记录:5/5" }, (await Get("getGroupbyTeamId")).Select(Group).OrderBy(t => t));
            Assert.Equal(new[] { "A:8/10:2/4:0.8/0.5" }, (await Get("getDepartmentSort")).Select(Sort));
            // ranked by the mean of the two completion rates: A (0.8 + 0.5) / 2 before B (1 + 0) / 2
            Assert.Equal(new[] { "A:8/10:2/4:0.8/0.5", "B:5/5:0/0:1/0" }, (await Get("getTeamSort")).Select(Sort));

            var runs = await Get("getDepartmentMonthRun");
            Assert.Equal(4, runs.Count());
            var total = runs.Last();
            Assert.Equal("总合计:6:210:3.00", total["TEAM_NAME"] + ":" + total["TB_DUTY_COUNT"] + ":" + total["FINISH_RATE"] + ":" + total["NORMAL_FINISH_RATE"]);
            Assert.Equal("1.00", (string)runs.First(t => (string)t["TEAM_NAME"] == "A")["NORMAL_FINISH_RATE"]);
            Assert.Equal(new[] { "总合计:70" }, (await Get("getMonthRun")).Select(t => t["TEAM_NAME"] + ":" + t["FINISH_RATE"]));

            Assert.Equal(new[] { "APP:2", "PC:1" }, (await Get("getLoginInfo?modoulId=" + Guid.NewGuid())).Select(t => t["FROM"] + ":" + t["QTY"]).OrderBy(t => t));

            var count = await Get("getTaskCount");
            Assert.Equal("5/1/1/1/1/4", string.Join("/", new[] { "AllT", "SumbmitT", "ReceiveT", "TodoT", "OverTimeTodoT", "FinishT" }.Select(f => (string)count[f])));
            var table = (await Get("getTaskTableInfo")).ToDictionary(t => (string)t["UserName"], t => string.Join("/", new[] { "AllT", "SumbmitT", "ReceiveT", "TodoT", "OverTimeTodoT", "FinishT", "DoneT" }.Select(f => (string)t[f])));
            Assert.Equal("3/1/1/1/1/2/1", table["U1"]);
            // a done task is no to-do
            Assert.Equal("1/0/0/0/0/1/1", table["U2"]);
            Assert.Equal(2, table.Count);
        }

        [Fact]
        public async Task DepartmentInfosListDepartmentsAndWhoHoldsEachApprovalRole()
        {
            var boss = new T_FM_USER { ID = Guid.NewGuid(), NAME = "Boss" };
            var chief = new T_FM_USER { ID = Guid.NewGuid(), NAME = "Chief" };
            var co = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "Co", DEPARTMENT_TYPE = 3, USER_ID = boss.ID };
            var dept = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D", DEPARTMENT_TYPE = 0, PARENT_ID = co.ID, CHARGE_USER_ID = chief.ID };
            var shop = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1, PARENT_ID = dept.ID };
            var r1 = new T_PF_APPROVAL_ROLE { ID = Guid.NewGuid(), NAME = "Role1", DEPARTMENT_TYPE = 0 };
            var r2 = new T_PF_APPROVAL_ROLE { ID = Guid.NewGuid(), NAME = "Role2", DEPARTMENT_TYPE = 1 };
            var holder = new T_FM_USER { ID = Guid.NewGuid(), NAME = "U3", DEPARTMENT_ID = dept.ID, APPROVE_ROLE_ID = r1.ID };
            var tenant = await TenantWithAsync(boss, chief, co, dept, shop, r1, r2, holder);

            var result = await program.PostAsync(tenant, Api + "GetDepartmentInfos", new { });
            var data = result["Data"];
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            Assert.Equal(new[] { "Co:3:Boss:", "D:0::Chief", "S:1::" }, data["retData"].Select(t => t["NAME"] + ":" + t["DEPARTMENT_TYPE"] + ":" + t["USER_NAME"] + ":" + t["CHARGE_NAME"]));
            Assert.Equal(new[] { "Role1:D：U3<br/>", "Role2:S：未设置当前角色<br/>" }, data["retDataApprove"].Select(t => t["APPROVE_ROLE_NAME"] + ":" + t["USER_INFO"]));
        }

        [Fact]
        public async Task DepartmentMonthRunFromTheLastDayOfAMonthEndsAndCountsThatDay()
        {
            var a = new T_FM_USER { ID = Guid.NewGuid(), NAME = "A", CODE = "a", ENABLE_STATUS = 0 };
            var tenant = await TenantWithAsync(a,
                new T_FM_NOTIFICATION_TASK { USER_ID = a.ID, TASK_STARTDT = new DateTime(2026, 1, 31, 10, 0, 0), NOTICE_STATUS = 1 },
                new T_FM_NOTIFICATION_TASK { USER_ID = a.ID, TASK_STARTDT = new DateTime(2026, 2, 10), NOTICE_STATUS = 1 });

            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, Api + "LoadDepartmentMonthRunData?Parameter1=2026-01-31&Parameter2=2026-02-28&OrgId=" + Org, new { }), timeout.Token);
            var rows = JObject.Parse(await response.Content.ReadAsStringAsync())["groupData"];
            Assert.Equal(new[] { "2:1", "1:1" }, rows.Select(t => ((DateTime)t["MONTH"]).Month + ":" + t["TOTAL_QTY"]));
        }
    }
}
