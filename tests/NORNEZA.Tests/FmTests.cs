/*
 * Drives the FM controllers of the started program over HTTP, each fact on a freshly migrated
 * tenant, and checks both the JSON replies and the rows left in that tenant's SQLite database. The
 * api/FM/ wrappers send requests through the shared fixture and either assert IsSuccessful or pull
 * out ErrorMessage. Insert writes rows the API does not make and fills NOT NULL columns left out.
 * Sql rewrites state between two runs, and Table reads back live rows with GUID text lowercased to
 * compare with NewId values. ShiftData and ThreeShiftData seed the classes, teams, persons and
 * calendar the scheduling facts share.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests;

/// <summary>
/// Part 001, folder src/FM: the records of its controllers and its jobs through the program's start.
/// </summary>
[Collection("Program")]
public class FmTests
{
    /// <summary>
    /// One fixture instance shared by every class in the xUnit Program collection; each fact still
    /// asks it for its own tenant.
    /// </summary>
    private readonly ProgramFixture program;

    public FmTests(ProgramFixture program)
    {
        this.program = program;
    }

    /// <summary>
    /// Organization ID put on the records; later facts also save it as the root organization's ID
    /// and as the base config's ID.
    /// </summary>
    private const string Org = "22222222-2222-2222-2222-222222222222";

    /// <summary>
    /// Controller names under api/FM/ that the first fact runs through one store, list, page, get
    /// and delete round. Each of them must accept a record with just ID, ORG_ID, BTN_ID and
    /// COLUMN_ID.
    /// </summary>
    private static readonly string[] Records =
    {
        "AutoPrintRecord", "BaseConfig", "Class", "ClassDetail", "CostCenter", "Department", "EquipmentIntegrationTask",
        "ExtConnConfig", "ImportConfig", "ImportConfigDetail", "Organization", "Printer", "PrinterTask", "Role", "RoleGroupBelongRole",
        "RoleGroup", "RoleMenuPermissionBtn", "RoleMenuPermissionColumn", "StageDynamic", "SyncTask", "UserBelongRole",
        "UserBelongRoleGroup", "UserBelongUserGroup", "UserCCEdit", "UserCCQuery", "UserCCTable", "UserCustomConfig", "UserCustomConfigHTab",
        "UserGroupBelongRole", "UserGroupBelongRoleGroup", "UserGroupBelongUserGroup", "UserGroup",
    };

    /// <summary>
    /// Body with a single filter rule on ID, the shape the Get actions read the wanted record from.
    /// </summary>
    private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

    /// <summary>
    /// Puts the label and the whole reply into the failure message, so a failing controller or path
    /// is named.
    /// </summary>
    private static void Ok(JObject result, string what = null) => Assert.True((bool)result["IsSuccessful"], what + " " + result);

    /// <summary>
    /// For each controller it stores three records and expects three from Entities and
    /// OrderEntities, plus a page of two with TotalCount three. It fetches the second by ID,
    /// deletes the first singly and the second by batch, and expects one left. Role is kept from
    /// BatchDelete, so two Role rows stay. Deleting the first again must fail.
    /// </summary>
    [Fact]
    public async Task EveryRecordControllerStoresReadsAndDeletes()
    {
        var tenant = await program.MigratedTenantAsync();
        // the button and column that permission rows name
        var btn = Insert(tenant, "T_PF_BTN", new Dictionary<string, object>());
        var col = Insert(tenant, "T_PF_COLUMN", new Dictionary<string, object>());
        foreach (var name in Records)
        {
            var api = "api/FM/" + name + "/";
            // Three fresh IDs; Update with an ID no row has yet stores a new record, which the
            // counts below depend on.
            var ids = Enumerable.Range(0, 3).Select(_ => Guid.NewGuid().ToString()).ToArray();
            foreach (var id in ids)
                Ok(await program.PostAsync(tenant, api + "Update", new { ID = id, ORG_ID = Org, BTN_ID = btn, COLUMN_ID = col }), name);
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { OrgId = Org }))["Data"]).Count);
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { OrgId = Org }))["Data"]).Count);
            // Limit 2 without PageIndex gives two rows while TotalCount still counts all three.
            var page = await program.PostAsync(tenant, api + "Paged", new { OrgId = Org, Limit = 2 });
            Assert.Equal(2, ((JArray)page["Data"]).Count);
            Assert.Equal(3, (int)page["TotalCount"]);
            // Only TotalCount of the second page is checked, and it stays at three.
            Assert.Equal(3, (int)(await program.PostAsync(tenant, api + "OrderPaged", new { OrgId = Org, Limit = 2, PageIndex = 2 }))["TotalCount"]);
            Assert.Equal(ids[1], (string)(await program.PostAsync(tenant, api + "Get", ById(ids[1])))["Data"]["ID"]);
            // Delete takes the ID in the query string and answers through IsSuccessful like the
            // posts do.
            Ok(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]), name);
            if (name != "Role")
                Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1]), name);
            // One left, or two for Role because its second record was not batch-deleted.
            Assert.Equal(name == "Role" ? 2 : 1, ((JArray)(await program.PostAsync(tenant, api + "Entities", new { OrgId = Org }))["Data"]).Count);
            // deleting again what is gone is refused
            Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], name);
        }
    }

    /// <summary>
    /// Like ById but with OrgId and any field; the tests pass it as the filter for Entities.
    /// </summary>
    private static object Where(string field, object value) => new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = field, Operate = 1, Value = value } } } };

    /// <summary>
    /// Returns the Data array of a controller's Entities; with no filter it asks for the rows of
    /// Org.
    /// </summary>
    private async Task<JArray> RowsAsync(string tenant, string name, object filter = null)
        => (JArray)(await program.PostAsync(tenant, "api/FM/" + name + "/Entities", filter ?? new { OrgId = Org }))["Data"];

    /// <summary>
    /// Prefixes api/FM/ so callers give only controller and action.
    /// </summary>
    private async Task<JObject> PostAsync(string tenant, string path, object body) => await program.PostAsync(tenant, "api/FM/" + path, body);

    private static string NewId() => Guid.NewGuid().ToString();

    /// <summary>
    /// Posts and asserts success, with the path as the failure label.
    /// </summary>
    private async Task SaveAsync(string tenant, string path, object body) => Ok(await PostAsync(tenant, path, body), path);

    /// <summary>
    /// Returns ErrorMessage for checks on refused saves; a reply without one gives null.
    /// </summary>
    private async Task<string> ErrorAsync(string tenant, string path, object body) => (string)(await PostAsync(tenant, path, body))["ErrorMessage"];

    /// <summary>
    /// Same as ErrorAsync for GET actions, whose path is given in full.
    /// </summary>
    private async Task<string> GetErrorAsync(string tenant, string path) => (string)(await program.GetAsync(tenant, path))["ErrorMessage"];

    /// <summary>
    /// Writes one row straight into a tenant table and returns its ID lowercased. It copies the
    /// values so the caller's dictionary is not changed, and adds a new ID and Org unless given. It
    /// then reads the table's columns and fills each NOT NULL column not supplied. This lets a fact
    /// store only the columns it cares about.
    /// </summary>
    private string Insert(string tenant, string table, Dictionary<string, object> values)
    {
        values = new Dictionary<string, object>(values);
        values.TryAdd("ID", NewId());
        values.TryAdd("ORG_ID", Org);
        using var connection = new SqliteConnection(program.TenantConn(tenant));
        connection.Open();
        using (var info = connection.CreateCommand())
        {
            info.CommandText = "PRAGMA table_info(" + table + ")";
            using var reader = info.ExecuteReader();
            while (reader.Read())
                if (reader.GetInt32(3) == 1 && !values.ContainsKey(reader.GetString(1)))
                    values[reader.GetString(1)] = reader.GetString(2) != "TEXT" ? 0 : reader.GetString(1).EndsWith("_TIME") ? "0001-01-01 00:00:00" : (object)"";
        }
        using var command = connection.CreateCommand();
        // One named parameter per key, in the same order as the column list.
        command.CommandText = $"INSERT INTO {table} ({string.Join(",", values.Keys)}) VALUES ({string.Join(",", values.Keys.Select(k => "@" + k))})";
        foreach (var pair in values)
            command.Parameters.AddWithValue("@" + pair.Key, pair.Value switch
            {
                string text when Guid.TryParse(text, out var guid) => guid.ToString(),
                DateTime time => time.ToString("yyyy-MM-dd HH:mm:ss"),
                bool flag => flag ? 1 : 0,
                null => DBNull.Value,
                _ => pair.Value,
            });
        command.ExecuteNonQuery();
        // Lowercased so it equals NewId strings and the GUIDs Table returns.
        return ((string)values["ID"]).ToLower();
    }

    /// <summary>
    /// Runs one statement on its own connection; the scheduling facts use it to move CURR_TIME,
    /// clear weekday flags and soft-delete schedules between runs.
    /// </summary>
    private void Sql(string tenant, string statement)
    {
        using var connection = new SqliteConnection(program.TenantConn(tenant));
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = statement;
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Selects rows with IS_DELETED = 0 and the caller's condition, so soft-deleted rows never show
    /// up; every table read must have that column. Each row becomes a name-to-value map. Text that
    /// parses as a GUID is lowercased to match NewId; other values keep the provider's types:
    /// integers come back as long, dates as text and NULL as DBNull.
    /// </summary>
    private List<Dictionary<string, object>> Table(string tenant, string table, string where = "1 = 1")
    {
        using var connection = new SqliteConnection(program.TenantConn(tenant));
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT * FROM " + table + " WHERE IS_DELETED = 0 AND " + where;
        using var reader = command.ExecuteReader();
        var rows = new List<Dictionary<string, object>>();
        while (reader.Read())
            rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, i => reader.GetValue(i) is string text && Guid.TryParse(text, out _) ? text.ToLower() : reader.GetValue(i)));
        return rows;
    }

    /// <summary>
    /// Keyword is a comma list of record IDs and Parameter1 the status to set, and records not
    /// listed keep 0. With no Parameter1 the listed record gets 1. A call with no Keyword fails
    /// with the fixed message asserted.
    /// </summary>
    [Fact]
    public async Task UpdatePrintStatusSetsTheStatusOfTheListedRecords()
    {
        var tenant = await program.MigratedTenantAsync();
        var ids = new[] { NewId(), NewId(), NewId() };
        foreach (var id in ids)
            await SaveAsync(tenant, "AutoPrintRecord/Update", new { ID = id });
        await SaveAsync(tenant, "AutoPrintRecord/UpdatePrintStatus", new { OrgId = Org, Keyword = ids[0] + "," + ids[1], Parameter1 = "2" });
        var rows = await RowsAsync(tenant, "AutoPrintRecord");
        // Rows come unordered, so each expected status is looked up by the ID it belongs to.
        Assert.Equal(new[] { 2, 2, 0 }, ids.Select(id => (int)rows.First(r => (string)r["ID"] == id)["PRINT_STATUS"]));
        await SaveAsync(tenant, "AutoPrintRecord/UpdatePrintStatus", new { OrgId = Org, Keyword = ids[2] });
        Assert.Equal(1, (int)(await RowsAsync(tenant, "AutoPrintRecord", Where("ID", ids[2])))[0]["PRINT_STATUS"]);
        var empty = await PostAsync(tenant, "AutoPrintRecord/UpdatePrintStatus", new { OrgId = Org });
        Assert.False((bool)empty["IsSuccessful"]);
        Assert.Equal("参数为空", (string)empty["ErrorMessage"]);
    }

    /// <summary>
    /// The form posts BaseInfo, BaseAdd and BaseEnergy together. With all three, the base info is
    /// stored and GetBaseInfo returns it; with BaseAdd left out, the reply carries the error code
    /// asserted.
    /// </summary>
    [Fact]
    public async Task CompanyFormSavesItsThreePartsAndNeedsEachOfThem()
    {
        var tenant = await program.MigratedTenantAsync();
        var info = NewId();
        await SaveAsync(tenant, "FMBaseInfo/PostComPanyForm", new { BaseInfo = new { ID = info, ORG_ID = Org }, BaseAdd = new { ORG_ID = Org }, BaseEnergy = new { ORG_ID = Org } });
        Assert.Equal(info, (string)(await PostAsync(tenant, "FMBaseInfo/GetBaseInfo", new { OrgId = Org }))["Data"]["ID"]);
        var missing = await PostAsync(tenant, "FMBaseInfo/PostComPanyForm", new { BaseInfo = new { ORG_ID = Org }, BaseEnergy = new { ORG_ID = Org } });
        Assert.Equal("040011", (string)missing["ErrorMessage"]);
    }

    /// <summary>
    /// Each FullUpdate saves a record and its Nav_ detail list in one call. The class's two details
    /// get its ID as CLASS_ID, the connection config's three details come back through Include, and
    /// the post's two users land in the post-user table.
    /// </summary>
    [Fact]
    public async Task FullUpdatesSaveTheRecordWithItsDetailRows()
    {
        var tenant = await program.MigratedTenantAsync();
        var cls = NewId();
        await SaveAsync(tenant, "Class/FullUpdate", new { ID = cls, ORG_ID = Org, NAME = "Day", Nav_ClassDetail = new[] { new { }, new { } } });
        Assert.Equal(2, (await RowsAsync(tenant, "ClassDetail", Where("CLASS_ID", cls))).Count);
        Assert.Equal("Day", (string)(await RowsAsync(tenant, "Class"))[0]["NAME"]);

        var conn = NewId();
        await SaveAsync(tenant, "ExtConnConfig/FullUpdate", new { ID = conn, ORG_ID = Org, Nav_Details = new[] { new { }, new { }, new { } } });
        Assert.Equal(3, (await program.PostAsync(tenant, "api/FM/ExtConnConfig/Get", new { OrgId = Org, Include = new[] { "Nav_Details" } }))["Data"]["Nav_Details"].Count());

        var user1 = NewId();
        var user2 = NewId();
        var post = NewId();
        await SaveAsync(tenant, "FMDepartmentPost/FullUpdate", new { ID = post, ORG_ID = Org, Nav_Users = new[] { new { DEPARTMENT_POST_ID = post, USER_ID = user1 }, new { DEPARTMENT_POST_ID = post, USER_ID = user2 } } });
        // Both sides are upper-cased, so the match holds whatever case the GUID was stored in.
        var users = Table(tenant, "T_FM_DEPARTMENT_POST_USER", $"upper(DEPARTMENT_POST_ID) = \'{post.ToUpper()}\'");
        // Both sides sorted, as the rows' order is not fixed.
        Assert.Equal(new[] { user1, user2 }.OrderBy(t => t), users.Select(t => ((string)t["USER_ID"]).ToLower()).OrderBy(t => t));
        var noUsers = await PostAsync(tenant, "FMDepartmentPost/FullUpdate", new { ORG_ID = Org });
        // A post without any Nav_Users is refused with this message.
        Assert.Equal("请添加人员！", (string)noUsers["ErrorMessage"]);
    }

    /// <summary>
    /// The config is saved with a CURR_TIME three days before its START_TIME; the stored CURR_TIME
    /// is the start. The two details and three teams are stored under the config ID.
    /// </summary>
    [Fact]
    public async Task CalendarConfigSavesDetailsAndTeamsAndFullDeleteRemovesThem()
    {
        var tenant = await program.MigratedTenantAsync();
        var config = NewId();
        var start = DateTime.Today.AddDays(3);
        await SaveAsync(tenant, "FMDepartmentCalendarConfig/FullUpdate", new
        {
            ID = config, ORG_ID = Org, START_TIME = start, CURR_TIME = DateTime.Today, END_TIME = start.AddDays(30),
            Nav_DepartmentCalendarConfigDetail = new[] { new { NUM = 1 }, new { NUM = 2 } },
            Nav_DepartmentCalendarConfigTeam = new[] { new { NUM = 1 }, new { NUM = 2 }, new { NUM = 2 } },
        });
        // Reused for both child tables, which point back through DEPARTMENT_CALENDAR_CONFIG_ID.
        var where = $"upper(DEPARTMENT_CALENDAR_CONFIG_ID) = \'{config.ToUpper()}\'";
        // the current time moves up to the start
        Assert.Equal(start, DateTime.Parse((string)Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG").Single()["CURR_TIME"]));
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL", where).Count);
        Assert.Equal(3, Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM", where).Count);
        // two team numbers need two shifts
        var mismatch = await PostAsync(tenant, "FMDepartmentCalendarConfig/FullUpdate", new
        {
            ORG_ID = Org, START_TIME = start, END_TIME = start,
            Nav_DepartmentCalendarConfigDetail = new[] { new { NUM = 1 } },
            Nav_DepartmentCalendarConfigTeam = new[] { new { NUM = 1 }, new { NUM = 2 } },
        });
        // Nothing of the refused post is stored: after the FullDelete below every table is empty,
        // which a second config row would prevent.
        Assert.Equal("040003", (string)mismatch["ErrorMessage"]);
        // FullDelete leaves no live row of the config or of either child table.
        Ok(await program.GetAsync(tenant, "api/FM/FMDepartmentCalendarConfig/FullDelete?id=" + config));
        Assert.Empty(Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG"));
        Assert.Empty(Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL"));
        Assert.Empty(Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM"));
    }

    /// <summary>
    /// Three configs, the third with ENABLE_STATUS 1. IMP01 gets two details, saved NUM 2 first and
    /// NUM 1 second, holding one field and two fields.
    /// </summary>
    [Fact]
    public async Task ImportConfigIsFoundByItsNumberWithDetailsAndFields()
    {
        var tenant = await program.MigratedTenantAsync();
        var config = NewId();
        await SaveAsync(tenant, "ImportConfig/Update", new { ID = config, ORG_ID = Org, CODE = "IMP01", NAME = "Users" });
        await SaveAsync(tenant, "ImportConfig/Update", new { ORG_ID = Org, CODE = "IMP02", NAME = "Posts" });
        await SaveAsync(tenant, "ImportConfig/Update", new { ORG_ID = Org, CODE = "IMP03", NAME = "Off", ENABLE_STATUS = 1 });
        var second = NewId();
        await SaveAsync(tenant, "ImportConfigDetail/FullUpdate", new { ID = second, ORG_ID = Org, IMPORT_CONFIG_ID = config, NUM = 2, Nav_Fields = new[] { new { } } });
        await SaveAsync(tenant, "ImportConfigDetail/FullUpdate", new { ID = NewId(), ORG_ID = Org, IMPORT_CONFIG_ID = config, NUM = 1, Nav_Fields = new[] { new { }, new { } } });
        var model = (await PostAsync(tenant, "ImportConfig/GetImportConfig", new { OrgId = Org, Keyword = "IMP01" }))["Data"];
        Assert.Equal("Users", (string)model["ImportConfig"]["NAME"]);
        // Details come back in NUM order although NUM 2 was saved first.
        Assert.Equal(new[] { 1, 2 }, model["Details"].Select(d => (int)d["NUM"]));
        // The field counts follow that order: two fields for NUM 1, one for NUM 2.
        Assert.Equal(new[] { 2, 1 }, model["Details"].Select(d => d["Nav_Fields"].Count()));
        // only enabled configurations are listed in order, and found by number
        Assert.Equal(2, (int)(await PostAsync(tenant, "ImportConfig/OrderPaged", new { OrgId = Org, Limit = 10 }))["TotalCount"]);
        // IMP03 carries ENABLE_STATUS 1, so it is left out of the paging total of two and is not
        // found by its number.
        Assert.False((bool)(await PostAsync(tenant, "ImportConfig/GetImportConfig", new { OrgId = Org, Keyword = "IMP03" }))["IsSuccessful"]);
        // No Keyword: refused with the message asserted.
        Assert.Equal("导入配置编号不允许为空", await ErrorAsync(tenant, "ImportConfig/GetImportConfig", new { OrgId = Org }));
    }

    /// <summary>
    /// Three details with two fields each make six field rows; the single and batch FullDeletes
    /// take the fields along with their details.
    /// </summary>
    [Fact]
    public async Task ImportConfigDetailFullDeletesTakeTheirFieldsAlong()
    {
        var tenant = await program.MigratedTenantAsync();
        var ids = new[] { NewId(), NewId(), NewId() };
        foreach (var id in ids)
            await SaveAsync(tenant, "ImportConfigDetail/FullUpdate", new { ID = id, ORG_ID = Org, Nav_Fields = new[] { new { }, new { } } });
        Assert.Equal(6, Table(tenant, "T_FM_IMPORT_CONFIG_FIELD").Count);
        Ok(await program.GetAsync(tenant, "api/FM/ImportConfigDetail/FullDelete?id=" + ids[0]));
        Assert.Equal(4, Table(tenant, "T_FM_IMPORT_CONFIG_FIELD").Count);
        // The doubled comma leaves an empty entry between the two IDs; both listed details and
        // their four fields still go.
        Ok(await program.GetAsync(tenant, "api/FM/ImportConfigDetail/FullBatchDelete?ids=" + ids[1] + ",," + ids[2]));
        Assert.Empty(Table(tenant, "T_FM_IMPORT_CONFIG_FIELD"));
        Assert.Empty(await RowsAsync(tenant, "ImportConfigDetail"));
        // An empty id gives a reply whose Data is false.
        Assert.False((bool)(await program.GetAsync(tenant, "api/FM/ImportConfigDetail/FullDelete?id="))["Data"]);
        // A batch entry that is not a GUID makes the call fail.
        Assert.False((bool)(await program.GetAsync(tenant, "api/FM/ImportConfigDetail/FullBatchDelete?ids=x"))["IsSuccessful"]);
    }

    /// <summary>
    /// SYNC_UNIT 0 to 3 picks the unit PERIODIC_TIME counts in. NEXT_START_TIME is the start plus 5
    /// seconds, minutes, hours or days; unit 2 gives the start plus five hours. BantchUpdate then
    /// changes one task and adds another. Both controllers keep these rules and their rows do not
    /// mix, as the second pass also counts five.
    /// </summary>
    [Fact]
    public async Task TaskAddsWorkOutTheirNextStartFromThePeriod()
    {
        var tenant = await program.MigratedTenantAsync();
        var start = new DateTime(2026, 1, 1, 8, 0, 0);
        foreach (var api in new[] { "EquipmentIntegrationTask", "SyncTask" })
        {
            var units = new[] { 0, 1, 2, 3 };
            var ids = units.Select(_ => NewId()).ToArray();
            for (int i = 0; i < units.Length; i++)
                await SaveAsync(tenant, api + "/Add", new { ID = ids[i], ORG_ID = Org, TASK_START_TIME = start, PERIODIC_TIME = 5, SYNC_UNIT = units[i] });
            var rows = await RowsAsync(tenant, api);
            // Each next start is looked up by its task's ID, in the order of units.
            var next = ids.Select(id => (DateTime)rows.First(r => (string)r["ID"] == id)["NEXT_START_TIME"]).ToArray();
            Assert.Equal(new[] { start.AddSeconds(5), start.AddMinutes(5), start.AddHours(5), start.AddDays(5) }, next);
            // The list holds ids[0] with PERIODIC_TIME 7 and a new ID, so four tasks become five
            // and the first reads 7.
            await SaveAsync(tenant, api + "/BantchUpdate", new[] { new { ID = ids[0], ORG_ID = Org, TASK_START_TIME = start, PERIODIC_TIME = 7 }, new { ID = NewId(), ORG_ID = Org, TASK_START_TIME = start, PERIODIC_TIME = 1 } });
            rows = await RowsAsync(tenant, api);
            Assert.Equal(5, rows.Count);
            Assert.Equal(7, (int)rows.First(r => (string)r["ID"] == ids[0])["PERIODIC_TIME"]);
        }
    }

    /// <summary>
    /// UpdateSyncStatus takes the task ID as Keyword, the syncing flag as Parameter1, an end time
    /// as Parameter3 and an execution count as Parameter5. A second true while the task is syncing
    /// is refused with a message naming the task, and false clears the flag.
    /// </summary>
    [Fact]
    public async Task SyncStatusIsSetFromTheParametersAndASecondSyncIsRefused()
    {
        var tenant = await program.MigratedTenantAsync();
        var task = NewId();
        // Started an hour ago and enabled, so the only task RedisEntities lists; the next one
        // starts an hour ahead and the third has ENABLE_STATUS 1.
        await SaveAsync(tenant, "SyncTask/Add", new { ID = task, ORG_ID = Org, NAME = "Users", TASK_START_TIME = DateTime.Now.AddHours(-1), PERIODIC_TIME = 1 });
        await SaveAsync(tenant, "SyncTask/Add", new { ORG_ID = Org, NAME = "Later", TASK_START_TIME = DateTime.Now.AddHours(1), PERIODIC_TIME = 1 });
        await SaveAsync(tenant, "SyncTask/Add", new { ORG_ID = Org, NAME = "Off", ENABLE_STATUS = 1, TASK_START_TIME = DateTime.Now.AddHours(-1), PERIODIC_TIME = 1 });
        // enabled tasks whose start has come
        Assert.Equal(new[] { "Users" }, (await PostAsync(tenant, "SyncTask/RedisEntities", new { OrgId = Org }))["Data"].Select(t => (string)t["NAME"]));
        var end = new DateTime(2026, 3, 1, 10, 0, 0);
        // Parameter3 uses the sortable s format, without a zone, and reads back as the same local
        // time.
        await SaveAsync(tenant, "SyncTask/UpdateSyncStatus", new { Keyword = task, Parameter1 = "true", Parameter3 = end.ToString("s"), Parameter5 = "4" });
        var row = (await RowsAsync(tenant, "SyncTask", Where("ID", task)))[0];
        Assert.True((bool)row["IS_SYNCING"]);
        Assert.Equal(end, (DateTime)row["TASK_END_TIME"]);
        Assert.Equal(4, (int)row["EXECUTE_NUM"]);
        var again = await PostAsync(tenant, "SyncTask/UpdateSyncStatus", new { Keyword = task, Parameter1 = "true" });
        // The refusal names the task as stored, Users.
        Assert.Equal("同步任务[Users]已在同步中，请稍后重试", (string)again["ErrorMessage"]);
        await SaveAsync(tenant, "SyncTask/UpdateSyncStatus", new { Keyword = task, Parameter1 = "false" });
        Assert.False((bool)(await RowsAsync(tenant, "SyncTask", Where("ID", task)))[0]["IS_SYNCING"]);
    }

    /// <summary>
    /// STRTASK_TYPE 1_2 is split on the underscore into one row per task type, here two rows, each
    /// with the same TIME_TYPE and DAYDELAY.
    /// </summary>
    [Fact]
    public async Task NotificationTimeSetsAreMadeOnePerTaskTypeAndNeverTwice()
    {
        var tenant = await program.MigratedTenantAsync();
        await SaveAsync(tenant, "FMNotificationTaskTimeSet/FullUpdateList", new { ORG_ID = Org, STRTASK_TYPE = "1_2", TIME_TYPE = 2, DAYDELAY = 3, ROW_NO = 0 });
        var rows = Table(tenant, "T_FM_NOTIFICATION_TASK_TIME_SET");
        Assert.Equal(new long[] { 1, 2 }, rows.Select(r => (long)r["TASK_TYPE"]).OrderBy(t => t));
        // the row number follows the task type when none is given, and a new set starts disabled
        Assert.All(rows, r => Assert.Equal((long)r["TASK_TYPE"], (long)r["ROW_NO"]));
        Assert.All(rows, r => Assert.Equal(1L, (long)r["ENABLE_STATUS"]));
        Assert.All(rows, r => Assert.Equal(3L, (long)r["DAYDELAY"]));
        // 2_3 overlaps task type 2 and is refused as a whole: type 3 is not stored either, and the
        // count stays two.
        var twice = await PostAsync(tenant, "FMNotificationTaskTimeSet/FullUpdateList", new { ORG_ID = Org, STRTASK_TYPE = "2_3", TIME_TYPE = 0 });
        Assert.StartsWith("待办类型【", (string)twice["ErrorMessage"]);
        Assert.Equal(2, Table(tenant, "T_FM_NOTIFICATION_TASK_TIME_SET").Count);
        // No STRTASK_TYPE at all is refused with its own message.
        Assert.Equal("请选择待办类型！", await ErrorAsync(tenant, "FMNotificationTaskTimeSet/FullUpdateList", new { ORG_ID = Org }));
        // TIME_TYPE 1 reads LIMITDATE as MM-dd; 13-45 has no such month or day and is refused.
        Assert.Equal("限制日期格式错误【MM-dd】！", await ErrorAsync(tenant, "FMNotificationTaskTimeSet/FullUpdateList", new { STRTASK_TYPE = "4", TIME_TYPE = 1, LIMITDATE = "13-45" }));

        var first = (string)rows.First(r => (long)r["TASK_TYPE"] == 1)["ID"];
        // The single-row FullUpdate of the type 1 set to TIME_TYPE 1 stores the limit date as
        // sent.
        await SaveAsync(tenant, "FMNotificationTaskTimeSet/FullUpdate", new { ID = first, ORG_ID = Org, TASK_TYPE = 1, TIME_TYPE = 1, LIMITDATE = "06-30" });
        Assert.Equal("06-30", (string)Table(tenant, "T_FM_NOTIFICATION_TASK_TIME_SET", $"upper(ID) = '{first.ToUpper()}'").Single()["LIMITDATE"]);
        // Moving the same set to task type 2, which the other row holds, is refused.
        Assert.Equal("此待办类型不能重复配置！", await ErrorAsync(tenant, "FMNotificationTaskTimeSet/FullUpdate", new { ID = first, ORG_ID = Org, TASK_TYPE = 2, TIME_TYPE = 0 }));
        // TIME_TYPE 3 with DAYDELAY 0 is refused: the delay must be above zero.
        Assert.Equal("限制天数必须大于0！", await ErrorAsync(tenant, "FMNotificationTaskTimeSet/FullUpdate", new { ID = first, TASK_TYPE = 1, TIME_TYPE = 3, DAYDELAY = 0 }));
    }

    /// <summary>
    /// Org and another ID are saved with Update as parentless roots, then two children of Org
    /// through NWUpdate, one with its own ID and one without. NWUpdate refuses to change the root
    /// or to add a new parentless organization. NWDelete refuses the root and an existing child,
    /// and succeeds for an ID that has no row.
    /// </summary>
    [Fact]
    public async Task OrganizationsKeepTheirRootsAndListTheCallersOwn()
    {
        var tenant = await program.MigratedTenantAsync();
        var other = NewId();
        var child = NewId();
        await SaveAsync(tenant, "Organization/Update", new { ID = Org, NAME = "Root" });
        await SaveAsync(tenant, "Organization/Update", new { ID = other, NAME = "Other root" });
        await SaveAsync(tenant, "Organization/NWUpdate", new { ID = child, PARENT_ID = Org, NAME = "Plant" });
        await SaveAsync(tenant, "Organization/NWUpdate", new { PARENT_ID = Org, NAME = "Mine" });
        Assert.Equal("该企业信息无法修改！", await ErrorAsync(tenant, "Organization/NWUpdate", new { ID = Org, NAME = "Renamed" }));
        Assert.Equal("无法新增与根企业同级子企业！", await ErrorAsync(tenant, "Organization/NWUpdate", new { NAME = "New root" }));
        // With no PARENT_ID rule and another OrgId, all four organizations come back.
        Assert.Equal(4, ((JArray)(await PostAsync(tenant, "Organization/NWOrderEntities", new { OrgId = other }))["Data"]).Count);
        // asked for the top level, only the caller's own organization is given
        var top = await PostAsync(tenant, "Organization/NWOrderEntities", new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "PARENT_ID", Operate = 1, Value = "" } } } });
        Assert.Equal(new[] { "Root" }, top["Data"].Select(t => (string)t["NAME"]));
        // A null rule value gives the same single root as the empty string.
        top = await PostAsync(tenant, "Organization/NWOrderEntities", new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "PARENT_ID", Operate = 1, Value = (string)null } } } });
        Assert.Equal(new[] { "Root" }, top["Data"].Select(t => (string)t["NAME"]));
        Assert.Equal("根企业不允许删除！", await GetErrorAsync(tenant, "api/FM/Organization/NWDelete?ids=" + Org));
        Assert.Equal("已创建企业建议启用状态改为禁用！", await GetErrorAsync(tenant, "api/FM/Organization/NWDelete?ids=" + child));
        // An ID with no row is accepted.
        Ok(await program.GetAsync(tenant, "api/FM/Organization/NWDelete?ids=" + NewId()));
    }

    /// <summary>
    /// Keyword is the user, Parameter1 the table and Parameter2 a comma list of column IDs to hide.
    /// Each save replaces the column list under a single user config and table entry. A save with
    /// no list clears it, and a call with no Keyword is refused.
    /// </summary>
    [Fact]
    public async Task HiddenTableColumnsFollowTheLastListSaved()
    {
        var tenant = await program.MigratedTenantAsync();
        var user = NewId();
        var table = NewId();
        var columns = Enumerable.Range(0, 3).Select(_ => Insert(tenant, "T_PF_COLUMN", new Dictionary<string, object>())).ToArray();
        await SaveAsync(tenant, "UserCustomConfigHTab/SaveHiddenTableConfig", new { OrgId = Org, Keyword = user, Parameter1 = table, Parameter2 = columns[0] + "," + columns[1] });
        await SaveAsync(tenant, "UserCustomConfigHTab/SaveHiddenTableConfig", new { OrgId = Org, Keyword = user, Parameter1 = table, Parameter2 = columns[1] + "," + columns[2] });
        Assert.Single(Table(tenant, "T_FM_USER_CUSTOM_CONFIG"));
        Assert.Single(Table(tenant, "T_FM_USER_CUSTOM_CONFIG_H_TAB"));
        // Only the second list remains: columns 1 and 2, while column 0 from the first save is
        // gone.
        Assert.Equal(columns.Skip(1).OrderBy(c => c), Table(tenant, "T_FM_USER_CUSTOM_CONFIG_H_COL").Select(r => (string)r["COLUMN_ID"]).OrderBy(c => c));
        await SaveAsync(tenant, "UserCustomConfigHTab/SaveHiddenTableConfig", new { OrgId = Org, Keyword = user, Parameter1 = table });
        Assert.Empty(Table(tenant, "T_FM_USER_CUSTOM_CONFIG_H_COL"));
        Assert.Equal("用户ID不允许为空", await ErrorAsync(tenant, "UserCustomConfigHTab/SaveHiddenTableConfig", new { Parameter1 = table }));
    }

    /// <summary>
    /// Builds Insert's value map from name and value pairs; a repeated name would make ToDictionary
    /// throw.
    /// </summary>
    private static Dictionary<string, object> Row(params (string Key, object Value)[] values) => values.ToDictionary(t => t.Key, t => t.Value);

    /// <summary>
    /// Saves a department through the API with a type and an optional parent and returns its new
    /// ID. Type 1 departments are the ones the workshop tree lists.
    /// </summary>
    private async Task<string> DepartmentAsync(string tenant, string name, int type, string parent = null)
    {
        var id = NewId();
        await SaveAsync(tenant, "Department/Update", new { ID = id, ORG_ID = Org, NAME = name, DEPARTMENT_TYPE = type, PARENT_ID = parent });
        return id;
    }

    /// <summary>
    /// Four users are inserted in the department: Bob, Ann, an admin user and a disabled one. At
    /// first GetAll lists the department's own users; after a FullUpdate with explicit
    /// department-user links, it lists those links. In both cases the admin user is absent.
    /// </summary>
    [Fact]
    public async Task DepartmentFullUpdateSavesItsUsersAndGetAllListsThemWithoutAdmin()
    {
        var tenant = await program.MigratedTenantAsync();
        var dept = await DepartmentAsync(tenant, "Plant", 1);
        var bob = Insert(tenant, "T_FM_USER", Row(("NAME", "Bob"), ("CODE", "bob"), ("DEPARTMENT_ID", dept)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "Ann"), ("CODE", "ann"), ("DEPARTMENT_ID", dept)));
        var admin = Insert(tenant, "T_FM_USER", Row(("NAME", "Admin"), ("CODE", "admin"), ("DEPARTMENT_ID", dept)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "Off"), ("CODE", "off"), ("DEPARTMENT_ID", dept), ("ENABLE_STATUS", 1)));
        await SaveAsync(tenant, "Department/FullUpdate", new { ID = dept, ORG_ID = Org, NAME = "Plant" });
        object byId = new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = dept } } } };
        // with no department users, the department's enabled users stand in, by name
        var all = (await PostAsync(tenant, "Department/GetAll", byId))["Data"];
        Assert.Equal("Plant", (string)all["NAME"]);
        // Ann and Bob, in name order: neither the disabled user nor the admin user is among them.
        Assert.Equal(new[] { "Ann", "Bob" }, all["Nav_DepartmentUser"].Select(u => (string)u["Nav_User"]["NAME"]));
        await SaveAsync(tenant, "Department/FullUpdate", new
        {
            ID = dept, ORG_ID = Org, NAME = "Plant 1",
            Nav_UserDeparts = new[] { new { DEPARTMENT_ID = dept, USER_ID = bob }, new { DEPARTMENT_ID = dept, USER_ID = admin } },
        });
        // Both links are stored, the admin one too.
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_USER").Count);
        all = (await PostAsync(tenant, "Department/GetAll", byId))["Data"];
        Assert.Equal("Plant 1", (string)all["NAME"]);
        // The list follows the links now: Ann is gone and the stored admin link is still not
        // shown, while the new name is returned.
        Assert.Equal(new[] { "Bob" }, all["Nav_DepartmentUser"].Select(u => (string)u["Nav_User"]["NAME"]));
        // no department asked for: an empty one
        var none = (await PostAsync(tenant, "Department/GetAll", new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = "" } } } }))["Data"];
        // An empty ID rule gives an empty department object, not a failure.
        Assert.Null((string)none["NAME"]);
    }

    /// <summary>
    /// Shop has a type 1 child Line and a type 2 child Team. The tree keeps type 1 departments
    /// only: the two top ones as roots that cannot be selected, and Line as a selectable child of
    /// Shop. Team is left out.
    /// </summary>
    [Fact]
    public async Task WorkshopTreeHoldsTheWorkshopsOnlyWithUnselectableRoots()
    {
        var tenant = await program.MigratedTenantAsync();
        var shop = await DepartmentAsync(tenant, "Shop", 1);
        await DepartmentAsync(tenant, "Line", 1, shop);
        await DepartmentAsync(tenant, "Team", 2, shop);
        await DepartmentAsync(tenant, "Other shop", 1);
        var tree = (JArray)(await PostAsync(tenant, "Department/WorkShopTreeData", new { OrgId = Org }))["Data"];
        Assert.Equal(new[] { "Other shop", "Shop" }, tree.Select(n => (string)n["Node"]["NAME"]).OrderBy(n => n));
        Assert.All(tree, n => Assert.False((bool)n["Selectable"]));
        var children = tree.First(n => (string)n["Node"]["NAME"] == "Shop")["Children"];
        Assert.Equal(new[] { "Line" }, children.Select(n => (string)n["Node"]["NAME"]));
        Assert.True((bool)children[0]["Selectable"]);
    }

    /// <summary>
    /// Ann is named directly, Bob is an enabled user of the named department, Cid is disabled and
    /// Dan is neither, so the result is Ann and Bob. Each entry carries the user ID as UserId.
    /// </summary>
    [Fact]
    public async Task SelectUsersTakesTheNamedUsersAndThoseOfTheNamedDepartments()
    {
        var tenant = await program.MigratedTenantAsync();
        var dept = await DepartmentAsync(tenant, "Plant", 1);
        var ann = Insert(tenant, "T_FM_USER", Row(("NAME", "Ann")));
        Insert(tenant, "T_FM_USER", Row(("NAME", "Bob"), ("DEPARTMENT_ID", dept)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "Cid"), ("DEPARTMENT_ID", dept), ("ENABLE_STATUS", 1)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "Dan")));
        var users = (await PostAsync(tenant, "Department/GetSelectUsers", new { OrgId = Org, UserIds = new[] { ann }, DepartmentIds = new[] { dept } }))["Data"];
        Assert.Equal(new[] { "Ann", "Bob" }, users.Select(u => (string)u["UserName"]).OrderBy(n => n));
        Assert.Equal(ann, (string)users.First(u => (string)u["UserName"] == "Ann")["UserId"]);
        // With no users and no departments named, the list is empty.
        Assert.Empty((JArray)(await PostAsync(tenant, "Department/GetSelectUsers", new { OrgId = Org }))["Data"]);
    }

    /// <summary>
    /// Posts come from the persons of the department's users. X holds the enabled Welder post, Y
    /// holds the Old post with STATUS 0, and Driver has no person. Only Welder is listed, with a
    /// total of one.
    /// </summary>
    [Fact]
    public async Task PostsOfADepartmentComeFromItsUsersPersons()
    {
        var tenant = await program.MigratedTenantAsync();
        var dept = await DepartmentAsync(tenant, "Plant", 1);
        var welder = Insert(tenant, "T_FM_USER_POST", Row(("NAME", "Welder"), ("STATUS", 1)));
        var old = Insert(tenant, "T_FM_USER_POST", Row(("NAME", "Old"), ("STATUS", 0)));
        Insert(tenant, "T_FM_USER_POST", Row(("NAME", "Driver"), ("STATUS", 1)));
        var x = Insert(tenant, "T_FM_PERSON", Row(("NAME", "X"), ("POST_ID", welder)));
        var y = Insert(tenant, "T_FM_PERSON", Row(("NAME", "Y"), ("POST_ID", old)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "x"), ("DEPARTMENT_ID", dept), ("PERSON_ID", x)));
        Insert(tenant, "T_FM_USER", Row(("NAME", "y"), ("DEPARTMENT_ID", dept), ("PERSON_ID", y)));
        var page = await PostAsync(tenant, "Department/OrderPagedPost", new { OrgId = Org, Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "DEPARTMENT_ID", Operate = 1, Value = dept } } } });
        Assert.Equal(new[] { "Welder" }, page["Data"].Select(p => (string)p["NAME"]));
        Assert.Equal(1, (int)page["TotalCount"]);
        // With no DEPARTMENT_ID rule the list is empty.
        Assert.Empty((JArray)(await PostAsync(tenant, "Department/OrderPagedPost", new { OrgId = Org, Limit = 10 }))["Data"]);
    }

    /// <summary>
    /// Inserts class Day, teams A and B, and persons P1 and P2 in team A and P3 in team B, then
    /// returns the department passed in with the new IDs. Later facts rely on these counts: two
    /// persons in the first team, one in the second.
    /// </summary>
    private (string Shop, string Class, string Team1, string Team2) ShiftData(string tenant, string shop)
    {
        var cls = Insert(tenant, "T_FM_CLASS", Row(("NAME", "Day")));
        var team1 = Insert(tenant, "T_FM_TEAM", Row(("NAME", "A")));
        var team2 = Insert(tenant, "T_FM_TEAM", Row(("NAME", "B")));
        foreach (var (team, person) in new[] { (team1, "P1"), (team1, "P2"), (team2, "P3") })
            Insert(tenant, "T_FM_TEAM_PERSON", Row(("TEAM_ID", team), ("PERSON_ID", Insert(tenant, "T_FM_PERSON", Row(("NAME", person))))));
        return (shop, cls, team1, team2);
    }

    // Two more classes (Night, Mid), a third team and a calendar with no rest day, beside ShiftData's.
    private (string Night, string Mid, string Team3, string Calendar) ThreeShiftData(string tenant)
    {
        var night = Insert(tenant, "T_FM_CLASS", Row(("NAME", "Night")));
        var mid = Insert(tenant, "T_FM_CLASS", Row(("NAME", "Mid")));
        var team3 = Insert(tenant, "T_FM_TEAM", Row(("NAME", "C")));
        // Insert's bool conversion stores each weekday flag as 1; the rotation fact later writes 0
        // into one flag to turn that day into a rest day.
        var holiday = Insert(tenant, "T_FM_HOLIDAY", Row(("MON", true), ("TUES", true), ("WED", true), ("THUR", true), ("FRI", true), ("SAT", true), ("SUN", true)));
        return (night, mid, team3, Insert(tenant, "T_FM_CALENDAR", Row(("HOLIDAY_ID", holiday))));
    }

    /// <summary>
    /// The body sends three schedules for tomorrow: team A, team B and a second team B marked
    /// IS_DELETED. Two stay under the workshop, each with its team's persons as detail rows. A body
    /// with no schedules gets the error code asserted.
    /// </summary>
    [Fact]
    public async Task CalendarUpdateReplacesTheDaysSchedulesWithTheTeamsPersons()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        var day = DateTime.Today.AddDays(1);
        object body = new
        {
            ID = d.Shop, ORG_ID = Org,
            Nav_DepartmentScheduling = new[]
            {
                new { DATE_TIME = day, CLASS_ID = d.Class, TEAM_ID = d.Team1, IS_DELETED = false },
                new { DATE_TIME = day, CLASS_ID = d.Class, TEAM_ID = d.Team2, IS_DELETED = false },
                new { DATE_TIME = day, CLASS_ID = d.Class, TEAM_ID = d.Team2, IS_DELETED = true },
            },
        };
        await SaveAsync(tenant, "Department/CalendarUpdate", body);
        // The same body is posted twice: the day's schedules are replaced, not added to, so two
        // remain.
        await SaveAsync(tenant, "Department/CalendarUpdate", body);
        var schedules = Table(tenant, "T_FM_DEPARTMENT_SCHEDULING");
        Assert.Equal(2, schedules.Count);
        Assert.All(schedules, r => Assert.Equal(d.Shop, (string)r["DEPARTMENT_ID"]));
        var details = Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL");
        // Detail rows per schedule, sorted: one for team B's single person, two for team A's pair.
        Assert.Equal(new[] { 1, 2 }, details.GroupBy(r => (string)r["DEPARTMENT_SCHEDULING_ID"]).Select(g => g.Count()).OrderBy(n => n));
        Assert.Equal("040001", await ErrorAsync(tenant, "Department/CalendarUpdate", new { ID = d.Shop }));
    }

    /// <summary>
    /// Shop 2 already holds a schedule for the day with one detail row. ApplyAll from Shop copies
    /// that day's two schedules to every other type 1 department and replaces Shop 2's old one. The
    /// type 2 department gets none.
    /// </summary>
    [Fact]
    public async Task ApplyAllCopiesTheDaysSchedulesToTheOtherWorkshops()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        var shop2 = await DepartmentAsync(tenant, "Shop 2", 1);
        var team = await DepartmentAsync(tenant, "Team", 2);
        var day = DateTime.Today.AddDays(2);
        var old = Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING", Row(("DEPARTMENT_ID", shop2), ("DATE_TIME", day), ("TEAM_ID", d.Team1)));
        Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL", Row(("DEPARTMENT_SCHEDULING_ID", old)));
        await SaveAsync(tenant, "Department/ApplyAll", new
        {
            ID = d.Shop, ORG_ID = Org,
            Nav_DepartmentScheduling = new[]
            {
                new { ID = NewId(), DEPARTMENT_ID = d.Shop, DATE_TIME = day, CLASS_ID = d.Class, TEAM_ID = d.Team1 },
                new { ID = NewId(), DEPARTMENT_ID = d.Shop, DATE_TIME = day, CLASS_ID = d.Class, TEAM_ID = d.Team2 },
            },
        });
        var byShop = Table(tenant, "T_FM_DEPARTMENT_SCHEDULING").GroupBy(r => ((string)r["DEPARTMENT_ID"]).ToLower()).ToDictionary(g => g.Key, g => g.ToList());
        Assert.Equal(new[] { d.Shop, shop2 }.OrderBy(t => t), byShop.Keys.OrderBy(t => t));
        Assert.Equal(2, byShop[d.Shop].Count);
        Assert.Equal(new[] { d.Team1, d.Team2 }.OrderBy(t => t), byShop[shop2].Select(r => (string)r["TEAM_ID"]).OrderBy(t => t));
        // Shop 2's old schedule is among the replaced ones.
        Assert.DoesNotContain(byShop[shop2], r => ((string)r["ID"]).ToLower() == old);
        // No detail row at all: the old one goes with its schedule, and neither the sent schedules
        // nor the copies get persons.
        Assert.Empty(Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL"));
        Assert.False(byShop.ContainsKey(team));
        // A post with no schedules is refused with the same error code as CalendarUpdate.
        Assert.Equal("040001", await ErrorAsync(tenant, "Department/ApplyAll", new { ID = d.Shop, ORG_ID = Org }));
    }

    /// <summary>
    /// A type 2 team department has a type 3 group below it. Its chief user has a person and the
    /// worker sits in the group. An enum row with CODE BSMineTypeEnum and VALUE 10 matches MineType
    /// 10. UpdateAll is posted three times with the same body.
    /// </summary>
    [Fact]
    public async Task UpdateAllMakesTheTeamAndCarriesTheMineTypeDown()
    {
        var tenant = await program.MigratedTenantAsync();
        var team = await DepartmentAsync(tenant, "Team A", 2);
        var group = await DepartmentAsync(tenant, "Group", 3, team);
        var person = Insert(tenant, "T_FM_PERSON", Row(("NAME", "Chief")));
        var chief = Insert(tenant, "T_FM_USER", Row(("NAME", "Chief"), ("PERSON_ID", person), ("DEPARTMENT_ID", team)));
        var worker = Insert(tenant, "T_FM_USER", Row(("NAME", "Worker"), ("DEPARTMENT_ID", group)));
        var coal = Insert(tenant, "T_FM_ENUMS", Row(("CODE", "BSMineTypeEnum"), ("VALUE", 10)));
        object body = new { ID = team, ORG_ID = Org, NAME = "Team A1", DEPARTMENT_TYPE = 2, USER_ID = chief, MineType = 10 };
        // each time the units are replaced; the ones deleted before are not deleted again, nor listed
        foreach (var _ in Enumerable.Range(0, 3))
            await SaveAsync(tenant, "Department/UpdateAll", body);
        var all = (await PostAsync(tenant, "Department/GetAll", new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = team } } } }))["Data"];
        // The production unit's ENUMS_ID is that enum row, matched by MineType 10 against its
        // VALUE, and one unit is left after three saves.
        Assert.Equal(coal, ((string)all["Nav_ProdutionUnit"].Single()["ENUMS_ID"]).ToLower());
        var teams = Table(tenant, "T_FM_TEAM");
        // One team row only: the later saves update the team the first one made, under the new
        // name.
        Assert.Single(teams);
        Assert.Equal("Team A1", (string)teams[0]["NAME"]);
        // The team's charge person is the PERSON_ID of the user given as USER_ID.
        Assert.Equal(person, (string)teams[0]["CHARGE_PERSON_ID"]);
        // MineType 10 is written on every department, the group below the team included.
        Assert.All(Table(tenant, "T_FM_DEPARTMENT"), r => Assert.Equal(10L, (long)r["MineType"]));
        var units = Table(tenant, "T_FM_DEPARTMENT_PRODUCTION_UNIT");
        // Each of the two departments gets one unit.
        Assert.Equal(new[] { team, group }.OrderBy(t => t), units.Select(r => (string)r["DEPARTMENT_ID"]).OrderBy(t => t));
        Assert.All(units, r => Assert.Equal(coal, (string)r["ENUMS_ID"]));
        // One user production unit for each user of the team and of the group below it.
        Assert.Equal(new[] { chief, worker }.OrderBy(t => t), Table(tenant, "T_FM_USER_PRODUCTION_UNIT").Select(r => (string)r["USER_ID"]).OrderBy(t => t));
        Assert.Equal("Team A1", (string)Table(tenant, "T_FM_DEPARTMENT", $"upper(ID) = \'{team.ToUpper()}\'").Single()["NAME"]);
    }

    /// <summary>
    /// One workshop, classes Day and Night, team A with two persons and team B with one, and a
    /// calendar with no rest day. Three runs are checked: the first from today, a second that
    /// resumes from the second day, and a third with CYCLE 2 started four days back over a rest
    /// day.
    /// </summary>
    [Fact]
    public async Task RunningRotatesTheTeamsThroughTheShiftsAndResumesWhereItStopped()
    {
        var tenant = await program.MigratedTenantAsync();
        var shop = await DepartmentAsync(tenant, "Shop", 1);
        var d = ShiftData(tenant, shop);
        var night = Insert(tenant, "T_FM_CLASS", Row(("NAME", "Night")));
        var holiday = Insert(tenant, "T_FM_HOLIDAY", Row(("MON", true), ("TUES", true), ("WED", true), ("THUR", true), ("FRI", true), ("SAT", true), ("SUN", true)));
        var calendar = Insert(tenant, "T_FM_CALENDAR", Row(("HOLIDAY_ID", holiday)));
        var today = DateTime.Today;
        // Before a base config exists, the run is refused with the error code asserted.
        Assert.Equal("010002", await ErrorAsync(tenant, "Shift/Running", new { OrgId = Org }));
        var config = NewId();
        // The base config takes Org as its ID; with CALENDAR_DAYS 2 the runs fill up to two days
        // after today, three days in all on the first run.
        await SaveAsync(tenant, "BaseConfig/Update", new { ID = Org, ORG_ID = Org, CALENDAR_DAYS = 2 });
        await SaveAsync(tenant, "FMDepartmentCalendarConfig/FullUpdate", new
        {
            ID = config, ORG_ID = Org, DEPARTMENT_ID = shop, CALENDAR_ID = calendar, CYCLE = 1,
            START_TIME = today, CURR_TIME = today, END_TIME = today.AddDays(30),
            Nav_DepartmentCalendarConfigDetail = new[] { new { NUM = 1, CLASS_ID = d.Class }, new { NUM = 2, CLASS_ID = night } },
            Nav_DepartmentCalendarConfigTeam = new[] { new { NUM = 1, TEAM_ID = d.Team1 }, new { NUM = 2, TEAM_ID = d.Team2 } },
        });
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // Letters for a team's schedules in DATE_TIME text order, which is date order for the
        // yyyy-MM-dd HH:mm:ss form; any class other than Night counts as D.
        string Shifts(string team) => string.Join(",", Table(tenant, "T_FM_DEPARTMENT_SCHEDULING", $"upper(TEAM_ID) = \'{team.ToUpper()}\'")
            .OrderBy(r => (string)r["DATE_TIME"]).Select(r => ((string)r["CLASS_ID"]).ToLower() == night ? "N" : "D"));
        // With CYCLE 1 the teams swap classes every day: A starts on class 1, B on class 2.
        Assert.Equal("D,N,D", Shifts(d.Team1));
        Assert.Equal("N,D,N", Shifts(d.Team2));
        // Nine detail rows: three days times the three persons of teams A and B.
        Assert.Equal(9, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL").Count);
        // CURR_TIME moves to the day after the last one filled.
        Assert.Equal(today.AddDays(3), DateTime.Parse((string)Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG").Single()["CURR_TIME"]));
        // run again from the second day: the rotation goes on from the last shift before it
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_CALENDAR_CONFIG SET CURR_TIME = '{today.AddDays(1):yyyy-MM-dd HH:mm:ss}'");
        // Text comparison: a stored yyyy-MM-dd HH:mm:ss value is not less than its own yyyy-MM-dd
        // prefix, so the second day's own schedules are dropped too.
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_SCHEDULING SET IS_DELETED = 1 WHERE DATE_TIME >= '{today.AddDays(1):yyyy-MM-dd}'");
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // Team A's kept D for today is followed by N and D again: the run picks up from the last
        // shift before the second day and fills to the same end as before.
        Assert.Equal("D,N,D", Shifts(d.Team1));
        Assert.Equal("N,D,N", Shifts(d.Team2));
        // CYCLE 2 with a rest day on a switch day: rest days don't count, the teams still rotate
        Sql(tenant, "UPDATE T_FM_DEPARTMENT_SCHEDULING SET IS_DELETED = 1");
        // The weekday names are in DayOfWeek order, Sunday first, so this clears the flag of the
        // day two days back and makes it a rest day.
        Sql(tenant, $"UPDATE T_FM_HOLIDAY SET {new[] { "SUN", "MON", "TUES", "WED", "THUR", "FRI", "SAT" }[(int)today.AddDays(-2).DayOfWeek]} = 0");
        // CYCLE 2 keeps each class for two working days; the run now starts four days back.
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_CALENDAR_CONFIG SET CYCLE = 2, CURR_TIME = '{today.AddDays(-4):yyyy-MM-dd HH:mm:ss}'");
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // Seven days from four back to two ahead, less the rest day, give six shifts: D, D on the
        // first two, N, N on yesterday and today, D, D on the two days after.
        Assert.Equal("D,D,N,N,D,D", Shifts(d.Team1));
    }

    /// <summary>
    /// Three classes Day, Night and Mid and three teams in one workshop. After a first run, the Day
    /// class's detail is deleted and the run resumes from the second day.
    /// </summary>
    [Fact]
    public async Task RunningStartsTheRotationAgainWhenTheLastShiftsClassIsTakenOut()
    {
        var tenant = await program.MigratedTenantAsync();
        var shop = await DepartmentAsync(tenant, "Shop", 1);
        var d = ShiftData(tenant, shop);
        var (night, mid, team3, calendar) = ThreeShiftData(tenant);
        var today = DateTime.Today;
        await SaveAsync(tenant, "BaseConfig/Update", new { ID = Org, ORG_ID = Org, CALENDAR_DAYS = 2 });
        await SaveAsync(tenant, "FMDepartmentCalendarConfig/FullUpdate", new
        {
            ID = NewId(), ORG_ID = Org, DEPARTMENT_ID = shop, CALENDAR_ID = calendar, CYCLE = 1,
            START_TIME = today, CURR_TIME = today, END_TIME = today.AddDays(30),
            Nav_DepartmentCalendarConfigDetail = new[] { d.Class, night, mid }.Select((c, i) => new { NUM = i + 1, CLASS_ID = c }).ToArray(),
            Nav_DepartmentCalendarConfigTeam = new[] { d.Team1, d.Team2, team3 }.Select((t, i) => new { NUM = i + 1, TEAM_ID = t }).ToArray(),
        });
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // the class of the first team's last shift is taken out, and the run goes on from the second day
        Ok(await program.GetAsync(tenant, "api/FM/DepartmentCalendarConfigDetail/Delete?id=" + Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL", $"upper(CLASS_ID) = \'{d.Class.ToUpper()}\'").Single()["ID"]));
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_CALENDAR_CONFIG SET CURR_TIME = \'{today.AddDays(1):yyyy-MM-dd HH:mm:ss}\'");
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_SCHEDULING SET IS_DELETED = 1 WHERE DATE_TIME >= \'{today.AddDays(1):yyyy-MM-dd}\'");
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        string Shifts(string team) => string.Join(",", Table(tenant, "T_FM_DEPARTMENT_SCHEDULING", $"upper(TEAM_ID) = \'{team.ToUpper()}\'")
            .OrderBy(r => (string)r["DATE_TIME"]).Select(r => ((string)r["CLASS_ID"]).ToLower() == night ? "N" : ((string)r["CLASS_ID"]).ToLower() == mid ? "M" : "D"));
        // Team A's kept shift today was D, whose class is gone, so it starts over from the first
        // class left: N on the second day, M on the third.
        Assert.Equal("D,N,M", Shifts(d.Team1));
        // Team B kept N today and goes on in the remaining order: M, then back to N.
        Assert.Equal("N,M,N", Shifts(d.Team2));
    }

    /// <summary>
    /// Three detail rows are sent: P1, P2, and P2 again marked IS_DELETED; with no DATE_TIME given,
    /// the schedule's date is its start. A second post listing the same person twice is refused
    /// with a message naming that person.
    /// </summary>
    [Fact]
    public async Task ScheduleFullUpdateSavesItsPersonsOnceEach()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        // Person IDs in table order; the duplicate message below expects the third to be P3.
        var persons = Table(tenant, "T_FM_PERSON").Select(r => ((string)r["ID"]).ToLower()).ToArray();
        var schedule = NewId();
        var start = DateTime.Today.AddDays(1);
        await SaveAsync(tenant, "DepartmentScheduling/FullUpdate", new
        {
            ID = schedule, ORG_ID = Org, DEPARTMENT_ID = d.Shop, TEAM_ID = d.Team1, START_TIME = start, END_TIME = start.AddHours(8),
            Nav_DepartmentSchedulingDetail = new[]
            {
                new { ORG_ID = Org, DEPARTMENT_SCHEDULING_ID = schedule, PERSON_ID = persons[0], IS_DELETED = false },
                new { ORG_ID = Org, DEPARTMENT_SCHEDULING_ID = schedule, PERSON_ID = persons[1], IS_DELETED = false },
                new { ORG_ID = Org, DEPARTMENT_SCHEDULING_ID = schedule, PERSON_ID = persons[1], IS_DELETED = true },
            },
        });
        // no date given: the start stands for it
        Assert.Equal(start, DateTime.Parse((string)Table(tenant, "T_FM_DEPARTMENT_SCHEDULING").Single()["DATE_TIME"]));
        // Two detail rows: the IS_DELETED entry is not saved.
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL").Count);
        var twice = await PostAsync(tenant, "DepartmentScheduling/FullUpdate", new
        {
            ID = schedule, ORG_ID = Org,
            Nav_DepartmentSchedulingDetail = new[] { new { PERSON_ID = persons[2] }, new { PERSON_ID = persons[2] } },
        });
        Assert.Equal("P3重复,不允许重复添加人员!", (string)twice["ErrorMessage"]);
    }

    /// <summary>
    /// Two configs of the workshop, config and keep, both have CURR_TIME nine days ahead. There are
    /// four schedules with one detail each: the workshop's under config three days ahead and three
    /// days back, the workshop's under keep three days ahead, and the other workshop's under
    /// config. ClearRun takes the workshop as Keyword and a config ID as Parameter1.
    /// </summary>
    [Fact]
    public async Task ClearRunDropsTheConfigsFutureSchedulesAndRestartsItTomorrow()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        var other = await DepartmentAsync(tenant, "Shop 2", 1);
        var config = Insert(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG", Row(("DEPARTMENT_ID", d.Shop), ("CURR_TIME", DateTime.Today.AddDays(9)), ("END_TIME", DateTime.Today.AddDays(30))));
        var keep = Insert(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG", Row(("DEPARTMENT_ID", d.Shop), ("CURR_TIME", DateTime.Today.AddDays(9)), ("END_TIME", DateTime.Today.AddDays(30))));
        foreach (var (dept, cfg, days) in new[] { (d.Shop, config, 3), (d.Shop, config, -3), (d.Shop, keep, 3), (other, config, 3) })
        {
            var schedule = Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING", Row(("DEPARTMENT_ID", dept), ("DEPARTMENT_CALENDAR_CONFIG_ID", cfg), ("DATE_TIME", DateTime.Today.AddDays(days)), ("TEAM_ID", d.Team1)));
            Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL", Row(("DEPARTMENT_SCHEDULING_ID", schedule)));
        }
        // Before a base config exists, the call is refused with the same error code as Running.
        Assert.Equal("010002", await ErrorAsync(tenant, "DepartmentScheduling/ClearRun", new { OrgId = Org, Keyword = d.Shop, Parameter1 = config }));
        await SaveAsync(tenant, "BaseConfig/Update", new { ID = Org, ORG_ID = Org, CALENDAR_DAYS = 7 });
        await SaveAsync(tenant, "DepartmentScheduling/ClearRun", new { OrgId = Org, Keyword = d.Shop, Parameter1 = config });
        var left = Table(tenant, "T_FM_DEPARTMENT_SCHEDULING");
        // Three schedules left: only the workshop's future one under config goes, and its detail
        // row with it.
        Assert.Equal(3, left.Count);
        Assert.DoesNotContain(left, r => (string)r["DEPARTMENT_ID"] == d.Shop && (string)r["DEPARTMENT_CALENDAR_CONFIG_ID"] == config && DateTime.Parse((string)r["DATE_TIME"]) > DateTime.Now);
        Assert.Equal(3, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL").Count);
        var times = Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG").ToDictionary(r => ((string)r["ID"]).ToLower(), r => DateTime.Parse((string)r["CURR_TIME"]));
        // The cleared config restarts tomorrow; the other keeps its nine days.
        Assert.Equal(DateTime.Today.AddDays(1), times[config]);
        Assert.Equal(DateTime.Today.AddDays(9), times[keep]);
        // no list of configs: every config of the department is cleared
        await SaveAsync(tenant, "DepartmentScheduling/ClearRun", new { OrgId = Org, Keyword = d.Shop });
        // The workshop's future schedule under keep goes now; the past one and the other
        // workshop's stay.
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING").Count);
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL").Count);
        // Both configs belong to the workshop, so both restart tomorrow.
        Assert.All(Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG"), r => Assert.Equal(DateTime.Today.AddDays(1), DateTime.Parse((string)r["CURR_TIME"])));
    }

    /// <summary>
    /// Team names in the workbook pick the teams: rows for A and B are stored as their schedules. A
    /// workbook naming an unknown team is refused with the message asserted and stores nothing.
    /// </summary>
    [Fact]
    public async Task ImportReadsTheTeamsSchedulesFromTheUploadedWorkbook()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        // Builds a one-sheet workbook with a Team, Start, End header row over the given rows,
        // posts it as multipart form data with OrgId and a file part named file, and reads the
        // JSON reply.
        async Task<JObject> Upload(params string[][] rows)
        {
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = workbook.CreateSheet("Schedules");
            var all = new[] { new[] { "Team", "Start", "End" } }.Concat(rows).ToArray();
            for (int r = 0; r < all.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < all[r].Length; c++)
                    row.CreateCell(c).SetCellValue(all[r][c]);
            }
            var stream = new MemoryStream();
            // With leaveOpen true, the MemoryStream stays usable after NPOI writes to it.
            workbook.Write(stream, true);
            var request = program.Request(HttpMethod.Post, tenant, "api/FM/DepartmentScheduling/GetImportData");
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(Org), "OrgId");
            form.Add(new ByteArrayContent(stream.ToArray()), "file", "schedules.xlsx");
            request.Content = form;
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }
        var result = await Upload(new[] { "A", "2026-05-01 08:00", "2026-05-01 16:00" }, new[] { "B", "2026-05-01 16:00", "2026-05-02 00:00" });
        Ok(result);
        // The success text is nested one level down, in Data.Data.
        Assert.Equal("导入成功！", (string)result["Data"]["Data"]);
        var rows = Table(tenant, "T_FM_DEPARTMENT_SCHEDULING");
        Assert.Equal(new[] { d.Team1, d.Team2 }.OrderBy(t => t), rows.Select(r => (string)r["TEAM_ID"]).OrderBy(t => t));
        // B's shift ending at 00:00 is stored as midnight of the next day.
        Assert.Contains(rows, r => DateTime.Parse((string)r["END_TIME"]) == new DateTime(2026, 5, 2));
        Assert.Equal("未能找到对应班组", (string)(await Upload(new[] { "C", "2026-05-01", "2026-05-02" }))["ErrorMessage"]);
        // Still two: the refused workbook added nothing.
        Assert.Equal(2, Table(tenant, "T_FM_DEPARTMENT_SCHEDULING").Count);
    }

    /// <summary>
    /// Saves a named role through Role/Update and returns its ID.
    /// </summary>
    private async Task<string> RoleAsync(string tenant, string name)
    {
        var role = NewId();
        await SaveAsync(tenant, "Role/Update", new { ID = role, ORG_ID = Org, NAME = name });
        return role;
    }

    /// <summary>
    /// Permision replaces the role's menu permissions with the list sent: after the second post
    /// only p1 and p2 remain. An unknown role ID is refused with a message.
    /// </summary>
    [Fact]
    public async Task PermisionKeepsTheSentMenuPermissionsOnly()
    {
        var tenant = await program.MigratedTenantAsync();
        var role = await RoleAsync(tenant, "Clerk");
        var p = new[] { NewId(), NewId(), NewId() };
        await SaveAsync(tenant, "Role/Permision", new { ID = role, Nav_MenuPermissions = new[] { new { ID = p[0], ORG_ID = Org, ROLE_ID = role, MENU_ID = NewId() }, new { ID = p[1], ORG_ID = Org, ROLE_ID = role, MENU_ID = NewId() } } });
        await SaveAsync(tenant, "Role/Permision", new { ID = role, Nav_MenuPermissions = new[] { new { ID = p[1], ORG_ID = Org, ROLE_ID = role, MENU_ID = NewId() }, new { ID = p[2], ORG_ID = Org, ROLE_ID = role, MENU_ID = NewId() } } });
        Assert.Equal(p.Skip(1).OrderBy(t => t), Table(tenant, "T_FM_ROLE_MENU_PERM").Select(r => (string)r["ID"]).OrderBy(t => t));
        Assert.Equal("角色不存在", await ErrorAsync(tenant, "Role/Permision", new { ID = NewId() }));
    }

    [Fact]
    public async Task RoleUpdateTurnsTheCheckedKeysIntoPermissionRows()
    {
        var tenant = await program.MigratedTenantAsync();
        var role = await RoleAsync(tenant, "Clerk");
        var (menu, dept) = (NewId(), NewId());
        var btn = Insert(tenant, "T_PF_BTN", new Dictionary<string, object>());
        var col = Insert(tenant, "T_PF_COLUMN", new Dictionary<string, object>());
        var form = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01")));
        // CheckKeys are tree paths joined by underscores: a menu, menu_form, menu_form_button_BTN
        // and menu_form_column_COL. These four give two permission rows, the menu's and the
        // form's, with the button and column rows under the form's. DepartmentCheckedKeys gives
        // one role-department row.
        await SaveAsync(tenant, "Role/Update", new
        {
            ID = role, ORG_ID = Org, NAME = "Clerk",
            CheckKeys = new[] { menu, menu + "_" + form, menu + "_" + form + "_" + btn + "_BTN", menu + "_" + form + "_" + col + "_COL" },
            DepartmentCheckedKeys = new[] { new { OrgId = Org, departmentCheckedKeys = new[] { dept } } },
        });
        var perms = Table(tenant, "T_FM_ROLE_MENU_PERM");
        Assert.Equal(2, perms.Count);
        // The form's row is the one whose PERMISSION_FORM_ID is text; on the menu's row it is not.
        var formPerm = perms.Single(r => r["PERMISSION_FORM_ID"] is string);
        Assert.Equal(form, (string)formPerm["PERMISSION_FORM_ID"]);
        Assert.Equal(1L, (long)formPerm["IS_PERMISSION"]);
        // The button row points at the form's permission row.
        Assert.Equal(formPerm["ID"], Table(tenant, "T_FM_ROLE_MENU_PERM_BTN").Single()["ROLE_MENU_PERMISSION_ID"]);
        Assert.Equal(col, (string)Table(tenant, "T_FM_ROLE_MENU_PERM_COL").Single()["COLUMN_ID"]);
        Assert.Equal(dept, (string)Table(tenant, "T_FM_ROLE_DEPARTMENT").Single()["DEPARTMENT_ID"]);
        // unchecked keys take their rows away
        await SaveAsync(tenant, "Role/Update", new { ID = role, ORG_ID = Org, NAME = "Clerk", CheckKeys = new[] { menu } });
        // Only the menu's row is left.
        Assert.Single(Table(tenant, "T_FM_ROLE_MENU_PERM"));
        Assert.Empty(Table(tenant, "T_FM_ROLE_MENU_PERM_BTN"));
        Assert.Empty(Table(tenant, "T_FM_ROLE_MENU_PERM_COL"));
        Assert.Empty(Table(tenant, "T_FM_ROLE_DEPARTMENT"));
        // Changing PLATFORM_TYPE of an existing role is refused with the message asserted.
        Assert.Equal("平台类型无法更改，若需要请重新创建平台类型角色！", await ErrorAsync(tenant, "Role/Update", new { ID = role, ORG_ID = Org, PLATFORM_TYPE = 1 }));
    }

    /// <summary>
    /// Form F01 has a page table with a rule column Name, a column Free, a button Add and a button
    /// Del of BTN_FUN_TYPE 1. Menu Hazard list opens the form under the top menu Safety, and a
    /// third menu is disabled. The role holds a grant on the form and one on the Name column.
    /// </summary>
    [Fact]
    public async Task RolePermissionTreeHangsFormsColumnsAndButtonsUnderTheMenusAndMarksTheGranted()
    {
        var tenant = await program.MigratedTenantAsync();
        var role = await RoleAsync(tenant, "Clerk");
        var form = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01"), ("NAME", "Hazards")));
        var table = Insert(tenant, "T_PF_PAGE_TABLE", Row(("PAGE_FORM_ID", form)));
        var name = Insert(tenant, "T_PF_COLUMN", Row(("PAGE_TABLE_ID", table), ("LABEL", "Name"), ("IS_RULE", true)));
        Insert(tenant, "T_PF_COLUMN", Row(("PAGE_TABLE_ID", table), ("LABEL", "Free"), ("IS_RULE", false)));
        var add = Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("LABEL", "Add")));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("LABEL", "Del"), ("BTN_FUN_TYPE", 1)));
        var top = Insert(tenant, "T_PF_MENU", Row(("NAME", "Safety"), ("NUM", 1)));
        var menu = Insert(tenant, "T_PF_MENU", Row(("NAME", "Hazard list"), ("PARENT_ID", top), ("MENU_FORM_ID", form), ("NUM", 1)));
        Insert(tenant, "T_PF_MENU", Row(("NAME", "Off"), ("ENABLE_STATUS", 1)));
        Insert(tenant, "T_FM_ROLE_MENU_PERM", Row(("ROLE_ID", role), ("MENU_ID", menu), ("PERMISSION_FORM_ID", form)));
        Insert(tenant, "T_FM_ROLE_MENU_PERM_COL", Row(("ROLE_ID", role), ("MENU_ID", menu), ("COLUMN_ID", name)));
        // Keyword is the role whose grants are marked; the rule filters the menus on PLATFORM_TYPE
        // 0.
        var result = (await PostAsync(tenant, "Role/GetRolePermissionTree", new { OrgId = Org, Keyword = role, FilterGroup = new { Rules = new[] { new { Field = "PLATFORM_TYPE", Operate = 1, Value = 0 } } } }))["Data"];
        var tree = result["rolePermissionTreeModels"];
        // Only Safety is a root: the disabled menu is left out.
        Assert.Equal(new[] { "Safety" }, tree.Select(n => (string)n["title"]));
        var hazard = tree[0]["children"].Single();
        Assert.Equal("Hazard list", (string)hazard["title"]);
        var formNode = hazard["children"].Single();
        // Form nodes are titled with the form name and its code in brackets.
        Assert.Equal("Hazards(F01)", (string)formNode["title"]);
        // Only the rule column is listed; button titles carry a prefix that differs for
        // BTN_FUN_TYPE 1.
        Assert.Equal(new[] { "Name", "按钮_Add", "行按钮_Del" }, formNode["children"].Select(n => (string)n["title"]).OrderBy(t => t));
        var formKey = menu + "_" + form;
        // The checked keys are the menu, menu_form and menu_form_column_COL; Safety, the parent
        // menu, is not among them.
        Assert.Equal(new[] { menu, formKey, formKey + "_" + name + "_COL" }.OrderBy(t => t), result["checks"].Select(t => (string)t).OrderBy(t => t));
        // checkLastKey keeps only the leaf key, the column's.
        Assert.Equal(new[] { formKey + "_" + name + "_COL" }, result["checkLastKey"].Select(t => (string)t));
        Assert.DoesNotContain(formKey + "_" + add + "_BTN", result["checks"].Select(t => (string)t));
        // without a role nothing is checked
        var blank = (await PostAsync(tenant, "Role/GetRolePermissionTree", new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "PLATFORM_TYPE", Operate = 1, Value = 0 } } } }))["Data"];
        Assert.Empty(blank["checks"]);
    }

    /// <summary>
    /// Each of the two forms has a relation row carrying its own code. Each menu still gets exactly
    /// one form node, its own form, in menu NUM order.
    /// </summary>
    [Fact]
    public async Task RolePermissionTreeTakesAFormThatRelatesToItselfOnce()
    {
        var tenant = await program.MigratedTenantAsync();
        var list = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01"), ("NAME", "Hazards"), ("FORM_TYPE", 0)));
        var edit = Insert(tenant, "T_PF_FORM", Row(("CODE", "F02"), ("NAME", "Hazard"), ("FORM_TYPE", 1)));
        Insert(tenant, "T_PF_PAGE_TABLE", Row(("PAGE_FORM_ID", list)));
        Insert(tenant, "T_PF_PAGE_EDIT", Row(("PAGE_FORM_ID", edit)));
        Insert(tenant, "T_PF_FORM_RELATION", Row(("PAGE_FORM_ID", list), ("CODE", "F01")));
        Insert(tenant, "T_PF_FORM_RELATION", Row(("PAGE_FORM_ID", edit), ("CODE", "F02")));
        Insert(tenant, "T_PF_MENU", Row(("NAME", "Hazard list"), ("MENU_FORM_ID", list), ("NUM", 1)));
        Insert(tenant, "T_PF_MENU", Row(("NAME", "Hazard"), ("MENU_FORM_ID", edit), ("NUM", 2)));
        var tree = (await PostAsync(tenant, "Role/GetRolePermissionTree", new { OrgId = Org, FilterGroup = new { Rules = new[] { new { Field = "PLATFORM_TYPE", Operate = 1, Value = 0 } } } }))["Data"]["rolePermissionTreeModels"];
        Assert.Equal(new[] { "Hazards(F01)", "Hazard(F02)" }, tree.Select(n => (string)n["children"].Single()["title"]));
    }

    /// <summary>
    /// A list form F01 has a page table and an edit form F02 has an edit page. F01 has a rule
    /// column Name, a column Free without IS_RULE, and rule buttons Add, Del of BTN_FUN_TYPE 1 and
    /// a disabled Off. F02 has one rule button, Save.
    /// </summary>
    [Fact]
    public async Task PermissionFormsListTheRuleColumnsAndEnabledButtonsOfEachForm()
    {
        var tenant = await program.MigratedTenantAsync();
        var list = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01"), ("NAME", "Hazards"), ("FORM_TYPE", 0)));
        var edit = Insert(tenant, "T_PF_FORM", Row(("CODE", "F02"), ("NAME", "Hazard"), ("FORM_TYPE", 1)));
        var table = Insert(tenant, "T_PF_PAGE_TABLE", Row(("PAGE_FORM_ID", list), ("LABEL_NAME", "Main")));
        var page = Insert(tenant, "T_PF_PAGE_EDIT", Row(("PAGE_FORM_ID", edit), ("LABEL_NAME", "Edit")));
        Insert(tenant, "T_PF_COLUMN", Row(("PAGE_TABLE_ID", table), ("LABEL", "Name"), ("IS_RULE", true)));
        Insert(tenant, "T_PF_COLUMN", Row(("PAGE_TABLE_ID", table), ("LABEL", "Free")));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("PAGE_TABLE_ID", table), ("LABEL", "Add"), ("IS_RULE", true)));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("PAGE_TABLE_ID", table), ("LABEL", "Del"), ("IS_RULE", true), ("BTN_FUN_TYPE", 1)));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("PAGE_TABLE_ID", table), ("LABEL", "Off"), ("IS_RULE", true), ("ENABLE_STATUS", 1)));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", page), ("PAGE_EDIT_ID", page), ("LABEL", "Save"), ("IS_RULE", true)));
        var result = (await PostAsync(tenant, "Role/GetPermissionForms", new { OrgId = Org, Limit = 10 }))["Data"];
        // Both forms are counted.
        Assert.Equal(2, (int)result["TotalCount"]);
        var forms = result["Forms"].ToDictionary(f => (string)f["Code"]);
        Assert.Equal(new[] { "Name" }, forms["F01"]["Nav_Columns"].Select(c => (string)c["Title"]));
        // Add and Del carry their type prefixes; the disabled Off is left out.
        Assert.Equal(new[] { "按钮_Add", "行按钮_Del" }, forms["F01"]["Nav_Btns"].Select(c => (string)c["Title"]).OrderBy(t => t));
        // The edit form's button keeps its bare label.
        Assert.Equal(new[] { "Save" }, forms["F02"]["Nav_Btns"].Select(c => (string)c["Title"]));
        Assert.Empty(forms["F02"]["Nav_Columns"]);
        // with no role every grant is a fresh, unchecked one for its form
        Assert.All(forms.Values, f => Assert.False((bool)f["IsCheck"]));
        // The fresh grant names the form it belongs to.
        Assert.Equal(edit, (string)forms["F02"]["Permission"]["PERMISSION_FORM_ID"]);
        // a role given in Keyword: its stored grants come back checked, the other forms get fresh grants of the role
        var role = await RoleAsync(tenant, "Clerk");
        var grant = Insert(tenant, "T_FM_ROLE_MENU_PERM", Row(("ROLE_ID", role), ("MENU_ID", NewId()), ("PERMISSION_FORM_ID", list), ("IS_PERMISSION", true)));
        // Another role's grant on F02, which must not count for this role.
        Insert(tenant, "T_FM_ROLE_MENU_PERM", Row(("ROLE_ID", await RoleAsync(tenant, "Other")), ("MENU_ID", NewId()), ("PERMISSION_FORM_ID", edit), ("IS_PERMISSION", true)));
        result = (await PostAsync(tenant, "Role/GetPermissionForms", new { OrgId = Org, Keyword = role, Limit = 10 }))["Data"];
        Assert.Equal(2, (int)result["TotalCount"]);
        forms = result["Forms"].ToDictionary(f => (string)f["Code"]);
        Assert.True((bool)forms["F01"]["IsCheck"]);
        // F01 carries the stored grant itself, found by role and form.
        Assert.Equal(grant, (string)forms["F01"]["Permission"]["ID"]);
        Assert.False((bool)forms["F02"]["IsCheck"]);
        // F02 gets a fresh grant of the asked role, not the other role's stored one.
        Assert.Equal(role, (string)forms["F02"]["Permission"]["ROLE_ID"]);
    }

    /// <summary>
    /// A form of FORM_TYPE 2 with a page table: that table's rule button is listed under its bare
    /// label.
    /// </summary>
    [Fact]
    public async Task PermissionFormsListTheButtonsOfTableEditForms()
    {
        var tenant = await program.MigratedTenantAsync();
        var form = Insert(tenant, "T_PF_FORM", Row(("CODE", "F03"), ("NAME", "Hazard rows"), ("FORM_TYPE", 2)));
        var table = Insert(tenant, "T_PF_PAGE_TABLE", Row(("PAGE_FORM_ID", form), ("LABEL_NAME", "Rows")));
        Insert(tenant, "T_PF_BTN", Row(("PAGE_ID", table), ("PAGE_TABLE_ID", table), ("LABEL", "Copy"), ("IS_RULE", true)));
        var result = (await PostAsync(tenant, "Role/GetPermissionForms", new { OrgId = Org, Limit = 10 }))["Data"];
        Assert.Equal(new[] { "Copy" }, result["Forms"].Single()["Nav_Btns"].Select(c => (string)c["Title"]));
    }

    /// <summary>
    /// Organizations Root (Org) and Second; A with child A1 in Root, B in Second. The role holds A1
    /// and B, and another role holds A. With OrgId Org and OrgRule naming Second, one tree per
    /// organization comes back in that order. Each tree nests its departments and lists the role's
    /// departments as checked keys.
    /// </summary>
    [Fact]
    public async Task DepartmentTreesAreGivenForTheOwnAndTheRuledOrganizations()
    {
        var tenant = await program.MigratedTenantAsync();
        var second = NewId();
        await SaveAsync(tenant, "Organization/Update", new { ID = Org, NAME = "Root" });
        await SaveAsync(tenant, "Organization/Update", new { ID = second, NAME = "Second" });
        var a = await DepartmentAsync(tenant, "A", 1);
        var a1 = await DepartmentAsync(tenant, "A1", 1, a);
        var b = NewId();
        await SaveAsync(tenant, "Department/Update", new { ID = b, ORG_ID = second, NAME = "B" });
        var role = await RoleAsync(tenant, "Clerk");
        Insert(tenant, "T_FM_ROLE_DEPARTMENT", Row(("ROLE_ID", role), ("DEPARTMENT_ID", a1)));
        // The ORG_ID given here stays, as Insert only adds Org when the key is absent.
        Insert(tenant, "T_FM_ROLE_DEPARTMENT", Row(("ROLE_ID", role), ("DEPARTMENT_ID", b), ("ORG_ID", second)));
        // A row of another role on A, which must not be checked.
        Insert(tenant, "T_FM_ROLE_DEPARTMENT", Row(("ROLE_ID", NewId()), ("DEPARTMENT_ID", a)));
        var trees = (JArray)(await PostAsync(tenant, "Role/GetTreeDepartment", new { OrgId = Org, Keyword = role, OrgRule = new[] { second } }))["Data"];
        Assert.Equal(new[] { "Root", "Second" }, trees.Select(t => (string)t["title"]));
        Assert.Equal(new[] { Org, second }, trees.Select(t => (string)t["OrgId"]));
        Assert.Equal("A", (string)trees[0]["treeDataModels"].Single()["title"]);
        Assert.Equal("A1", (string)trees[0]["treeDataModels"][0]["children"].Single()["title"]);
        Assert.Equal("B", (string)trees[1]["treeDataModels"].Single()["title"]);
        // the role's departments (given in Keyword) are checked, each in its organization's tree
        Assert.Equal(new[] { a1 }, trees[0]["departmentCheckedKeys"].Select(k => (string)k));
        Assert.Equal(new[] { b }, trees[1]["departmentCheckedKeys"].Select(k => (string)k));
        // an organization that is not there has no title to give
        Assert.False((bool)(await PostAsync(tenant, "Role/GetTreeDepartment", new { OrgId = NewId() }))["IsSuccessful"]);
    }

    /// <summary>
    /// Organizations Root, Plant under it and Line under Plant. App menu nodes carry the IDs of
    /// Root and Plant; M1 hangs under Plant and M2 under Root. The role binds M1 with MENU_TYPE org
    /// and M2 with app. Only Plant comes back checked: it holds M1, Root's M2 is bound as another
    /// kind, and Line has no menu.
    /// </summary>
    [Fact]
    public async Task OrganizationPermissionTreeFollowsTheOrganizations()
    {
        var tenant = await program.MigratedTenantAsync();
        var plant = NewId();
        await SaveAsync(tenant, "Organization/Update", new { ID = Org, NAME = "Root" });
        await SaveAsync(tenant, "Organization/Update", new { ID = plant, PARENT_ID = Org, NAME = "Plant" });
        // Line is saved without an ID and gets a new one; it only needs to show up under Plant.
        await SaveAsync(tenant, "Organization/Update", new { PARENT_ID = plant, NAME = "Line" });
        // app menus under the organizations' nodes; the role binds M1 as an organization menu, M2 as another kind
        Insert(tenant, "T_PF_APPMENU", Row(("ID", Org), ("NAME", "Root")));
        Insert(tenant, "T_PF_APPMENU", Row(("ID", plant), ("NAME", "Plant")));
        Insert(tenant, "T_PF_APPMENU", Row(("PARENT_ID", plant), ("MENU_CODE", "M1")));
        Insert(tenant, "T_PF_APPMENU", Row(("PARENT_ID", Org), ("MENU_CODE", "M2")));
        var role = await RoleAsync(tenant, "Clerk");
        Insert(tenant, "T_FM_ROLE_MENU", Row(("ROLE_ID", role), ("MENU_TYPE", "org"), ("MENU_CODE", "M1")));
        Insert(tenant, "T_FM_ROLE_MENU", Row(("ROLE_ID", role), ("MENU_TYPE", "app"), ("MENU_CODE", "M2")));
        var tree = (JArray)(await PostAsync(tenant, "Role/GetTreePermissionForms", new { OrgId = Org, Keyword = role }))["Data"]["RolePermissionTree"];
        Assert.Equal("Root", (string)tree.Single()["title"]);
        Assert.Equal("Plant", (string)tree[0]["children"].Single()["title"]);
        Assert.Equal("Line", (string)tree[0]["children"][0]["children"].Single()["title"]);
        Assert.False((bool)tree[0]["IsCheck"]);
        Assert.True((bool)tree[0]["children"][0]["IsCheck"]);
        Assert.False((bool)tree[0]["children"][0]["children"][0]["IsCheck"]);
    }

    /// <summary>
    /// The role binds M9 as an organization menu, and no app menu has that code; the tree is still
    /// built and Root stays unchecked.
    /// </summary>
    [Fact]
    public async Task OrganizationPermissionTreeSkipsAMenuThatIsGone()
    {
        var tenant = await program.MigratedTenantAsync();
        await SaveAsync(tenant, "Organization/Update", new { ID = Org, NAME = "Root" });
        var role = await RoleAsync(tenant, "Clerk");
        Insert(tenant, "T_FM_ROLE_MENU", Row(("ROLE_ID", role), ("MENU_TYPE", "org"), ("MENU_CODE", "M9")));
        var tree = (JArray)(await PostAsync(tenant, "Role/GetTreePermissionForms", new { OrgId = Org, Keyword = role }))["Data"]["RolePermissionTree"];
        Assert.False((bool)tree.Single()["IsCheck"]);
    }

    /// <summary>
    /// Query q1 is saved as its form's default with group g1, its child group g2, field f1 in g2
    /// typed as the enum FMTIMETYPE, and field f2 with no group. A second default query q2 of the
    /// same form takes the default from q1, and UpdateIsDefault hands it back. FullDelete of q1
    /// leaves only q2.
    /// </summary>
    [Fact]
    public async Task UserQueriesKeepTheirGroupsAndFieldsAndOneDefaultPerForm()
    {
        var tenant = await program.MigratedTenantAsync();
        var form = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01")));
        var (q1, q2, g1, g2, f1, f2) = (NewId(), NewId(), NewId(), NewId(), NewId(), NewId());
        await SaveAsync(tenant, "UserCCQuery/FullUpdate", new
        {
            ID = q1, ORG_ID = Org, PAGE_FORM_ID = form, IS_DEFAULT = true,
            Nav_Groups = new object[] { new { ID = g1 }, new { ID = g2, PARENT_ID = g1 } },
            Nav_Fields = new object[] { new { ID = f1, USER_C_C_QUERY_GROUP_ID = g2, DATA_TYPE = 3, ENUM_NAME = "FMTIMETYPE" }, new { ID = f2 } },
        });
        Assert.Equal(2, Table(tenant, "T_FM_USER_C_C_QUERY_GROUP").Count);
        var onEnum = (await PostAsync(tenant, "UserCCQuery/OrderEntitiesOnEnum", new { OrgId = Org, Include = new[] { "Nav_Fields" } }))["Data"];
        // OrderEntitiesOnEnum replaces f1's ENUM_NAME with the enum's entries, each written
        // value:label and joined by commas.
        Assert.Equal("0:不限制,1:指定日期,2:时间范围内,3:延迟时间", (string)onEnum[0]["Nav_Fields"].Single(t => (string)t["ID"] == f1)["ENUM_NAME"]);
        await SaveAsync(tenant, "UserCCQuery/FullUpdate", new { ID = q2, ORG_ID = Org, PAGE_FORM_ID = form, IS_DEFAULT = true });
        // IS_DEFAULT is read raw from the table, 1 meaning set.
        bool IsDefault(string id) => (long)Table(tenant, "T_FM_USER_C_C_QUERY", $"upper(ID) = '{id.ToUpper()}'").Single()["IS_DEFAULT"] == 1;
        Assert.False(IsDefault(q1));
        // dropping the parent group takes its child group and the child's fields along
        await SaveAsync(tenant, "UserCCQuery/SaveQueryFieldDefaultValue", new { ID = q1, Nav_Groups = new object[0], Nav_Fields = new object[] { new { ID = f1, USER_C_C_QUERY_GROUP_ID = g2 }, new { ID = f2 } } });
        Assert.Empty(Table(tenant, "T_FM_USER_C_C_QUERY_GROUP"));
        // f2 had no group and survives; f1 went with g2.
        Assert.Equal(f2, ((string)Table(tenant, "T_FM_USER_C_C_QUERY_FIELD").Single()["ID"]));
        onEnum = (await PostAsync(tenant, "UserCCQuery/OrderEntitiesOnEnum", new { OrgId = Org, Include = new[] { "Nav_Fields" } }))["Data"];
        Assert.Equal(f2, (string)onEnum.Single(t => (string)t["ID"] == q1)["Nav_Fields"].Single()["ID"]);
        await SaveAsync(tenant, "UserCCQuery/UpdateIsDefault", new { Keyword = q1, Parameter1 = "true" });
        Assert.True(IsDefault(q1));
        // Setting q1 back as default clears it on q2 of the same form.
        Assert.False(IsDefault(q2));
        // An unknown query gives Data false.
        Assert.False((bool)(await PostAsync(tenant, "UserCCQuery/UpdateIsDefault", new { Keyword = NewId(), Parameter1 = "true" }))["Data"]);
        Ok(await program.GetAsync(tenant, "api/FM/UserCCQuery/FullDelete?id=" + q1));
        Assert.Single(Table(tenant, "T_FM_USER_C_C_QUERY"));
        // q1's fields are gone with it, and q2 had none.
        Assert.Empty(Table(tenant, "T_FM_USER_C_C_QUERY_FIELD"));
    }

    /// <summary>
    /// Form F01 on T_FM_UNIT has a system query with fields NAME and CODE, and form F02 has a query
    /// with REMARK. GetQueryFieldByUserQuery takes the form as Keyword, a query ID as Parameter1
    /// and a user as Parameter2. It returns a user query with F01's fields only, all marked as
    /// system fields, plus the table's column list in Nav_Fields.
    /// </summary>
    [Fact]
    public async Task QueryFieldsComeFromTheFormsMainTableAndItsSystemQuery()
    {
        var tenant = await program.MigratedTenantAsync();
        // another form's query is not taken
        var otherQuery = Insert(tenant, "T_PF_FORM_QUERY", Row(("PAGE_FORM_ID", Insert(tenant, "T_PF_FORM", Row(("CODE", "F02"), ("TABLE_NAME", "T_FM_UNIT"))))));
        Insert(tenant, "T_PF_QUERY", Row(("PAGE_FORM_QUERY_ID", otherQuery), ("QUERY_NAME", "REMARK")));
        var form = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01"), ("TABLE_NAME", "T_FM_UNIT")));
        var query = Insert(tenant, "T_PF_FORM_QUERY", Row(("PAGE_FORM_ID", form)));
        Insert(tenant, "T_PF_QUERY", Row(("PAGE_FORM_QUERY_ID", query), ("QUERY_NAME", "NAME"), ("LABEL", "Name")));
        Insert(tenant, "T_PF_QUERY", Row(("PAGE_FORM_QUERY_ID", query), ("QUERY_NAME", "CODE"), ("LABEL", "Code")));
        var (user, userQuery) = (NewId(), NewId());
        var model = (await PostAsync(tenant, "UserCCQuery/GetQueryFieldByUserQuery", new { OrgId = Org, Keyword = form, Parameter1 = userQuery, Parameter2 = user, Parameter4 = "true" }))["Data"];
        Assert.Equal(form, (string)model["Nav_UserCCQuery"]["PAGE_FORM_ID"]);
        Assert.Equal(new[] { "CODE", "NAME" }, model["Nav_UserCCQuery"]["Nav_Fields"].Select(t => (string)t["QUERY_NAME"]).OrderBy(t => t));
        Assert.All(model["Nav_UserCCQuery"]["Nav_Fields"], t => Assert.True((bool)t["IS_SYS_QUERY_FIELD"]));
        // Nav_Fields lists the columns of the form's table; NAME is there with DATA_TYPE 0.
        Assert.Contains(model["Nav_Fields"], t => (string)t["QUERY_NAME"] == "NAME" && (int)t["DATA_TYPE"] == 0);
        // the user's configuration is made on the way
        Assert.Equal(user, ((string)Table(tenant, "T_FM_USER_CUSTOM_CONFIG").Single()["USER_ID"]));
        // No form given is refused with its message, and an unknown form with another.
        Assert.Equal("请选择表单ID", await ErrorAsync(tenant, "UserCCQuery/GetQueryFieldByUserQuery", new { OrgId = Org, Parameter1 = NewId() }));
        Assert.Equal("无效表单", await ErrorAsync(tenant, "UserCCQuery/GetQueryFieldByUserQuery", new { OrgId = Org, Keyword = NewId(), Parameter1 = NewId() }));
        var fields = (await PostAsync(tenant, "UserCCQuery/GetQueryFields", new { Parameter1 = "T_FM_DEPARTMENT_USER", Parameter3 = "U" }))["Data"];
        // GetQueryFields takes a table name as Parameter1 and puts Parameter3 into each field's
        // CODE; USER_ID of the department-user table comes with DATA_TYPE 6.
        Assert.Contains(fields, t => (string)t["QUERY_NAME"] == "USER_ID" && (int)t["DATA_TYPE"] == 6 && (string)t["CODE"] == "U");
        // An unknown table name makes the call fail.
        Assert.False((bool)(await PostAsync(tenant, "UserCCQuery/GetQueryFields", new { Parameter1 = "T_NONE" }))["IsSuccessful"]);
    }

    /// <summary>
    /// Two forms on different tables: USER_ID, a column of T_FM_DEPARTMENT_USER, appears only in
    /// the fields of the form on that table.
    /// </summary>
    [Fact]
    public async Task QueryFieldsOfTheFormDesignFollowTheFormAsked()
    {
        var tenant = await program.MigratedTenantAsync();
        var unit = Insert(tenant, "T_PF_FORM", Row(("CODE", "F01"), ("TABLE_NAME", "T_FM_UNIT")));
        var users = Insert(tenant, "T_PF_FORM", Row(("CODE", "F02"), ("TABLE_NAME", "T_FM_DEPARTMENT_USER")));
        Assert.DoesNotContain((await PostAsync(tenant, "UserCCQuery/GetQueryFieldByUserQuery", new { OrgId = Org, Keyword = unit }))["Data"]["Nav_Fields"], t => (string)t["QUERY_NAME"] == "USER_ID");
        Assert.Contains((await PostAsync(tenant, "UserCCQuery/GetQueryFieldByUserQuery", new { OrgId = Org, Keyword = users }))["Data"]["Nav_Fields"], t => (string)t["QUERY_NAME"] == "USER_ID");
    }

    /// <summary>
    /// Groups are saved with the query, and FullDelete leaves none of them.
    /// </summary>
    [Fact]
    public async Task UserQueryFullDeleteTakesItsGroupsAlong()
    {
        var tenant = await program.MigratedTenantAsync();
        var query = NewId();
        await SaveAsync(tenant, "UserCCQuery/FullUpdate", new { ID = query, ORG_ID = Org, Nav_Groups = new object[] { new { ID = NewId() } }, Nav_Fields = new object[] { new { ID = NewId() } } });
        Ok(await program.GetAsync(tenant, "api/FM/UserCCQuery/FullDelete?id=" + query));
        Assert.Empty(Table(tenant, "T_FM_USER_C_C_QUERY_GROUP"));
    }

    /// <summary>
    /// One schedule for today, with team A and class Day, holds two persons, Ann and Bob, of the
    /// workshop and the Welder post. Parameter1 Bo picks Bob alone, and the row names his
    /// department, team, post and class. Without Parameter1 both rows are counted.
    /// </summary>
    [Fact]
    public async Task PersonalSchedulesNameThePersonsTeamClassAndPost()
    {
        var tenant = await program.MigratedTenantAsync();
        var d = ShiftData(tenant, await DepartmentAsync(tenant, "Shop", 1));
        var schedule = Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING", Row(("DEPARTMENT_ID", d.Shop), ("TEAM_ID", d.Team1), ("CLASS_ID", d.Class), ("DATE_TIME", DateTime.Today)));
        var post = Insert(tenant, "T_FM_USER_POST", Row(("NAME", "Welder")));
        foreach (var name in new[] { "Ann", "Bob" })
            Insert(tenant, "T_FM_DEPARTMENT_SCHEDULING_DETAIL", Row(("DEPARTMENT_SCHEDULING_ID", schedule), ("PERSON_ID", Insert(tenant, "T_FM_PERSON", Row(("NAME", name), ("DEPARTMENT_ID", d.Shop), ("POST_ID", post))))));
        var data = (await PostAsync(tenant, "FMPersonalSchedule/OrderPaged", new { OrgId = Org, Limit = 10, Parameter1 = "Bo" }))["Data"];
        Assert.Equal(1, (int)data["TotalCount"]);
        // A page's rows come in newData, next to TotalCount.
        var row = data["newData"].Single();
        Assert.Equal(new[] { "Bob", "Shop", "A", "Welder", "Day" }, new[] { "NAME", "DEPARTMENTNAME", "TEAMNAME", "POSTNAME", "CLASSNAME" }.Select(f => (string)row[f]));
        Assert.Equal(2, (int)(await PostAsync(tenant, "FMPersonalSchedule/OrderPaged", new { OrgId = Org, Limit = 10 }))["Data"]["TotalCount"]);
    }

    /// <summary>
    /// Shop 2's config has three classes and three teams; its Mid detail is then deleted, leaving
    /// three teams over two classes. The Shop config has three classes and its third team sent as
    /// IS_DELETED, leaving two teams over three classes. CALENDAR_DAYS 3 fills four days from
    /// today.
    /// </summary>
    [Fact]
    public async Task RunningRotatesOverEveryClassWhenTeamsAndClassesDifferInNumber()
    {
        var tenant = await program.MigratedTenantAsync();
        var shop = await DepartmentAsync(tenant, "Shop", 1);
        var shop2 = await DepartmentAsync(tenant, "Shop 2", 1);
        var d = ShiftData(tenant, shop);
        var (night, mid, team3, calendar) = ThreeShiftData(tenant);
        var today = DateTime.Today;
        await SaveAsync(tenant, "BaseConfig/Update", new { ID = Org, ORG_ID = Org, CALENDAR_DAYS = 3 });
        // Saves a config for a department over all three classes and teams; thirdTeamDeleted marks
        // team C as IS_DELETED in the list.
        Task Config(string dept, bool thirdTeamDeleted) => SaveAsync(tenant, "FMDepartmentCalendarConfig/FullUpdate", new
        {
            ID = NewId(), ORG_ID = Org, DEPARTMENT_ID = dept, CALENDAR_ID = calendar, CYCLE = 1,
            START_TIME = today, CURR_TIME = today, END_TIME = today.AddDays(30),
            Nav_DepartmentCalendarConfigDetail = new[] { d.Class, night, mid }.Select((c, i) => new { NUM = i + 1, CLASS_ID = c }).ToArray(),
            Nav_DepartmentCalendarConfigTeam = new[] { d.Team1, d.Team2, team3 }.Select((t, i) => new { NUM = i + 1, TEAM_ID = t, IS_DELETED = i == 2 && thirdTeamDeleted }).ToArray(),
        });
        // three teams over two classes: the third class is deleted after the save
        await Config(shop2, false);
        // Shop 2's Mid class detail goes through the detail controller's Delete after its config
        // was saved.
        Ok(await program.GetAsync(tenant, "api/FM/DepartmentCalendarConfigDetail/Delete?id=" + Table(tenant, "T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL", $"upper(CLASS_ID) = \'{mid.ToUpper()}\'").Single()["ID"]));
        // two teams over three classes: the third team is taken out as it is saved
        await Config(shop, true);
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // Letters for one team in one department, in date order: N for Night, M for Mid, D
        // otherwise.
        string Shifts(string dept, string team) => string.Join(",", Table(tenant, "T_FM_DEPARTMENT_SCHEDULING", $"upper(DEPARTMENT_ID) = \'{dept.ToUpper()}\' AND upper(TEAM_ID) = \'{team.ToUpper()}\'")
            .OrderBy(r => (string)r["DATE_TIME"]).Select(r => ((string)r["CLASS_ID"]).ToLower() == night ? "N" : ((string)r["CLASS_ID"]).ToLower() == mid ? "M" : "D"));
        // Two teams over three classes still meet every class: team A runs D, N, M and then D
        // again over the four days.
        Assert.Equal("D,N,M,D", Shifts(shop, d.Team1));
        // Team B starts one class further on: N, M, D, N.
        Assert.Equal("N,M,D,N", Shifts(shop, d.Team2));
        // Team C in Shop 2, with two classes left, alternates D and N.
        Assert.Equal("D,N,D,N", Shifts(shop2, team3));
        // run again from the third day: the first team goes on to the third class
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_CALENDAR_CONFIG SET CURR_TIME = \'{today.AddDays(2):yyyy-MM-dd HH:mm:ss}\'");
        Sql(tenant, $"UPDATE T_FM_DEPARTMENT_SCHEDULING SET IS_DELETED = 1 WHERE DATE_TIME >= \'{today.AddDays(2):yyyy-MM-dd}\'");
        await SaveAsync(tenant, "Shift/Running", new { OrgId = Org });
        // From the third day, team A's last kept shift is N, so it goes on with M and D, the same
        // as in the first run.
        Assert.Equal("D,N,M,D", Shifts(shop, d.Team1));
    }
}
