using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 001, folder src/FM: the records of its controllers and its jobs through the program's start.
    /// </summary>
    [Collection("Program")]
    public class FmTests
    {
        private readonly ProgramFixture program;

        public FmTests(ProgramFixture program)
        {
            this.program = program;
        }

        private const string Org = "22222222-2222-2222-2222-222222222222";

        private static readonly string[] Records =
        {
            "AutoPrintRecord", "BaseConfig", "Class", "ClassDetail", "CostCenter", "Department", "EquipmentIntegrationTask",
            "ExtConnConfig", "ImportConfig", "ImportConfigDetail", "Organization", "Printer", "PrinterTask", "Role", "RoleGroupBelongRole",
            "RoleGroup", "RoleMenuPermissionBtn", "RoleMenuPermissionColumn", "StageDynamic", "SyncTask", "UserBelongRole",
            "UserBelongRoleGroup", "UserBelongUserGroup", "UserCCEdit", "UserCCTable", "UserCustomConfig", "UserCustomConfigHTab",
            "UserGroupBelongRole", "UserGroupBelongRoleGroup", "UserGroupBelongUserGroup", "UserGroup",
        };

        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        private static void Ok(JObject result, string what = null) => Assert.True((bool)result["IsSuccessful"], what + " " + result);

        [Fact]
        public async Task EveryRecordControllerStoresReadsAndDeletes()
        {
            var tenant = await program.MigratedTenantAsync();
            foreach (var name in Records)
            {
                var api = "api/FM/" + name + "/";
                var ids = Enumerable.Range(0, 3).Select(_ => Guid.NewGuid().ToString()).ToArray();
                foreach (var id in ids)
                    Ok(await program.PostAsync(tenant, api + "Update", new { ID = id, ORG_ID = Org }), name);
                Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { OrgId = Org }))["Data"]).Count);
                Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { OrgId = Org }))["Data"]).Count);
                var page = await program.PostAsync(tenant, api + "Paged", new { OrgId = Org, Limit = 2 });
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(3, (int)page["TotalCount"]);
                Assert.Equal(3, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { OrgId = Org, Limit = 2, PageIndex = 2 }))["TotalCount"]);
                Assert.Equal(ids[1], (string)(await program.PostAsync(tenant, api + "Get", ById(ids[1])))["Data"]["ID"]);
                Ok(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]), name);
                if (name != "Role")
                    Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1]), name);
                Assert.Equal(name == "Role" ? 2 : 1, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { OrgId = Org }))["Data"]).Count);
                // deleting again what is gone is refused
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
            }
        }
    }
}
