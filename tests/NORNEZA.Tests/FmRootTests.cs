using System.Net;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities.T4;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;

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

        /// <summary>
        /// Rows that no controller of this part writes (users, departments, forms, app versions), stored in the
        /// tenant's database as the program stores them.
        /// </summary>
        private void Seed(string tenant, params MesEntityBase[] rows)
        {
            var options = new DbContextOptionsBuilder<EfDbContext>().UseSqlite(program.TenantConn(tenant)).Options;
            using var db = new EfDbContext(options);
            db.AddRange(rows);
            db.SaveChanges();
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

        [Fact]
        public async Task HolidayFullUpdateSavesItsDetailsAndFullDeleteRemovesBoth()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid h1 = Guid.NewGuid(), h2 = Guid.NewGuid();
            await OkAsync(tenant, "api/FM/Holiday/FullUpdate", new { ID = h1, Nav_HolidayDetails = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await OkAsync(tenant, "api/FM/Holiday/FullUpdate", new { ID = h2, Nav_HolidayDetails = new[] { new { ID = Guid.NewGuid(), HOLIDAY_ID = h1 } } });
            var holiday = (await OkAsync(tenant, "api/FM/Holiday/Get", new { Include = new[] { "Nav_HolidayDetails" }, FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = h1.ToString() } } } }))["Data"];
            Assert.Equal(2, ((JArray)holiday["Nav_HolidayDetails"]).Count);
            // A detail sent with another holiday's ID is tied to the holiday it was saved with.
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/HolidayDetail")).Single(d => (string)d["HOLIDAY_ID"] != h1.ToString())["HOLIDAY_ID"]);
            Assert.True((bool)(await program.GetAsync(tenant, "api/FM/Holiday/FullDelete?id=" + h1))["IsSuccessful"]);
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/Holiday")).Single()["ID"]);
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/HolidayDetail")).Single()["HOLIDAY_ID"]);
            Assert.False((bool)(await program.GetAsync(tenant, "api/FM/Holiday/FullDelete?id=not-an-id"))["IsSuccessful"]);
        }

        [Fact]
        public async Task PanelAndCalendarFullUpdateTieTheirItemsToThem()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid panel = Guid.NewGuid(), calendar = Guid.NewGuid();
            await OkAsync(tenant, "api/FM/Panel/FullUpdate", new { ID = panel, Nav_PanelInfo = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await OkAsync(tenant, "api/FM/Calendar/FullUpdate", new { ID = calendar, Nav_CalendarClass = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            Assert.All(await EntitiesAsync(tenant, "api/FM/Info"), i => Assert.Equal(panel.ToString(), (string)i["PANEL_ID"]));
            Assert.Equal(2, (await EntitiesAsync(tenant, "api/FM/Info")).Count);
            var classes = await EntitiesAsync(tenant, "api/FM/CalendarClass");
            Assert.Equal(2, classes.Count);
            Assert.All(classes, c => Assert.Equal(calendar.ToString(), (string)c["CALENDAR_ID"]));
        }

        [Fact]
        public async Task EnumsAreSavedWithItemsAndFoundByCode()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid e1 = Guid.NewGuid(), e2 = Guid.NewGuid();
            await OkAsync(tenant, "api/FM/Enum/FullUpdate", new { ID = e1, CODE = "ENUM_LEVEL", Nav_EnumItems = new[] { new { ID = Guid.NewGuid(), ENUM_ID = e1 }, new { ID = Guid.NewGuid(), ENUM_ID = e1 } } });
            await OkAsync(tenant, "api/FM/Enum/FullUpdate", new { ID = e2, CODE = "COLOR" });
            Assert.Equal(2, ((JArray)(await OkAsync(tenant, "api/FM/Enum/GetEnumDataByCode", new { Parameter1 = "ENUM_LEVEL" }))["Data"]).Count);
            Assert.Null((await OkAsync(tenant, "api/FM/Enum/GetEnumDataByCode", new { Parameter1 = "NONE" }))["Data"]);
            var types = await OkAsync(tenant, "api/FM/Enum/GetENUMType", new { Limit = 10 });
            Assert.Equal("ENUM_LEVEL", (string)((JArray)types["Data"]).Single()["CODE"]);
            foreach (var (code, value) in new[] { ("BSMineTypeEnum", 3), ("BSMineTypeEnum", 1), ("BSMineTypeEnum", 0), ("Other", 2) })
                await OkAsync(tenant, "api/FM/Enums/Update", new { CODE = code, VALUE = value });
            var values = (JArray)(await OkAsync(tenant, "api/FM/Enum/GetEnumsByCode", new { Limit = 10 }))["Data"];
            Assert.Equal(new[] { 1, 3 }, values.Select(v => (int)v["VALUE"]));
        }

        [Fact]
        public async Task TeamFullUpdateSavesItsPersonsAndTeamOrderPagedFindsOneOrAll()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid t1 = Guid.NewGuid(), t2 = Guid.NewGuid();
            await OkAsync(tenant, "api/FM/FMTeam/FullUpdate", new { ID = t1, Nav_TeamPersons = new[] { new { ID = Guid.NewGuid(), TEAM_ID = t1 }, new { ID = Guid.NewGuid(), TEAM_ID = t1 } } });
            await OkAsync(tenant, "api/FM/FMTeam/FullUpdate", new { ID = t2 });
            Assert.Equal(2, (await EntitiesAsync(tenant, "api/FM/TeamPerson")).Count);
            var one = await OkAsync(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = t1.ToString(), Limit = 10 });
            Assert.Equal(t1.ToString(), (string)((JArray)one["Data"]).Single()["ID"]);
            Assert.Equal(2, (int)(await OkAsync(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = Guid.Empty.ToString(), Limit = 10 }))["TotalCount"]);
            Assert.False((bool)(await program.PostAsync(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = "no-guid", Limit = 10 }))["IsSuccessful"]);
        }

        [Fact]
        public async Task NoticesComeWithTheirUser()
        {
            var tenant = await program.MigratedTenantAsync();
            var user = new T_FM_USER { ID = Guid.NewGuid(), CODE = "u1", NAME = "Li" };
            Seed(tenant, user);
            await OkAsync(tenant, "api/FM/Notice/Update", new { USER_ID = user.ID });
            await OkAsync(tenant, "api/FM/Notice/Update", new { USER_ID = user.ID });
            Assert.True((bool)(await OkAsync(tenant, "api/FM/FMNotic/SendNote", new { }))["Data"]);
            var notices = (JArray)(await OkAsync(tenant, "api/FM/FMNotic/OrderPagedByNoticType", new { }))["Data"];
            Assert.Equal(2, notices.Count);
            Assert.All(notices, n => Assert.Equal("Li", (string)n["Nav_User"]["NAME"]));
        }

        [Fact]
        public async Task SnapshotIsSentToItsAcceptorWhoConfirmsIt()
        {
            var tenant = await program.MigratedTenantAsync();
            var acceptor = new T_FM_USER { ID = Guid.NewGuid(), CODE = "u1", NAME = "Zhang" };
            Seed(tenant, acceptor, new T_FM_USER { ID = Guid.Parse(UserId), CODE = "tester", NAME = "Tester" });
            Guid s1 = Guid.NewGuid(), s2 = Guid.NewGuid();
            await OkAsync(tenant, "api/FM/Snapshot/FullUpdate", new { ID = s1, ACCEPT_ID = acceptor.ID, Nav_Files = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await OkAsync(tenant, "api/FM/Snapshot/FullUpdate", new { ID = s2 });
            var task = (await EntitiesAsync(tenant, "api/FM/NotificationTask")).Single();
            Assert.Equal(acceptor.ID.ToString(), (string)task["USER_ID"]);
            Assert.Equal("Zhang", (string)task["USER_NAME"]);
            Assert.Equal("FM202_SHOWPRINT", (string)task["SOURCE_FORMCODE"]);
            Assert.Equal(s1.ToString(), (string)task["SOURCE_DATA_ID"]);
            Assert.Equal(0, (int)task["NOTICE_STATUS"]);

            var edit = (await OkAsync(tenant, "api/FM/Snapshot/GetEdit", ById(s1)))["Data"];
            Assert.Equal(2, ((JArray)edit["Nav_Files"]).Count);
            Assert.Equal(10, (int)edit["STATUS"]);
            Assert.Equal("Tester", (string)edit["CREATER_NAME"]);
            var missingId = await program.PostAsync(tenant, "api/FM/Snapshot/GetEdit", new { });
            Assert.False((bool)missingId["IsSuccessful"]);
            Assert.Equal("060010", (string)missingId["ErrorMessage"]);

            await OkAsync(tenant, "api/FM/Snapshot/PersonalAgree", new { ID = s1, TaskID = (string)task["ID"] });
            Assert.Equal(20, (int)(await OkAsync(tenant, "api/FM/Snapshot/Get", ById(s1)))["Data"]["STATUS"]);
            task = (await EntitiesAsync(tenant, "api/FM/NotificationTask")).Single();
            Assert.Equal(1, (int)task["NOTICE_STATUS"]);
            Assert.NotNull(task["TASK_DT"]);

            var paged = await program.PostAsync(tenant, "api/FM/Snapshot/FullOrderPaged", new { Limit = 10 });
            Assert.Equal(2, (int)paged["TotalCount"]);
            Assert.All((JArray)paged["Data"], s => Assert.Equal("Tester", (string)s["CREATER_NAME"]));
        }
    }
}
