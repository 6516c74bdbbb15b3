using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the records of its controllers and its jobs through the program's start.
    /// </summary>
    [Collection("Program")]
    public class FoTests
    {
        private readonly ProgramFixture program;

        public FoTests(ProgramFixture program)
        {
            this.program = program;
        }

        private static readonly string[] Records =
        {
            "ChangeShiftRecordAfterUser", "ChangeShiftRecord", "ChangeShiftRecordFile", "ChangeShiftRecordPreUser",
            "CrucialLicenseDealMeasure", "CrucialLicenseJob", "CrucialLicenseJobOutsource", "CrucialLicenseOutsourceDealMeasure",
            "CrucialLicenseOutsourcePerson", "CrucialLicenseOutsourceSafeConfirm", "CrucialLicenseOutsourceSafeMeasure",
            "CrucialLicensePerson", "CrucialLicenseSafeConfirm", "CrucialLicenseSafeMeasure", "CurrentClassRecord",
            "CurrentClassRecordFile", "CurrentClassRecordLabourSupply", "CurrentClassRecordUser", "JobActivityDetail",
            "JobActivityFile", "JobActivityFlow", "JobActivityFlowFile", "JobActivityMeasure", "JobActivityMeasureFile",
            "JobActivityPerson", "JobActivityRecord", "JobEventDetail", "JobEventFile", "JobEventFlow", "JobEventFlowFile",
            "JobEventMeasure", "JobEventMeasureFile", "JobEventPerson", "JobEventRecord", "LabourSupply", "PreOperSch",
            "PreOperSchFile", "PreOperSchUser", "PreShiftMeetingRecord", "PreShiftMeetingRecordFile",
            "PreShiftMeetingRecordUser", "TeamActivity", "TeamActivityFile", "TeamActivityUser", "TechDisclosureFrom",
            "TechDisclosurePerson",
        };

        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        [Fact]
        public async Task EveryRecordControllerStoresReadsAndDeletes()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            foreach (var name in Records)
            {
                var api = "api/FO/" + name + "/";
                var ids = Enumerable.Range(0, 4).Select(_ => Guid.NewGuid().ToString()).ToArray();
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[0], USER_ID = Me }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[1], USER_ID = Me }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = ids[2], USER_ID = Me }, new { ID = ids[3], USER_ID = Me } } }))["IsSuccessful"], name);
                Assert.Equal(4, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(4, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                var page = await program.PostAsync(tenant, api + "Paged", new { Limit = 3 });
                Assert.Equal(3, ((JArray)page["Data"]).Count);
                Assert.Equal(4, (int)page["TotalCount"]);
                Assert.Equal(4, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["TotalCount"]);
                Assert.Equal(ids[1], (string)(await program.PostAsync(tenant, api + "Get", ById(ids[1])))["Data"]["ID"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"], name);
                Assert.Single((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]);
                // deleting again what is gone is refused
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
            }
        }

        private const string Me = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// A request as another user (the userid header the session reads).
        /// </summary>
        private async Task<JObject> PostAsAsync(string tenant, string userId, string path, object body)
        {
            var request = program.Request(HttpMethod.Post, tenant, path, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", userId);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// A user row written straight into the tenant's database (no user controller is served yet).
        /// </summary>
        private void AddUser(string tenant, string id, string name) => AddRow(tenant, "T_FM_USER", id, name);

        private void AddRow(string tenant, string table, string id, string name)
        {
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var columns = new List<string>();
            using (var info = connection.CreateCommand())
            {
                info.CommandText = "PRAGMA table_info(" + table + ")";
                using var reader = info.ExecuteReader();
                while (reader.Read())
                    if (reader.GetInt32(3) == 1 && !new[] { "ID", "NAME", "ORG_ID" }.Contains(reader.GetString(1)))
                        columns.Add(reader.GetString(1));
            }
            using var command = connection.CreateCommand();
            command.CommandText = "INSERT INTO " + table + " (ID, NAME, ORG_ID" + string.Concat(columns.Select(c => ", " + c)) + ") VALUES ($id, $name, $org" + string.Concat(columns.Select(c => ", 0")) + ")";
            command.Parameters.AddWithValue("$id", id.ToLowerInvariant());
            command.Parameters.AddWithValue("$name", name);
            command.Parameters.AddWithValue("$org", "22222222-2222-2222-2222-222222222222");
            command.ExecuteNonQuery();
        }

        [Fact]
        public async Task TeamActivitySubmitNotifiesAndSignInEndsIt()
        {
            var tenant = await program.MigratedTenantAsync();
            var other = Guid.NewGuid().ToString();
            var reader = Guid.NewGuid().ToString();
            AddUser(tenant, other, "Li");
            AddUser(tenant, reader, "Wang");
            AddUser(tenant, Me, "Me");
            var team = Guid.NewGuid().ToString();
            AddRow(tenant, "T_FM_TEAM", team, "Team 1");
            var id = Guid.NewGuid().ToString();
            object Activity(params object[] users) => new
            {
                ID = id, TEAM_ID = team, ACTIVITY_TIME = "2026-12-01", OpType = 0,
                Nav_TeamActivityUser = users,
                Nav_TeamActivityFile = new[] { new { TEAM_ACTIVITY_ID = id } },
            };
            // the same person twice is refused
            var twice = await program.PostAsync(tenant, "api/FO/FOTeamActivity/FullUpdate", Activity(new { USER_ID = other, TEAM_ACTIVITY_ID = id }, new { USER_ID = other, TEAM_ACTIVITY_ID = id }));
            Assert.Equal("人员存在重复!", (string)twice["ErrorMessage"]);
            var saved = await program.PostAsync(tenant, "api/FO/FOTeamActivity/FullUpdate", Activity(
                new { USER_ID = Me, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 0 },
                new { USER_ID = other, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 0 },
                new { USER_ID = reader, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 1 }));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var activity = (await program.PostAsync(tenant, "api/FO/TeamActivity/Get", ById(id)))["Data"];
            Assert.Equal(1, (int)activity["TA_STATUS"]);
            var users = (JArray)(await program.PostAsync(tenant, "api/FO/TeamActivityUser/Entities", new { }))["Data"];
            Assert.Equal(1, (int)users.Single(u => ((string)u["USER_ID"]).Equals(Me, StringComparison.OrdinalIgnoreCase))["SIGN_IN_STATUS"]);
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/FO/TeamActivity/Entities", new { }))["Data"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            Assert.Equal(2, notices.Count);
            Assert.Contains(notices, n => n.user.Equals(other, StringComparison.OrdinalIgnoreCase) && n.title == "班组安全活动记录表-签到确认" && n.status == 0);
            Assert.Contains(notices, n => n.user.Equals(reader, StringComparison.OrdinalIgnoreCase) && n.title == "班组安全活动记录表-查阅确认");
            // the last one who must sign in ends the activity and finishes the task
            var task = notices.First(n => n.user.Equals(other, StringComparison.OrdinalIgnoreCase));
            var signed = await PostAsAsync(tenant, other, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = id, TaskID = task.id });
            Assert.True((bool)signed["IsSuccessful"], signed.ToString());
            activity = (await program.PostAsync(tenant, "api/FO/TeamActivity/Get", ById(id)))["Data"];
            Assert.Equal(2, (int)activity["TA_STATUS"]);
            Assert.Equal(1, Notices(connection).First(n => n.id == task.id).status);
            // without a task the sign-in is refused
            var noTask = await PostAsAsync(tenant, reader, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = id });
            Assert.False((bool)noTask["IsSuccessful"]);
        }

        private static List<(string id, string user, string title, int status)> Notices(SqliteConnection connection)
        {
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT ID, USER_ID, NOTICE_TITLE, NOTICE_STATUS FROM T_FM_NOTIFICATION_TASK";
            using var reader = command.ExecuteReader();
            var list = new List<(string, string, string, int)>();
            while (reader.Read())
                list.Add((reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetInt32(3)));
            return list;
        }

        [Fact]
        public async Task ChangeShiftNoticeAndEachSuccessorAgrees()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid().ToString();
            var a = Guid.NewGuid().ToString();
            var b = Guid.NewGuid().ToString();
            AddUser(tenant, a, "A");
            AddUser(tenant, b, "B");
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Update", new { ID = id, NAME = "Shift 1" }))["IsSuccessful"]);
            object Record() => new
            {
                ID = id, NAME = "Shift 1",
                Nav_AfterUsers = new[]
                {
                    new { USER_ID = a, CHANGE_SHIFT_RECORD_ID = id, Nav_User = new { NAME = "A" } },
                    new { USER_ID = b, CHANGE_SHIFT_RECORD_ID = id, Nav_User = new { NAME = "B" } },
                },
            };
            var saved = await program.PostAsync(tenant, "api/FO/FOChangeShiftRecord/SaveAndNotice", Record());
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var record = (await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Get", ById(id)))["Data"];
            Assert.Equal(2, (int)record["SHIFT_STATUS"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            Assert.Equal(2, notices.Count);
            Assert.All(notices, n => Assert.Equal("Shift 1确认", n.title));
            // a record already sent is refused
            var again = await program.PostAsync(tenant, "api/FO/FOChangeShiftRecord/SaveAndNotice", Record());
            Assert.Equal("对应岗位人员已填写，请刷新确认!", (string)again["ErrorMessage"]);
            Assert.True((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/GetChangeShiftRecord", new { ID = id }))["Data"]);
            var taskA = notices.First(n => n.user.Equals(a, StringComparison.OrdinalIgnoreCase));
            Assert.True((bool)(await PostAsAsync(tenant, a, "api/FO/FOChangeShiftRecord/PersonalAgree", new { ID = id, TaskID = taskA.id }))["IsSuccessful"]);
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
            Assert.Equal(1, Notices(connection).First(n => n.id == taskA.id).status);
            var taskB = notices.First(n => n.user.Equals(b, StringComparison.OrdinalIgnoreCase));
            Assert.True((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/PersonalAgree", new { ID = id, TaskID = taskB.id }))["IsSuccessful"]);
            Assert.Equal(3, (int)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
            Assert.False((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/GetChangeShiftRecord", new { ID = id }))["Data"]);
        }
    }
}
