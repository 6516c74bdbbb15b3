/*
 * Drives the HM web API of a running program through the shared ProgramFixture's HTTP client,
 * checks each JSON answer, and then reads the tenant's SQLite database directly to confirm rows,
 * notices and approvals. Each test asks the fixture for a migrated tenant, and every test but the
 * first seeds it through TenantWithUsersAsync. Some tests also write rows with Insert before
 * calling the API. Call sends a request as a chosen user with the Dept header, and Post and Get
 * wrap it. Scalar and Count run SQL whose $0, $1 placeholders take the extra arguments in order.
 * The tests follow each record through its steps: save and notify, confirmations or sign-ins,
 * approval or rejection, listing and deletion.
 */
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 004 HM, files A to I: the records of each controller and the jobs of analysis, evaluation,
    /// file publishing and hazard records and tasks, through the program's start.
    /// </summary>
    [Collection("Program")]
    public class HmAiTests
    {
        /// <summary>
        /// Default acting user of Call, Post and Get, and the only user the first test seeds. It is
        /// the author, note taker or liable user of most records here, so notices that go back to
        /// the author are counted with this ID.
        /// </summary>
        private const string Me = "11111111-1111-1111-1111-111111111111";
        /// <summary>
        /// Organisation ID written on every seeded row and most request bodies; the list and code
        /// endpoints receive it as OrgId.
        /// </summary>
        private const string Org = "22222222-2222-2222-2222-222222222222";
        /// <summary>
        /// Shared through the "Program" collection, so its client is reused by every test in the
        /// class; each test begins by asking it for a tenant through MigratedTenantAsync.
        /// </summary>
        private readonly ProgramFixture program;

        public HmAiTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Controllers under api/HM/ whose generic endpoints (Update, BatchUpdate, Entities,
        /// OrderEntities, Paged, OrderPaged, Get, Delete, BatchDelete) the first test runs in a
        /// fixed order. A name added here goes through the same round trip.
        /// </summary>
        private static readonly string[] Controllers =
        {
            "AnalysisPerson", "CrucialAnalysisFile", "CrucialTaskAnalysis", "EvaluateHazard", "EvaluateHazardEngineeringMeasures",
            "EvaluateHazardIndividualMeasures", "EvaluateHazardManagementMeasures", "EvaluateRequirement", "EvaluateResult",
            "EvaluateResultFile", "EvaluateResultHazard", "EvaluateResultHazardEducationMeasures", "EvaluateResultHazardEmergencyMeasures",
            "EvaluateResultHazardEngineeringMeasures", "EvaluateResultHazardIndividualMeasures", "EvaluateResultHazardManagementMeasures",
            "EvaluateResultRisk", "EvaluateResultRiskEducationMeasures", "EvaluateResultRiskEmergencyMeasures", "EvaluateResultRiskEngineeringMeasures",
            "EvaluateResultRiskEquipment", "EvaluateResultRiskFacilities", "EvaluateResultRiskIndividualMeasures", "EvaluateResultRiskManagementMeasures",
            "EvaluateResultRiskWorkduty", "EvaluateRisk", "EvaluateRiskDepartment", "EvaluateRiskEducationMeasures", "EvaluateRiskEmergencyMeasures",
            "EvaluateRiskEngineeringMeasures", "EvaluateRiskEquipment", "EvaluateRiskFacilities", "EvaluateRiskIndividualMeasures", "EvaluateRiskLec",
            "EvaluateRiskManagementMeasures", "EvaluateRiskWorkduty", "EvaluationDetail", "EvaluationDetailArea", "EvaluationDetailIdentifying",
            "EvaluationFile", "EvaluationPlan", "EvaluationSchedule", "Facilities", "FilePublishArea", "FilePublish", "HazardRecord",
            "HazardRecordDetail", "HazardRecordFile", "HazardRecordUser", "HazardTaskArea", "HazardTask", "HazardTaskDetail",
            "HazardTaskDetailIdentifying", "HazardTaskDetailUser", "HazardTaskFile", "HazardTaskIdentifying", "Identifying", "IndividualMeasures",
        };

        /// <summary>
        /// Two more users of Dept, who act as signers, persons in charge and approvers; their IDs
        /// differ from Me so notices can be counted per user.
        /// </summary>
        private const string UserA = "aaaaaaaa-0000-0000-0000-000000000001";
        private const string UserB = "bbbbbbbb-0000-0000-0000-000000000002";
        /// <summary>
        /// Department of all three seeded users and the value of every departmentId header Call
        /// sends; the department-filtered lists go by it.
        /// </summary>
        private const string Dept = "dddddddd-0000-0000-0000-000000000001";

        /// <summary>
        /// A call as the given user (default: the fixture's user) of the department Dept.
        /// </summary>
        private async Task<JObject> Call(HttpMethod method, string tenant, string path, object body = null, string user = Me)
        {
            // The fixture builds the request. Any userid header it already carries is then swapped
            // for the chosen user, so the server acts as that user, while departmentId is always
            // Dept.
            var request = program.Request(method, tenant, path, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", user);
            request.Headers.Add("departmentId", Dept);
            // The body is parsed as JSON whatever the status code, so a refused call is checked
            // through IsSuccessful and ErrorMessage rather than by an exception here; a body that
            // is not JSON makes Parse throw.
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Post and Get differ only in the method. Get sends no body, so the query-string endpoints
        /// PublishToIdentify, FullDelete and PersonalApprove go through it.
        /// </summary>
        private Task<JObject> Post(string tenant, string path, object body, string user = Me) => Call(HttpMethod.Post, tenant, path, body, user);

        private Task<JObject> Get(string tenant, string path, string user = Me) => Call(HttpMethod.Get, tenant, path, null, user);

        /// <summary>
        /// Returns the first column of the first row, or null when nothing matches; tests use it to
        /// read IDs the server generated. Argument i binds to $i. A string that parses as a GUID is
        /// rebound as Guid.ToString(), the lowercase hyphenated form, so "AAAAAAAA-0000-…" and
        /// "aaaaaaaa-0000-…" bind the same text.
        /// </summary>
        private object Scalar(string tenant, string sql, params object[] args)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("$" + i, args[i] is string text && Guid.TryParse(text, out var g) ? g.ToString() : args[i]);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// Binds like Scalar but unboxes the result to long. COUNT(*) and SQLite integer columns
        /// come back as Int64, so it also reads one status column such as NOTICE_STATUS or
        /// APPROVE_STATUS. If no row matches, the null result makes the cast throw, so the test
        /// fails rather than reading 0.
        /// </summary>
        private long Count(string tenant, string sql, params object[] args)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("$" + i, args[i] is string text && Guid.TryParse(text, out var g) ? g.ToString() : args[i]);
            return (long)command.ExecuteScalar();
        }

        /// <summary>
        /// A tenant with the users Me, A and B in department Dept.
        /// </summary>
        private async Task<string> TenantWithUsersAsync()
        {
            // The department name written here is what FilePublish later returns as
            // Nav_Department.NAME.
            var tenant = await program.MigratedTenantAsync();
            Insert(tenant, "T_FM_DEPARTMENT", new Dictionary<string, object> { ["ID"] = Dept, ["NAME"] = "安环部", ["ORG_ID"] = Org });
            // All three users sit in Dept, which is why a file published to Dept yields three
            // notices later.
            User(tenant, Me, "tester", Dept);
            User(tenant, UserA, "张三", Dept);
            User(tenant, UserB, "李四", Dept);
            // serial numbers the code rule hands out (approval codes type 1, hazard record codes type 510)
            foreach (var type in new[] { 1, 510 })
                for (var i = 1; i <= 3; i++)
                    Insert(tenant, "T_PF_CODE_RULE_SERIAL", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["CODE_TYPE"] = type, ["SERIAL"] = type + "-" + i, ["STATUS"] = 0, ["ORG_ID"] = Org });
            return tenant;
        }

        /// <summary>
        /// A row written straight into the tenant database; NOT NULL columns not given get 0 or ''.
        /// </summary>
        private void Insert(string tenant, string table, Dictionary<string, object> values)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            // The initializer runs after the copy, so IS_DELETED is 0 even if values named that
            // column with another value.
            var row = new Dictionary<string, object>(values) { ["IS_DELETED"] = 0 };
            using (var info = connection.CreateCommand())
            {
                info.CommandText = "PRAGMA table_info(" + table + ")";
                using var reader = info.ExecuteReader();
                // Only NOT NULL columns the caller left out are filled. For example, a row from
                // User names ID, NAME, ORG_ID and DEPARTMENT_ID, and any other NOT NULL column is
                // filled here.
                while (reader.Read())
                    if (reader.GetInt32(3) == 1 && !row.ContainsKey(reader.GetString(1)))
                        row[reader.GetString(1)] = reader.GetString(2) == "TEXT" ? "" : (object)0;
            }
            using var command = connection.CreateCommand();
            // Column list and $COLUMN placeholders come from the same dictionary keys, so they
            // line up: keys ID, NAME and IS_DELETED give INSERT INTO T (ID,NAME,IS_DELETED) VALUES
            // ($ID,$NAME,$IS_DELETED).
            command.CommandText = "INSERT INTO " + table + " (" + string.Join(",", row.Keys) + ") VALUES (" + string.Join(",", row.Keys.Select(k => "$" + k)) + ")";
            // A Guid is bound as its string form and a null value as DBNull.Value, so the column
            // is written as SQL NULL; other values go to the provider unchanged.
            foreach (var pair in row)
                command.Parameters.AddWithValue("$" + pair.Key, pair.Value is Guid g ? g.ToString() : pair.Value ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Without a department, DEPARTMENT_ID is bound as NULL, as in the first test.
        /// </summary>
        private void User(string tenant, string id, string name, string department = null)
            => Insert(tenant, "T_FM_USER", new Dictionary<string, object> { ["ID"] = id, ["NAME"] = name, ["ORG_ID"] = Org, ["DEPARTMENT_ID"] = department });

        /// <summary>
        /// Filter body taken by the Get, GetEdit and FullGet endpoints: one rule on field ID
        /// holding the given value, with Operate passed as 1.
        /// </summary>
        private static object ById(object id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        /// <summary>
        /// Calls go through the fixture's own PostAsync and GetAsync rather than Call, so the
        /// userid swap and departmentId header that Call adds are not applied here.
        /// </summary>
        [Fact]
        public async Task RecordsOfEveryControllerAreStoredReadAndDeleted()
        {
            var tenant = await program.MigratedTenantAsync();
            // Only Me is seeded, because every saved row carries USER_ID = Me; no department or
            // code serials are needed for the generic endpoints.
            User(tenant, Me, "tester");
            foreach (var name in Controllers)
            {
                var api = "api/HM/" + name + "/";
                var a = Guid.NewGuid();
                var b = Guid.NewGuid();
                // Update stores record a and BatchUpdate stores record b, so every read that
                // follows expects exactly two.
                var saved = await program.PostAsync(tenant, api + "Update", new { ID = a, USER_ID = Me });
                Assert.True((bool)saved["IsSuccessful"], name + saved);
                Assert.True((bool)(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = b, USER_ID = Me } } }))["IsSuccessful"], name);
                Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // With Limit 1 the page holds one row while TotalCount still reports both, so the
                // count is taken over all rows, not over the page.
                var page = await program.PostAsync(tenant, api + "Paged", new { Limit = 1 });
                Assert.True(((JArray)page["Data"]).Count == 1 && (int)page["TotalCount"] == 2, name + page);
                Assert.Equal(2, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { Limit = 1 }))["TotalCount"]);
                Assert.Equal(a.ToString(), (string)(await program.PostAsync(tenant, api + "Get", ById(a)))["Data"]["ID"]);
                // Deleting a twice: the first call succeeds and the second reports failure,
                // because a is no longer there.
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + a))["IsSuccessful"], name);
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + a))["IsSuccessful"], name);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + b))["IsSuccessful"], name);
                // After both deletes Entities is empty again, so the controller ends the iteration
                // with no live rows.
                Assert.Empty((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]);
            }
        }

        /// <summary>
        /// FullUpdate body for CrucialTaskAnalysis. CODE takes the ID's first four characters, so
        /// an ID starting 3f2a gives CT-3f2a. PUBLISH is null for a draft or SaveAndNotify.
        /// withDetails false sends an empty Nav_Details. The persons are always A and B, and only
        /// the first detail carries a file.
        /// </summary>
        private static object Crucial(Guid id, string publish, bool withDetails = true) => new
        {
            ID = id, ORG_ID = Org, CODE = "CT-" + id.ToString().Substring(0, 4), PUBLISH = publish,
            Nav_Details = withDetails ? new object[] { new { ID = Guid.NewGuid(), Nav_Files = new[] { new { ID = Guid.NewGuid() } } }, new { ID = Guid.NewGuid() } } : new object[0],
            Nav_CrucialAnalysisPerson = new[] { new { ID = Guid.NewGuid(), USER_ID = UserA }, new { ID = Guid.NewGuid(), USER_ID = UserB } },
        };

        /// <summary>
        /// Follows one analysis from a refused save through notice, both signatures and approval to
        /// rejection.
        /// </summary>
        [Fact]
        public async Task CrucialTaskAnalysisGoesFromNoticeToSignaturesApprovalAndRejection()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/CrucialTaskAnalysis/";
            // With SaveAndNotify and no details the save is refused, and the answer carries the
            // error code 030015.
            Assert.Equal("030015", (string)(await Post(tenant, api + "FullUpdate", Crucial(Guid.NewGuid(), "SaveAndNotify", false)))["ErrorMessage"]);

            var id = Guid.NewGuid();
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(id, "SaveAndNotify")))["IsSuccessful"]);
            var got = await Post(tenant, api + "GetEdit", ById(id));
            Assert.True((bool)got["IsSuccessful"], got.ToString());
            var edit = (JObject)got["Data"];
            // SaveAndNotify takes IS_PUBLISH straight to WaitProcess, and GetEdit returns both
            // details and both persons with it.
            Assert.Equal((int)FOPreMeetingStatusEnum.WaitProcess, (int)edit["IS_PUBLISH"]);
            Assert.Equal(2, ((JArray)edit["Nav_Details"]).Count);
            Assert.Equal(2, ((JArray)edit["Nav_CrucialAnalysisPerson"]).Count);
            // The HM115 notice is counted for UserA alone to show that it is addressed to a listed
            // person.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM115'", id.ToString(), UserA));

            // A signs, then B as the last one: the analysis is finished and its approval recorded.
            Assert.True((bool)(await Post(tenant, api + "IdentityUpdate", new { ID = id }, UserA))["IsSuccessful"]);
            // With only A signed there is no approval row yet, so the approval is opened by the
            // last signature.
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0", id.ToString()));
            Assert.True((bool)(await Post(tenant, api + "IdentityUpdate", new { ID = id }, UserB))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            // The approval the last signature opened carries code HM109, and its ID is what
            // RejectUpdate needs. No HM109 template is seeded in this test.
            var approveId = (string)Scalar(tenant, "SELECT ID FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM109'", id.ToString());
            Assert.NotNull(approveId);

            // The rejection is sent as Me. Afterwards the analysis reads 已驳回, UserA gets an HM110
            // notice, and the approval's APPROVE_STATUS equals ApproveStatus.驳回.
            Assert.True((bool)(await Post(tenant, api + "RejectUpdate", new { ID = approveId, DATA_ID = id }))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.已驳回, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM110'", id.ToString(), UserA));
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.ApproveStatus.驳回, Count(tenant, "SELECT APPROVE_STATUS FROM T_PF_APPROVE WHERE ID = $0", approveId));
        }

        /// <summary>
        /// Two drafts are saved without notices and both are listed. One is then published to its
        /// persons and deleted, and the other keeps its rows.
        /// </summary>
        [Fact]
        public async Task CrucialTaskAnalysisIsSavedPublishedListedAndDeletedWithItsRows()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/CrucialTaskAnalysis/";
            var id = Guid.NewGuid();
            // PUBLISH null saves as 草稿. A second analysis is saved so the delete below can be
            // shown to touch only one.
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(id, null)))["IsSuccessful"]);
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(Guid.NewGuid(), null)))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.草稿, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            // A draft sends nothing: the whole notification table is still empty.
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK"));

            // FullOrderPaged filters by OrgId and includes Nav_User. Both drafts come back, each
            // with PUBLISH reported as "true".
            var page = await Post(tenant, api + "FullOrderPaged", new { OrgId = Org, Limit = 10, Include = new[] { "Nav_User" } });
            Assert.Equal(2, (int)page["TotalCount"]);
            Assert.All((JArray)page["Data"], t => Assert.Equal("true", (string)t["PUBLISH"]));

            // PublishToIdentify moves a draft to WaitProcess and raises the HM115 notice; one such
            // notice is counted for this analysis.
            Assert.True((bool)(await Get(tenant, api + "PublishToIdentify?id=" + id))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.WaitProcess, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND SOURCE_FORMCODE = 'HM115'", id.ToString()));

            // The checks below count only rows with IS_DELETED = 0, so details and persons marked
            // deleted pass as well as ones removed.
            var deleted = await Get(tenant, api + "FullDelete?id=" + id);
            Assert.True((bool)deleted["IsSuccessful"], deleted.ToString());
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_TASK_DETAIL WHERE CRUCIAL_TASK_ANALYSIS_ID = $0 AND IS_DELETED = 0", id.ToString()));
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_ANALYSIS_PERSON WHERE CRUCIAL_TASK_ANALYSIS_ID = $0 AND IS_DELETED = 0", id.ToString()));
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_ANALYSIS_FILE WHERE IS_DELETED = 0")); // the other analysis keeps its file
            // Entities then holds only the other analysis.
            Assert.Single((JArray)(await Post(tenant, api + "Entities", new { }))["Data"]);
        }

        /// <summary>
        /// The approval template of formCode: one step whose approver is user.
        /// </summary>
        private void Template(string tenant, string formCode, string user)
        {
            // Writes a template row coded and named formCode, then its single step NUM 1, whose
            // DEFAULT_APPROVE_USER_ID is the approver; the step points to the template through
            // APPROVE_TEMP_ID.
            var temp = Guid.NewGuid();
            Insert(tenant, "T_PF_APPROVE_TEMP", new Dictionary<string, object> { ["ID"] = temp, ["CODE"] = formCode, ["NAME"] = formCode, ["ORG_ID"] = Org });
            Insert(tenant, "T_PF_APPROVE_TEMP_DETAIL", new Dictionary<string, object> { ["ID"] = Guid.NewGuid(), ["APPROVE_TEMP_ID"] = temp, ["NAME"] = "审核", ["NUM"] = 1, ["DEFAULT_APPROVE_USER_ID"] = user, ["ORG_ID"] = Org });
        }

        /// <summary>
        /// A hazard record is confirmed by its remaining user, approved by B, and rejected with a
        /// reason that can be read back.
        /// </summary>
        [Fact]
        public async Task HazardRecordIsConfirmedByItsUsersApprovedAndRejectedWithItsReason()
        {
            var tenant = await TenantWithUsersAsync();
            // B becomes the only approver of form HM100, so both the approval notice and the
            // rejection come from B.
            Template(tenant, "HM100", UserB);
            var api = "api/HM/HazardRecord/";
            var id = Guid.NewGuid();
            // Me, the note taker, has already confirmed (DEAL_STATUS 1) and A has not (0), so A is
            // the one asked to confirm.
            var record = new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", NOTE_TAKER_ID = Me,
                Nav_Users = new[] { new { ID = Guid.NewGuid(), RECORD_ID = id, USER_ID = Me, DEAL_STATUS = 1 }, new { ID = Guid.NewGuid(), RECORD_ID = id, USER_ID = UserA, DEAL_STATUS = 0 } },
                Nav_Details = new[] { new { ID = Guid.NewGuid(), RECORD_ID = id, HAZARD_POSITION = "粉碎车间" }, new { ID = Guid.NewGuid(), RECORD_ID = id, HAZARD_POSITION = "包装车间" } },
            };
            // SaveAndNotify sets STATUS to WaitProcess and stores both details.
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", record))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.WaitProcess, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            Assert.Equal(2, Count(tenant, "SELECT COUNT(*) FROM T_HM_HAZARD_RECORD_DETAIL WHERE RECORD_ID = $0", id.ToString()));
            // A's confirmation notice has form code HM099_SHOWPRINT. Its ID is passed as TaskID to
            // PersonalAgree so that this notice gets closed.
            var taskA = (string)Scalar(tenant, "SELECT ID FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM099_SHOWPRINT'", id.ToString(), UserA);
            Assert.NotNull(taskA);

            // only a user who has not confirmed yet is asked
            Assert.True((bool)(await Post(tenant, api + "GetHazardRecord", new { ID = id }, UserA))["Data"]);
            // B is not among the record's users, so GetHazardRecord gives false for B.
            Assert.False((bool)(await Post(tenant, api + "GetHazardRecord", new { ID = id }, UserB))["Data"]);

            // A's confirmation is the last one missing. The record becomes Finish, A's notice gets
            // a non-zero NOTICE_STATUS, and an HM100 approval is opened.
            Assert.True((bool)(await Post(tenant, api + "PersonalAgree", new { ID = id, TaskID = taskA }, UserA))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            Assert.NotEqual(0L, Count(tenant, "SELECT NOTICE_STATUS FROM T_FM_NOTIFICATION_TASK WHERE ID = $0", taskA));
            var approveId = (string)Scalar(tenant, "SELECT ID FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM100'", id.ToString());
            // The approval notice to B is linked to the approval, not to the record, which is why
            // SOURCE_DATA_ID is approveId here.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1", approveId, UserB));

            // The reason is carried in CONTEXT of the first Nav_ApproveDetails entry.
            var reject = new { ID = approveId, DATA_ID = id, Nav_ApproveDetails = new[] { new { CONTEXT = "接触人数不全" } } };
            Assert.True((bool)(await Post(tenant, api + "RejectUpdate", reject, UserB))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.已驳回, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            // The rejection goes back to the note taker Me under the title checked here, and A's
            // DEAL_STATUS returns to 0, so A has to confirm again.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND NOTICE_TITLE = '职业危害辨识记录-驳回'", id.ToString(), Me));
            Assert.Equal(0, Count(tenant, "SELECT DEAL_STATUS FROM T_HM_HAZARD_RECORD_USER WHERE RECORD_ID = $0 AND USER_ID = $1", id.ToString(), UserA));
            // GetRejectContent joins the rejecting user's seeded NAME and the CONTEXT reason into
            // one sentence.
            Assert.Equal("李四驳回，内容：接触人数不全", (string)(await Post(tenant, api + "GetRejectContent", new { ID = id }))["Data"]);
            // a reject of an approval that does not exist is refused
            Assert.Equal("驳回失败！", (string)(await Post(tenant, api + "RejectUpdate", new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid() }, UserB))["ErrorMessage"]);
        }

        /// <summary>
        /// An evaluation plan is checked by its deputy and leader, sent back with an opinion, and
        /// closed by its persons' sign-ins.
        /// </summary>
        [Fact]
        public async Task EvaluationPlanGoesToTheLeadersWhoAgreeOrSendItBack()
        {
            var tenant = await TenantWithUsersAsync();
            // B approves form HM043 and is also the leader in every plan below.
            Template(tenant, "HM043", UserB);
            var api = "api/HM/EvaluationPlan/";
            // Plan builder: B is always leader and the deputy is the argument. It has two details,
            // with A and B in charge, each with one area row, and all dates fall in 2026.
            object Plan(Guid id, string deputy) => new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", EVALUATION_DATE = "2026-03-01", DEPUTY_GROUP_LEADER_ID = deputy, GROUP_LEADER_ID = UserB,
                Nav_Details = new[]
                {
                    new { ID = Guid.NewGuid(), PLAN_ID = id, CHARGE_USER_ID = UserA, START_TIME = "2026-03-02", END_TIME = "2026-03-05", Nav_Areas = new[] { new { ID = Guid.NewGuid() } } },
                    new { ID = Guid.NewGuid(), PLAN_ID = id, CHARGE_USER_ID = UserB, START_TIME = "2026-03-03", END_TIME = "2026-03-06", Nav_Areas = new[] { new { ID = Guid.NewGuid() } } },
                },
            };
            // A missing deputy is refused with 组长或副组长未填写 even though a leader is given.
            Assert.Equal("组长或副组长未填写", (string)(await Post(tenant, api + "FullUpdate", Plan(Guid.NewGuid(), null)))["ErrorMessage"]);

            var id = Guid.NewGuid();
            var saved = await Post(tenant, api + "FullUpdate", Plan(id, UserA));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            // A complete plan goes to STATUS_9 and the deputy A gets the review notice. The
            // expected title starts with 2026, the year in EVALUATION_DATE.
            Assert.Equal((int)FOPreMeetingStatusEnum.STATUS_9, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND NOTICE_TITLE = '2026年度风险评价计划审核表'", id.ToString(), UserA));
            // One area per detail gives two T_HM_EVALUATION_DETAIL_AREA rows.
            Assert.Equal(2, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATION_DETAIL_AREA"));
            // GetEvaluationPlan is true for A, the deputy who still has to review, and false for
            // Me, the author.
            Assert.True((bool)(await Post(tenant, api + "GetEvaluationPlan", new { ID = id }, UserA))["Data"]);
            Assert.False((bool)(await Post(tenant, api + "GetEvaluationPlan", new { ID = id }, Me))["Data"]);

            // the deputy agrees: the leader gets the review
            Assert.True((bool)(await Post(tenant, api + "ChargeUserAgree", new { ID = id, CHECK_STATUS = 1 }, UserA))["IsSuccessful"]);
            // After A agrees with CHECK_STATUS 1, B has a notice for the plan.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1", id.ToString(), UserB));
            // the leader sends it back without an opinion: refused; with one: back to its author
            Assert.Equal("驳回时,请填写审核意见!", (string)(await Post(tenant, api + "ChargeUserAgree", new { ID = id, CHECK_STATUS = 0 }, UserB))["ErrorMessage"]);
            // CHECK_STATUS 0 with an AUDIT_OPINION is accepted. The plan goes to STATUS_11, keeps
            // the opinion, and sends an HM043 notice to Me.
            Assert.True((bool)(await Post(tenant, api + "ChargeUserAgree", new { ID = id, CHECK_STATUS = 0, AUDIT_OPINION = "时间太紧" }, UserB))["IsSuccessful"]);
            var plan = (await Post(tenant, api + "Get", ById(id)))["Data"];
            Assert.Equal((int)FOPreMeetingStatusEnum.STATUS_11, (int)plan["STATUS"]);
            Assert.Equal("时间太紧", (string)plan["AUDIT_OPINION"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM043'", id.ToString(), Me));

            // the persons in charge sign in; the last one closes the plan with its approval
            Assert.True((bool)(await Post(tenant, api + "GetUserDealStatus", new { ID = id }, UserA))["Data"]);
            Assert.True((bool)(await Post(tenant, api + "UserSignin", new { ID = id }, UserA))["IsSuccessful"]);
            Assert.False((bool)(await Post(tenant, api + "GetUserDealStatus", new { ID = id }, UserA))["Data"]);
            // With B still to sign in, no approval exists yet.
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0", id.ToString()));
            Assert.True((bool)(await Post(tenant, api + "UserSignin", new { ID = id }, UserB))["IsSuccessful"]);
            // B's sign-in is the last one. An HM043 approval is opened, and the plan, sent back to
            // STATUS_11 above, reads STATUS_9 again.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM043'", id.ToString()));
            Assert.Equal((int)FOPreMeetingStatusEnum.STATUS_9, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);

            // the leader agreeing while the deputy still waits starts no approval
            var other = Guid.NewGuid();
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Plan(other, UserA)))["IsSuccessful"]);
            // B agrees on a plan that A has not answered yet, and no approval row appears for it.
            Assert.True((bool)(await Post(tenant, api + "ChargeUserAgree", new { ID = other, CHECK_STATUS = 1 }, UserB))["IsSuccessful"]);
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0", other.ToString()));
        }

        /// <summary>
        /// Uploads a generated risk workbook, checks what the import stores, reads the per-area
        /// level counts, and then sends a header-only workbook.
        /// </summary>
        [Fact]
        public async Task RiskImportFromExcelIsCountedByAreaAndLevel()
        {
            var tenant = await TenantWithUsersAsync();
            // The upload is built in memory with NPOI: one header row and three risk rows, every
            // cell written as a string.
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = workbook.CreateSheet("风险");
            // Columns L, E, C and D agree in every row: 3×6×7 = 126, 1×6×3 = 18 and 6×6×40 = 1440.
            string[][] rows =
            {
                new[] { "区域", "辨识对象", "设备", "岗位", "风险源", "类型", "部位", "L", "E", "C", "D", "等级", "工程", "管理", "个体", "教育", "应急", "层级", "责任部门", "责任岗位" },
                new[] { "一号区", "设备设施", "泵、阀", "巡检工", "泄漏", "物理", "", "3", "6", "7", "126", "较大风险", "围堰", "巡检", "", "", "", "车间级", "", "" },
                new[] { "一号区", "作业活动", "", "巡检工", "高处坠落", "物理", "", "1", "6", "3", "18", "低风险", "", "", "安全带", "", "", "班组级", "", "" },
                new[] { "二号区", "设备设施", "泵", "", "爆炸", "化学", "", "6", "6", "40", "1440", "重大风险", "", "", "", "", "预案", "公司级", "", "" },
            };
            for (var r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (var c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using var excel = new MemoryStream();
            // Writing with leaveOpen true keeps the MemoryStream open, so ToArray copies the bytes
            // after the workbook is written.
            workbook.Write(excel, true);
            // The form has an OrgId field and a part named file with an .xlsx file name.
            var form = new MultipartFormDataContent { { new StringContent(Org), "OrgId" }, { new ByteArrayContent(excel.ToArray()), "file", "risks.xlsx" } };
            // The request is sent through the fixture client directly rather than Call, so the
            // headers Call adds are absent, and its content is replaced by the form.
            var request = program.Request(HttpMethod.Post, tenant, "api/HM/EvaluateRisk/GetImportData");
            request.Content = form;
            var imported = JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync());
            Assert.True((bool)imported["IsSuccessful"], imported.ToString());
            // The import's success text sits in Data.Data of the answer.
            Assert.Equal("导入成功！", (string)imported["Data"]["Data"]);
            // Three rows give three evaluated risks and two distinct areas. The three equipment
            // rows match the first row's two names joined by 、 plus the third row's one, since the
            // second row has none.
            Assert.Equal(3, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK"));
            Assert.Equal(2, Count(tenant, "SELECT COUNT(*) FROM T_HM_RISK_AREA"));
            Assert.Equal(3, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK_EQUIPMENT"));

            // getRiskLevelCountData returns one entry per area under Data.RISKLEVELCOUNTS, with a
            // total LEVEL and the fields LEVEL1 to LEVEL4.
            var counts = (JArray)(await Post(tenant, "api/HM/EvaluateRisk/getRiskLevelCountData", new { OrgId = Org }))["Data"]["RISKLEVELCOUNTS"];
            var one = counts.Single(t => (string)t["NAME"] == "一号区");
            // 一号区 holds the first two rows: total 2, split as one in LEVEL2 and one in LEVEL4. 二号区
            // holds only the third row.
            Assert.Equal(new[] { 2, 0, 1, 0, 1 }, new[] { (int)one["LEVEL"], (int)one["LEVEL1"], (int)one["LEVEL2"], (int)one["LEVEL3"], (int)one["LEVEL4"] });
            Assert.Equal(1, (int)counts.Single(t => (string)t["NAME"] == "二号区")["LEVEL"]);

            // an upload without rows is refused
            var empty = new XSSFEmpty();
            // A workbook with only the first header cell is refused with 未获取到导入数据.
            request = program.Request(HttpMethod.Post, tenant, "api/HM/EvaluateRisk/GetImportData");
            request.Content = new MultipartFormDataContent { { new StringContent(Org), "OrgId" }, { new ByteArrayContent(empty.Bytes), "file", "empty.xlsx" } };
            Assert.Equal("未获取到导入数据", (string)JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync())["ErrorMessage"]);
        }

        /// <summary>
        /// Builds a new .xlsx every time Bytes is read: a sheet named like the import sheet,
        /// holding only the first header cell.
        /// </summary>
        private class XSSFEmpty
        {
            public byte[] Bytes
            {
                get
                {
                    var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                    workbook.CreateSheet("风险").CreateRow(0).CreateCell(0).SetCellValue("区域");
                    using var stream = new MemoryStream();
                    workbook.Write(stream, true);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Shows how each sign-in of a hazard task creates a hazard record for the signer's area,
        /// and how the last sign-in finishes the task.
        /// </summary>
        [Fact]
        public async Task HazardTaskSignInsMakeTheHazardRecordsOfTheirAreas()
        {
            var tenant = await TenantWithUsersAsync();
            var area = Guid.NewGuid().ToString();
            var dust = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_RISK_AREA", new Dictionary<string, object> { ["ID"] = area, ["NAME"] = "一号区", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_RISK_AREA", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["NAME"] = "二号区", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_IDENTIFYING", new Dictionary<string, object> { ["ID"] = dust, ["NAME"] = "粉尘", ["ORG_ID"] = Org });
            // Seeds two areas, the dust identifying item and one evaluated hazard for it in the
            // first area. That hazard's HAZARD_POSITION reappears in the record detail after a
            // sign-in.
            Insert(tenant, "T_HM_EVALUATE_HAZARD", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["AREA_ID"] = area, ["IDENTIFYING_ID"] = dust, ["HAZARD_POSITION"] = "破碎机", ["EXPOSURE_NUMBER"] = 3, ["ORG_ID"] = Org });
            var api = "api/HM/HazardTask/";
            var id = Guid.NewGuid();
            // Each detail covers the first area, names the user as RECORD_USER_ID and as its only
            // user, and lists the dust item.
            object Detail(string user)
            {
                var detail = Guid.NewGuid();
                return new
                {
                    ID = detail, TASK_ID = id, AREA_ID = area, RECORD_USER_ID = user,
                    Nav_Users = new[] { new { ID = Guid.NewGuid(), TASK_DETAIL_ID = detail, USER_ID = user } },
                    Nav_Identifyings = new[] { new { ID = Guid.NewGuid(), TASK_DETAIL_ID = detail, IDENTIFYING_ID = dust } },
                };
            }
            // The task lists only the first area and has one detail for A and one for B, with Me
            // as the liable user.
            var task = new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", LIABLE_USER_ID = Me,
                Nav_Areas = new[] { new { ID = Guid.NewGuid(), TASK_ID = id, AREA_ID = area } },
                Nav_Identifyings = new[] { new { ID = Guid.NewGuid(), TASK_ID = id, IDENTIFYING_ID = dust } },
                Nav_Detail = new[] { Detail(UserA), Detail(UserB) },
            };
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", task))["IsSuccessful"]);
            // no approval template: approved at once, its call-back leaves the task to the sign-ins
            Assert.Equal((int)FOPreMeetingStatusEnum.已审批, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            // Even an approval that ends at once leaves an HM102 approval row.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM102'", id.ToString()));
            // With the task ID in Parameter1, OrderPagedArea returns only the task's area. Without
            // it all seeded areas are paged, so TotalCount is 2.
            var areas = await Post(tenant, api + "OrderPagedArea", new { Parameter1 = id.ToString(), PageIndex = 1, Limit = 10 });
            Assert.Equal("一号区", (string)((JArray)areas["Data"]).Single()["NAME"]);
            Assert.Equal(2, (int)(await Post(tenant, api + "OrderPagedArea", new { PageIndex = 1, Limit = 10 }))["TotalCount"]);

            // A's sign-in flips GetUserDealStatus from true to false.
            Assert.True((bool)(await Post(tenant, api + "GetUserDealStatus", new { ID = id }, UserA))["Data"]);
            Assert.True((bool)(await Post(tenant, api + "UserSignin", new { ID = id }, UserA))["IsSuccessful"]);
            Assert.False((bool)(await Post(tenant, api + "GetUserDealStatus", new { ID = id }, UserA))["Data"]);
            // The new record's note taker is the signer, so it is found by NOTE_TAKER_ID because
            // its ID is generated by the server.
            var recordId = (string)Scalar(tenant, "SELECT ID FROM T_HM_HAZARD_RECORD WHERE NOTE_TAKER_ID = $0", UserA);
            var record = (await Post(tenant, "api/HM/HazardRecord/Get", ById(recordId)))["Data"];
            // AREAS and IDENTIFYINGS hold the names of the detail's area and identifying item.
            Assert.Equal("一号区", (string)record["AREAS"]);
            Assert.Equal("粉尘", (string)record["IDENTIFYINGS"]);
            Assert.Equal("破碎机", (string)Scalar(tenant, "SELECT HAZARD_POSITION FROM T_HM_HAZARD_RECORD_DETAIL WHERE RECORD_ID = $0", recordId));
            // A gets an HM100 notice for the new record, and the task stays 已审批 while B has not
            // signed in.
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM100'", recordId, UserA));
            Assert.Equal((int)FOPreMeetingStatusEnum.已审批, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);

            // the last one to sign in finishes the task
            Assert.True((bool)(await Post(tenant, api + "UserSignin", new { ID = id }, UserB))["IsSuccessful"]);
            // B's sign-in adds the second record, one per signer, and turns the task to Finish.
            Assert.Equal(2, Count(tenant, "SELECT COUNT(*) FROM T_HM_HAZARD_RECORD"));
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
        }

        /// <summary>
        /// Shows that UserSignin also closes the notice whose ID is passed as TaskID.
        /// </summary>
        [Fact]
        public async Task HazardTaskSignInFinishesTheSignersTask()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/HazardTask/";
            var id = Guid.NewGuid();
            var detail = Guid.NewGuid();
            var task = new
            {
                ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", LIABLE_USER_ID = Me,
                Nav_Detail = new[] { new { ID = detail, TASK_ID = id, RECORD_USER_ID = UserA, Nav_Users = new[] { new { ID = Guid.NewGuid(), TASK_DETAIL_ID = detail, USER_ID = UserA } } } },
            };
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", task))["IsSuccessful"]);
            var todo = Guid.NewGuid().ToString();
            Insert(tenant, "T_FM_NOTIFICATION_TASK", new Dictionary<string, object> { ["ID"] = todo, ["SOURCE_DATA_ID"] = id.ToString(), ["USER_ID"] = UserA, ["NOTICE_STATUS"] = 0, ["TASK_STARTDT"] = DateTime.Now, ["TASK_ENDDT"] = DateTime.Now.AddDays(1), ["ORG_ID"] = Org });
            Assert.True((bool)(await Post(tenant, api + "UserSignin", new { ID = id, TaskID = todo }, UserA))["IsSuccessful"]);
            Assert.Equal(1, Count(tenant, "SELECT NOTICE_STATUS FROM T_FM_NOTIFICATION_TASK WHERE ID = $0", todo));
        }

        /// <summary>
        /// A risk report is refused without measures, submitted, and refused on resubmission. It is
        /// then read with its navigations, and its approval takes the added risk in.
        /// </summary>
        [Fact]
        public async Task EvaluateResultIsSubmittedReadWithItsMeasuresAndItsNewRisksTakenIn()
        {
            var tenant = await TenantWithUsersAsync();
            var area = Guid.NewGuid().ToString();
            var equipment = Guid.NewGuid().ToString();
            var measure = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_RISK_AREA", new Dictionary<string, object> { ["ID"] = area, ["NAME"] = "一号区", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_IDENTIFYING", new Dictionary<string, object> { ["ID"] = equipment, ["NAME"] = "设备设施", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_IDENTIFYING", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["NAME"] = "作业活动", ["ORG_ID"] = Org });
            // One engineering measure is seeded so the added risk can point to it and FullGet can
            // return its name; the two identifying items are seeded beside it.
            Insert(tenant, "T_HM_ENGINEERING_MEASURES", new Dictionary<string, object> { ["ID"] = measure, ["NAME"] = "围堰", ["ORG_ID"] = Org });
            var api = "api/HM/EvaluateResult/";
            var id = Guid.NewGuid();
            // Builds a report with the same result ID on every call. It holds one ADD risk scored
            // 126, carrying the engineering measure only when withMeasures is true, and one
            // QUALIFIED risk scored 18. The added risk gets a new ID on each call.
            object Result(bool withMeasures)
            {
                var added = Guid.NewGuid();
                return new
                {
                    ID = id, ORG_ID = Org, EVALUATE_TYPE = (int)HMRiskTypeEnmu.RISK, PUBLISH = "SaveAndNotify",
                    Nav_Risks = new object[]
                    {
                        new
                        {
                            ID = added, EVALUATE_RESULT_ID = id, NAME = "泄漏", AREA_ID = area, IDENTIFYING_ID = equipment, MODIFY_TYPE = (int)HMModifyEnum.ADD, EVALUATE_SCORE = 126,
                            Nav_EvaluateRiskEngineeringMeasures = withMeasures ? new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = added, ENGINEERING_MEASURES_ID = measure } } : null,
                        },
                        new { ID = Guid.NewGuid(), EVALUATE_RESULT_ID = id, NAME = "噪声", AREA_ID = area, IDENTIFYING_ID = equipment, MODIFY_TYPE = (int)HMModifyEnum.QUALIFIED, EVALUATE_SCORE = 18 },
                    },
                };
            }
            // The ADD risk with none of the five measure kinds is refused.
            Assert.Equal("五项管控措施请至少选择一项!", (string)(await Post(tenant, api + "FullUpdate", Result(false)))["ErrorMessage"]);
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Result(true)))["IsSuccessful"]);
            // Saving the same result ID again after submission is refused with 已提交审批不能修改!, and
            // only one HM122 approval exists.
            Assert.Equal("已提交审批不能修改!", (string)(await Post(tenant, api + "FullUpdate", Result(true)))["ErrorMessage"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM122'", id.ToString()));

            var full = await Post(tenant, api + "FullGet", ById(id));
            var risks = (JArray)full["Data"]["Nav_Risks"];
            // FullGet lists 噪声 before 泄漏, so the added risk with its measure is at index 1 and the
            // checks index by that order.
            Assert.Equal(new[] { "噪声", "泄漏" }, risks.Select(t => (string)t["NAME"]));
            Assert.Equal("围堰", (string)risks[1]["Nav_EvaluateRiskEngineeringMeasures"][0]["Nav_EngineeringMeasures"]["NAME"]);
            Assert.Equal("一号区", (string)risks[0]["Nav_Area"]["NAME"]);

            // no approval template: the approval ends at once and its call-back (PersonalApprove1) takes the added risk in
            // as an evaluated risk with its measure; the qualified one is not
            Assert.Equal((int)FOPreMeetingStatusEnum.ENABLED, (int)(await Post(tenant, api + "Get", ById(id)))["Data"]["STATUS"]);
            // Only the ADD risk becomes an evaluated risk. Its measure row is written with the new
            // risk's ID, and the report's risk row records that ID in EVALUATE_RISK_ID.
            var evaluated = (JArray)(await Post(tenant, "api/HM/EvaluateRisk/Entities", new { }))["Data"];
            Assert.Equal("泄漏", (string)evaluated.Single()["NAME"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK_ENGINEERING_MEASURES WHERE EVALUATION_RISK_ID = $0 AND ENGINEERING_MEASURES_ID = $1", (string)evaluated.Single()["ID"], measure));
            Assert.Equal((string)evaluated.Single()["ID"], (string)Scalar(tenant, "SELECT EVALUATE_RISK_ID FROM T_HM_EVALUATE_RESULT_RISK WHERE NAME = '泄漏'"));
        }

        /// <summary>
        /// A job-activity risk is taken in even when no seeded user holds its post. The risk has an
        /// operation step, liable department Dept and post 钳工, and none of the three users carries
        /// that post.
        /// </summary>
        [Fact]
        public async Task EvaluateResultTakesInAJobRiskWhoseLiablePersonIsNotFound()
        {
            var tenant = await TenantWithUsersAsync();
            var area = Guid.NewGuid().ToString();
            var job = Guid.NewGuid().ToString();
            var step = Guid.NewGuid().ToString();
            var post = Guid.NewGuid().ToString();
            var measure = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_RISK_AREA", new Dictionary<string, object> { ["ID"] = area, ["NAME"] = "一号区", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_IDENTIFYING", new Dictionary<string, object> { ["ID"] = job, ["NAME"] = "作业活动", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_OPERATION_STEP", new Dictionary<string, object> { ["ID"] = step, ["NAME"] = "检修", ["ORG_ID"] = Org });
            Insert(tenant, "T_FM_USER_POST", new Dictionary<string, object> { ["ID"] = post, ["NAME"] = "钳工", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_ENGINEERING_MEASURES", new Dictionary<string, object> { ["ID"] = measure, ["NAME"] = "围堰", ["ORG_ID"] = Org });
            var id = Guid.NewGuid();
            var added = Guid.NewGuid();
            var result = new
            {
                ID = id, ORG_ID = Org, EVALUATE_TYPE = (int)HMRiskTypeEnmu.RISK, PUBLISH = "SaveAndNotify",
                Nav_Risks = new[]
                {
                    new
                    {
                        ID = added, EVALUATE_RESULT_ID = id, NAME = "机械伤害", AREA_ID = area, IDENTIFYING_ID = job, OPERATION_STEP_ID = step, MODIFY_TYPE = (int)HMModifyEnum.ADD,
                        DEPARTMENT_LIABLE_ID = Dept, Nav_EvaluateRiskWorkduty = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = added, WORKDUTY_ID = post } },
                        Nav_EvaluateRiskEngineeringMeasures = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = added, ENGINEERING_MEASURES_ID = measure } },
                    },
                },
            };
            var saved = await Post(tenant, "api/HM/EvaluateResult/FullUpdate", result);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal((int)FOPreMeetingStatusEnum.ENABLED, (int)(await Post(tenant, "api/HM/EvaluateResult/Get", ById(id)))["Data"]["STATUS"]);
            Assert.Equal("机械伤害", (string)((JArray)(await Post(tenant, "api/HM/EvaluateRisk/Entities", new { }))["Data"]).Single()["NAME"]);
            // No rows are written to T_HM_JOBTASK_IDENTIFY_DETAIL_POST for it.
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_HM_JOBTASK_IDENTIFY_DETAIL_POST"));
        }

        /// <summary>
        /// An UnModify report risk replaces the post and measure rows of the evaluated risk it
        /// points to.
        /// </summary>
        [Fact]
        public async Task EvaluateResultReplacesTheMeasuresAndPostsOfAnEvaluatedRisk()
        {
            var tenant = await TenantWithUsersAsync();
            var area = Guid.NewGuid().ToString();
            var equipment = Guid.NewGuid().ToString();
            var post = Guid.NewGuid().ToString();
            var oldMeasure = Guid.NewGuid().ToString();
            var newMeasure = Guid.NewGuid().ToString();
            var risk = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_RISK_AREA", new Dictionary<string, object> { ["ID"] = area, ["NAME"] = "一号区", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_IDENTIFYING", new Dictionary<string, object> { ["ID"] = equipment, ["NAME"] = "设备设施", ["ORG_ID"] = Org });
            Insert(tenant, "T_FM_USER_POST", new Dictionary<string, object> { ["ID"] = post, ["NAME"] = "钳工", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_ENGINEERING_MEASURES", new Dictionary<string, object> { ["ID"] = oldMeasure, ["NAME"] = "围堰", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_ENGINEERING_MEASURES", new Dictionary<string, object> { ["ID"] = newMeasure, ["NAME"] = "防护罩", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_EVALUATE_RISK", new Dictionary<string, object> { ["ID"] = risk, ["NAME"] = "泄漏", ["AREA_ID"] = area, ["IDENTIFYING_ID"] = equipment, ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_EVALUATE_RISK_WORKDUTY", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["EVALUATION_RISK_ID"] = risk, ["POST_ID"] = post, ["ORG_ID"] = Org });
            // The evaluated risk starts with one post row and the old measure.
            Insert(tenant, "T_HM_EVALUATE_RISK_ENGINEERING_MEASURES", new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), ["EVALUATION_RISK_ID"] = risk, ["ENGINEERING_MEASURES_ID"] = oldMeasure, ["ORG_ID"] = Org });
            var id = Guid.NewGuid();
            var modified = Guid.NewGuid();
            var result = new
            {
                ID = id, ORG_ID = Org, EVALUATE_TYPE = (int)HMRiskTypeEnmu.RISK, PUBLISH = "SaveAndNotify",
                Nav_Risks = new[]
                {
                    new
                    {
                        // UnModify links the report's risk to the seeded one through
                        // EVALUATE_RISK_ID and brings the same post with the new measure.
                        ID = modified, EVALUATE_RESULT_ID = id, NAME = "泄漏", AREA_ID = area, IDENTIFYING_ID = equipment, EVALUATE_RISK_ID = risk, MODIFY_TYPE = (int)HMModifyEnum.UnModify,
                        Nav_EvaluateRiskWorkduty = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = modified, WORKDUTY_ID = post } },
                        Nav_EvaluateRiskEngineeringMeasures = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = modified, ENGINEERING_MEASURES_ID = newMeasure } },
                    },
                },
            };
            var saved = await Post(tenant, "api/HM/EvaluateResult/FullUpdate", result);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal((int)FOPreMeetingStatusEnum.ENABLED, (int)(await Post(tenant, "api/HM/EvaluateResult/Get", ById(id)))["Data"]["STATUS"]);

            // the approval (PersonalApprove1) puts the report's post and measure in place of the evaluated risk's old ones
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK_WORKDUTY WHERE EVALUATION_RISK_ID = $0 AND IS_DELETED = 0", risk));
            // group_concat over the live measure rows yields exactly newMeasure, so the old
            // measure is no longer live and nothing else was added.
            Assert.Equal(newMeasure, (string)Scalar(tenant, "SELECT group_concat(ENGINEERING_MEASURES_ID) FROM T_HM_EVALUATE_RISK_ENGINEERING_MEASURES WHERE EVALUATION_RISK_ID = $0 AND IS_DELETED = 0", risk));
        }

        /// <summary>
        /// A file publish is coded, published to Dept, read by each user, and then deleted with its
        /// areas.
        /// </summary>
        [Fact]
        public async Task FilePublishIsCodedPublishedToTheDepartmentReadByAllAndDeleted()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/FilePublish/";
            // Codes are RWFX, today's local date as yyyyMMdd and a five-digit counter. The first
            // is RWFX…00001, and after one file is saved the next is RWFX…00002.
            var day = DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal("RWFX" + day + "00001", (string)(await Post(tenant, api + "GetFileCode", new { OrgId = Org }))["Data"]);
            var id = Guid.NewGuid();
            // The same ID and code are sent every time, with one publish area for Dept or none.
            object File(bool withArea) => new
            {
                ID = id, ORG_ID = Org, CODE = "RWFX" + day + "00001", PUBLISH = "SaveAndNotify",
                Nav_Area = withArea ? new[] { new { ID = Guid.NewGuid(), DEPARTMENT_ID = Dept } } : new object[0],
            };
            // Without a publish area the save is refused with 030015, as an analysis without
            // details is.
            Assert.Equal("030015", (string)(await Post(tenant, api + "FullUpdate", File(false)))["ErrorMessage"]);
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", File(true)))["IsSuccessful"]);
            Assert.Equal("RWFX" + day + "00002", (string)(await Post(tenant, api + "GetFileCode", new { OrgId = Org }))["Data"]);
            var got = await Post(tenant, api + "GetEdit", ById(id));
            Assert.True((bool)got["IsSuccessful"], got.ToString());
            var edit = got["Data"];
            // The file reads 已发布, and its area comes back with the department's name.
            Assert.Equal((int)FOPreMeetingStatusEnum.已发布, (int)edit["IS_PUBLISH"]);
            Assert.Equal("安环部", (string)edit["Nav_Area"][0]["Nav_Department"]["NAME"]);
            // Three HM123_SHOWPRINT notices are counted, matching the three users seeded into
            // Dept.
            Assert.Equal(3, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND SOURCE_FORMCODE = 'HM123_SHOWPRINT'", id.ToString()));
            Assert.Equal(1, (int)(await Post(tenant, api + "FullOrderPaged", new { OrgId = Org, Limit = 10 }))["TotalCount"]);

            // each reader closes its task; the last one marks the file read
            foreach (var user in new[] { UserA, UserB })
                Assert.True((bool)(await Post(tenant, api + "ChangeStatus", new { Keyword = id.ToString() }, user))["IsSuccessful"]);
            // With Me not yet read the file stays 已发布, and A's notice is 已完成.
            Assert.Equal((int)FOPreMeetingStatusEnum.已发布, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.FMNoticeStatusEnum.已完成, Count(tenant, "SELECT NOTICE_STATUS FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1", id.ToString(), UserA));
            // ChangeStatus as Me is the last read and turns the file to Finish.
            Assert.True((bool)(await Post(tenant, api + "ChangeStatus", new { Keyword = id.ToString() }))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);

            // FullDelete also leaves FilePublishArea's Entities empty.
            Assert.True((bool)(await Get(tenant, api + "FullDelete?id=" + id))["IsSuccessful"]);
            Assert.Empty((JArray)(await Post(tenant, api + "Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await Post(tenant, "api/HM/FilePublishArea/Entities", new { }))["Data"]);
        }

        /// <summary>
        /// For each analysis kind, GetAnalyzeDetail looks the analysis up by code and returns its
        /// details with their evaluated risk.
        /// </summary>
        [Fact]
        public async Task FilePublishReadsTheAnalysisOfACodeWithTheRisksOfItsDetails()
        {
            var tenant = await TenantWithUsersAsync();
            var risk = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_EVALUATE_RISK", new Dictionary<string, object> { ["ID"] = risk, ["NAME"] = "泄漏", ["ORG_ID"] = Org });
            // Kinds 1, 2 and 3 map to the license, crucial and ordinary analyses. Each gets an
            // analysis coded A1, A2 or A3 and one detail whose key column is the table name plus
            // _ID, for example LICENSE_ANALYSIS_ID.
            foreach (var (kind, analysis, detail, nav) in new[] { ("1", "LICENSE_ANALYSIS", "LICENSE_ANALYSIS_DETAIL", "Nav_LicenseAnalysis"),
                ("2", "CRUCIAL_TASK_ANALYSIS", "CRUCIAL_TASK_DETAIL", "Nav_CrucialTaskAnalysis"), ("3", "ORDINARY_TASK_ANALYSIS", "ORDINARY_TASK_DETAIL", "Nav_OrdinaryTaskAnalysis") })
            {
                var id = Guid.NewGuid().ToString();
                Insert(tenant, "T_HM_" + analysis, new Dictionary<string, object> { ["ID"] = id, ["CODE"] = "A" + kind, ["ORG_ID"] = Org });
                Insert(tenant, "T_HM_" + detail, new Dictionary<string, object> { ["ID"] = Guid.NewGuid().ToString(), [analysis + "_ID"] = id, ["EVALUATE_RISK_ID"] = risk, ["ORG_ID"] = Org });
                // The path here is HMFilePublish. Keyword carries the code and Parameter1 the
                // kind, and the answer holds the analysis under the matching navigation name.
                var got = await Post(tenant, "api/HM/HMFilePublish/GetAnalyzeDetail", new { Keyword = "A" + kind, Parameter1 = kind });
                Assert.True((bool)got["IsSuccessful"], got.ToString());
                Assert.Equal("泄漏", (string)got["Data"][nav]["Nav_Details"].Single()["Nav_EvaluateRisk"]["NAME"]);
            }
        }

        /// <summary>
        /// An evaluated hazard and an evaluated risk are saved with FullUpdate, and their child
        /// rows are checked in the database.
        /// </summary>
        [Fact]
        public async Task EvaluateHazardAndEvaluateRiskAreSavedWithTheirMeasureRows()
        {
            var tenant = await TenantWithUsersAsync();
            var hazard = Guid.NewGuid();
            // a measure of each of the five kinds, each linked to the hazard and its measure
            var kinds = new[] { "Individual", "Engineering", "Management", "Education", "Emergency" };
            // Built as a JObject so the navigation and key names can be formed from the kind.
            // Engineering gives Nav_EvaluateHazardEngineeringMeasures with
            // ENGINEERING_MEASURES_ID, counted in T_HM_EVALUATE_HAZARD_ENGINEERING_MEASURES.
            var body = JObject.FromObject(new { ID = hazard, ORG_ID = Org, HAZARD_POSITION = "破碎机" });
            foreach (var kind in kinds)
                body["Nav_EvaluateHazard" + kind + "Measures"] = new JArray(new JObject { ["ID"] = Guid.NewGuid(), ["EVALUATION_HAZARD_ID"] = hazard, [kind.ToUpper() + "_MEASURES_ID"] = Guid.NewGuid() });
            var saved = await Post(tenant, "api/HM/EvaluateHazard/FullUpdate", body);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal("破碎机", (string)(await Post(tenant, "api/HM/EvaluateHazard/Get", ById(hazard)))["Data"]["HAZARD_POSITION"]);
            Assert.All(kinds, kind => Assert.Equal(1, Count(tenant, $"SELECT COUNT(*) FROM T_HM_EVALUATE_HAZARD_{kind.ToUpper()}_MEASURES WHERE EVALUATION_HAZARD_ID = $0 AND {kind.ToUpper()}_MEASURES_ID IS NOT NULL", hazard.ToString())));

            var risk = Guid.NewGuid();
            // An evaluated risk with one post row and two equipment rows is saved the same way.
            saved = await Post(tenant, "api/HM/EvaluateRisk/FullUpdate", new
            {
                ID = risk, ORG_ID = Org, NAME = "泄漏",
                Nav_EvaluateRiskWorkduty = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = risk, POST_ID = Guid.NewGuid() } },
                Nav_EvaluateRiskEquipment = new[] { new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = risk, EQUIPMENT_ID = Guid.NewGuid() }, new { ID = Guid.NewGuid(), EVALUATION_RISK_ID = risk, EQUIPMENT_ID = Guid.NewGuid() } },
            });
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            Assert.Equal("泄漏", (string)(await Post(tenant, "api/HM/EvaluateRisk/Get", ById(risk)))["Data"]["NAME"]);
            Assert.Equal(2, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK_EQUIPMENT WHERE EVALUATION_RISK_ID = $0", risk.ToString()));
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_HM_EVALUATE_RISK_WORKDUTY WHERE EVALUATION_RISK_ID = $0", risk.ToString()));
        }

        /// <summary>
        /// PersonalApprove, called with the record ID, finishes that record's pending approval and
        /// answers false for an unknown ID.
        /// </summary>
        [Fact]
        public async Task PersonalApproveFromTheTaskFinishesTheApprovalOfTheRecord()
        {
            var tenant = await TenantWithUsersAsync();
            Template(tenant, "HM100", UserB);
            var id = Guid.NewGuid();
            // The only listed user already has DEAL_STATUS 1, and right after the save the HM100
            // approval waits with 等待审批.
            var record = new { ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", NOTE_TAKER_ID = Me, Nav_Users = new[] { new { ID = Guid.NewGuid(), RECORD_ID = id, USER_ID = Me, DEAL_STATUS = 1 } } };
            Assert.True((bool)(await Post(tenant, "api/HM/HazardRecord/FullUpdate", record))["IsSuccessful"]);
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.ApproveStatus.等待审批, Count(tenant, "SELECT APPROVE_STATUS FROM T_PF_APPROVE WHERE DATA_ID = $0", id.ToString()));
            // B, the template's approver, gets true, and the approval becomes 审批完毕.
            Assert.True((bool)(await Get(tenant, "api/HM/HazardRecord/PersonalApprove?id=" + id, UserB))["Data"]);
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.ApproveStatus.审批完毕, Count(tenant, "SELECT APPROVE_STATUS FROM T_PF_APPROVE WHERE DATA_ID = $0", id.ToString()));
            Assert.False((bool)(await Get(tenant, "api/HM/HazardRecord/PersonalApprove?id=" + Guid.NewGuid(), UserB))["Data"]);
        }

        /// <summary>
        /// GetAnalyzeDetail keeps only those analysis details whose permit type and IS_MAINTASK
        /// match the case below.
        /// </summary>
        [Fact]
        public async Task AnalyzeDetailTakesTheMainStepsThatNeedAWorkPermit()
        {
            var tenant = await TenantWithUsersAsync();
            var analyze = Guid.NewGuid().ToString();
            var fire = Guid.NewGuid().ToString();
            var none = Guid.NewGuid().ToString();
            var cut = Guid.NewGuid().ToString();
            Insert(tenant, "T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE", new Dictionary<string, object> { ["ID"] = analyze, ["CODE"] = "FX-1", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_WORK_PERMIT_TYPE", new Dictionary<string, object> { ["ID"] = fire, ["NAME"] = "动火作业", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_WORK_PERMIT_TYPE", new Dictionary<string, object> { ["ID"] = none, ["NAME"] = "无", ["ORG_ID"] = Org });
            Insert(tenant, "T_HM_OPERATION_STEP", new Dictionary<string, object> { ["ID"] = cut, ["NAME"] = "切割", ["ORG_ID"] = Org });
            // Four details of the same step, told apart by CYCLE_TYPE: fire permit (2), permit 无
            // (3), fire permit with IS_MAINTASK 1 (4) and no permit (5). Only CYCLE_TYPE 2 comes
            // back, so rows with permit 无, with IS_MAINTASK 1 or with no permit are left out.
            foreach (var (permit, main, cycle) in new[] { (fire, 0, 2), (none, 0, 3), (fire, 1, 4), ((string)null, 0, 5) })
                Insert(tenant, "T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL", new Dictionary<string, object>
                {
                    ["ID"] = Guid.NewGuid().ToString(), ["OPERATION_TASK_DISTINGUISH_ANALYZE_ID"] = analyze, ["WORK_PERMIT_TYPE_ID"] = permit,
                    ["OPERATION_STEP_ID"] = cut, ["IS_MAINTASK"] = main, ["CYCLE_TYPE"] = cycle, ["ORG_ID"] = Org,
                });
            var details = (JArray)(await Post(tenant, "api/HM/CrucialTaskAnalysis/GetAnalyzeDetail", new { Keyword = "FX-1" }))["Data"]["Nav_Details"];
            var detail = Assert.Single(details);
            Assert.Equal(2, (int)detail["CYCLE_TYPE"]);
            // The kept detail carries its step's name, and an unknown code gives an empty detail
            // list.
            Assert.Equal("切割", (string)detail["Nav_OperationStep"]["NAME"]);
            Assert.Empty((JArray)(await Post(tenant, "api/HM/CrucialTaskAnalysis/GetAnalyzeDetail", new { Keyword = "FX-9" }))["Data"]["Nav_Details"]);
        }

        /// <summary>
        /// The department list shows only Dept's task, and a rejection by the approver returns the
        /// task to its liable user.
        /// </summary>
        [Fact]
        public async Task HazardTasksAreListedByDepartmentAndRejectedBackToTheLiableUser()
        {
            var tenant = await TenantWithUsersAsync();
            var role = Guid.NewGuid().ToString();
            var quality = Guid.NewGuid().ToString();
            Insert(tenant, "T_PF_APPROVAL_ROLE", new Dictionary<string, object> { ["ID"] = role, ["NAME"] = "安环部负责人", ["ORG_ID"] = Org });
            Insert(tenant, "T_FM_DEPARTMENT", new Dictionary<string, object> { ["ID"] = quality, ["NAME"] = "质检部", ["ORG_ID"] = Org });
            var head = Guid.NewGuid().ToString();
            // A second department and a user there holding the approval role 安环部负责人 are seeded
            // before the tasks are saved.
            Insert(tenant, "T_FM_USER", new Dictionary<string, object> { ["ID"] = head, ["NAME"] = "王五", ["ORG_ID"] = Org, ["DEPARTMENT_ID"] = quality, ["APPROVE_ROLE_ID"] = role });
            // B approves form HM102, so these tasks wait for approval.
            Template(tenant, "HM102", UserB);
            var api = "api/HM/HazardTask/";
            var mine = Guid.NewGuid();
            // One task is started by Dept and one by the other department, and both have no
            // details.
            foreach (var (id, department) in new[] { (mine, Dept), (Guid.NewGuid(), quality) })
                Assert.True((bool)(await Post(tenant, api + "FullUpdate", new { ID = id, ORG_ID = Org, PUBLISH = "SaveAndNotify", LIABLE_USER_ID = Me, INITIATING_DEPARTMENT = department, Nav_Detail = new object[0] }))["IsSuccessful"]);
            // HMOrderPaged, called with departmentId Dept, lists only the task started by Dept.
            var page = await Post(tenant, api + "HMOrderPaged", new { OrgId = Org, Limit = 10 });
            Assert.Equal(mine.ToString(), (string)((JArray)page["Data"]).Single()["ID"]);

            var approveId = (string)Scalar(tenant, "SELECT ID FROM T_PF_APPROVE WHERE DATA_ID = $0", mine.ToString());
            // B rejects with a reason. The task reads 已驳回, Me as liable user gets an HM102 notice,
            // and the approval row turns 驳回.
            Assert.True((bool)(await Post(tenant, api + "RejectUpdate", new { ID = approveId, DATA_ID = mine, Nav_ApproveDetails = new[] { new { CONTEXT = "区域不全" } } }, UserB))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.已驳回, (int)(await Post(tenant, api + "Get", ById(mine)))["Data"]["STATUS"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM102'", mine.ToString(), Me));
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.ApproveStatus.驳回, Count(tenant, "SELECT APPROVE_STATUS FROM T_PF_APPROVE WHERE ID = $0", approveId));
        }

        /// <summary>
        /// Without the role, the second department and a template, the single task started by Dept
        /// is still listed.
        /// </summary>
        [Fact]
        public async Task HazardTasksAreListedByDepartmentWhenNoOneHoldsTheSafetyHeadRole()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/HazardTask/";
            var mine = Guid.NewGuid();
            // This save sends no PUBLISH value.
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", new { ID = mine, ORG_ID = Org, LIABLE_USER_ID = Me, INITIATING_DEPARTMENT = Dept, Nav_Detail = new object[0] }))["IsSuccessful"]);
            var page = await Post(tenant, api + "HMOrderPaged", new { OrgId = Org, Limit = 10 });
            Assert.Equal(mine.ToString(), (string)((JArray)page["Data"]).Single()["ID"]);
        }
    }
}
