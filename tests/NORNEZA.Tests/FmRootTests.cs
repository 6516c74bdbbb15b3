/*
 * Runs the FM controllers, and a few PF tables they read, through the running program over HTTP,
 * each test in a migrated tenant of its own. Rows the controllers read but don't create
 * themselves, such as users, departments, forms, approvals and app versions, are written straight
 * into the tenant database through Seed. The endpoints are then called through Ok or
 * program.PostAsync/GetAsync, and their JSON replies and the stored rows are checked. TasksAsync
 * builds a set of users, departments and notification tasks that the task tests start from. The
 * last test starts FM's own web host next to the fixture's program to check the routes it serves.
 */
using System.Net;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities.T4;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 001 outside FM/: root, BR and PF controllers through the program's start.
    /// </summary>
    [Collection("Program")]
    public class FmRootTests : ProgramTestBase
    {
        /// <summary>
        /// ID under which the tests seed the user named Tester. The snapshot and task tests expect
        /// the request's user, the creator and the "me" tasks to resolve to this row.
        /// </summary>
        private const string UserId = "11111111-1111-1111-1111-111111111111";

        public FmRootTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Builds a Get body with one filter rule matching the ID field against the given Guid.
        /// </summary>
        private static object ById(Guid id)
            => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } } };

        /// <summary>
        /// Posts to route + "/Entities" and returns the Data array. A null filter is sent as an
        /// empty object.
        /// </summary>
        private async Task<JArray> EntitiesAsync(string tenant, string route, object filter = null)
            => (JArray)(await Ok(tenant, route + "/Entities", filter ?? new { }))["Data"];

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // Caches one parent ID per parent route, so each parent is made only once per test.
            // The User parent is seeded directly because no User route is in the list.
            var parentIds = new Dictionary<string, Guid> { ["User"] = Guid.NewGuid() };
            Seed(tenant, new T_FM_USER { ID = parentIds["User"], NAME = "Signer" });
            // Every detail route is listed after its parent's route. A parent made for a detail
            // stays in its table, and the parent's own pass expects exactly two rows.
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
                ["UserSignFile"] = ("USER_ID", "User"),
            };
            // These routes are run without BatchUpdate, so their pass uses two records instead of
            // three.
            var noBatchUpdate = new[] { "Holiday", "HolidayDetail", "Info", "Panel", "PanelBelongRole", "Calendar", "CalendarClass" };
            foreach (var name in routes)
            {
                var route = "api/FM/" + name;
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
                // Body for one record: its ID, plus the parent field set to the cached parent ID
                // when the route is a detail.
                JObject Record(Guid id)
                {
                    var record = new JObject { ["ID"] = id };
                    if (parents.TryGetValue(name, out var parent))
                        record[parent.Field] = parentIds[parent.Route];
                    return record;
                }
                // On the first detail of a parent, the parent is created through its own Update
                // and its ID is cached for later details.
                if (parents.TryGetValue(name, out var p) && !parentIds.ContainsKey(p.Route))
                {
                    parentIds[p.Route] = Guid.NewGuid();
                    await Ok(tenant, "api/FM/" + p.Route + "/Update", new { ID = parentIds[p.Route] });
                }
                // Two records go in, then each reading endpoint is checked against them. Paged
                // totals 2, OrderPaged with Limit 1 returns one row, Entities and OrderEntities
                // list 2, and Get finds ids[1].
                await Ok(tenant, route + "/Update", Record(ids[0]));
                await Ok(tenant, route + "/Update", Record(ids[1]));
                Assert.Equal(2, (int)(await Ok(tenant, route + "/Paged", new { Limit = 10 }))["TotalCount"]);
                Assert.Single((JArray)(await Ok(tenant, route + "/OrderPaged", new { Limit = 1 }))["Data"]);
                Assert.Equal(2, (await EntitiesAsync(tenant, route)).Count);
                Assert.Equal(2, ((JArray)(await Ok(tenant, route + "/OrderEntities", new { }))["Data"]).Count);
                Assert.Equal(ids[1].ToString(), (string)(await Ok(tenant, route + "/Get", ById(ids[1])))["Data"]["ID"]);
                // remove collects the IDs for BatchDelete; adding "" turns the Guid into text.
                // With BatchUpdate it ends as "ids[1],ids[2]", without it as "ids[1]".
                var remove = ids[1] + "";
                if (!noBatchUpdate.Contains(name))
                {
                    await Ok(tenant, route + "/BatchUpdate", new { Data = new[] { Record(ids[2]) } });
                    Assert.Equal(3, (await EntitiesAsync(tenant, route)).Count);
                    remove += "," + ids[2];
                }
                // The route is given as the assertion message, so a failure names the controller.
                Assert.True((bool)(await program.GetAsync(tenant, route + "/Delete?id=" + ids[0]))["IsSuccessful"], route);
                Assert.True((bool)(await program.GetAsync(tenant, route + "/BatchDelete?ids=" + remove))["IsSuccessful"], route);
                // Delete of ids[0] plus BatchDelete of the rest must leave the route's table
                // empty.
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
            // h1's details are sent without HOLIDAY_ID. The Get below, loading Nav_HolidayDetails
            // through Include, finds both under h1, so FullUpdate must set the link.
            await Ok(tenant, "api/FM/Holiday/FullUpdate", new { ID = h1, Nav_HolidayDetails = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await Ok(tenant, "api/FM/Holiday/FullUpdate", new { ID = h2, Nav_HolidayDetails = new[] { new { ID = Guid.NewGuid(), HOLIDAY_ID = h1 } } });
            var holiday = (await Ok(tenant, "api/FM/Holiday/Get", new { Include = new[] { "Nav_HolidayDetails" }, FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = h1.ToString() } } } }))["Data"];
            Assert.Equal(2, ((JArray)holiday["Nav_HolidayDetails"]).Count);
            // A detail sent with another holiday's ID is tied to the holiday it was saved with.
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/HolidayDetail")).Single(d => (string)d["HOLIDAY_ID"] != h1.ToString())["HOLIDAY_ID"]);
            // FullDelete of h1 removes the holiday and its details. Only h2 and the one detail
            // saved with it remain.
            Assert.True((bool)(await program.GetAsync(tenant, "api/FM/Holiday/FullDelete?id=" + h1))["IsSuccessful"]);
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/Holiday")).Single()["ID"]);
            Assert.Equal(h2.ToString(), (string)(await EntitiesAsync(tenant, "api/FM/HolidayDetail")).Single()["HOLIDAY_ID"]);
            // An ID that is not a Guid makes FullDelete fail as a result.
            Assert.False((bool)(await program.GetAsync(tenant, "api/FM/Holiday/FullDelete?id=not-an-id"))["IsSuccessful"]);
        }

        [Fact]
        public async Task PanelAndCalendarFullUpdateTieTheirItemsToThem()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid panel = Guid.NewGuid(), calendar = Guid.NewGuid();
            // Items are sent without PANEL_ID or CALENDAR_ID. The checks below expect FullUpdate
            // to point each one at the record it was saved with.
            await Ok(tenant, "api/FM/Panel/FullUpdate", new { ID = panel, Nav_PanelInfo = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await Ok(tenant, "api/FM/Calendar/FullUpdate", new { ID = calendar, Nav_CalendarClass = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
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
            // ENUM_LEVEL is saved with two items and COLOR with none.
            await Ok(tenant, "api/FM/Enum/FullUpdate", new { ID = e1, CODE = "ENUM_LEVEL", Nav_EnumItems = new[] { new { ID = Guid.NewGuid(), ENUM_ID = e1 }, new { ID = Guid.NewGuid(), ENUM_ID = e1 } } });
            await Ok(tenant, "api/FM/Enum/FullUpdate", new { ID = e2, CODE = "COLOR" });
            // Parameter1 carries the enum code. A known code returns its items; an unknown one
            // returns null Data.
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/FM/Enum/GetEnumDataByCode", new { Parameter1 = "ENUM_LEVEL" }))["Data"]).Count);
            Assert.Null((await Ok(tenant, "api/FM/Enum/GetEnumDataByCode", new { Parameter1 = "NONE" }))["Data"]);
            // GetENUMType returns one row, ENUM_LEVEL. COLOR, which has no items, is not in it.
            var types = await Ok(tenant, "api/FM/Enum/GetENUMType", new { Limit = 10 });
            Assert.Equal("ENUM_LEVEL", (string)((JArray)types["Data"]).Single()["CODE"]);
            // Four rows with values 3, 1 and 0 under BSMineTypeEnum, and 2 under Other.
            foreach (var (code, value) in new[] { ("BSMineTypeEnum", 3), ("BSMineTypeEnum", 1), ("BSMineTypeEnum", 0), ("Other", 2) })
                await Ok(tenant, "api/FM/Enums/Update", new { CODE = code, VALUE = value });
            var values = (JArray)(await Ok(tenant, "api/FM/Enum/GetEnumsByCode", new { Limit = 10 }))["Data"];
            // Only 1 and 3 come back, in that order. The 0 value and the Other row are left out.
            Assert.Equal(new[] { 1, 3 }, values.Select(v => (int)v["VALUE"]));
        }

        [Fact]
        public async Task TeamFullUpdateSavesItsPersonsAndTeamOrderPagedFindsOneOrAll()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid t1 = Guid.NewGuid(), t2 = Guid.NewGuid();
            // These calls go to the FMTeam route. t1 is saved with two persons and t2 with none.
            await Ok(tenant, "api/FM/FMTeam/FullUpdate", new { ID = t1, Nav_TeamPersons = new[] { new { ID = Guid.NewGuid(), TEAM_ID = t1 }, new { ID = Guid.NewGuid(), TEAM_ID = t1 } } });
            await Ok(tenant, "api/FM/FMTeam/FullUpdate", new { ID = t2 });
            Assert.Equal(2, (await EntitiesAsync(tenant, "api/FM/TeamPerson")).Count);
            // A Guid keyword restricts TeamOrderPaged to that one team.
            var one = await Ok(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = t1.ToString(), Limit = 10 });
            Assert.Equal(t1.ToString(), (string)((JArray)one["Data"]).Single()["ID"]);
            // Guid.Empty as keyword returns both teams.
            Assert.Equal(2, (int)(await Ok(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = Guid.Empty.ToString(), Limit = 10 }))["TotalCount"]);
            // A keyword that is not a Guid makes the call fail as a result.
            Assert.False((bool)(await program.PostAsync(tenant, "api/FM/FMTeam/TeamOrderPaged", new { Keyword = "no-guid", Limit = 10 }))["IsSuccessful"]);
        }

        [Fact]
        public async Task NoticesComeWithTheirUser()
        {
            var tenant = await program.MigratedTenantAsync();
            var user = new T_FM_USER { ID = Guid.NewGuid(), CODE = "u1", NAME = "Li" };
            // The user row is seeded so that each notice's Nav_User can be loaded with its NAME.
            Seed(tenant, user);
            await Ok(tenant, "api/FM/Notice/Update", new { USER_ID = user.ID });
            await Ok(tenant, "api/FM/Notice/Update", new { USER_ID = user.ID });
            // SendNote returns true in Data. Both notices are then listed with their user.
            Assert.True((bool)(await Ok(tenant, "api/FM/FMNotic/SendNote", new { }))["Data"]);
            var notices = (JArray)(await Ok(tenant, "api/FM/FMNotic/OrderPagedByNoticType", new { }))["Data"];
            Assert.Equal(2, notices.Count);
            Assert.All(notices, n => Assert.Equal("Li", (string)n["Nav_User"]["NAME"]));
        }

        [Fact]
        public async Task SnapshotIsSentToItsAcceptorWhoConfirmsIt()
        {
            var tenant = await program.MigratedTenantAsync();
            var acceptor = new T_FM_USER { ID = Guid.NewGuid(), CODE = "u1", NAME = "Zhang" };
            // Besides the acceptor, the request's user is seeded, so CREATER_NAME can resolve to
            // Tester.
            Seed(tenant, acceptor, new T_FM_USER { ID = Guid.Parse(UserId), CODE = "tester", NAME = "Tester" });
            Guid s1 = Guid.NewGuid(), s2 = Guid.NewGuid();
            // s1 names an acceptor and two files; s2 names neither.
            await Ok(tenant, "api/FM/Snapshot/FullUpdate", new { ID = s1, ACCEPT_ID = acceptor.ID, Nav_Files = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } });
            await Ok(tenant, "api/FM/Snapshot/FullUpdate", new { ID = s2 });
            // Single shows that only s1 produced a notification task, addressed to its acceptor
            // under form code FM202_SHOWPRINT with NOTICE_STATUS 0.
            var task = (await EntitiesAsync(tenant, "api/FM/NotificationTask")).Single();
            Assert.Equal(acceptor.ID.ToString(), (string)task["USER_ID"]);
            Assert.Equal("Zhang", (string)task["USER_NAME"]);
            Assert.Equal("FM202_SHOWPRINT", (string)task["SOURCE_FORMCODE"]);
            Assert.Equal(s1.ToString(), (string)task["SOURCE_DATA_ID"]);
            Assert.Equal(0, (int)task["NOTICE_STATUS"]);

            // GetEdit loads the files and the creator's name, with STATUS 10 before any agreement.
            var edit = (await Ok(tenant, "api/FM/Snapshot/GetEdit", ById(s1)))["Data"];
            Assert.Equal(2, ((JArray)edit["Nav_Files"]).Count);
            Assert.Equal(10, (int)edit["STATUS"]);
            Assert.Equal("Tester", (string)edit["CREATER_NAME"]);
            // GetEdit without an ID fails, and ErrorMessage carries the code 060010.
            var missingId = await program.PostAsync(tenant, "api/FM/Snapshot/GetEdit", new { });
            Assert.False((bool)missingId["IsSuccessful"]);
            Assert.Equal("060010", (string)missingId["ErrorMessage"]);

            // PersonalAgree with the snapshot and its task moves STATUS from 10 to 20. It also
            // sets the task's NOTICE_STATUS from 0 to 1 and its TASK_DT.
            await Ok(tenant, "api/FM/Snapshot/PersonalAgree", new { ID = s1, TaskID = (string)task["ID"] });
            Assert.Equal(20, (int)(await Ok(tenant, "api/FM/Snapshot/Get", ById(s1)))["Data"]["STATUS"]);
            task = (await EntitiesAsync(tenant, "api/FM/NotificationTask")).Single();
            Assert.Equal(1, (int)task["NOTICE_STATUS"]);
            Assert.NotNull(task["TASK_DT"]);

            // FullOrderPaged counts both snapshots, with or without an acceptor.
            var paged = await program.PostAsync(tenant, "api/FM/Snapshot/FullOrderPaged", new { Limit = 10 });
            Assert.Equal(2, (int)paged["TotalCount"]);
            Assert.All((JArray)paged["Data"], s => Assert.Equal("Tester", (string)s["CREATER_NAME"]));
        }

        /// <summary>
        /// Me (the request's user) in D1, a colleague in D2 under D1, a stranger in D3, and tasks for each.
        /// </summary>
        private async Task<(string Tenant, Dictionary<string, Guid> Ids)> TasksAsync()
        {
            var tenant = await program.MigratedTenantAsync();
            var ids = new Dictionary<string, Guid>
            {
                ["me"] = Guid.Parse(UserId), ["colleague"] = Guid.NewGuid(), ["stranger"] = Guid.NewGuid(),
                ["d1"] = Guid.NewGuid(), ["d2"] = Guid.NewGuid(), ["d3"] = Guid.NewGuid(),
            };
            // d2 is a child of d1 and d3 stands apart. Form PF119 gets an icon and an archive
            // interface; BS073, used by colleagueTodo, has neither.
            Seed(tenant,
                new T_FM_DEPARTMENT { ID = ids["d1"], ORG_ID = Org }, new T_FM_DEPARTMENT { ID = ids["d2"], PARENT_ID = ids["d1"], ORG_ID = Org },
                new T_FM_DEPARTMENT { ID = ids["d3"], ORG_ID = Org },
                new T_FM_USER { ID = ids["me"], CODE = "tester", NAME = "Tester", DEPARTMENT_ID = ids["d1"] },
                new T_FM_USER { ID = ids["colleague"], CODE = "u2", NAME = "Wang", DEPARTMENT_ID = ids["d2"] },
                new T_FM_USER { ID = ids["stranger"], CODE = "u3", NAME = "Zhao", DEPARTMENT_ID = ids["d3"] },
                new T_FM_USER { ID = Guid.NewGuid(), CODE = "admin", NAME = "Admin" },
                new T_PF_FORM { ID = Guid.NewGuid(), CODE = "PF119", ICON = "approve.png" },
                new T_PF_APPROVE_REJECT_CONFIG { ID = Guid.NewGuid(), FORM_CODE = "PF119", ARCHIVE_INTERFACE = "api/PF/Approve/Archive" });
            // Read once, so every task shares the same reference time.
            var now = DateTime.Now;
            // Saves one task through Update and stores its new ID under name in ids. Each task
            // starts a day before now, and form defaults to PF119.
            async Task Add(string name, string user, int type, int status, DateTime end, string form = "PF119")
            {
                ids[name] = Guid.NewGuid();
                await Ok(tenant, "api/FM/NotificationTask/Update", new
                {
                    ID = ids[name], USER_ID = ids[user], USER_NAME = user, NOTICE_TYPE = type, NOTICE_STATUS = status, SOURCE_FORMCODE = form,
                    SOURCE_DATA_ID = Guid.NewGuid(), TASK_STARTDT = now.AddDays(-1), TASK_ENDDT = end,
                });
            }
            await Add("todo", "me", 0, 0, now.AddDays(1));
            await Add("overdue", "me", 0, 0, now.AddMonths(-4));
            await Add("done", "me", 0, 1, now.AddDays(1));
            await Add("message", "me", 2, 0, now.AddDays(1));
            await Add("colleagueTodo", "colleague", 0, 0, now.AddDays(1), "BS073");
            await Add("colleagueMessage", "colleague", 2, 0, now.AddDays(1));
            await Add("strangerTodo", "stranger", 0, 0, now.AddDays(1));
            return (tenant, ids);
        }

        /// <summary>
        /// Reads one task by ID through Get and returns its Data object.
        /// </summary>
        private async Task<JObject> TaskAsync(string tenant, Guid id)
            => (JObject)(await Ok(tenant, "api/FM/NotificationTask/Get", ById(id)))["Data"];

        [Fact]
        public async Task HomeOrderPagedCountsTheUsersTasksAndPagesTheChosenKind()
        {
            var (tenant, ids) = await TasksAsync();
            var home = (await Ok(tenant, "api/FM/NotificationTask/HomeOrderPaged", new { Parameter1 = "1", Limit = 10 }))["Data"];
            Assert.Equal(1, (int)home["todoCount"]);
            Assert.Equal(1, (int)home["todayNewCount"]);
            Assert.Equal(1, (int)home["doneCount"]);
            Assert.Equal(1, (int)home["timeOverCount"]);
            var todo = ((JArray)home["newData"]).Single();
            Assert.Equal(ids["todo"].ToString(), (string)todo["ID"]);
            Assert.Equal("approve.png", (string)todo["ICON"]);
            Assert.Equal("正常", (string)todo["OVER_TIME"]);
            var overdue = ((JArray)(await Ok(tenant, "api/FM/NotificationTask/HomeOrderPaged", new { Parameter1 = "4", Limit = 10 }))["Data"]["newData"]).Single();
            Assert.Equal("超期", (string)overdue["OVER_TIME"]);
            // From the mobile client (RequestType 2) overdue tasks aren't counted apart.
            var request = program.Request(HttpMethod.Post, tenant, "api/FM/NotificationTask/HomeOrderPaged", new { Parameter1 = "1", Limit = 10 });
            // With RequestType 2, timeOverCount is 0, and newData still holds one task.
            request.Headers.Add("RequestType", "2");
            var mobile = JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync())["Data"];
            Assert.Equal(0, (int)mobile["timeOverCount"]);
            Assert.Single((JArray)mobile["newData"]);
        }

        [Fact]
        public async Task UserNotificationCountGivesTheLatestAppVersionOfTheTenant()
        {
            var (tenant, ids) = await TasksAsync();
            var orgId = Org;
            var file = new T_PF_FILE { ID = Guid.NewGuid(), FILE_PATH = "files/app-2.apk" };
            var img = new T_PF_IMG_FILE { ID = Guid.NewGuid(), FILE_ID = file.ID };
            // Two versions for the tenant's org; 2.0 has the later CREATE_TIME, and only 2.0 is
            // linked to a file.
            var latest = new T_PF_APP_VERSION { ID = Guid.NewGuid(), ORG_ID = orgId, CODE = "2.0", REMARK = "new", UPGRADE = 1, CREATE_TIME = DateTime.Now };
            Seed(tenant, file, img, latest,
                new T_PF_APP_VERSION { ID = Guid.NewGuid(), ORG_ID = orgId, CODE = "1.0", CREATE_TIME = DateTime.Now.AddDays(-30) },
                new T_PF_APP_VERSION_FILE { ID = Guid.NewGuid(), APP_VERSION_ID = latest.ID, IMG_FILE_ID = img.ID });
            var counts = (await Ok(tenant, "api/FM/NotificationTask/UserNotificationCount", new { OrgId = orgId }))["Data"];
            Assert.Equal(2, (int)counts["Task"]);
            Assert.Equal(1, (int)counts["Msg"]);
            Assert.Equal("2.0", (string)counts["AppVersion"]["code"]);
            Assert.True((bool)counts["AppVersion"]["upgrade"]);
            Assert.Equal("files/app-2.apk", (string)counts["AppVersion"]["dowloadUrl"]);
        }

        [Fact]
        public async Task StatusChangesCompleteOrReadATask()
        {
            var (tenant, ids) = await TasksAsync();
            await Ok(tenant, "api/FM/NotificationTask/ChangeStatus", new { Keyword = ids["todo"].ToString() });
            await Ok(tenant, "api/FM/NotificationTask/ChangeStatus", new { Keyword = ids["overdue"].ToString() });
            await Ok(tenant, "api/FM/NotificationTask/ChangeStatus", new { Keyword = ids["message"].ToString() });
            await Ok(tenant, "api/FM/NotificationTask/ChangeReadStatus", new { Keyword = ids["colleagueMessage"].ToString() });
            Assert.Equal(1, (int)(await TaskAsync(tenant, ids["todo"]))["NOTICE_STATUS"]);
            Assert.Equal(2, (int)(await TaskAsync(tenant, ids["overdue"]))["NOTICE_STATUS"]);
            Assert.Equal(1, (int)(await TaskAsync(tenant, ids["message"]))["NOTICE_STATUS"]);
            Assert.Equal(3, (int)(await TaskAsync(tenant, ids["colleagueMessage"]))["NOTICE_STATUS"]);
            Assert.NotNull((await TaskAsync(tenant, ids["todo"]))["TASK_DT"]);
            // A keyword that is not a Guid makes ChangeStatus fail.
            Assert.False((bool)(await program.PostAsync(tenant, "api/FM/NotificationTask/ChangeStatus", new { Keyword = "x" }))["IsSuccessful"]);
        }

        [Fact]
        public async Task FullOrderPagedGivesTheOpenTasksOfTheUsersDepartmentAndBelow()
        {
            var (tenant, ids) = await TasksAsync();
            var page = await program.PostAsync(tenant, "api/FM/NotificationTask/FullOrderPaged", new { Limit = 10 });
            var found = ((JArray)page["Data"]).Select(t => Guid.Parse((string)t["ID"])).ToHashSet();
            Assert.Equal(new HashSet<Guid> { ids["todo"], ids["overdue"], ids["colleagueTodo"] }, found);
        }

        [Fact]
        public async Task FullOrderPagedGivesNoTasksToAUserWithoutADepartment()
        {
            var tenant = await program.MigratedTenantAsync();
            // Nothing is seeded, so the request's user has no department row and no task is
            // returned.
            Assert.Equal(0, (int)(await Ok(tenant, "api/FM/NotificationTask/FullOrderPaged", new { Limit = 10 }))["TotalCount"]);
        }

        [Fact]
        public async Task ArchiveCompletesTheTaskAndGivesTheFormsArchiveInterface()
        {
            var (tenant, ids) = await TasksAsync();
            // The PF119 task returns its form's ARCHIVE_INTERFACE and is marked done (status 1).
            var archived = await program.GetAsync(tenant, "api/FM/NotificationTask/Archive?id=" + ids["todo"]);
            Assert.Equal("api/PF/Approve/Archive", (string)archived["Data"]);
            Assert.Equal(1, (int)(await TaskAsync(tenant, ids["todo"]))["NOTICE_STATUS"]);
            // No archive configured for the task's form: nothing is saved.
            var refused = await program.GetAsync(tenant, "api/FM/NotificationTask/Archive?id=" + ids["colleagueTodo"]);
            Assert.False((bool)refused["IsSuccessful"]);
            Assert.Equal("020030", (string)refused["ErrorMessage"]);
            Assert.Equal(0, (int)(await TaskAsync(tenant, ids["colleagueTodo"]))["NOTICE_STATUS"]);
        }

        [Fact]
        public async Task ComplaintHandsAnOpenTaskToAnotherUser()
        {
            var (tenant, ids) = await TasksAsync();
            var approve = new T_PF_APPROVE { ID = Guid.NewGuid() };
            var current = new T_PF_APPROVE_DETAIL { ID = Guid.NewGuid(), APPROVE_ID = approve.ID, IS_CURRENT = true, APPROVE_USER_ID = ids["me"] };
            Seed(tenant, approve, current, new T_PF_APPROVE_DETAIL { ID = Guid.NewGuid(), APPROVE_ID = approve.ID, APPROVE_USER_ID = ids["me"] });
            await Ok(tenant, "api/FM/NotificationTask/Update", new { ID = ids["todo"], USER_ID = ids["me"], SOURCE_FORMCODE = "PF119", SOURCE_DATA_ID = approve.ID, TASK_ENDDT = DateTime.Now.AddDays(1) });

            // Keyword is the task and Parameter1 the user it goes to. USER_ID and USER_NAME then
            // name the stranger.
            await Ok(tenant, "api/FM/NotificationTask/Complaint", new { Keyword = ids["todo"].ToString(), Parameter1 = ids["stranger"].ToString() });
            var task = await TaskAsync(tenant, ids["todo"]);
            Assert.Equal(ids["stranger"].ToString(), (string)task["USER_ID"]);
            Assert.Equal("Zhao", (string)task["USER_NAME"]);
            using (var db = Db(tenant))
            {
                // Only the current approval step moves to the new user; the transfer is logged.
                Assert.Equal(ids["stranger"], db.Set<T_PF_APPROVE_DETAIL>().Single(d => d.ID == current.ID).APPROVE_USER_ID);
                Assert.Equal(ids["me"], db.Set<T_PF_APPROVE_DETAIL>().Single(d => d.ID != current.ID).APPROVE_USER_ID);
                var log = db.Set<T_PF_SYS_LOG>().Single();
                Assert.Equal(90, log.LOG_TYPE);
                Assert.Equal(current.ID.ToString(), log.LOG_DATA);
            }

            // colleagueTodo's source ID matches no approval, yet it can still be handed to me.
            await Ok(tenant, "api/FM/NotificationTask/Complaint", new { Keyword = ids["colleagueTodo"].ToString(), Parameter1 = ids["me"].ToString() });
            Assert.Equal(ids["me"].ToString(), (string)(await TaskAsync(tenant, ids["colleagueTodo"]))["USER_ID"]);

            // Posts a Complaint that must fail with an ErrorMessage containing the given text.
            async Task Refused(object body, string message)
            {
                var result = await program.PostAsync(tenant, "api/FM/NotificationTask/Complaint", body);
                Assert.False((bool)result["IsSuccessful"]);
                Assert.Contains(message, (string)result["ErrorMessage"]);
            }
            // No target user fails with code 020024. Handing a task to its current owner, or
            // handing a done task, each fail with its own message.
            await Refused(new { Keyword = ids["overdue"].ToString() }, "020024");
            await Refused(new { Keyword = ids["overdue"].ToString(), Parameter1 = ids["me"].ToString() }, "一致");
            await Refused(new { Keyword = ids["done"].ToString(), Parameter1 = ids["stranger"].ToString() }, "只有待办事项");
        }

        [Fact]
        public async Task FmProgramServesItsOwnHomeAndThePartsControllers()
        {
            var tenant = await program.MigratedTenantAsync();
            // Port 0 lets the system pick a free port, read back below from
            // IServerAddressesFeature. The identity, environment, websocket and connection
            // settings come from the fixture.
            using var host = NORNEZA.FM.WebApi.Program.CreateWebHostBuilder(new[]
            {
                "--urls", "http://127.0.0.1:0",
                "--AppSettings:IdentityServer=" + program.IssuerUrl,
                "--AppSettings:Env=" + program.Env,
                "--AppSettings:WebSocketPort=" + program.WebSocketPort,
                "--ConnectionStrings:default=" + program.TenantConn("default"),
            }).Build();
            // Started before any request is made; StopAsync sits in finally so the host stops even
            // when an assertion fails.
            await host.StartAsync();
            try
            {
                var client = new HttpClient { BaseAddress = new Uri(host.ServerFeatures.Get<IServerAddressesFeature>().Addresses.First()) };
                // One HomeController in each program: FM's here, 005's in the PF program.
                Assert.Equal("APT接口平台", await client.GetStringAsync("Home/Index"));
                Assert.Equal("APT接口平台", await program.Client.GetStringAsync("Home/Index"));
                // Two teams written through the FM host must be listed by it.
                foreach (var team in new[] { Guid.NewGuid(), Guid.NewGuid() })
                    await client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/FM/Team/Update", new { ID = team }));
                var teams = JObject.Parse(await (await client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/FM/Team/Entities", new { }))).Content.ReadAsStringAsync());
                Assert.Equal(2, ((JArray)teams["Data"]).Count);
                // Values/{id} takes a token.
                Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/Values/5", withToken: false))).StatusCode);
                // The same Values call with a token returns "value".
                Assert.Equal("value", await (await client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/Values/5"))).Content.ReadAsStringAsync());
            }
            finally
            {
                await host.StopAsync();
            }
        }
    }
}
