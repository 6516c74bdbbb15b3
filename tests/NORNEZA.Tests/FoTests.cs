/*
 * Drives the FO controllers through the running program held by the shared ProgramFixture. The
 * tests cover a generic store, read and delete sweep over the record controllers named in Records,
 * then the workflows that save a form, send notification tasks, and change a status as each person
 * signs, agrees or is approved. Each test takes a freshly migrated tenant and seeds users, teams,
 * departments, code serials and approval templates straight into its SQLite database with the raw
 * helpers before calling the HTTP API. Notices reads the notification-task table directly, so
 * tests can find a task's id and pass it back as TaskID; PostAsAsync lets one test act as several
 * users.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the records of its controllers and its jobs through the program's start.
    /// </summary>
    [Collection("Program")]
    public partial class FoTests
    {
        /// <summary>
        /// The shared fixture, which supplies the HTTP client, the request builder, tenant
        /// migration and per-tenant connection strings.
        /// </summary>
        private readonly ProgramFixture program;

        /// <summary>
        /// xUnit hands the same fixture to every test of the Program collection, so tests keep
        /// apart by creating a new tenant each rather than by cleaning up.
        /// </summary>
        public FoTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Controller names the sweep calls at api/FO/&lt;name&gt;/. Adding a name adds it to the
        /// sweep, and every listed controller must accept a body of only ID and USER_ID for Update
        /// and BatchUpdate.
        /// </summary>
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

        /// <summary>
        /// Filter body that picks one row by ID, with a single rule on the ID field. Get and the
        /// full and edit reads all take it.
        /// </summary>
        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        /// <summary>
        /// For each name in Records, two single updates and a two-row batch give four rows. The
        /// list, ordered list, pages and a single Get must agree on them. Then one Delete and a
        /// two-id BatchDelete leave one row, and deleting the first id a second time fails.
        /// </summary>
        [Fact]
        public async Task EveryRecordControllerStoresReadsAndDeletes()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            // an outsourced person's user is an outsourced (related) user
            AddRow(tenant, "T_OG_RELATED_USER", Me, "Me");
            foreach (var name in Records)
            {
                var api = "api/FO/" + name + "/";
                // ids[0] and ids[1] go through Update and ids[2] and ids[3] through one
                // BatchUpdate, so every write path is exercised on each controller.
                var ids = Enumerable.Range(0, 4).Select(_ => Guid.NewGuid().ToString()).ToArray();
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[0], USER_ID = Me }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[1], USER_ID = Me }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = ids[2], USER_ID = Me }, new { ID = ids[3], USER_ID = Me } } }))["IsSuccessful"], name);
                // Four rows are expected per name, so each controller must see only the rows
                // written for it in this iteration.
                Assert.Equal(4, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(4, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // With four rows and Limit 3 the first page holds three, while TotalCount still
                // reports all four.
                var page = await program.PostAsync(tenant, api + "Paged", new { Limit = 3 });
                Assert.Equal(3, ((JArray)page["Data"]).Count);
                Assert.Equal(4, (int)page["TotalCount"]);
                // Only TotalCount is checked for page 2 of size 2.
                Assert.Equal(4, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["TotalCount"]);
                Assert.Equal(ids[1], (string)(await program.PostAsync(tenant, api + "Get", ById(ids[1])))["Data"]["ID"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
                // BatchDelete takes its ids comma-separated in one query value; after ids[0],
                // ids[1] and ids[2] are gone, only ids[3] remains.
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"], name);
                Assert.Single((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]);
                // deleting again what is gone is refused
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
            }
        }

        /// <summary>
        /// Seeded as the user named Me. Assertions such as the APPLY_USER_ID check expect requests
        /// sent through program.PostAsync to act as this user. It is all lower-case, so it equals
        /// the ids the raw helpers store.
        /// </summary>
        private const string Me = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// A request as another user (the userid header the session reads).
        /// </summary>
        private async Task<JObject> PostAsAsync(string tenant, string userId, string path, object body, string departmentId = null)
        {
            // Built by the fixture, so it carries the tenant and whatever default headers the
            // fixture sets.
            var request = program.Request(HttpMethod.Post, tenant, path, body);
            // The old value is removed first; adding alone would give the header a second value
            // next to the fixture's one.
            request.Headers.Remove("userid");
            request.Headers.Add("userid", userId);
            // departmentId is sent only when given; the scoped pages and some form saves are
            // called with it.
            if (departmentId != null)
                request.Headers.Add("departmentId", departmentId);
            var response = await program.Client.SendAsync(request);
            // The body is parsed whatever the HTTP status, so failures surface through the
            // IsSuccessful and ErrorMessage fields the tests read.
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
            // One extra column name and one literal 0 per required column, emitted in the same
            // order so names and values line up.
            command.CommandText = "INSERT INTO " + table + " (ID, NAME, ORG_ID" + string.Concat(columns.Select(c => ", " + c)) + ") VALUES ($id, $name, $org" + string.Concat(columns.Select(c => ", 0")) + ")";
            command.Parameters.AddWithValue("$id", id.ToLowerInvariant());
            command.Parameters.AddWithValue("$name", name);
            // The same value as the Org constant.
            command.Parameters.AddWithValue("$org", "22222222-2222-2222-2222-222222222222");
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// An activity with three people is first refused for a duplicate person. The accepted
        /// submit sets TA_STATUS 1, marks the submitter Me signed in, and sends tasks only to the
        /// other two, titled by their ATTEND_STATUS. The sign-in of other ends the activity at
        /// TA_STATUS 2 and closes its task; the reader's confirmation needs its TaskID and closes
        /// only that task.
        /// </summary>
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
            // Every call gives the same id and team and one attachment row, so only the person
            // list differs between the refused and the accepted submit.
            object Activity(params object[] users) => new
            {
                ID = id, TEAM_ID = team, ACTIVITY_TIME = "2026-12-01", OpType = 0,
                Nav_TeamActivityUser = users,
                Nav_TeamActivityFile = new[] { new { TEAM_ACTIVITY_ID = id } },
            };
            // the same person twice is refused
            var twice = await program.PostAsync(tenant, "api/FO/FOTeamActivity/FullUpdate", Activity(new { USER_ID = other, TEAM_ACTIVITY_ID = id }, new { USER_ID = other, TEAM_ACTIVITY_ID = id }));
            // Two rows with the same USER_ID fail with the duplicate-person message.
            Assert.Equal("人员存在重复!", (string)twice["ErrorMessage"]);
            // Me and other have ATTEND_STATUS 0 and reader has 1; the tasks and the status that
            // follow depend on this split.
            var saved = await program.PostAsync(tenant, "api/FO/FOTeamActivity/FullUpdate", Activity(
                new { USER_ID = Me, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 0 },
                new { USER_ID = other, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 0 },
                new { USER_ID = reader, TEAM_ACTIVITY_ID = id, ATTEND_STATUS = 1 }));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var activity = (await program.PostAsync(tenant, "api/FO/TeamActivity/Get", ById(id)))["Data"];
            // TA_STATUS 1 after the submit, before anyone else has signed in.
            Assert.Equal(1, (int)activity["TA_STATUS"]);
            var users = (JArray)(await program.PostAsync(tenant, "api/FO/TeamActivityUser/Entities", new { }))["Data"];
            // The submitter's own row is already signed in with no task of its own.
            Assert.Equal(1, (int)users.Single(u => ((string)u["USER_ID"]).Equals(Me, StringComparison.OrdinalIgnoreCase))["SIGN_IN_STATUS"]);
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/FO/TeamActivity/Entities", new { }))["Data"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            // Two tasks only: other and reader get one each, Me none.
            Assert.Equal(2, notices.Count);
            // other's sign-in task is still open with status 0; reader's task has a different
            // title.
            Assert.Contains(notices, n => n.user.Equals(other, StringComparison.OrdinalIgnoreCase) && n.title == "班组安全活动记录表-签到确认" && n.status == 0);
            Assert.Contains(notices, n => n.user.Equals(reader, StringComparison.OrdinalIgnoreCase) && n.title == "班组安全活动记录表-查阅确认");
            // the last one who must sign in ends the activity and finishes the task
            var task = notices.First(n => n.user.Equals(other, StringComparison.OrdinalIgnoreCase));
            // TaskID is the id of other's task as read from the table.
            var signed = await PostAsAsync(tenant, other, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = id, TaskID = task.id });
            Assert.True((bool)signed["IsSuccessful"], signed.ToString());
            activity = (await program.PostAsync(tenant, "api/FO/TeamActivity/Get", ById(id)))["Data"];
            // Only other still had to sign in, as reader's ATTEND_STATUS is 1, so this sign-in
            // moves TA_STATUS to 2.
            Assert.Equal(2, (int)activity["TA_STATUS"]);
            // Notices is read again because the earlier list is a snapshot taken before the
            // sign-in.
            Assert.Equal(1, Notices(connection).First(n => n.id == task.id).status);
            // without a task the sign-in is refused
            var noTask = await PostAsAsync(tenant, reader, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = id });
            // After the activity has ended, a sign-in with no TaskID is still refused.
            Assert.False((bool)noTask["IsSuccessful"]);
            // the reader's confirmation finishes the reader's task only, and needs the task
            var read = notices.First(n => n.user.Equals(reader, StringComparison.OrdinalIgnoreCase));
            // The same read confirmation without a TaskID fails, and with reader's task id it
            // succeeds.
            Assert.False((bool)(await PostAsAsync(tenant, reader, "api/FO/FOTeamActivity/TeamActivityUserRead", new { ID = id }))["IsSuccessful"]);
            Assert.True((bool)(await PostAsAsync(tenant, reader, "api/FO/FOTeamActivity/TeamActivityUserRead", new { ID = id, TaskID = read.id }))["IsSuccessful"]);
            // Only this task's status is checked to have left 0.
            Assert.NotEqual(0, Notices(connection).First(n => n.id == read.id).status);
        }


        /// <summary>
        /// A submit with people but no Nav_TeamActivityFile is refused with the attachment message,
        /// and neither the activity nor any of its people are stored.
        /// </summary>
        [Fact]
        public async Task TeamActivitySubmittedWithoutAttachmentsIsNotSaved()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            var team = Guid.NewGuid().ToString();
            AddRow(tenant, "T_FM_TEAM", team, "Team 1");
            var id = Guid.NewGuid().ToString();
            var refused = await program.PostAsync(tenant, "api/FO/FOTeamActivity/FullUpdate", new { ID = id, TEAM_ID = team, ACTIVITY_TIME = "2026-12-01", OpType = 0, Nav_TeamActivityUser = new[] { new { USER_ID = Me, TEAM_ACTIVITY_ID = id } } });
            Assert.Equal("请上传附件!", (string)refused["ErrorMessage"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FO/TeamActivity/Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FO/TeamActivityUser/Entities", new { }))["Data"]);
        }

        /// <summary>
        /// A user with its person record (the FM data every user has).
        /// </summary>
        private void AddUserWithPerson(string tenant, string id, string name)
        {
            // A person row is inserted under a fresh id, then the user, and the user's PERSON_ID
            // is then pointed at that person. Both ids are lower-cased to match how AddRow stored
            // them.
            var person = Guid.NewGuid().ToString();
            AddRow(tenant, "T_FM_PERSON", person, name);
            AddUser(tenant, id, name);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "UPDATE T_FM_USER SET PERSON_ID = $person WHERE ID = $id";
            command.Parameters.AddWithValue("$person", person.ToLowerInvariant());
            command.Parameters.AddWithValue("$id", id.ToLowerInvariant());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads every notification task of the tenant, in the order SQLite returns them, as id,
        /// user, title and status. Ids come back in their stored form, so callers compare users
        /// ignoring case or lower-case them. The result is a snapshot; later changes need a new
        /// call.
        /// </summary>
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

        /// <summary>
        /// A change-shift record is created, then SaveAndNotice with two after-users sets
        /// SHIFT_STATUS 2 and sends each of them a task titled from the record's name; sending
        /// again is refused. GetChangeShiftRecord answers true for b while b still has the record
        /// to confirm and false afterwards. a's agreement leaves the status at 2, and b's, the last
        /// one, moves it to 3.
        /// </summary>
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
            // Each after-user carries a Nav_User with its name beside USER_ID and the record id.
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
            // Each title is the record's NAME followed by a fixed suffix.
            Assert.All(notices, n => Assert.Equal("Shift 1确认", n.title));
            // a record already sent is refused
            var again = await program.PostAsync(tenant, "api/FO/FOChangeShiftRecord/SaveAndNotice", Record());
            // The second SaveAndNotice of the same record fails with the expected message.
            Assert.Equal("对应岗位人员已填写，请刷新确认!", (string)again["ErrorMessage"]);
            // Data here is a boolean, not a record.
            Assert.True((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/GetChangeShiftRecord", new { ID = id }))["Data"]);
            var taskA = notices.First(n => n.user.Equals(a, StringComparison.OrdinalIgnoreCase));
            Assert.True((bool)(await PostAsAsync(tenant, a, "api/FO/FOChangeShiftRecord/PersonalAgree", new { ID = id, TaskID = taskA.id }))["IsSuccessful"]);
            // One agreement of two leaves SHIFT_STATUS unchanged, while a's task alone is closed.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
            Assert.Equal(1, Notices(connection).First(n => n.id == taskA.id).status);
            var taskB = notices.First(n => n.user.Equals(b, StringComparison.OrdinalIgnoreCase));
            Assert.True((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/PersonalAgree", new { ID = id, TaskID = taskB.id }))["IsSuccessful"]);
            Assert.Equal(3, (int)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
            Assert.False((bool)(await PostAsAsync(tenant, b, "api/FO/FOChangeShiftRecord/GetChangeShiftRecord", new { ID = id }))["Data"]);
        }

        /// <summary>
        /// Organisation id used for the ORG_ID fields; AddRow and AddSerial write the same value as
        /// well.
        /// </summary>
        private const string Org = "22222222-2222-2222-2222-222222222222";

        /// <summary>
        /// Body of a crucial license job with a monitor, the given persons and one entry in each
        /// safety list. Safe confirms are listed NUM 2 first, so reads can show they come back
        /// ordered by NUM. Callers pass null as monitor to hit the monitor check, and convert the
        /// result with JObject.FromObject when they need to change fields.
        /// </summary>
        private static object Job(string id, string monitor, params object[] persons) => new
        {
            ID = id, ORG_ID = Org, CODE = "JOB-1", MONITOR_USER_ID = monitor, JOB_DATE = "2026-12-01 08:00", JOB_END_DATE = "2026-12-01 17:00",
            Nav_CrucialLicensePerson = persons,
            Nav_SafeConfirms = new[] { new { NAME = "gas checked", NUM = 2 }, new { NAME = "permit posted", NUM = 1 } },
            Nav_SafeMeasures = new[] { new { NAME = "guard rail", NUM = 1 } },
            Nav_DealMeasures = new[] { new { NAME = "clean up", NUM = 1 } },
        };

        /// <summary>
        /// A job without a monitor is refused with its message. With one, the job is saved
        /// unpublished, with the caller as applicant and all its lists, and GetEdit returns the
        /// monitor's user navigation with its name.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobSavesWithDetailsAndReadsThemBack()
        {
            var tenant = await program.MigratedTenantAsync();
            var worker = Guid.NewGuid().ToString();
            var monitor = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, worker, "Worker");
            AddUser(tenant, monitor, "Monitor");
            var id = Guid.NewGuid().ToString();
            // Each person carries the job's id; the same array is reused for the refused and the
            // accepted save.
            var persons = new object[] { new { USER_ID = Me, JOB_DOCUMENT = "C-1", CRUCIAL_LICENSE_JOB_ID = id }, new { USER_ID = worker, JOB_DOCUMENT = "C-2", CRUCIAL_LICENSE_JOB_ID = id } };
            // a job without a monitor is refused
            var refused = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdate", Job(id, null, persons));
            Assert.Equal("监护人必须填写！", (string)refused["ErrorMessage"]);
            var saved = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdate", Job(id, monitor, persons));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var job = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullGet", ById(id)))["Data"];
            Assert.Equal(0, (int)job["IS_PUBLISH"]);
            // Me is lower-case, so lower-casing the stored applicant is enough to compare.
            Assert.Equal(Me, ((string)job["APPLY_USER_ID"]).ToLowerInvariant());
            Assert.Equal(2, ((JArray)job["Nav_CrucialLicensePerson"]).Count);
            Assert.Equal(new[] { "permit posted", "gas checked" }, ((JArray)job["Nav_SafeConfirms"]).Select(t => (string)t["NAME"]));
            Assert.Single((JArray)job["Nav_DealMeasures"]);
            var editResult = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetEdit", ById(id));
            Assert.True((bool)editResult["IsSuccessful"], editResult.ToString());
            var edit = editResult["Data"];
            // The navigation must be a JSON object, not null or absent, before its NAME is read.
            Assert.True(edit["Nav_MonitorUser"]?.Type == JTokenType.Object, edit.ToString());
            Assert.Equal("Monitor", (string)edit["Nav_MonitorUser"]["NAME"]);
        }

        /// <summary>
        /// Publishing with SaveAndNotify sets IS_PUBLISH 2 and sends a confirmation task to each
        /// person except the applicant Me. Each confirmation, whether through IdentityUpdate or
        /// IdentityUpdateNew, closes that worker's task, and only the last one moves IS_PUBLISH to
        /// 5. A user not on the job is refused by both actions.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobPublishedWaitsForEachWorkerToConfirm()
        {
            var tenant = await program.MigratedTenantAsync();
            var worker = Guid.NewGuid().ToString();
            var second = Guid.NewGuid().ToString();
            var monitor = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, worker, "Worker");
            AddUser(tenant, second, "Second");
            AddUser(tenant, monitor, "Monitor");
            var id = Guid.NewGuid().ToString();
            // The persons here carry no CRUCIAL_LICENSE_JOB_ID, unlike the draft tests.
            var job = JObject.FromObject(Job(id, monitor, new { USER_ID = Me, JOB_DOCUMENT = "C-1" }, new { USER_ID = worker, JOB_DOCUMENT = "C-2" }, new { USER_ID = second, JOB_DOCUMENT = "C-3" }));
            job["PUBLISH"] = "SaveAndNotify";
            var saved = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdate", job);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(id)))["Data"]["IS_PUBLISH"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var tasks = Notices(connection);
            // Me is the applicant and gets no task; worker and second get one each, compared as
            // sorted lower-case ids.
            Assert.Equal(new[] { second, worker }.OrderBy(t => t), tasks.Select(t => t.user.ToLowerInvariant()).OrderBy(t => t));
            // Every task title begins with the same fixed prefix.
            Assert.All(tasks, t => Assert.StartsWith("关键作业/许可作业工作票确认", t.title));
            var task = tasks.Single(t => t.user.ToLowerInvariant() == worker);
            var confirmed = await PostAsAsync(tenant, worker, "api/FO/FOCrucialLicenseJob/IdentityUpdate", new { ID = id, TaskID = task.id });
            Assert.True((bool)confirmed["IsSuccessful"], confirmed.ToString());
            // One confirmation of two leaves IS_PUBLISH at 2.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.NotEqual(0, Notices(connection).Single(t => t.id == task.id).status);
            // the last worker's confirmation (the newer action) makes the job confirmed by all
            var last = tasks.Single(t => t.user.ToLowerInvariant() == second);
            Assert.True((bool)(await PostAsAsync(tenant, second, "api/FO/FOCrucialLicenseJob/IdentityUpdateNew", new { ID = id, TaskID = last.id }))["IsSuccessful"]);
            Assert.Equal(5, (int)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(id)))["Data"]["IS_PUBLISH"]);
            // someone who is not on the job has nothing to confirm
            var stranger = await PostAsAsync(tenant, monitor, "api/FO/FOCrucialLicenseJob/IdentityUpdate", new { ID = id });
            Assert.False((bool)stranger["IsSuccessful"]);
            Assert.False((bool)(await PostAsAsync(tenant, monitor, "api/FO/FOCrucialLicenseJob/IdentityUpdateNew", new { ID = id }))["IsSuccessful"]);
        }

        /// <summary>
        /// The same job is published twice, first with Me and worker, then with added as well.
        /// Afterwards there is exactly one task for worker and one for added, and none for Me, so
        /// the second publish gives worker no further task.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobPublishedAgainAsksOnlyTheAddedWorker()
        {
            var tenant = await program.MigratedTenantAsync();
            string worker = Guid.NewGuid().ToString(), added = Guid.NewGuid().ToString(), monitor = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, worker, "Worker");
            AddUser(tenant, added, "Added");
            AddUser(tenant, monitor, "Monitor");
            // Each person gets a fixed ID reused by both saves, and JOB_DOCUMENT C-0, C-1 or C-2
            // by its index.
            var persons = new[] { Me, worker, added }.Select((u, i) => new { ID = Guid.NewGuid().ToString(), USER_ID = u, JOB_DOCUMENT = "C-" + i }).ToArray();
            // Two takes Me and worker; three adds added.
            foreach (var count in new[] { 2, 3 })
            {
                var job = JObject.FromObject(Job(id, monitor, persons.Take(count).ToArray()));
                job["PUBLISH"] = "SaveAndNotify";
                var saved = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdate", job);
                Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            }
            // the worker's pending task is kept as it was, and the added worker gets one
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var tasks = Notices(connection);
            Assert.Equal(new[] { added, worker }.OrderBy(t => t), tasks.Select(t => t.user.ToLowerInvariant()).OrderBy(t => t));
            // The kept task and the new one both end with a closing parenthesis.
            Assert.All(tasks, t => Assert.EndsWith(")", t.title));
        }

        /// <summary>
        /// The meeting is refused while its start lies two hours ahead and accepted five minutes
        /// after its start. Saving sets PRE_MEETING_STATUS 1, names the meeting after the team, and
        /// sends tasks to a and b but not to Me. a's agreement leaves the status at 1 and b's, the
        /// last, sets it to 7; submitting again is then refused.
        /// </summary>
        [Fact]
        public async Task PreShiftMeetingNotifiesAttendeesAndEndsWhenAllAgree()
        {
            var tenant = await program.MigratedTenantAsync();
            var a = Guid.NewGuid().ToString();
            var b = Guid.NewGuid().ToString();
            var team = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUserWithPerson(tenant, a, "A");
            AddUserWithPerson(tenant, b, "B");
            AddRow(tenant, "T_FM_TEAM", team, "Team 1");
            var id = Guid.NewGuid().ToString();
            // START_TIME is taken relative to DateTime.Now so the timing check sees the intended
            // offset; the end is always an hour after the start.
            object Meeting(DateTime start) => new
            {
                ID = id, ORG_ID = Org, TEAM_ID = team, RATE = "SaveAndNotify", START_TIME = start, END_TIME = start.AddHours(1),
                Nav_Users = new[] { Me, a, b }.Select(u => new { USER_ID = u, PRE_SHIFT_MEETING_RECORD_ID = id }).ToArray(),
            };
            // too early: the meeting is submitted from 15 minutes before its start
            var early = await program.PostAsync(tenant, "api/FO/FOPreShiftMeetingRecord/FullUpdate", Meeting(DateTime.Now.AddHours(2)));
            Assert.StartsWith("班前会议需等到", (string)early["ErrorMessage"]);
            var saved = await program.PostAsync(tenant, "api/FO/FOPreShiftMeetingRecord/FullUpdate", Meeting(DateTime.Now.AddMinutes(-5)));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var record = (await program.PostAsync(tenant, "api/FO/PreShiftMeetingRecord/Get", ById(id)))["Data"];
            Assert.Equal(1, (int)record["PRE_MEETING_STATUS"]);
            // NAME ends with the team's name and a fixed suffix; what comes before it is not
            // checked.
            Assert.EndsWith("Team 1-班前会议", (string)record["NAME"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            // Two tasks, for a and b; the submitter Me has none.
            Assert.Equal(2, notices.Count);
            // Data is a boolean telling whether b still has the meeting to confirm.
            Assert.True((bool)(await PostAsAsync(tenant, b, "api/FO/FOPreShiftMeetingRecord/GetPreShiftMeetingRecord", new { ID = id }))["Data"]);
            foreach (var user in new[] { a, b })
            {
                var task = notices.Single(n => n.user.Equals(user, StringComparison.OrdinalIgnoreCase));
                var agreed = await PostAsAsync(tenant, user, "api/FO/FOPreShiftMeetingRecord/PersonalAgree", new { ID = id, TaskID = task.id });
                Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
                var status = (int)(await program.PostAsync(tenant, "api/FO/PreShiftMeetingRecord/Get", ById(id)))["Data"]["PRE_MEETING_STATUS"];
                // a's agreement leaves the status at 1, and b's, the last, turns it to 7.
                Assert.Equal(user == b ? 7 : 1, status);
            }
            // Once both have agreed, b has nothing left to confirm.
            Assert.False((bool)(await PostAsAsync(tenant, b, "api/FO/FOPreShiftMeetingRecord/GetPreShiftMeetingRecord", new { ID = id }))["Data"]);
            // submitting again is refused
            var again = await program.PostAsync(tenant, "api/FO/FOPreShiftMeetingRecord/FullUpdate", Meeting(DateTime.Now.AddMinutes(-5)));
            // A second FullUpdate of the same meeting fails with the already-submitted message.
            Assert.Equal("你已提交,请勿重复提交!", (string)again["ErrorMessage"]);
        }

        /// <summary>
        /// Attendee rows are written through the generic controllers, so no tasks exist.
        /// PersonalAgree without a TaskID still succeeds and sets a's DEAL_STATUS to 1, while b
        /// stays at 0.
        /// </summary>
        [Fact]
        public async Task PreShiftMeetingSignedWithoutATaskKeepsTheSignature()
        {
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUserWithPerson(tenant, a, "A");
            AddUserWithPerson(tenant, b, "B");
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/PreShiftMeetingRecord/Update", new { ID = id, ORG_ID = Org, PRE_MEETING_STATUS = 1 }))["IsSuccessful"]);
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/PreShiftMeetingRecordUser/BatchUpdate", new { Data = new[] { a, b }.Select(u => new { ORG_ID = Org, PRE_SHIFT_MEETING_RECORD_ID = id, USER_ID = u, DEAL_STATUS = 0 }).ToArray() }))["IsSuccessful"]);
            var agreed = await PostAsAsync(tenant, a, "api/FO/FOPreShiftMeetingRecord/PersonalAgree", new { ID = id });
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            var users = (JArray)(await program.PostAsync(tenant, "api/FO/PreShiftMeetingRecordUser/Entities", new { }))["Data"];
            // Both sides are sorted by user id before comparing, since the list order is not
            // fixed.
            Assert.Equal(new[] { (a, 1), (b, 0) }.OrderBy(t => t.Item1), users.Select(t => (((string)t["USER_ID"]).ToLowerInvariant(), (int)t["DEAL_STATUS"])).OrderBy(t => t.Item1));
        }

        /// <summary>
        /// Inserts a serial for a code type straight into the code-rule serial table with STATUS 0,
        /// so forms that draw a code of that type get a known value. Tests that expect a generated
        /// code seed one here first.
        /// </summary>
        private void AddSerial(string tenant, int codeType, string serial)
        {
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "INSERT INTO T_PF_CODE_RULE_SERIAL (ID, ORG_ID, IS_DELETED, CODE_TYPE, SERIAL, STATUS) VALUES ($id, $org, 0, $type, $serial, 0)";
            command.Parameters.AddWithValue("$id", Guid.NewGuid().ToString().ToLowerInvariant());
            command.Parameters.AddWithValue("$org", Org);
            command.Parameters.AddWithValue("$type", codeType);
            command.Parameters.AddWithValue("$serial", serial);
            command.ExecuteNonQuery();
        }

        [Fact]
        public async Task JobEventRecordSignsInAndGoesToApprovalWhenAllAgree()
        {
            var tenant = await program.MigratedTenantAsync();
            var a = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, a, "A");
            // XK-002 is inserted before XK-001, yet the approval later expects XK-001.
            AddSerial(tenant, 1, "XK-002");
            AddSerial(tenant, 1, "XK-001");
            var department = Guid.NewGuid().ToString();
            AddRow(tenant, "T_FM_DEPARTMENT", department, "Workshop");
            var chief = Guid.NewGuid().ToString();
            AddUser(tenant, chief, "Chief");
            var template = Guid.NewGuid().ToString();
            AddRow(tenant, "T_PF_APPROVE_TEMP", template, "Job event approval");
            // CODE is not a GUID, so SetGuid stores it with its case unchanged.
            SetGuid(tenant, "T_PF_APPROVE_TEMP", template, "CODE", "FO015");
            var node = Guid.NewGuid().ToString();
            AddRow(tenant, "T_PF_APPROVE_TEMP_DETAIL", node, "Chief");
            SetGuid(tenant, "T_PF_APPROVE_TEMP_DETAIL", node, "APPROVE_TEMP_ID", template);
            // The template's single node names the chief as its default approver, so the approval
            // task goes to the chief.
            SetGuid(tenant, "T_PF_APPROVE_TEMP_DETAIL", node, "DEFAULT_APPROVE_USER_ID", chief);
            var id = Guid.NewGuid().ToString();
            // The record exists before the publishing FullUpdate, unlike in the publish-at-once
            // test.
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/JobEventRecord/Update", new { ID = id, ORG_ID = Org }))["IsSuccessful"]);
            var detail = Guid.NewGuid().ToString();
            // The detail keeps a fixed id across both calls, and its one file entry has a null
            // image id; the edit read later still returns that one file row.
            object Record(bool confirmed) => new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify",
                Nav_JobEventPerson = new[] { new { USER_ID = Me }, new { USER_ID = a } },
                Nav_Details = new[] { new { ID = detail, SafeConfirmsStr = "gas checked", IS_CONFIRM = confirmed, NUM = 1, Nav_Files = new[] { new { IMG_FILE_ID = (string)null } } } },
                Nav_Flow = new[] { new { SafeMeasuresStr = "guard rail", IS_CONFIRM = true, NUM = 1 } },
                Nav_Measure = new[] { new { DealMeasuresStr = "clean up", IS_CONFIRM = true, NUM = 1 } },
            };
            // every safety confirmation must be ticked before it is sent
            Assert.Equal("060001", (string)(await program.PostAsync(tenant, "api/FO/FOJobEventRecord/FullUpdate", Record(false)))["ErrorMessage"]);
            var saved = await program.PostAsync(tenant, "api/FO/FOJobEventRecord/FullUpdate", Record(true));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var editResult = await program.PostAsync(tenant, "api/FO/FOJobEventRecord/GetEdit", ById(id));
            Assert.True((bool)editResult["IsSuccessful"], editResult.ToString());
            var edit = editResult["Data"];
            // FORM_STATUS 1 after the accepted submit.
            Assert.Equal(1, (int)edit["FORM_STATUS"]);
            Assert.Single((JArray)edit["Nav_Details"][0]["Nav_Files"]);
            Assert.Equal("guard rail", (string)edit["Nav_Flow"][0]["SafeMeasuresStr"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            // Me, a person on the record who sent it, gets no task; a has the only one, whose
            // title ends with a fixed sign-in suffix.
            var task = Notices(connection).Single();
            Assert.Equal(a, task.user.ToLowerInvariant());
            Assert.EndsWith("签到", task.title);
            // The department id goes in the departmentId header along with a's sign-in.
            var agreed = await PostAsAsync(tenant, a, "api/FO/FOJobEventRecord/PersonalAgree", new { ID = id, TaskID = task.id }, department);
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            // a was the only one left to sign in, so FORM_STATUS moves to 3.
            Assert.Equal(3, (int)(await program.PostAsync(tenant, "api/FO/JobEventRecord/Get", ById(id)))["Data"]["FORM_STATUS"]);
            // signed in before its deadline: done in time
            Assert.Equal(1, Notices(connection).Single(n => n.id == task.id).status);
            // Reads one column of the approval row. The query has no WHERE, so it relies on the
            // tenant having one approval, and ExecuteScalar returns the first row's value.
            string Approve(string column)
            {
                using var command = connection.CreateCommand();
                command.CommandText = "SELECT " + column + " FROM T_PF_APPROVE";
                return Convert.ToString(command.ExecuteScalar());
            }
            // The approval's CODE is drawn from the seeded type-1 serials.
            Assert.Equal("XK-001", Approve("CODE"));
            // APPROVE_STATUS starts at 0 and becomes 1 only after BackUpdate.
            Assert.Equal("0", Approve("APPROVE_STATUS"));
            var approverTask = Notices(connection).Single(n => n.user.Equals(chief, StringComparison.OrdinalIgnoreCase));
            Assert.Equal("审批：作业活动记录表(一般作业)", approverTask.title);
            // the approver rejects: the record goes back and its creator is told why
            var approveId = Approve("ID");
            // RejectUpdate takes the approval id as ID and the record id as DATA_ID; the first
            // detail's CONTEXT becomes the record's CONTEXT.
            var rejected = await PostAsAsync(tenant, chief, "api/FO/FOJobEventRecord/RejectUpdate", new { ID = approveId, DATA_ID = id, Nav_ApproveDetails = new[] { new { CONTEXT = "no photo" } } });
            Assert.True((bool)rejected["IsSuccessful"], rejected.ToString());
            edit = (await program.PostAsync(tenant, "api/FO/FOJobEventRecord/GetEdit", ById(id)))["Data"];
            // Rejection moves FORM_STATUS to 4.
            Assert.Equal(4, (int)edit["FORM_STATUS"]);
            Assert.Equal("no photo", (string)edit["CONTEXT"]);
            Assert.Contains(Notices(connection), n => n.title == "作业活动记录表(一般作业)已被驳回");
            // the approval call-back finishes the approval
            Assert.True((bool)(await program.GetAsync(tenant, "api/FO/FOJobEventRecord/BackUpdate?id=" + id))["IsSuccessful"]);
            Assert.Equal("1", Approve("APPROVE_STATUS"));
        }

        /// <summary>
        /// A record published without an earlier save still waits for every person. a agreeing
        /// twice, with no TaskID, leaves FORM_STATUS at 1 because b has not signed, and the
        /// repeated agreement is accepted, not refused.
        /// </summary>
        [Fact]
        public async Task JobEventRecordPublishedAtOnceWaitsForEachPersonsSignIn()
        {
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, a, "A");
            AddUser(tenant, b, "B");
            // published without an earlier save
            var saved = await program.PostAsync(tenant, "api/FO/FOJobEventRecord/FullUpdate", new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify",
                Nav_JobEventPerson = new[] { new { USER_ID = Me }, new { USER_ID = a }, new { USER_ID = b } },
                Nav_Details = new[] { new { SafeConfirmsStr = "gas checked", IS_CONFIRM = true, NUM = 1 } },
                Nav_Flow = new[] { new { SafeMeasuresStr = "guard rail", IS_CONFIRM = true, NUM = 1 } },
                Nav_Measure = new[] { new { DealMeasuresStr = "clean up", IS_CONFIRM = true, NUM = 1 } },
            });
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            // A signing twice leaves the record waiting for B
            for (var i = 0; i < 2; i++)
                Assert.True((bool)(await PostAsAsync(tenant, a, "api/FO/FOJobEventRecord/PersonalAgree", new { ID = id }))["IsSuccessful"]);
            // FORM_STATUS 1, the status before everyone has signed.
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/JobEventRecord/Get", ById(id)))["Data"]["FORM_STATUS"]);
        }

        /// <summary>
        /// Publishing a schedule with a as its only listed user sets FORM_STATUS 1, stores two user
        /// rows with Me added beside a, and gives a the only task. a's agreement, the last one
        /// needed, sets FORM_STATUS 2 and creates a crucial license job. That job takes its CODE
        /// from the type-509 serial and points back through JOB_SCHEME_ID, and Me gets a task
        /// titled with the file name.
        /// </summary>
        [Fact]
        public async Task PreOperationScheduleAgreedByAllStartsAJobTicket()
        {
            var tenant = await program.MigratedTenantAsync();
            var a = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, a, "A");
            AddSerial(tenant, 509, "ZY-001");
            var id = Guid.NewGuid().ToString();
            var saved = await program.PostAsync(tenant, "api/FO/FOPreOperSch/FullUpdate", new
            {
                ID = id, ORG_ID = Org, FILE_NAME = "Tank cleaning", PUBLISH = "SaveAndNotify",
                Nav_PreOperSchUser = new[] { new { USER_ID = a } },
            });
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/PreOperSch/Get", ById(id)))["Data"]["FORM_STATUS"]);
            // Two user rows although only a was sent: Me is added as well.
            Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, "api/FO/PreOperSchUser/Entities", new { }))["Data"]).Count);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var task = Notices(connection).Single();
            Assert.Equal("作业方案讨论记录表", task.title);
            // Data is a boolean telling whether the caller has this schedule to agree; true for a.
            Assert.True((bool)(await PostAsAsync(tenant, a, "api/FO/FOPreOperSch/GetPreShiftMeetingRecord", new { ID = id }))["Data"]);
            // someone not asked has nothing to discuss
            Assert.False((bool)(await PostAsAsync(tenant, Guid.NewGuid().ToString(), "api/FO/FOPreOperSch/GetPreShiftMeetingRecord", new { ID = id }))["Data"]);
            // The agreement body repeats ORG_ID and FILE_NAME together with the task id.
            var agreed = await PostAsAsync(tenant, a, "api/FO/FOPreOperSch/PersonalAgree", new { ID = id, ORG_ID = Org, FILE_NAME = "Tank cleaning", TaskID = task.id });
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/PreOperSch/Get", ById(id)))["Data"]["FORM_STATUS"]);
            var job = (JObject)((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Entities", new { }))["Data"]).Single();
            Assert.Equal("ZY-001", (string)job["CODE"]);
            // The stored scheme id is lower-cased before comparing with id.
            Assert.Equal(id, ((string)job["JOB_SCHEME_ID"]).ToLowerInvariant());
            // The job's task goes to Me, titled with FILE_NAME followed by a fixed suffix.
            Assert.Contains(Notices(connection), n => n.title == "Tank cleaning关键作业/许可作业工作票" && n.user.Equals(Me, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// With a and b listed, a agreeing twice without a TaskID leaves FORM_STATUS at 1 and
        /// creates no job, since b has not agreed.
        /// </summary>
        [Fact]
        public async Task PreOperationScheduleAgreedTwiceByOneWaitsForTheOther()
        {
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, a, "A");
            AddUser(tenant, b, "B");
            AddSerial(tenant, 509, "ZY-003");
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/FOPreOperSch/FullUpdate", new { ID = id, ORG_ID = Org, FILE_NAME = "Tank cleaning", PUBLISH = "SaveAndNotify", Nav_PreOperSchUser = new[] { new { USER_ID = a }, new { USER_ID = b } } }))["IsSuccessful"]);
            for (var i = 0; i < 2; i++)
                Assert.True((bool)(await PostAsAsync(tenant, a, "api/FO/FOPreOperSch/PersonalAgree", new { ID = id, ORG_ID = Org, FILE_NAME = "Tank cleaning" }))["IsSuccessful"]);
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/PreOperSch/Get", ById(id)))["Data"]["FORM_STATUS"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Entities", new { }))["Data"]);
        }

        /// <summary>
        /// When the only listed user is the caller Me, publishing completes the schedule at once:
        /// FORM_STATUS 2, one job, and one notification task whose SOURCE_FORMCODE is FO017 and
        /// whose SOURCE_DATA_ID is that job's id.
        /// </summary>
        [Fact]
        public async Task PreOperationScheduleWithNoOneElseSavesTheJobItsToDoNames()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            AddSerial(tenant, 509, "ZY-002");
            var id = Guid.NewGuid().ToString();
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/FOPreOperSch/FullUpdate", new { ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", Nav_PreOperSchUser = new[] { new { USER_ID = Me } } }))["IsSuccessful"]);
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/PreOperSch/Get", ById(id)))["Data"]["FORM_STATUS"]);
            var job = ((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Entities", new { }))["Data"]).Single();
            var task = ((JArray)(await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { }))["Data"]).Single();
            // Comparing the pair checks both fields in one assertion.
            Assert.Equal(("FO017", (string)job["ID"]), ((string)task["SOURCE_FORMCODE"], (string)task["SOURCE_DATA_ID"]));
        }

        /// <summary>
        /// Like SetColumn but for string values: only a value that parses as a GUID is lower-cased,
        /// so codes such as FO015 keep their case. The id is lower-cased to match AddRow's stored
        /// ids.
        /// </summary>
        private void SetGuid(string tenant, string table, string id, string column, string value)
        {
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "UPDATE " + table + " SET " + column + " = $value WHERE ID = $id";
            command.Parameters.AddWithValue("$value", Guid.TryParse(value, out _) ? value.ToLowerInvariant() : value);
            command.Parameters.AddWithValue("$id", id.ToLowerInvariant());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The department's USER_ID is set to the chief. A submit with an unticked confirmation
        /// fails with an error code starting 0600. The ticked submit, sent with the department
        /// header, sets FORM_STATUS 1 and sends a task to a and a training notice to the chief. It
        /// also writes two rows to T_SE_TRAIN_NOTIFY_PERSONS, and a's agreement then sets
        /// FORM_STATUS 2.
        /// </summary>
        [Fact]
        public async Task JobActivityRecordNotifiesWorkersAndTheDepartmentForTraining()
        {
            var tenant = await program.MigratedTenantAsync();
            var a = Guid.NewGuid().ToString();
            var chief = Guid.NewGuid().ToString();
            var department = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, a, "A");
            AddUser(tenant, chief, "Chief");
            AddRow(tenant, "T_FM_DEPARTMENT", department, "Workshop");
            SetGuid(tenant, "T_FM_DEPARTMENT", department, "USER_ID", chief);
            var id = Guid.NewGuid().ToString();
            object Record(bool confirmed) => new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", IS_NEED = 0,
                Nav_JobActivityPerson = new[] { new { USER_ID = Me }, new { USER_ID = a } },
                Nav_Details = new[] { new { SafeConfirmsStr = "gas checked", IS_CONFIRM = confirmed, NUM = 1 } },
                Nav_Flow = new[] { new { SafeMeasuresStr = "guard rail", IS_CONFIRM = true, NUM = 1 } },
                Nav_Measure = new[] { new { DealMeasuresStr = "clean up", IS_CONFIRM = true, NUM = 1 } },
            };
            // Sent as Me with the department header, which the accepted submit also carries.
            var refused = await PostAsAsync(tenant, Me, "api/FO/FOJobActivityRecord/FullUpdate", Record(false), department);
            Assert.False((bool)refused["IsSuccessful"]);
            Assert.StartsWith("0600", (string)refused["ErrorMessage"]);
            var saved = await PostAsAsync(tenant, Me, "api/FO/FOJobActivityRecord/FullUpdate", Record(true), department);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/JobActivityRecord/Get", ById(id)))["Data"]["FORM_STATUS"]);
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            // Two tasks: the chief's training notice and a's record task; Me gets none.
            Assert.Equal(2, notices.Count);
            Assert.Contains(notices, n => n.user.Equals(chief, StringComparison.OrdinalIgnoreCase) && n.title == "关键许可作业活动记录培训通知");
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM T_SE_TRAIN_NOTIFY_PERSONS";
                // SQLite returns COUNT(*) as a 64-bit integer, hence the long.
                Assert.Equal(2L, (long)command.ExecuteScalar());
            }
            var task = notices.Single(n => n.user.Equals(a, StringComparison.OrdinalIgnoreCase));
            Assert.Equal("作业活动记录表单(关键和许可作业)", task.title);
            var agreed = await PostAsAsync(tenant, a, "api/FO/FOJobActivityRecord/PersonalAgree", new { ID = id, TaskID = task.id });
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            // a was the only other person, so this agreement moves FORM_STATUS to 2.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/JobActivityRecord/Get", ById(id)))["Data"]["FORM_STATUS"]);
        }

        /// <summary>
        /// A notification task owned by another user is created. TeamActivityUserUpdate for an
        /// activity id that does not exist succeeds as the default caller without removing that
        /// task, and succeeds for an unknown task id as well. Only a call as the task's owner makes
        /// the task disappear.
        /// </summary>
        [Fact]
        public async Task TeamActivitySignInOfANonParticipantDeletesOnlyItsOwnTask()
        {
            var tenant = await program.MigratedTenantAsync();
            var other = Guid.NewGuid().ToString();
            var task = Guid.NewGuid().ToString();
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/NotificationTask/Update", new { ID = task, USER_ID = other, NOTICE_TITLE = "Other's task" }))["IsSuccessful"]);
            // a caller who is not in the activity keeps its hands off another user's task, and an unknown task is no error
            var signed = await program.PostAsync(tenant, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = Guid.NewGuid(), TaskID = task });
            Assert.True((bool)signed["IsSuccessful"], signed.ToString());
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = Guid.NewGuid(), TaskID = Guid.NewGuid() }))["IsSuccessful"]);
            // The task is still there after both calls as the default caller.
            Assert.Equal(task, (string)(await program.PostAsync(tenant, "api/FM/NotificationTask/Get", ById(task)))["Data"]["ID"]);
            // the owner's own task goes
            Assert.True((bool)(await PostAsAsync(tenant, other, "api/FO/FOTeamActivity/TeamActivityUserUpdate", new { ID = Guid.NewGuid(), TaskID = task }))["IsSuccessful"]);
            Assert.Null((await program.PostAsync(tenant, "api/FM/NotificationTask/Get", ById(task)))["Data"]);
        }
    }
}
