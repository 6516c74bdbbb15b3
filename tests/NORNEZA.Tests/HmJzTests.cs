using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 004 (HM), files J to Z: records of every controller, and the jobs of the flow controllers.
    /// </summary>
    [Collection("Program")]
    public class HmJzTests
    {
        private const string User = "11111111-1111-1111-1111-111111111111";
        private const string Org = "22222222-2222-2222-2222-222222222222";

        private static readonly string[] Records =
        {
            "JobtaskIdentify", "JobtaskIdentifyDetail", "JobtaskIdentifyDetailPost", "JobtaskIdentifyDetailRisk", "JobtaskIdentifyFile", "JobtaskIdentifyUser",
            "LicenseAnalysis", "LicenseAnalysisDetail", "LicenseAnalysisDetailRisk", "LicenseAnalysisFile", "ManagementMeasures", "MonitorMeasures",
            "HMNoticeRelease", "NoticeReleaseDepartment", "NoticeReleaseFile", "OccupationalRisk", "OperationInstructionFile", "OperationLinkArea",
            "OperationLink", "OperationLinkEvaluateRisk", "OperationLinkPost", "OperationStep", "OperationStepDealMeasure", "OperationStepSafeConfirm",
            "OperationStepSafeMeasure", "OperationTaskAnalyzeDealMeasure", "OperationTaskAnalyzeSafeConfirm", "OperationTaskAnalyzeSafeMeasure",
            "OperationTaskDealMeasure", "OperationTaskDistinguishAnalyze", "OperationTaskDistinguishAnalyzeDetail", "OperationTaskDistinguishAnalyzeE",
            "OperationTaskDistinguishAnalyzeFile", "OperationTaskDistinguishAnalyzeUser", "OperationTaskDistinguish", "OperationTaskDistinguishDetail",
            "OperationTaskDistinguishFile", "OperationTaskDistinguishUser", "OperationTaskSafeConfirm", "OrdinaryTaskAnalysis", "OtherApproveLog",
            "Request", "RiskArea", "RiskRecord", "RiskRecordDetail", "RiskRecordDetailEquipment", "RiskRecordDetailFacilities", "RiskRecordDetailWorkduty",
            "RiskRecordFile", "RiskRecordIdentifying", "RiskRecordUser", "RiskTask", "RiskType", "Risksource", "TaskAnalyze", "TaskAnalyzeDetail",
            "TaskAnalyzeDetailFile", "TaskAnalyzeUser", "WorkPermitType", "WorkType",
        };

        private readonly ProgramFixture program;

        public HmJzTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Records bound to a user: they carry the user's key.
        /// </summary>
        private static readonly string[] UserRecords = { "OperationTaskDistinguishAnalyzeUser", "RiskRecordUser", "RiskTaskUser" };

        private EfDbContext Db(string tenant) => new EfDbContext(new DbContextOptionsBuilder<EfDbContext>().UseSqlite(program.TenantConn(tenant)).Options);

        /// <summary>
        /// Rows of entities that no controller of this part saves (users, departments), written to the tenant's database.
        /// </summary>
        private void Seed(string tenant, params object[] entities)
        {
            using var db = Db(tenant);
            db.AddRange(entities);
            db.SaveChanges();
        }

        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        private static void Ok(JObject result, string name = null) => Assert.True((bool)result["IsSuccessful"], name + " " + result);

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredReadAndDeleted()
        {
            var tenant = await program.MigratedTenantAsync();
            var user = Guid.NewGuid();
            Seed(tenant, new T_FM_USER { ID = user, NAME = "U", ORG_ID = Guid.Parse(Org) });
            foreach (var name in Records)
            {
                var api = "api/HM/" + name + "/";
                var a = Guid.NewGuid().ToString();
                var b = Guid.NewGuid().ToString();
                var withUser = UserRecords.Contains(name);
                Ok(await program.PostAsync(tenant, api + "Update", withUser ? new { ID = a, USER_ID = user } : (object)new { ID = a }), name);
                Ok(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { withUser ? new { ID = b, USER_ID = user } : (object)new { ID = b } } }), name);
                Assert.True(2 == ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count, name);
                Assert.True(2 == ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count, name);
                foreach (var paged in new[] { "Paged", "OrderPaged" })
                {
                    var page = await program.PostAsync(tenant, api + paged, new { Limit = 1 });
                    Ok(page);
                    Assert.True(2 == (int)page["TotalCount"] && ((JArray)page["Data"]).Count == 1, name + " " + paged);
                }
                Assert.Equal(b, (string)(await program.PostAsync(tenant, api + "Get", ById(b)))["Data"]["ID"]);
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=not-a-key"))["IsSuccessful"]);
                Ok(await program.GetAsync(tenant, api + "Delete?id=" + a));
                Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + b));
                Assert.True(0 == ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count, name);
            }
        }
    }
}
