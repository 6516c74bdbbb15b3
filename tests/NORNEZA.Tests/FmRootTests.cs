using System.Net;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 001 outside FM/: root, BR and PF controllers through the program's start.
    /// </summary>
    [Collection("Program")]
    public class FmRootTests
    {
        private const string UserId = "11111111-1111-1111-1111-111111111111";
        private readonly ProgramFixture program;

        public FmRootTests(ProgramFixture program)
        {
            this.program = program;
        }

        private async Task<JObject> OkAsync(string tenant, string path, object body)
        {
            var result = await program.PostAsync(tenant, path, body);
            Assert.True((bool)result["IsSuccessful"], path + ": " + result);
            return result;
        }

        private static object ById(Guid id)
            => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } } };

        private async Task<JArray> EntitiesAsync(string tenant, string route, object filter = null)
            => (JArray)(await OkAsync(tenant, route + "/Entities", filter ?? new { }))["Data"];

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            var parentIds = new Dictionary<string, Guid>();
            var routes = new[]
            {
                "BaseAdd", "BaseEnergy", "BaseInfo", "DepartmentCalendarConfig", "DepartmentCalendarConfigDetail",
                "DepartmentCalendarConfigTeam", "DepartmentCompletion", "DepartmentCompletionSort", "DepartmentPost",
                "DepartmentPostUser", "DepartmentProductionUnit", "DepartmentSafeuser", "DepartmentScheduling",
                "DepartmentUser", "Enum", "EnumType", "Enums", "HiddenDangerRectification",
                "JobActivityCompletion", "MessageTemplate", "Monitoring", "Notice", "NotificationTaskTimeSet", "ParamSet",
                "Person", "RiskLevelProportion", "RiskTypeProportion", "RoleDepartment", "Snapshot", "SyncLog",
                "SyncLogDetail", "Team", "UserDepartment", "UserPost", "UserProductionUnit", "UserProductionUnitSet",
                "UserSignFile", "UserTest", "WorkTicketCompletion", "Holiday", "Panel", "PanelBelongRole",
                "Calendar", "NotificationTask", "Info", "HolidayDetail", "CalendarClass", "EnumItem", "TeamPerson", "SnapshotFile", "DepartmentSchedulingDetail",
            };
            // Detail records name their parent: field and the parent's controller.
            var parents = new Dictionary<string, (string Field, string Route)>
            {
                ["HolidayDetail"] = ("HOLIDAY_ID", "Holiday"), ["CalendarClass"] = ("CALENDAR_ID", "Calendar"),
                ["EnumItem"] = ("ENUM_ID", "Enum"), ["TeamPerson"] = ("TEAM_ID", "Team"),
                ["SnapshotFile"] = ("SNAPSHOT_ID", "Snapshot"), ["Info"] = ("PANEL_ID", "Panel"),
                ["DepartmentSchedulingDetail"] = ("DEPARTMENT_SCHEDULING_ID", "DepartmentScheduling"),
            };
            var noBatchUpdate = new[] { "Holiday", "HolidayDetail", "Info", "Panel", "PanelBelongRole", "Calendar", "CalendarClass" };
            foreach (var name in routes)
            {
                var route = "api/FM/" + name;
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
                JObject Record(Guid id)
                {
                    var record = new JObject { ["ID"] = id };
                    if (parents.TryGetValue(name, out var parent))
                        record[parent.Field] = parentIds[parent.Route];
                    return record;
                }
                if (parents.TryGetValue(name, out var p) && !parentIds.ContainsKey(p.Route))
                {
                    parentIds[p.Route] = Guid.NewGuid();
                    await OkAsync(tenant, "api/FM/" + p.Route + "/Update", new { ID = parentIds[p.Route] });
                }
                await OkAsync(tenant, route + "/Update", Record(ids[0]));
                await OkAsync(tenant, route + "/Update", Record(ids[1]));
                Assert.Equal(2, (int)(await OkAsync(tenant, route + "/Paged", new { Limit = 10 }))["TotalCount"]);
                Assert.Single((JArray)(await OkAsync(tenant, route + "/OrderPaged", new { Limit = 1 }))["Data"]);
                Assert.Equal(2, (await EntitiesAsync(tenant, route)).Count);
                Assert.Equal(2, ((JArray)(await OkAsync(tenant, route + "/OrderEntities", new { }))["Data"]).Count);
                Assert.Equal(ids[1].ToString(), (string)(await OkAsync(tenant, route + "/Get", ById(ids[1])))["Data"]["ID"]);
                var remove = ids[1] + "";
                if (!noBatchUpdate.Contains(name))
                {
                    await OkAsync(tenant, route + "/BatchUpdate", new { Data = new[] { Record(ids[2]) } });
                    Assert.Equal(3, (await EntitiesAsync(tenant, route)).Count);
                    remove += "," + ids[2];
                }
                Assert.True((bool)(await program.GetAsync(tenant, route + "/Delete?id=" + ids[0]))["IsSuccessful"], route);
                Assert.True((bool)(await program.GetAsync(tenant, route + "/BatchDelete?ids=" + remove))["IsSuccessful"], route);
                Assert.Empty(await EntitiesAsync(tenant, route));
            }
            // A record that isn't there can't be deleted.
            var missing = await program.GetAsync(tenant, "api/FM/Team/Delete?id=" + Guid.NewGuid());
            Assert.False((bool)missing["IsSuccessful"]);
        }
    }
}
