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
        private const string Me = "11111111-1111-1111-1111-111111111111";
        private const string Org = "22222222-2222-2222-2222-222222222222";
        private readonly ProgramFixture program;

        public HmAiTests(ProgramFixture program)
        {
            this.program = program;
        }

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

        private const string UserA = "aaaaaaaa-0000-0000-0000-000000000001";
        private const string UserB = "bbbbbbbb-0000-0000-0000-000000000002";
        private const string Dept = "dddddddd-0000-0000-0000-000000000001";

        /// <summary>
        /// A call as the given user (default: the fixture's user) of the department Dept.
        /// </summary>
        private async Task<JObject> Call(HttpMethod method, string tenant, string path, object body = null, string user = Me)
        {
            var request = program.Request(method, tenant, path, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", user);
            request.Headers.Add("departmentId", Dept);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        private Task<JObject> Post(string tenant, string path, object body, string user = Me) => Call(HttpMethod.Post, tenant, path, body, user);

        private Task<JObject> Get(string tenant, string path, string user = Me) => Call(HttpMethod.Get, tenant, path, null, user);

        private object Scalar(string tenant, string sql, params object[] args)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("$" + i, args[i] is string text && Guid.TryParse(text, out var g) ? g.ToString().ToUpperInvariant() : args[i]);
            return command.ExecuteScalar();
        }

        private long Count(string tenant, string sql, params object[] args)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("$" + i, args[i] is string text && Guid.TryParse(text, out var g) ? g.ToString().ToUpperInvariant() : args[i]);
            return (long)command.ExecuteScalar();
        }

        /// <summary>
        /// A tenant with the users Me, A and B in department Dept.
        /// </summary>
        private async Task<string> TenantWithUsersAsync()
        {
            var tenant = await program.MigratedTenantAsync();
            Insert(tenant, "T_FM_DEPARTMENT", new Dictionary<string, object> { ["ID"] = Dept.ToUpperInvariant(), ["NAME"] = "安环部", ["ORG_ID"] = Org.ToUpperInvariant() });
            User(tenant, Me, "tester", Dept);
            User(tenant, UserA, "张三", Dept);
            User(tenant, UserB, "李四", Dept);
            return tenant;
        }

        /// <summary>
        /// A row written straight into the tenant database; NOT NULL columns not given get 0 or ''.
        /// </summary>
        private void Insert(string tenant, string table, Dictionary<string, object> values)
        {
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var row = new Dictionary<string, object>(values) { ["IS_DELETED"] = 0 };
            using (var info = connection.CreateCommand())
            {
                info.CommandText = "PRAGMA table_info(" + table + ")";
                using var reader = info.ExecuteReader();
                while (reader.Read())
                    if (reader.GetInt32(3) == 1 && !row.ContainsKey(reader.GetString(1)))
                        row[reader.GetString(1)] = reader.GetString(2) == "TEXT" ? "" : (object)0;
            }
            using var command = connection.CreateCommand();
            command.CommandText = "INSERT INTO " + table + " (" + string.Join(",", row.Keys) + ") VALUES (" + string.Join(",", row.Keys.Select(k => "$" + k)) + ")";
            foreach (var pair in row)
                command.Parameters.AddWithValue("$" + pair.Key, pair.Value is Guid g ? g.ToString().ToUpperInvariant() : pair.Value ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        private void User(string tenant, string id, string name, string department = null)
            => Insert(tenant, "T_FM_USER", new Dictionary<string, object> { ["ID"] = id.ToUpperInvariant(), ["NAME"] = name, ["ORG_ID"] = Org.ToUpperInvariant(), ["DEPARTMENT_ID"] = department?.ToUpperInvariant() });

        private static object ById(object id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredReadAndDeleted()
        {
            var tenant = await program.MigratedTenantAsync();
            User(tenant, Me, "tester");
            foreach (var name in Controllers)
            {
                var api = "api/HM/" + name + "/";
                var a = Guid.NewGuid();
                var b = Guid.NewGuid();
                var saved = await program.PostAsync(tenant, api + "Update", new { ID = a, USER_ID = Me });
                Assert.True((bool)saved["IsSuccessful"], name + saved);
                Assert.True((bool)(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = b, USER_ID = Me } } }))["IsSuccessful"], name);
                Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                var page = await program.PostAsync(tenant, api + "Paged", new { Limit = 1 });
                Assert.True(((JArray)page["Data"]).Count == 1 && (int)page["TotalCount"] == 2, name + page);
                Assert.Equal(2, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { Limit = 1 }))["TotalCount"]);
                Assert.Equal(a.ToString(), (string)(await program.PostAsync(tenant, api + "Get", ById(a)))["Data"]["ID"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + a))["IsSuccessful"], name);
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + a))["IsSuccessful"], name);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + b))["IsSuccessful"], name);
                Assert.Empty((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]);
            }
        }

        private static object Crucial(Guid id, string publish, bool withDetails = true) => new
        {
            ID = id, ORG_ID = Org, CODE = "CT-" + id.ToString().Substring(0, 4), PUBLISH = publish,
            Nav_Details = withDetails ? new object[] { new { ID = Guid.NewGuid(), Nav_Files = new[] { new { ID = Guid.NewGuid() } } }, new { ID = Guid.NewGuid() } } : new object[0],
            Nav_CrucialAnalysisPerson = new[] { new { ID = Guid.NewGuid(), USER_ID = UserA }, new { ID = Guid.NewGuid(), USER_ID = UserB } },
        };

        [Fact]
        public async Task CrucialTaskAnalysisGoesFromNoticeToSignaturesApprovalAndRejection()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/CrucialTaskAnalysis/";
            Assert.Equal("030015", (string)(await Post(tenant, api + "FullUpdate", Crucial(Guid.NewGuid(), "SaveAndNotify", false)))["ErrorMessage"]);

            var id = Guid.NewGuid();
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(id, "SaveAndNotify")))["IsSuccessful"]);
            var edit = (JObject)(await Post(tenant, api + "GetEdit", ById(id)))["Data"];
            Assert.Equal((int)FOPreMeetingStatusEnum.Process, (int)edit["IS_PUBLISH"]);
            Assert.Equal(2, ((JArray)edit["Nav_Details"]).Count);
            Assert.Equal(2, ((JArray)edit["Nav_CrucialAnalysisPerson"]).Count);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM115'", id.ToString(), UserA));

            // A signs, then B as the last one: the analysis is finished and its approval recorded.
            Assert.True((bool)(await Post(tenant, api + "IdentityUpdate", new { ID = id }, UserA))["IsSuccessful"]);
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_PF_APPROVE WHERE DATA_ID = $0", id.ToString()));
            Assert.True((bool)(await Post(tenant, api + "IdentityUpdate", new { ID = id }, UserB))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            var approveId = (string)Scalar(tenant, "SELECT ID FROM T_PF_APPROVE WHERE DATA_ID = $0 AND APPROVE_CODE = 'HM109'", id.ToString());
            Assert.NotNull(approveId);

            Assert.True((bool)(await Post(tenant, api + "RejectUpdate", new { ID = approveId, DATA_ID = id }))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Reject, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND USER_ID = $1 AND SOURCE_FORMCODE = 'HM110'", id.ToString(), UserA));
            Assert.Equal((long)NORNEZA.BaseData.Domain.Enums.ApproveStatus.驳回, Count(tenant, "SELECT APPROVE_STATUS FROM T_PF_APPROVE WHERE ID = $0", approveId));
        }

        [Fact]
        public async Task CrucialTaskAnalysisIsSavedPublishedListedAndDeletedWithItsRows()
        {
            var tenant = await TenantWithUsersAsync();
            var api = "api/HM/CrucialTaskAnalysis/";
            var id = Guid.NewGuid();
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(id, null)))["IsSuccessful"]);
            Assert.True((bool)(await Post(tenant, api + "FullUpdate", Crucial(Guid.NewGuid(), null)))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Save, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK"));

            var page = await Post(tenant, api + "FullOrderPaged", new { OrgId = Org, Limit = 10, Include = new[] { "Nav_User" } });
            Assert.Equal(2, (int)page["TotalCount"]);
            Assert.All((JArray)page["Data"], t => Assert.Equal("true", (string)t["PUBLISH"]));

            Assert.True((bool)(await Get(tenant, api + "PublishToIdentify?id=" + id))["IsSuccessful"]);
            Assert.Equal((int)FOPreMeetingStatusEnum.Process, (int)(await Post(tenant, api + "GetEdit", ById(id)))["Data"]["IS_PUBLISH"]);
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_FM_NOTIFICATION_TASK WHERE SOURCE_DATA_ID = $0 AND SOURCE_FORMCODE = 'HM115'", id.ToString()));

            var deleted = await Get(tenant, api + "FullDelete?id=" + id);
            Assert.True((bool)deleted["IsSuccessful"], deleted.ToString());
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_TASK_DETAIL WHERE CRUCIAL_TASK_ANALYSIS_ID = $0", id.ToString()));
            Assert.Equal(0, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_ANALYSIS_PERSON WHERE CRUCIAL_TASK_ANALYSIS_ID = $0", id.ToString()));
            Assert.Equal(1, Count(tenant, "SELECT COUNT(*) FROM T_HM_CRUCIAL_TASK_ANALYSIS"));
        }
    }
}
