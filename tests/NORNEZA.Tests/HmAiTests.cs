using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

        private async Task<JObject> Post(string tenant, string path, object body, string department = null)
        {
            var request = program.Request(HttpMethod.Post, tenant, path, body);
            if (department != null)
                request.Headers.Add("departmentId", department);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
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
    }
}
