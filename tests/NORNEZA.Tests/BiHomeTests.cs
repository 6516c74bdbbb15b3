/*
 * Tests the BI home actions on one fixed tree of departments, with hazards and safe checks written
 * around it. The local TenantWithAsync links the tree, writes it with the given rows into a new
 * tenant, and stamps the organization on each row. PostAsync can send a departmentId header, which
 * the actions treat as the login department. Risks and Checks build the two data sets used across
 * tests, and the expected counts in each test are worked out from them.
 */
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.BS;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BI home page (BIHomeController over IBIHomeService) on hazards and safe checks
    /// written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BiHomeTests : ProgramTestBase
    {
        private const string Api = "api/BI/BIHome/";

        public BiHomeTests(ProgramFixture program) : base(program)
        {
        }

        // Company C > department D1 > workshop W1 > teams T1, T2 (W1, T1, T2 of mine type 10).
        private readonly T_FM_DEPARTMENT c = new() { ID = Guid.NewGuid(), NAME = "C", DEPARTMENT_TYPE = 3 };
        private readonly T_FM_DEPARTMENT d1 = new() { ID = Guid.NewGuid(), NAME = "D1", DEPARTMENT_TYPE = 0 };
        private readonly T_FM_DEPARTMENT w1 = new() { ID = Guid.NewGuid(), NAME = "W1", DEPARTMENT_TYPE = 1, MineType = 10, NUM = 1 };
        private readonly T_FM_DEPARTMENT t1 = new() { ID = Guid.NewGuid(), NAME = "T1", DEPARTMENT_TYPE = 2, MineType = 10, NUM = 1 };
        private readonly T_FM_DEPARTMENT t2 = new() { ID = Guid.NewGuid(), NAME = "T2", DEPARTMENT_TYPE = 2, MineType = 10, NUM = 2 };

        /// <summary>
        /// The parent links are set here rather than in the field initializers, because C# does not
        /// let one instance field initializer read another. xUnit builds a new class instance for
        /// each test, so changes to these fields stay within one test. Passing withTeams false
        /// writes only C, D1 and W1.
        /// </summary>
        private async Task<string> TenantWithAsync(bool withTeams, params MesEntityBase[] rows)
        {
            d1.PARENT_ID = c.ID;
            w1.PARENT_ID = d1.ID;
            t1.PARENT_ID = w1.ID;
            t2.PARENT_ID = w1.ID;
            var tenant = await program.MigratedTenantAsync();
            using var db = new MigrationContext(program.TenantConn(tenant));
            var all = (withTeams ? new MesEntityBase[] { c, d1, w1, t1, t2 } : new MesEntityBase[] { c, d1, w1 }).Concat(rows);
            foreach (var row in all)
            {
                // A row built without an ID gets a new one. Every row is stamped with the test
                // organization and, when none is given, a creation time of now.
                if (row.ID == Guid.Empty)
                    row.ID = Guid.NewGuid();
                row.ORG_ID = Org;
                row.CREATE_TIME ??= DateTime.Now;
                db.Add(row);
            }
            db.SaveChanges();
            return tenant;
        }

        /// <summary>
        /// The deadline is always today. A finishedDaysLate above 0 finishes after it, 0 finishes
        /// on it, and finished false leaves FINISH_DATE null as an open hazard.
        /// </summary>
        private static T_BS_RISK_SUBMIT_CONTENT Risk(T_FM_DEPARTMENT dep, string problem, int finishedDaysLate = 0, bool finished = true)
            => new()
            {
                DEPARTMENT_ID = dep.ID,
                DESCREPTION = problem,
                LAST_DATE = DateTime.Now.Date,
                FINISH_DATE = finished ? DateTime.Now.Date.AddDays(finishedDaysLate) : null
            };

        /// <summary>
        /// T1: A on time, A late, A open; W1: B open; a deleted hazard that counts nowhere.
        /// </summary>
        private MesEntityBase[] Risks() => new MesEntityBase[]
        {
            Risk(t1, "A"), Risk(t1, "A", 2), Risk(t1, "A", finished: false), Risk(w1, "B", finished: false),
            new T_BS_RISK_SUBMIT_CONTENT { DEPARTMENT_ID = t2.ID, DESCREPTION = "B", IS_DELETED = true }
        };

        private readonly T_BS_CHECK_TYPE k1 = new() { ID = Guid.NewGuid(), NAME = "K1", NUM = 1 };
        private readonly T_BS_CHECK_TYPE p = new() { ID = Guid.NewGuid(), NAME = "P", NUM = 2 };
        /// <summary>
        /// K2's id is held in k2Id so that checks can point at it, while the entity itself is built
        /// anew on each call.
        /// </summary>
        private T_BS_CHECK_TYPE K2() => new() { ID = k2Id, NAME = "K2", PARENT_ID = p.ID, NUM = 1 };
        private readonly Guid k2Id = Guid.NewGuid();

        /// <summary>
        /// K1 twice in T1, K2 (child of P) once in T2, all this month.
        /// </summary>
        private MesEntityBase[] Checks() => new MesEntityBase[]
        {
            k1, p, K2(),
            new T_BS_SAFE_CHECK { DEPARTMENTID = t1.ID, CHECK_TYPE_ID = k1.ID, CHECKTIME = DateTime.Now },
            new T_BS_SAFE_CHECK { DEPARTMENTID = t1.ID, CHECK_TYPE_ID = k1.ID, CHECKTIME = DateTime.Now },
            new T_BS_SAFE_CHECK { DEPARTMENTID = t2.ID, CHECK_TYPE_ID = k2Id, CHECKTIME = DateTime.Now }
        };

        /// <summary>
        /// Builds the tenant request through the fixture and adds the departmentId header only when
        /// one is given. The body is parsed whatever the HTTP status, so tests read failure from
        /// IsSuccessful.
        /// </summary>
        private async Task<JObject> PostAsync(string tenant, string action, object body, string departmentId = null)
        {
            var request = program.Request(HttpMethod.Post, tenant, Api + action, body);
            if (departmentId != null)
                request.Headers.Add("departmentId", departmentId);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        private static JToken Data(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result["Data"];
        }

        /// <summary>
        /// Treats both a missing property and a JSON null as empty.
        /// </summary>
        private static bool IsEmpty(JToken token) => token == null || token.Type == JTokenType.Null;

        [Fact]
        public async Task HomeInfo1RanksProblemsAndCountsRectificationOfTheLoginDepartment()
        {
            var tenant = await TenantWithAsync(true, Risks());
            var data = Data(await PostAsync(tenant, "GetHomeInfo1", new { OrgId = Org }, d1.ID.ToString()));

            // D1's problems are ranked: A three times from T1 (on time, late and open), then B
            // once from W1. The deleted hazard in T2 does not count.
            var reasons = Assert.Single(data["ListR"]);
            Assert.Equal("D1 A3 B1", $"{reasons["DEPARTMENTNAME"]} {reasons["NAME1"]}{reasons["COUNT1"]} {reasons["NAME2"]}{reasons["COUNT2"]}");
            Assert.Equal(new[] { "A", "B" }, reasons["LISTNAME"].Select(t => (string)t));

            var monthly = data["ListC"].ToDictionary(t => (string)t["SOURCENAME"]);
            Assert.Equal(new[] { "按期整改", "超期整改", "未整改", "整改率" }, monthly.Keys);
            // Each series holds six monthly values. The last is the current month: 1 on time, 1
            // late, 2 open, and a rate of 50.00, which is 2 rectified out of 4.
            Assert.Equal(6, ((string)monthly["未整改"]["Val"]).Split(',').Length);
            Assert.Equal("1 1 2 50.00", string.Join(" ", monthly.Values.Select(t => ((string)t["Val"]).Split(',').Last())));

            var year = Assert.Single(data["ListCYear"]);
            // All four live hazards fall this year, so the year counts are 1 + 1 + 2 = 4.
            Assert.Equal("1 1 2 4", $"{year["CountIn"]} {year["CountOut"]} {year["CountNot"]} {year["Count"]}");

            // A team login stands for its workshop.
            var fromTeam = Data(await PostAsync(tenant, "GetHomeInfo1", new { OrgId = Org }, t1.ID.ToString()));
            // A T1 header yields the ranking for W1, with the same three A hazards.
            Assert.Equal("W1 A3", $"{fromTeam["ListR"][0]["DEPARTMENTNAME"]} {fromTeam["ListR"][0]["NAME1"]}{fromTeam["ListR"][0]["COUNT1"]}");

            // The mine type is given as a number: a text is refused.
            Assert.False((bool)(await PostAsync(tenant, "GetHomeInfo1", new { OrgId = Org, Keyword = "coal" }, d1.ID.ToString()))["IsSuccessful"]);
        }

        [Fact]
        public async Task HomeInfo1CountsChecksOfTheMineTypeByCheckTypeAndMonth()
        {
            var tenant = await TenantWithAsync(true, Risks().Concat(Checks()).ToArray());
            // Departments of mine type 10 and type 0: none (D1 has no mine type), so no check chart.
            Assert.True(IsEmpty(Data(await PostAsync(tenant, "GetHomeInfo1", new { OrgId = Org, Keyword = "10" }, d1.ID.ToString()))["ListSafeCheckYearMonth"]));

            using (var db = new MigrationContext(program.TenantConn(tenant)))
            {
                // The shared d1 object is given mine type 10 and updated through a new context.
                // The next request then reads the stored change.
                d1.MineType = 10;
                db.Update(d1);
                db.SaveChanges();
            }
            var months = Data(await PostAsync(tenant, "GetHomeInfo1", new { OrgId = Org, Keyword = "10" }, d1.ID.ToString()))["ListSafeCheckYearMonth"];
            // There is one entry per month over a year, ending with the current month.
            Assert.Equal(12, months.Count());
            var now = months.Last();
            Assert.Equal(DateTime.Now.Month, (int)now["MONTH"]);
            // K2's check is counted under its parent P, so this month K1 has 2 and P has 1, while
            // the first month is all zeros.
            Assert.Equal(new[] { "K1", "P" }, now["listSOURCENAME"].Select(t => (string)t));
            Assert.Equal(new[] { 2, 1 }, now["listListCount"].Select(t => (int)t));
            Assert.Equal(new[] { 0, 0 }, months.First()["listListCount"].Select(t => (int)t));
        }

        [Fact]
        public async Task HomeInfoShowsTheCompanyMonthsAndTheDepartmentsYear()
        {
            var tenant = await TenantWithAsync(true, Risks().Concat(Checks()).ToArray());
            var data = Data(await PostAsync(tenant, "GetHomeInfo", new { OrgId = Org }));

            var company = data["ListC"].Where(t => (string)t["DEPARTMENTNAME"] == "C").ToDictionary(t => (string)t["SOURCENAME"]);
            Assert.Equal("1 1 2 50.00", string.Join(" ", company.Values.Select(t => ((string)t["Val"]).Split(',').Last())));
            // The company's series starts five months back, which makes six months ending with the
            // current one.
            Assert.StartsWith(DateTime.Now.AddMonths(-5).ToString("yyyy-MM"), (string)company["未整改"]["NAME"]);

            var year = Assert.Single(data["ListCYear"]);
            // D1's year count of 4 is all four live hazards of its subtree.
            Assert.Equal("D1 4", $"{year["DEPARTMENTNAME"]} {year["Count"]}");

            // Types 0 and 2 are counted: D1 holds its teams' checks, T1 and T2 their own.
            var now = data["ListSafeCheckYearMonth"].Last();
            Assert.Equal(new[] { "K1", "P" }, now["listSOURCENAME"].Select(t => (string)t));
            Assert.Equal(new[] { 4, 2 }, now["listListCount"].Select(t => (int)t));
        }

        [Fact]
        public async Task DetailMonthCheckTypeCountsWorkshopsByMonthAndTeamsByType()
        {
            var tenant = await TenantWithAsync(true, Checks());
            var data = Data(await PostAsync(tenant, "GetHomeDetailMonthCheckType", new { OrgId = Org }));

            var months = data["ListSafeCheckYearMonth"];
            Assert.Equal(12, months.Count());
            // Over W1, this month shows K1's two checks and P's one, through its child K2.
            Assert.Equal(new[] { 2, 1 }, months.Last()["listListCount"].Select(t => (int)t));

            var teams = data["ListSafeCheckCountDepartment"];
            // P's column sums its child K2
            Assert.Equal("T1:2,0 T2:0,1", string.Join(" ", teams.Select(t => t["DepartmentName"] + ":" + string.Join(",", t["listCount"]))));
            // Teams come in NUM order, each with one count per top-level check type, and each team
            // carries its workshop W1 as parent.
            Assert.Equal("W1", (string)teams[0]["Parent"]["DepartmentName"]);
        }

        [Fact]
        public async Task DetailMonthCheckTypeCountsAWorkshopOfNoMineTypeToo()
        {
            // W1 loses its mine type before the tenant is written, and the monthly counts stay the
            // same.
            w1.MineType = null;
            var tenant = await TenantWithAsync(true, Checks());
            var months = Data(await PostAsync(tenant, "GetHomeDetailMonthCheckType", new { OrgId = Org }))["ListSafeCheckYearMonth"];
            Assert.Equal(new[] { 2, 1 }, months.Last()["listListCount"].Select(t => (int)t));
        }

        [Fact]
        public async Task DetailMonthCheckTypeNeedsWorkshopsAndTeams()
        {
            // Only C, D1 and W1 are written, so there are no teams, and the action fails with the
            // expected text.
            var tenant = await TenantWithAsync(false, Checks());
            var result = await PostAsync(tenant, "GetHomeDetailMonthCheckType", new { OrgId = Org });
            Assert.False((bool)result["IsSuccessful"]);
            Assert.Contains("获取生产单元组织信息失败", result.ToString());
        }

        [Fact]
        public async Task DetailMonthRiskShowsTheDepartmentsMonthsAndEachTeamsRectification()
        {
            var tenant = await TenantWithAsync(true, Risks());
            var data = Data(await PostAsync(tenant, "GetHomeDetailMonthRisk", new { OrgId = Org }));

            var monthly = data["ListC"].ToDictionary(t => (string)t["SOURCENAME"]);
            // This detail view spans twelve months, where GetHomeInfo1 spans six. The series is
            // still named after D1.
            Assert.Equal(12, ((string)monthly["未整改"]["Val"]).Split(',').Length);
            Assert.Equal("D1", (string)monthly["未整改"]["DEPARTMENTNAME"]);
            Assert.Equal("1 1 2 50.00", string.Join(" ", monthly.Values.Select(t => ((string)t["Val"]).Split(',').Last())));

            // In time, late, open, and the rate in hundredths of a percent (none: all done).
            var teams = data["ListSafeCheckYearMonth"];
            // T1 has 1 on time, 1 late and 1 open, and its rate of 2/3 shows as 6666, cut off
            // rather than rounded. T2 has only the deleted hazard, which counts nowhere, so it
            // shows zeros and 10000.
            Assert.Equal("T1:1,1,1,6666 T2:0,0,0,10000", string.Join(" ", teams.Select(t => t["DepartmentName"] + ":" + string.Join(",", t["listCount"]))));
        }
    }
}
