/*
 * Runs the generic record endpoints of a fixed list of controllers, one after another, against one
 * migrated tenant, then checks how the agency tree is built. Payloads for child records are built
 * recursively: Parents names each foreign-key field and the route of its parent. The first time a
 * parent route is needed, one parent row is posted through that route's Update, and its id is
 * cached for all later records. Failed steps are collected as text rather than asserted at once,
 * so one run reports every failing controller and step.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.EF;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's root controllers A to M (agencies, BI records, CM drills and equipment, SC meetings …) through the program.
    /// </summary>
    [Collection("Program")]
    public class ScRootAMTests
    {
        /// <summary>
        /// Fixture injected by xUnit for the "Program" collection. It supplies tenants, their
        /// connection strings and the post and get calls used below.
        /// </summary>
        private readonly ProgramFixture program;

        public ScRootAMTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Routes under api/ whose Update, BatchUpdate, listing, paging, Get and delete actions the
        /// first test runs in a fixed order.
        /// </summary>
        private static readonly string[] Records =
        {
            "CM/AbilityEvaluate", "CM/AbilityEvaluateProject", "CM/AbilityEvaluateUser", "CM/AbilityProject", "BI/ActiveUserRecord", "OG/Agency",
            "OG/AgencyUser", "OG/ApproveRewardPunishmentReason", "BI/Bschecktype", "BI/BschecktypeYear", "BI/BsriskInfo", "BI/Bssafecheck",
            "BI/BssafecheckYear", "BI/BssafechecktypeYear", "SC/PostSafePdtTemplateFile", "SE/CertificateType", "BI/CloseTasks", "CM/Config",
            "CM/ContingencyType", "CM/CoverageInfluence", "SC/Department", "BI/DepartmentMonthRun", "SC/DepartmentPost", "SC/DocumentLibrary",
            "SC/DocumentLibraryDetail", "SC/DocumentLibraryDetailFile", "CM/DrillEstimate", "CM/DrillEstimateItemType", "CM/DrillEstimateRecord", "CM/DrillName",
            "CM/DrillPlan", "CM/DrillPlanDetail", "CM/DrillPlanStandardCreate", "CM/DrillRecord", "CM/DrillRecordDepartment", "CM/DrillRecordFile",
            "CM/DrillRecordStanderFile", "CM/DrillRecordSummaryFile", "CM/DrillRecordUserEstimate", "CM/DrillSummaryRequirement", "CM/DrillSummaryRequirementType", "CM/EquipmentDemandSurvey",
            "CM/EquipmentDemandSurveyDetail", "CM/EquipmentDemandSurveyFile", "CM/EquipmentDemandSurveyMaster", "CM/EquipmentDemandSurveyMasterFile", "CM/EventType", "OG/ExternalContactDetail",
            "BI/FormCheckItem", "BI/FormRunAnalysis", "BI/HomeBsriskreason", "BI/HriskCount", "BI/HriskTop", "BI/HriskchangePec",
            "BI/JobProfile", "BI/LoginRecord", "CM/MaterialLibrary", "CM/MaterialLibraryFile", "CM/MaterialType", "BI/MouldRunSummary",
            "SC/MtConfig", "SC/MtContent", "SC/MtContentDeal", "SC/MtMeetingFile", "SC/MtMeetingFileOfficialseal", "SC/MtMeetingFileRecord",
            "SC/MtMeetingMinutesContent", "SC/MtMeetingMinutesContentDeal", "SC/MtMeetingMinutes", "SC/MtMeetingMinutesDetail", "SC/MtMeetingMinutesDetailFile", "SC/MtMeetingMinutesFile",
            "SC/MtMeetingPabsence", "SC/MtMeetingPall", "SC/MtMeetingPaskforleave", "SC/MtMeetingPjoin", "SC/MtMeetingPreview", "SC/MtMeetingTheme",
            "SC/MtMeetingThemes", "SC/MtMinutesPreview", "SC/MtPlanSet", "SC/MtPlanSetDepartment",
        };

        /// <summary>
        /// Id of the user seeded directly in the tenant. Parent fields that point at "User" get
        /// this id instead of a posted row.
        /// </summary>
        private const string Me = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// Records that name parent rows: field and the parent's controller (User: a seeded user).
        /// </summary>
        private static readonly Dictionary<string, (string Field, string Route)[]> Parents = new()
        {
            ["CM/AbilityEvaluateProject"] = new[] { ("EVALUATE_ID", "CM/AbilityEvaluate"), ("PROJECT_ID", "CM/AbilityProject") },
            ["CM/AbilityEvaluateUser"] = new[] { ("EVALUATE_ID", "CM/AbilityEvaluate"), ("USER_ID", "User") },
            ["OG/AgencyUser"] = new[] { ("AGENCY_ID", "OG/Agency") },
            ["CM/DrillEstimate"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/DrillEstimateRecord"] = new[] { ("ESTIMEATE_ID", "CM/DrillEstimate") },
            ["CM/DrillRecordDepartment"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/DrillRecordFile"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/DrillRecordStanderFile"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/DrillRecordSummaryFile"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/DrillRecordUserEstimate"] = new[] { ("RECORD_ID", "CM/DrillRecord"), ("USER_ID", "User") },
            ["CM/DrillSummaryRequirement"] = new[] { ("RECORD_ID", "CM/DrillRecord") },
            ["CM/EquipmentDemandSurveyDetail"] = new[] { ("DEMAND_SURVEY_ID", "CM/EquipmentDemandSurvey"), ("TYPE_ID", "CM/MaterialType"), ("LIBRARY_ID", "CM/MaterialLibrary") },
            ["CM/EquipmentDemandSurveyFile"] = new[] { ("EQUIPMENT_DEMAND_SURVEY_ID", "CM/EquipmentDemandSurvey") },
            ["CM/EquipmentDemandSurveyMasterFile"] = new[] { ("EQUIPMENT_DEMAND_SURVEY_MASTER_ID", "CM/EquipmentDemandSurveyMaster") },
            ["CM/MaterialLibrary"] = new[] { ("USER_ID", "User") },
            ["CM/MaterialLibraryFile"] = new[] { ("MATERIAL_LIBRARY_ID", "CM/MaterialLibrary") },
            ["SC/MtMeetingPabsence"] = new[] { ("USER_ID", "User") },
            ["SC/MtMeetingPall"] = new[] { ("USER_ID", "User") },
            ["SC/MtMeetingPaskforleave"] = new[] { ("USER_ID", "User") },
            ["SC/MtMeetingPjoin"] = new[] { ("USER_ID", "User") },
            ["SC/MtMeetingPreview"] = new[] { ("USER_ID", "User") },
            ["SC/MtMinutesPreview"] = new[] { ("USER_ID", "User") },
        };

        /// <summary>
        /// Filter with a single ID rule and Operate 1, sent to Get to fetch one row.
        /// </summary>
        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        /// <summary>
        /// A missing IsSuccessful counts as failure, so a response without that field is never
        /// taken as success.
        /// </summary>
        private static bool Ok(JObject result) => result["IsSuccessful"] != null && (bool)result["IsSuccessful"];

        [Fact]
        public async Task EveryRecordControllerStoresReadsAndDeletes()
        {
            var tenant = await program.MigratedTenantAsync();
            // The user row is written straight into the tenant's SQLite database through its
            // connection string, because payloads point at it by USER_ID.
            using (var db = new EfDbContext(new DbContextOptionsBuilder<EfDbContext>().UseSqlite(program.TenantConn(tenant)).Options))
            {
                db.Add(new T_FM_USER { ID = Guid.Parse(Me), NAME = "Me" });
                db.SaveChanges();
            }
            // Maps each parent route to the id of the row made for it. It starts with the seeded
            // user, so "User" is never posted.
            var parentIds = new Dictionary<string, string> { ["User"] = Me };
            var failures = new List<string>();
            // Builds a payload with the given ID and every parent field of name filled in. A
            // parent route not yet cached gets a fresh id, stored before its own Update is posted.
            // That payload is built by this same function, so grandparents come first: a
            // CM/DrillEstimateRecord makes a CM/DrillEstimate, which makes a CM/DrillRecord. A
            // failed parent save is logged and its id is still used.
            async Task<JObject> Record(string name, string id)
            {
                var record = new JObject { ["ID"] = id };
                foreach (var (field, route) in Parents.GetValueOrDefault(name, Array.Empty<(string, string)>()))
                {
                    if (!parentIds.ContainsKey(route))
                    {
                        parentIds[route] = Guid.NewGuid().ToString();
                        if (!Ok(await program.PostAsync(tenant, "api/" + route + "/Update", await Record(route, parentIds[route]))))
                            failures.Add(name + " parent " + route);
                    }
                    record[field] = parentIds[route];
                }
                return record;
            }
            foreach (var name in Records)
            {
                var api = "api/" + name + "/";
                void Check(bool ok, string step)
                {
                    if (!ok) failures.Add(name + " " + step);
                }
                // Counts below are relative to this, so rows made earlier as parents do not upset
                // them, such as the CM/DrillRecord made for CM/DrillEstimate. If the response has
                // no Data, this is -1, and every later count check then fails.
                var before = (await program.PostAsync(tenant, api + "Entities", new { }))["Data"]?.Count() ?? -1;
                var ids = Enumerable.Range(0, 4).Select(_ => Guid.NewGuid().ToString()).ToArray();
                var r = await program.PostAsync(tenant, api + "Update", await Record(name, ids[0]));
                // The failure text for the first Update includes the response, to show why it
                // failed.
                Check(Ok(r), "Update " + r);
                Check(Ok(await program.PostAsync(tenant, api + "Update", await Record(name, ids[1]))), "Update");
                // Two records in one BatchUpdate; with the two single updates that makes four new
                // rows.
                Check(Ok(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { await Record(name, ids[2]), await Record(name, ids[3]) } })), "BatchUpdate");
                Check((await program.PostAsync(tenant, api + "Entities", new { }))["Data"]?.Count() == before + 4, "Entities");
                Check((await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]?.Count() == before + 4, "OrderEntities");
                var page = await program.PostAsync(tenant, api + "Paged", new { Limit = 3 });
                Check(page["Data"]?.Count() == 3 && (int?)page["TotalCount"] == before + 4, "Paged");
                page = await program.PostAsync(tenant, api + "OrderPaged", new { Limit = 3, PageIndex = 2 });
                // With a page size of 3, PageIndex 2 is the second page and holds the rows after
                // the first three. With before 0 there are 4 rows and this page has 1; with before
                // 5 the page is full at 3.
                Check(page["Data"]?.Count() == Math.Min(3, before + 1) && (int?)page["TotalCount"] == before + 4, "OrderPaged");
                Check((string)(await program.PostAsync(tenant, api + "Get", ById(ids[1])))["Data"]?["ID"] == ids[1], "Get");
                Check(Ok(await program.GetAsync(tenant, api + "Delete?id=" + ids[0])), "Delete");
                // Ids are passed comma-separated in one query string. ids[3] is left, so one new
                // row remains.
                Check(Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2])), "BatchDelete");
                Check((await program.PostAsync(tenant, api + "Entities", new { }))["Data"]?.Count() == before + 1, "Entities after delete");
                // deleting again what is gone is refused
                Check(!Ok(await program.GetAsync(tenant, api + "Delete?id=" + ids[0])), "Delete twice");
            }
            // All collected failures are reported together, one per line.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        [Fact]
        public async Task AgencyTreeDataNestsChildrenUnderTheirParentsInTheFiltersOrder()
        {
            var tenant = await program.MigratedTenantAsync();
            // Plant is the root and both shops hang under it, with the team under B Shop, so the
            // shops sit at Level 1 and the team at Level 2.
            string plant = Guid.NewGuid().ToString(), shopA = Guid.NewGuid().ToString(), shopB = Guid.NewGuid().ToString(), team = Guid.NewGuid().ToString();
            Assert.True(Ok(await program.PostAsync(tenant, "api/OG/Agency/Update", new { ID = plant, NAME = "Plant" })));
            Assert.True(Ok(await program.PostAsync(tenant, "api/OG/Agency/BatchUpdate", new
            {
                Data = new object[] { new { ID = shopA, NAME = "A Shop", PARENT_ID = plant }, new { ID = shopB, NAME = "B Shop", PARENT_ID = plant } },
            })));
            Assert.True(Ok(await program.PostAsync(tenant, "api/OG/Agency/Update", new { ID = team, NAME = "Team", PARENT_ID = shopB })));
            // With Sort NAME and Order 1, siblings must come in descending name order, B Shop
            // before A Shop, and each child nests under its parent's node.
            var tree = (JArray)(await program.PostAsync(tenant, "api/OG/Agency/TreeData", new { Sort = "NAME", Order = 1 }))["Data"];
            var root = Assert.Single(tree);
            Assert.Equal(plant, (string)root["Node"]["ID"]);
            var shops = (JArray)root["Children"];
            Assert.Equal(new[] { "B Shop", "A Shop" }, shops.Select(t => (string)t["Node"]["NAME"]));
            Assert.Equal(1, (int)shops[0]["Level"]);
            Assert.Equal(team, (string)shops[0]["Children"].Single()["Node"]["ID"]);
            Assert.Equal(2, (int)shops[0]["Children"][0]["Level"]);
            // A Shop has no children, so it is a leaf.
            Assert.True((bool)shops[1]["IsLeaf"]);
            // sorting by a field agencies don't have is refused
            Assert.False(Ok(await program.PostAsync(tenant, "api/OG/Agency/TreeData", new { Sort = "NO_SUCH_FIELD" })));
        }
    }
}
