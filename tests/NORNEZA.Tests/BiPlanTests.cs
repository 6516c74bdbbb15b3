/*
 * Calls the BI unfinished-plan analysis over HTTP against rows written straight into a tenant
 * database. PlanAsync asks for the period starting yesterday, optionally puts a login into the
 * User-Agent header, and parses the JSON reply. The first fact seeds departments, users,
 * notification tasks and three kinds of forms, then compares the flattened, sorted rows seen
 * without a login, with a branch user's login, and with a malformed one. The second fact checks
 * which forms are left out.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BIStatiscialAnalysisController piece .UnfinishedPlanAnalysis (GetPlanUnFinishAnalysis) on data written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BiPlanTests : ProgramTestBase
    {

        public BiPlanTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Sends one request per call; with a null login the User-Agent header is left untouched.
        /// The body is parsed whatever the status, so failures are read from IsSuccess.
        /// </summary>
        private async Task<JObject> PlanAsync(string tenant, string login)
        {
            // Yesterday as yyyy-MM-dd starts the creation-time range: rows created now fall inside
            // it, rows five days old do not.
            var from = DateTime.Now.Date.AddDays(-1).ToString("yyyy-MM-dd");
            var request = program.Request(HttpMethod.Get, tenant, "api/BI/BIStatiscialAnalysisController/GetPlanUnFinishAnalysis?startCreateTimeRange=" + from);
            // TryAddWithoutValidation keeps the JSON text from being checked against the
            // User-Agent product grammar.
            if (login != null)
                request.Headers.TryAddWithoutValidation("User-Agent", login);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Two open in-period tasks and three open forms are expected for the whole organization,
        /// and only the branch's share for a branch login.
        /// </summary>
        [Fact]
        public async Task PlanUnFinishAnalysisListsOpenTasksOfTheLoginsDepartmentsAndTheForms()
        {
            var root = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "总部", CODE = "0000000000000000" };
            var branch = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "分厂", CODE = "1000000000000000" };
            var u1 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u1", CODE = "u1", DEPARTMENT_ID = root.ID };
            var u2 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u2", CODE = "u2", DEPARTMENT_ID = branch.ID, TYPE = "普通用户" };
            // A task for the user with the given NOTICE_STATUS, created days from now; -5 puts it
            // before the period.
            T_FM_NOTIFICATION_TASK Task(T_FM_USER user, int status, int days = 0) => new()
            { ID = Guid.NewGuid(), ORG_ID = Org, NOTICE_TITLE = "t-" + user.NAME + status, USER_ID = user.ID, NOTICE_STATUS = status, CREATE_TIME = DateTime.Now.AddDays(days), TASK_STARTDT = DateTime.Now, TASK_ENDDT = DateTime.Now };
            var tenant = await program.MigratedTenantAsync();
            using (var db = new MigrationContext(program.TenantConn(tenant)))
            {
                // u1 gets one open task; u2 gets an open task, one with status 1 and an open one
                // five days old. u1 adds a file publish, and u2 a team activity and a safe check.
                db.AddRange(root, branch, u1, u2, Task(u1, 0), Task(u2, 0), Task(u2, 1), Task(u2, 0, -5),
                    new T_HM_FILE_PUBLISH { ORG_ID = Org, NAME = "方案", CREATER_ID = u1.ID, CREATE_TIME = DateTime.Now },
                    new T_FO_TEAM_ACTIVITY { ORG_ID = Org, TITLE = "活动", USER_ID = u2.ID, TA_STATUS = 1, CREATE_TIME = DateTime.Now },
                    new T_BS_SAFE_CHECK { ORG_ID = Org, NAME = "检查", CREATER_ID = u2.ID, STATUSPLAN = 1, STATUCHECK = 0, CREATE_TIME = DateTime.Now });
                // Committed before any request, so the endpoint sees the rows.
                db.SaveChanges();
            }
            // Flattens each row to NAME/CREATE_NAME/DEPARTMENT_NAME/STATUS_NAME and sorts
            // ordinally, so the check depends neither on row order nor on culture.
            string Rows(JObject result)
            {
                Assert.True((bool)result["IsSuccess"], result.ToString());
                return string.Join(" ", result["Data"].Select(r => $"{r["NAME"]}/{r["CREATE_NAME"]}/{r["DEPARTMENT_NAME"]}/{r["STATUS_NAME"]}").OrderBy(r => r, StringComparer.Ordinal));
            }

            // The session's login sees every department's open tasks of the period, then the open forms.
            var all = Rows(await PlanAsync(tenant, null));
            // u2's status 1 task and its five-day-old task are absent.
            Assert.Equal("t-u10/u1/总部/未办理 t-u20/u2/分厂/未办理 方案/u1/总部/草稿 检查/u2/分厂/Pending 活动/u2/分厂/COMPLETE", all);

            // A switched user of a branch sees its department's tasks and forms only.
            var login = JsonConvert.SerializeObject(new { ID = u2.ID, UserType = "切换用户" }, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
            // The login is JSON with u2's ID and a user type, non-ASCII escaped to keep the header
            // ASCII; u1's task and file publish drop out.
            Assert.Equal("t-u20/u2/分厂/未办理 检查/u2/分厂/Pending 活动/u2/分厂/COMPLETE", Rows(await PlanAsync(tenant, login)));

            // A login header that isn't valid JSON is reported, not thrown.
            var bad = await PlanAsync(tenant, "{\"ID\":");
            // A truncated JSON login comes back as IsSuccess false with a message.
            Assert.False((bool)bad["IsSuccess"]);
            Assert.False(string.IsNullOrEmpty((string)bad["Message"]));
        }

        [Fact]
        public async Task PlanUnFinishAnalysisLeavesOutFinishedFormsAndThoseBeforeThePeriod()
        {
            var root = new T_FM_DEPARTMENT { ID = Guid.NewGuid(), NAME = "总部", CODE = "0000000000000000" };
            var u1 = new T_FM_USER { ID = Guid.NewGuid(), NAME = "u1", CODE = "u1", DEPARTMENT_ID = root.ID };
            // Only the first file publish is expected back: the finished one, the five-day-old one
            // and the team activity with TA_STATUS 2 are left out.
            var tenant = await TenantWithAsync(root, u1,
                new T_HM_FILE_PUBLISH { NAME = "开", CREATER_ID = u1.ID },
                new T_HM_FILE_PUBLISH { NAME = "完", CREATER_ID = u1.ID, IS_PUBLISH = FOPreMeetingStatusEnum.Finish },
                new T_HM_FILE_PUBLISH { NAME = "旧", CREATER_ID = u1.ID, CREATE_TIME = DateTime.Now.AddDays(-5) },
                new T_FO_TEAM_ACTIVITY { TITLE = "结束", USER_ID = u1.ID, TA_STATUS = 2 });
            var result = await PlanAsync(tenant, null);
            Assert.True((bool)result["IsSuccess"], result.ToString());
            // No tasks are seeded, so the single name comes from the forms.
            Assert.Equal("开", string.Join(" ", result["Data"].Select(r => (string)r["NAME"])));
        }
    }
}
