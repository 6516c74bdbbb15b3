/*
 * Seeds a fresh tenant database through the shared TenantWithAsync, posts JSON bodies to three
 * statistical-analysis actions, and compares the returned Data with figures worked out by hand
 * from the seeded rows. Data stops a test as soon as IsSuccessful is false and prints the whole
 * response. Rows flattens a result table into one string, so one assertion checks every row and
 * column at once.
 */
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.SC.BI;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BIStatiscialAnalysisController pieces .DepartmentMonthRunEntities, .FormRunningAndCompletionAnalysis on tasks and departments written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BiAnalysisTests : ProgramTestBase
    {
        private const string Api = "api/BI/BIStatiscialAnalysisController/";

        public BiAnalysisTests(ProgramFixture program) : base(program)
        {
        }

        private static JToken Data(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result["Data"];
        }

        /// <summary>
        /// Gives midnight of today moved by the given number of days, in the format the actions
        /// parse. Day(-1) to Day(1) is therefore a two-day window around now.
        /// </summary>
        private static string Day(int days) => DateTime.Now.Date.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Joins the named fields of each row with "/" and the rows with spaces, so two rows over
        /// fields A and B read "a1/b1 a2/b2". A field the row lacks renders as empty text.
        /// </summary>
        private static string Rows(JToken rows, params string[] fields)
            => string.Join(" ", rows.Select(r => string.Join("/", fields.Select(f => (string)r[f]))));

        [Fact]
        public async Task FormRuningAnalysisRatesTasksByTheLevelOfTheirUsersDepartments()
        {
            var c = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "C", DEPARTMENT_TYPE = 3 };
            var d = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "D", DEPARTMENT_TYPE = 0, PARENT_ID = c.ID };
            var s = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "S", DEPARTMENT_TYPE = 1, PARENT_ID = d.ID };
            var k1 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "K1", DEPARTMENT_TYPE = 2, PARENT_ID = s.ID, NUM = 1 };
            var k2 = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "K2", DEPARTMENT_TYPE = 2, PARENT_ID = s.ID, NUM = 2 };
            var u1 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u1", CODE = "u1", DEPARTMENT_ID = k1.ID };
            var u2 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u2", CODE = "u2", DEPARTMENT_ID = k2.ID };
            var u3 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u3", CODE = "u3", DEPARTMENT_ID = d.ID };
            // Both task dates are now, so every task from this helper falls inside the window. The
            // extra task created ten days ago has no start or end time, and the expected figures
            // count it nowhere.
            T_FM_NOTIFICATION_TASK Task(T_FM_USER user, int status) => new() { USER_ID = user.ID, NOTICE_STATUS = status, TASK_STARTDT = DateTime.Now, TASK_ENDDT = DateTime.Now };
            var tenant = await TenantWithAsync(c, d, s, k1, k2, u1, u2, u3,
                Task(u1, 1), Task(u1, 2), Task(u1, 0), Task(u2, 1), Task(u3, 1), Task(u3, 5),
                new T_FM_NOTIFICATION_TASK { USER_ID = u1.ID, NOTICE_STATUS = 0, CREATE_TIME = DateTime.Now.AddDays(-10) });

            // Teams by default: total/on time/late/open/finished rate/on-time rate.
            var fields = new[] { "MOUDLE_NAME", "TOTAL_QTY", "FINISH_QTY", "OVER_FINISH_QTY", "UNFINISH_QTY", "FINISH_RATE", "NORMAL_FINISH_RATE" };
            var teams = Data(await program.PostAsync(tenant, Api + "GetFormRuningAnalysis", new { OrgId = Org, Parameter1 = Day(-1), Parameter2 = Day(1) }));
            // K1 holds u1's statuses 1, 2 and 0: three tasks, one on time, one late and one open.
            // Finished is (1+1)/3, which rounds to 67%, and on time is 1/3, which rounds to 33%.
            // K2 holds only u2's status-1 task. u3 sits in D itself, so no team row shows it.
            Assert.Equal("K1/3/1/1/1/67%/33% K2/1/1/0/0/100%/100%", Rows(teams, fields));

            // Departments ("0") take their teams' and their own users' tasks.
            var departments = Data(await program.PostAsync(tenant, Api + "GetFormRuningAnalysis", new { OrgId = Org, Keyword = "0", Parameter1 = Day(-1), Parameter2 = Day(1) }));
            // D sums u1's three tasks, u2's one and u3's status-1 task, five in all; u3's status-5
            // task is not counted. Finished is 4/5 = 80% and on time is 3/5 = 60%.
            Assert.Equal("D/5/3/1/1/80%/60%", Rows(departments, fields));

            // Day(-40) to Day(1) spans 41 days, which is over the limit named in the expected
            // message.
            var tooLong = await program.PostAsync(tenant, Api + "GetFormRuningAnalysis", new { OrgId = Org, Parameter1 = Day(-40), Parameter2 = Day(1) });
            Assert.False((bool)tooLong["IsSuccessful"]);
            Assert.Equal("查询时间不能超过32天!", (string)tooLong["ErrorMessage"]);
        }

        [Fact]
        public async Task CompletionStatiscisAnalysisRatesEachDepartmentPath()
        {
            // Tasks are tied to departments only by path. The task sent 20 days ago falls outside
            // the window, and path PX matches no department.
            T_BI_NOTIFICATION_TASK_NEW Task(string path, int status, int days = 0) => new() { DEPT_DEPARTMENT_PATH = path, NOTICE_STATUS = status, SEND_NOTICE = DateTime.Now.AddDays(days) };
            var tenant = await TenantWithAsync(
                new T_FM_ORGANIZATION { ID = Org, NAME = "Org", DEPARTMENT_PATH = "P0" },
                new T_FM_DEPARTMENT { NAME = "Dept1", DEPARTMENT_TYPE = 0, DEPARTMENT_PATH = "P1" },
                new T_FM_DEPARTMENT { NAME = "Dept2", DEPARTMENT_TYPE = 0, DEPARTMENT_PATH = "P2" },
                Task("P1", 1), Task("P1", 2), Task("P1", 0), Task("P2", 1), Task("PX", 0), Task("P2", 0, -20));

            var data = Data(await program.PostAsync(tenant, Api + "GetCompletionStatiscisAnalysis", new { OrgId = Org, Parameter1 = Day(-1), Parameter2 = Day(1) }));
            var rates = data["DepartmentData"].ToDictionary(t => (string)t["name"], t => $"{(double)t["teamDoneRate"]:0.00}/{(double)t["teamOverDoneRate"]:0.00}");
            // Dept1 has statuses 1, 2 and 0 in range. Two of three done gives 66.67, and the one
            // status-1 task gives 33.33. Dept2's single in-range status-1 task gives 100 for both
            // rates. The extra row under the leader name is expected with zeros.
            Assert.Equal(new Dictionary<string, string> { ["Dept1"] = "66.67/33.33", ["Dept2"] = "100.00/100.00", ["公司领导"] = "0.00/0.00" }, rates);
            Assert.Equal(0.8, (double)data["CompletionRate"], 3);

            // With Parameter1 left out, the call is refused with the expected message.
            var noStart = await program.PostAsync(tenant, Api + "GetCompletionStatiscisAnalysis", new { OrgId = Org, Parameter2 = Day(1) });
            Assert.Equal("请先选择开始时间", (string)noStart["ErrorMessage"]);
        }

        [Fact]
        public async Task DepartmentMonthRunCarriesTheLastRateOverTrailingZeroMonths()
        {
            T_BI_DEPARTMENT_MONTH_RUN Run(string name, int month, string rate, string normal)
                => new() { DEPARTMENT_NAME = name, MONTH = new DateTime(2026, month, 1), FINISH_RATE = rate, NORMAL_FINISH_RATE = normal };
            // D's rows are written out of month order, and E's row belongs to another department.
            var tenant = await TenantWithAsync(Run("D", 3, "0", "0"), Run("D", 1, "0.8", "0.5"), Run("D", 2, "0", "0.6"), Run("D", 4, "0.9", "0.9"), Run("E", 2, "0.1", "0.1"));

            var rows = Data(await program.PostAsync(tenant, Api + "GetDepartmentMonthRunEntities", new { Keyword = "D", Parameter1 = "2026-01-01", Parameter2 = "2026-04-01" }));
            // January keeps 0.8/0.5. February's finish rate "0" takes January's 0.8 and keeps its
            // own 0.6. March's two zeros both take the last values, 0.8 and 0.6. Each field
            // carries forward on its own.
            Assert.Equal("0.8/0.5 0.8/0.6 0.8/0.6", Rows(rows, "FINISH_RATE", "NORMAL_FINISH_RATE"));
            // April's row, dated on Parameter2 itself, is not returned, and the rows come back
            // sorted by month.
            Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => ((DateTime)r["MONTH"]).Month));

            // Without Keyword naming a department, the call is refused.
            var noDepartment = await program.PostAsync(tenant, Api + "GetDepartmentMonthRunEntities", new { Parameter1 = "2026-01-01", Parameter2 = "2026-04-01" });
            Assert.Equal("请先选择部门", (string)noDepartment["ErrorMessage"]);
        }
    }
}
