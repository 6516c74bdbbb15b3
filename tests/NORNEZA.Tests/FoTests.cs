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
            foreach (var name in Records)
            {
                var api = "api/FO/" + name + "/";
                var ids = Enumerable.Range(0, 4).Select(_ => Guid.NewGuid().ToString()).ToArray();
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[0] }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "Update", new { ID = ids[1] }))["IsSuccessful"], name);
                Assert.True((bool)(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = ids[2] }, new { ID = ids[3] } } }))["IsSuccessful"], name);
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
    }
}
