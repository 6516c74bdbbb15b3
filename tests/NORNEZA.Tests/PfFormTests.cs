/*
 * Exercises the PF form, edit-page and table-page endpoints end to end against a freshly migrated
 * tenant per test. Rows and SeedForm read and write the tenant database directly, and Ok, Error
 * and program.GetAsync call the API. Most tests follow the same pattern: seed rows or call an
 * endpoint, then check the JSON "Data" payload or the rows left in the database. SeedForm builds a
 * form with one table page and one edit page. Several later asserts depend on its column order, so
 * its numbering matters to the rest of the file.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 005's form, single-page edit and table page controllers of api/PF.
    /// </summary>
    [Collection("Program")]
    public class PfFormTests : ProgramTestBase
    {
        public PfFormTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Opens a short-lived context for each call and reads without change tracking, so every
        /// call sees what the API committed. Rows whose IS_DELETED flag is set are left out, so a
        /// soft delete and a hard delete look the same to the asserts below.
        /// </summary>
        private List<T> Rows<T>(string tenant) where T : MesEntityBase
        {
            using var db = Db(tenant);
            return db.Set<T>().AsNoTracking().Where(t => !t.IS_DELETED).ToList();
        }

        /// <summary>
        /// Builds the query body with an org and a single ID rule that Get, GetRedis and
        /// GetTablePageConfigInfo take here to pick one row. The Operate value is passed through as
        /// it stands.
        /// </summary>
        private static object IdRule(Guid id) => new { OrgId = Org, FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } } };

        /// <summary>
        /// Appends eight hex digits of a new GUID to the prefix, so Code("F") gives something like
        /// "F" plus 8 characters. Forms seeded in the same tenant therefore never share a CODE,
        /// which matters where endpoints look forms up by code.
        /// </summary>
        private static string Code(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// A form with a table (two columns, one column filter) and an edit page (two edit columns); returns the form.
        /// </summary>
        private (T_PF_FORM Form, T_PF_PAGE_TABLE Table, T_PF_PAGE_EDIT Edit, T_PF_COLUMN[] Columns, T_PF_EDIT_COLUMN[] EditColumns) SeedForm(string tenant, Guid org, string code)
        {
            // PLATFORM_CATEGORY 1 puts the seeded form in the set that OrderPaged lists, as
            // FullUpdateSavesHomeDetails shows for that value.
            var form = new T_PF_FORM { ID = Guid.NewGuid(), ORG_ID = org, CODE = code, NAME = code, PLATFORM_CATEGORY = 1 };
            var table = new T_PF_PAGE_TABLE { ID = Guid.NewGuid(), ORG_ID = org, PAGE_FORM_ID = form.ID, CODE = code };
            var edit = new T_PF_PAGE_EDIT { ID = Guid.NewGuid(), ORG_ID = org, PAGE_FORM_ID = form.ID, CODE = code };
            // The numbers are reversed on purpose: Columns[0] is F2 with NUM 2 and Columns[1] is
            // F1 with NUM 1. Tests rely on this. The swap in ChangeNum turns them into NUM 1 and
            // NUM 2, and readers ordered by NUM list F1 before F2.
            var columns = new[] { 2, 1 }.Select(n => new T_PF_COLUMN { ID = Guid.NewGuid(), ORG_ID = org, PAGE_TABLE_ID = table.ID, FIELD_NAME = "F" + n, NUM = n }).ToArray();
            // Edit columns keep natural order: EditColumns[0] is E1 with NUM 1 and EditColumns[1]
            // is E2 with NUM 2.
            var editColumns = new[] { 1, 2 }.Select(n => new T_PF_EDIT_COLUMN { ID = Guid.NewGuid(), ORG_ID = org, PAGE_EDIT_ID = edit.ID, FIELD_NAME = "E" + n, NUM = n }).ToArray();
            // All rows are written in one Seed call. The single column filter hangs off
            // Columns[0], the F2 column. Each form therefore has eight config rows: form, table,
            // edit page, two columns, one filter and two edit columns.
            Seed(tenant, new object[] { form, table, edit }.Concat(columns).Concat(editColumns)
                .Append(new T_PF_COLUMN_FILTER { ORG_ID = org, COLUMN_ID = columns[0].ID }).ToArray());
            return (form, table, edit, columns, editColumns);
        }

        [Fact]
        public async Task RecordsOfFormPageEditAndPageTableAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // Runs the same create, read, page and delete steps against the three controllers that
            // share this CRUD surface. Each pass ends with its own rows deleted, so the counts of
            // 3 stay exact.
            foreach (var route in new[] { "Form", "PageEdit", "PageTable" })
            {
                var api = "api/PF/" + route + "/";
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
                foreach (var id in ids)
                    await Ok(tenant, api + "Update", new { ID = id, CODE = Code("c"), PLATFORM_CATEGORY = 1 });
                Assert.Equal(3, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                // The table-page controller is not called for OrderEntities, so this check runs
                // for the other two routes only.
                if (route != "PageTable")
                    Assert.Equal(3, ((JArray)(await Ok(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // With three rows and Limit 2, the first page holds 2 rows and TotalCount still
                // reports all 3.
                var page = await Ok(tenant, api + "Paged", new { Limit = 2 });
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(3, (int)page["TotalCount"]);
                // With three rows and two per page, PageIndex 2 is the last page and holds the one
                // remaining row.
                Assert.Single((JArray)(await Ok(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["Data"]);
                Assert.Equal(ids[1].ToString(), (string)(await Ok(tenant, api + "Get", IdRule(ids[1])))["Data"]["ID"]);
                // TreeData is checked only for table pages. All three rows are roots here, so it
                // returns 3.
                if (route == "PageTable")
                    Assert.Equal(3, ((JArray)(await Ok(tenant, api + "TreeData", new { }))["Data"]).Count);
                // Delete and BatchDelete are GET calls with ids in the query string. BatchDelete
                // takes a comma-separated list, which here covers the two remaining rows.
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"]);
                Assert.Empty((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]);
            }
            // a malformed form id
            Assert.False((bool)(await program.GetAsync(tenant, "api/PF/Form/Delete?id=x"))["IsSuccessful"]);
        }

        [Fact]
        public async Task FormDeleteRemovesItsPagesColumnsAndUserConfigs()
        {
            // Two forms are seeded so that the delete can be shown to touch only the first form's
            // pages, columns and filter. The second form's rows must survive intact.
            var tenant = await program.MigratedTenantAsync();
            var a = SeedForm(tenant, Org, Code("F"));
            var b = SeedForm(tenant, Org, Code("F"));
            // the user's hidden-column config of the table is deleted with the form (rows listed twice in the delete)
            await Ok(tenant, "api/PF/PageTable/SaveUserCustomConfigInfo", new { OrgId = Org, UserId = Me, PageTableId = a.Table.ID, HiddenColumnIds = new[] { a.Columns[0].ID.ToString() } });
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/Form/Delete?id=" + a.Form.ID))["IsSuccessful"]);
            // Only form b remains. The asserts on the next lines check that a's two columns, two
            // edit columns and single filter are gone too.
            Assert.Equal(new[] { b.Form.ID }, Rows<T_PF_FORM>(tenant).Select(t => t.ID));
            Assert.Equal(b.Columns.Select(t => t.ID).OrderBy(t => t), Rows<T_PF_COLUMN>(tenant).Select(t => t.ID).OrderBy(t => t));
            // Two edit columns remain, b's E1 and E2, and one filter remains (b's), so child rows
            // are matched through a's own table and edit page.
            Assert.Equal(2, Rows<T_PF_EDIT_COLUMN>(tenant).Count);
            // The hidden-column config saved just above for a's table no longer reads as live.
            Assert.Empty(Rows<T_FM_USER_C_C_TABLE>(tenant));
            Assert.Single(Rows<T_PF_COLUMN_FILTER>(tenant));
        }

        [Fact]
        public async Task FullUpdateSavesHomeDetailsAndNwUpdateMovesTheFormToTheBackPlatform()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            var code = Code("H");
            // FullUpdate saves the form together with its Nav_HomeCharts and Nav_HomeRankings
            // lists. Both charts point at the same form, so two chart rows are expected for one
            // form id.
            await Ok(tenant, "api/PF/Form/FullUpdate", new
            {
                ID = id, ORG_ID = Org, CODE = code, NAME = "home", PLATFORM_CATEGORY = 0,
                Nav_HomeCharts = new[] { new { FORM_ID = id }, new { FORM_ID = id } },
                Nav_HomeRankings = new[] { new { FORM_ID = id } },
            });
            Assert.Equal(2, Rows<T_PF_FORM_HOME_CHART>(tenant).Count(t => t.FORM_ID == id));
            Assert.Single(Rows<T_PF_FORM_HOME_RANKING>(tenant));
            // A second category-0 form is added straight to the database. This makes the paged
            // lists below tell the two forms apart once only one of them moves.
            var other = new T_PF_FORM { ID = Guid.NewGuid(), ORG_ID = Org, CODE = Code("H"), PLATFORM_CATEGORY = 0 };
            Seed(tenant, other);

            // Both forms have PLATFORM_CATEGORY 0, so OrderPaged returns none of them and
            // NWOrderPaged returns both. OrderPaged lists the category-1 forms here.
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/Form/OrderPaged", new { Limit = 10 }))["Data"]);
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/Form/NWOrderPaged", new { Limit = 10 }))["Data"]).Count);
            // NWUpdate is sent without PLATFORM_CATEGORY. The next line shows that it stores 1
            // anyway, which moves the form from the NW list to the OrderPaged list.
            await Ok(tenant, "api/PF/Form/NWUpdate", new { ID = id, ORG_ID = Org, CODE = code, NAME = "home" });
            Assert.Equal(1, Rows<T_PF_FORM>(tenant).Single(t => t.ID == id).PLATFORM_CATEGORY);
            Assert.Equal(other.ID.ToString(), (string)((JArray)(await Ok(tenant, "api/PF/Form/NWOrderPaged", new { Limit = 10 }))["Data"]).Single()["ID"]);
            Assert.Equal(id.ToString(), (string)((JArray)(await Ok(tenant, "api/PF/Form/OrderPaged", new { Limit = 10 }))["Data"]).Single()["ID"]);

            // read through the Redis cache: by id, and by code
            Assert.Equal(code, (string)(await Ok(tenant, "api/PF/Form/GetRedis", IdRule(id)))["Data"]["CODE"]);
            // GetByRedis is a GET that looks a form up by CODE within the given org and returns
            // the same row that was saved under that code.
            Assert.Equal(id.ToString(), (string)(await program.GetAsync(tenant, "api/PF/Form/GetByRedis?key=" + code + "&orgid=" + Org))["Data"]["ID"]);
            // An unknown code still succeeds, with a null or absent Data. The null-conditional
            // call covers both the JSON null token and a missing property.
            Assert.Null((await program.GetAsync(tenant, "api/PF/Form/GetByRedis?key=" + Code("none") + "&orgid=" + Org))["Data"]?.ToObject<object>());
        }

        [Fact]
        public async Task ChangeNumSwapsAFieldOfTwoRecords()
        {
            var tenant = await program.MigratedTenantAsync();
            // Before the swap, Columns[0] (F2) has NUM 2 and Columns[1] (F1) has NUM 1.
            var f = SeedForm(tenant, Org, Code("N"));
            // Keyword names the entity, Parameter1 and Parameter2 name the two row ids, and
            // Parameter3 names the field whose values are exchanged.
            await Ok(tenant, "api/PF/Form/ChangeNum", new { Keyword = "T_PF_COLUMN", Parameter1 = f.Columns[0].ID, Parameter2 = f.Columns[1].ID, Parameter3 = "NUM" });
            var columns = Rows<T_PF_COLUMN>(tenant).ToDictionary(t => t.ID, t => t.NUM);
            // After the swap the values have changed places: Columns[0] now holds 1 and Columns[1]
            // holds 2.
            Assert.Equal(1, columns[f.Columns[0].ID]);
            Assert.Equal(2, columns[f.Columns[1].ID]);
            // the key and path fields can't be swapped; unknown entities and fields are refused
            Assert.StartsWith("020008", await Error(tenant, "api/PF/Form/ChangeNum", new { Keyword = "T_PF_COLUMN", Parameter1 = f.Columns[0].ID, Parameter2 = f.Columns[1].ID, Parameter3 = "ID" }));
            Assert.StartsWith("020009", await Error(tenant, "api/PF/Form/ChangeNum", new { Keyword = "T_PF_COLUMN", Parameter1 = f.Columns[0].ID, Parameter2 = f.Columns[1].ID, Parameter3 = "NOPE" }));
            Assert.StartsWith("020006", await Error(tenant, "api/PF/Form/ChangeNum", new { Keyword = "T_NOPE", Parameter1 = "a", Parameter2 = "b", Parameter3 = "NUM" }));
            Assert.StartsWith("020005", await Error(tenant, "api/PF/Form/ChangeNum", new { Keyword = "T_PF_COLUMN" }));
        }

        [Fact]
        public async Task ExcuteSqlAndGetResultReturnsColumnsAndRows()
        {
            var tenant = await program.MigratedTenantAsync();
            // SQL_B is seeded before SQL_A, so the ORDER BY in the query, not the insert order,
            // must put SQL_A first in the rows.
            SeedForm(tenant, Org, "SQL_B");
            SeedForm(tenant, Org, "SQL_A");
            // A SELECT returns Data with Columns, the selected column names, and Rows, each row as
            // an array indexed by column position.
            var data = (await Ok(tenant, "api/PF/Form/ExcuteSqlAndGetResult", new { Keyword = "SELECT CODE, PLATFORM_CATEGORY FROM T_PF_FORM ORDER BY CODE" }))["Data"];
            Assert.Equal(new[] { "CODE", "PLATFORM_CATEGORY" }, data["Columns"].ToObject<string[]>());
            Assert.Equal(new[] { "SQL_A", "SQL_B" }, data["Rows"].Select(r => (string)r[0]));
            // A non-query statement returns RecordsAffected instead of rows. The expected 2 relies
            // on the new tenant holding only the two forms seeded above.
            var update = (await Ok(tenant, "api/PF/Form/ExcuteSqlAndGetResult", new { Keyword = "UPDATE T_PF_FORM SET NAME = 'x'" }))["Data"];
            Assert.Equal(2, (int)update["RecordsAffected"]);
            // An empty Keyword is refused with a fixed message rather than run.
            Assert.Equal("语法不允许为空", await Error(tenant, "api/PF/Form/ExcuteSqlAndGetResult", new { Keyword = "" }));
        }

        [Fact]
        public async Task GetSqlsByEntityNameScriptsEveryRowOfTheOrg()
        {
            var tenant = await program.MigratedTenantAsync();
            SeedForm(tenant, Org, "E1");
            SeedForm(tenant, Org, "E2");
            // A form in another org is seeded so the script can be shown to cover only rows of
            // OrgId: E1 and E2 appear, E3 does not.
            SeedForm(tenant, Guid.NewGuid(), "E3");
            var dst = Guid.NewGuid();
            // Parameter2 supplies an org id that is written into every generated statement, so a
            // script made from one org can be loaded into another.
            var sql = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByEntityName", new { OrgId = Org, Keyword = "T_PF_FORM", Parameter2 = dst.ToString() }))["Data"];
            // The script holds one INSERT per row, one per line, so two lines means two forms.
            var lines = sql.Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            Assert.All(lines, l => Assert.StartsWith("INSERT INTO [T_PF_FORM] (", l));
            Assert.All(lines, l => Assert.Contains("'" + dst + "'", l));
            Assert.Contains("'E1'", sql);
            Assert.DoesNotContain("'E3'", sql);
            // insert-or-update on PostgreSQL
            var upsert = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByEntityName", new { OrgId = Org, Keyword = "T_PF_FORM", Parameter1 = "4", Parameter3 = "1" }))["Data"];
            Assert.StartsWith("UPDATE \"T_PF_FORM\" SET ", upsert);
            Assert.Contains("WHERE NOT EXISTS (SELECT 1 FROM \"T_PF_FORM\" WHERE \"ID\"=", upsert);
            // an Oracle insert-or-update script opens with begin on a line of its own
            var oracle = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByEntityName", new { OrgId = Org, Keyword = "T_PF_FORM", Parameter1 = "2", Parameter3 = "1" }))["Data"];
            Assert.Equal("begin", oracle.Split('\n')[0].TrimEnd());
            // An unknown table name and a missing Keyword are refused with different messages.
            Assert.StartsWith("无效实体", await Error(tenant, "api/PF/Form/GetSqlsByEntityName", new { OrgId = Org, Keyword = "T_NOPE" }));
            Assert.Equal("请选择实体表", await Error(tenant, "api/PF/Form/GetSqlsByEntityName", new { OrgId = Org }));
        }

        [Fact]
        public async Task GetSqlsByFormIdScriptsTheFormsConfigAsTextFileOrIntoAnotherDatabase()
        {
            var tenant = await program.MigratedTenantAsync();
            var a = SeedForm(tenant, Org, Code("S"));
            var b = SeedForm(tenant, Org, Code("S"));
            // Keyword holds one form id, and the text script covers that form's eight config rows
            // and nothing of form b.
            var text = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString() }))["Data"];
            // the form, its table and edit page, 2 columns, 1 column filter, 2 edit columns
            Assert.Equal(8, text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Contains("'" + a.Columns[0].ID + "'", text);
            Assert.DoesNotContain("'" + b.Form.ID + "'", text);

            // by form codes, into a file
            var url = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Parameter7 = "1", Parameter11 = a.Form.CODE + "|" + b.Form.CODE }))["Data"];
            var file = Rows<T_PF_FILE>(tenant).Single();
            Assert.Equal("PF/File/GetFile?id=" + file.ID, url);
            // Two forms with eight config rows each give 16 statements in the stored file.
            Assert.Equal(16, System.Text.Encoding.UTF8.GetString(file.FILE_DATA).Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);

            // executed on another tenant's database
            var target = await program.MigratedTenantAsync();
            // Parameter7 "2" runs the script on the database named by the Parameter8 connection
            // string. On success, Data is a fixed message rather than the script.
            Assert.Equal("执行成功", (string)(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString(), Parameter7 = "2", Parameter8 = program.TenantConn(target) }))["Data"]);
            // The target tenant starts empty, so after the run it holds exactly a's form and a's
            // two columns under the same table id.
            Assert.Equal(a.Form.CODE, Rows<T_PF_FORM>(target).Single().CODE);
            Assert.Equal(2, Rows<T_PF_COLUMN>(target).Count(t => t.PAGE_TABLE_ID == a.Table.ID));
            // a second run reports the rows that are there already
            Assert.Contains("发生错误", (string)(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString(), Parameter7 = "2", Parameter8 = program.TenantConn(target), Parameter9 = "true" }))["Data"]);
            // stop on error ends at the first error; else every statement is tried
            int Errors(JObject result) => ((string)result["Data"]).Split("发生错误").Length - 1;
            // The rows already exist in the target, so every statement fails. With Parameter9
            // "true" execution stops after the first failure, giving 1.
            Assert.Equal(1, Errors(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString(), Parameter7 = "2", Parameter8 = program.TenantConn(target), Parameter9 = "true" })));
            // With Parameter9 "false" all eight statements are tried and each one reports its own
            // failure, giving 8.
            Assert.Equal(8, Errors(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString(), Parameter7 = "2", Parameter8 = program.TenantConn(target), Parameter9 = "false" })));

            // a backup adds the org, its admin users and its menus
            Seed(tenant, new T_FM_ORGANIZATION { ID = Org, CODE = "BK" }, new T_FM_USER { ORG_ID = Org, CODE = "BKAdmin" }, new T_FM_USER { ORG_ID = Org, CODE = "clerk" },
                new T_PF_MENU { ORG_ID = Org, MENU_FORM_ID = a.Form.ID });
            // Parameter6 "true" makes the script a backup. As the asserts show, it adds one org
            // insert, the user coded BKAdmin but not clerk, and the menu of the form, on top of
            // the form config.
            var backup = (string)(await Ok(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Keyword = a.Form.ID.ToString(), Parameter6 = "true" }))["Data"];
            Assert.Single(backup.Split('\n'), l => l.StartsWith("INSERT INTO [T_FM_ORGANIZATION]"));
            Assert.Contains("'BKAdmin'", backup);
            Assert.DoesNotContain("'clerk'", backup);
            Assert.Single(backup.Split('\n'), l => l.StartsWith("INSERT INTO [T_PF_MENU]"));
            Assert.Contains("'" + a.Columns[0].ID + "'", backup);

            // Asking to run a script without a connection string is refused.
            Assert.Equal("请设置连接字符串", await Error(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Parameter7 = "2" }));
            // The insert-or-update mode, Parameter4 "1", is refused when the script is to be run
            // directly.
            Assert.Equal("不支持插入和更新的语法类型", await Error(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Parameter4 = "1", Parameter7 = "2", Parameter8 = "x" }));
            // A code list with one unknown code fails as a whole rather than scripting the known
            // form.
            Assert.StartsWith("请检查表单编号", await Error(tenant, "api/PF/Form/GetSqlsByFormId", new { OrgId = Org, Parameter11 = a.Form.CODE + "|nope" }));
        }

        [Fact]
        public async Task InitFormConfigByNameMakesFormsFromEntitiesOrCopiesThemFromAnOrg()
        {
            var tenant = await program.MigratedTenantAsync();
            var dst = Guid.NewGuid();
            // Parameter4 is a name prefix for entity tables and Parameter3 is the org that
            // receives the generated forms. The expected set has no T_PF_FORM_HOME_HMI form,
            // although that data table exists (see PageTableUpdate), so Parameter5 removes it
            // here.
            await Ok(tenant, "api/PF/Form/InitFormConfigByName", new { OrgId = Org, Parameter2 = "0", Parameter3 = dst.ToString(), Parameter4 = "T_PF_FORM_HOME_", Parameter5 = "HMI", Parameter6 = "true" });
            var forms = Rows<T_PF_FORM>(tenant);
            Assert.Equal(new[] { "T_PF_FORM_HOME_CHART", "T_PF_FORM_HOME_RANKING", "T_PF_FORM_HOME_STATISTIC" }, forms.Select(t => t.CODE).OrderBy(t => t));
            Assert.All(forms, t => Assert.Equal(dst, t.ORG_ID));
            var chart = forms.Single(t => t.CODE == "T_PF_FORM_HOME_CHART");
            var table = Rows<T_PF_PAGE_TABLE>(tenant).Single(t => t.PAGE_FORM_ID == chart.ID);
            // Generated table columns mark FORM_ID as a default column, and generated edit columns
            // leave ORG_ID off the defaults.
            Assert.Contains(Rows<T_PF_COLUMN>(tenant), t => t.PAGE_TABLE_ID == table.ID && t.FIELD_NAME == "FORM_ID" && t.IS_DEFAULT);
            var edit = Rows<T_PF_PAGE_EDIT>(tenant).Single(t => t.PAGE_FORM_ID == chart.ID);
            Assert.Contains(Rows<T_PF_EDIT_COLUMN>(tenant), t => t.PAGE_EDIT_ID == edit.ID && t.FIELD_NAME == "ORG_ID" && !t.IS_DEFAULT);
            // a second run makes nothing twice
            await Ok(tenant, "api/PF/Form/InitFormConfigByName", new { OrgId = Org, Parameter3 = dst.ToString(), Parameter4 = "T_PF_FORM_HOME_", Parameter5 = "HMI" });
            Assert.Equal(3, Rows<T_PF_FORM>(tenant).Count);

            // copy the CHART form from that org into the current one
            await Ok(tenant, "api/PF/Form/InitFormConfigByName", new { OrgId = Org, Parameter1 = dst.ToString(), Parameter2 = "1", Parameter4 = "CHART" });
            var copy = Rows<T_PF_FORM>(tenant).Single(t => t.ORG_ID == Org);
            Assert.Equal("T_PF_FORM_HOME_CHART", copy.CODE);
            // The copy gets new ids, and its table points at the copied form, not the source. Its
            // column count equals the source table's.
            Assert.NotEqual(chart.ID, copy.ID);
            var copiedTable = Rows<T_PF_PAGE_TABLE>(tenant).Single(t => t.ORG_ID == Org);
            Assert.Equal(copy.ID, copiedTable.PAGE_FORM_ID);
            Assert.Equal(Rows<T_PF_COLUMN>(tenant).Count(t => t.PAGE_TABLE_ID == table.ID), Rows<T_PF_COLUMN>(tenant).Count(t => t.PAGE_TABLE_ID == copiedTable.ID));
            // An unresolvable source org is refused with a message prefix.
            Assert.StartsWith("来源组织不存在", await Error(tenant, "api/PF/Form/InitFormConfigByName", new { OrgId = Org, Keyword = "nope", Parameter2 = "1" }));
        }

        [Fact]
        public async Task OrgsAreInitialisedAndSynchronisedFromAnotherOrg()
        {
            var tenant = await program.MigratedTenantAsync();
            var src = new T_FM_ORGANIZATION { ID = Guid.NewGuid(), CODE = Code("SRC") };
            var dst1 = new T_FM_ORGANIZATION { ID = Guid.NewGuid(), CODE = Code("D1") };
            var dst2 = new T_FM_ORGANIZATION { ID = Guid.NewGuid(), CODE = Code("D2") };
            // The source org gets a base config so the later new-org sync can be checked for
            // copying SYS_NAME.
            Seed(tenant, src, dst1, dst2, new T_FM_ORGANIZATION { ID = Org, CODE = Code("APP") },
                new T_FM_BASE_CONFIG { ORG_ID = src.ID, SYS_NAME = "src system", TEL = "1" });
            var f = SeedForm(tenant, src.ID, Code("O"));
            Seed(tenant, new T_PF_MENU { ID = Guid.NewGuid(), ORG_ID = src.ID, MENU_FORM_ID = f.Form.ID });

            // Keyword is the source org's CODE and Parameter1 the target org's id. The form, its
            // table with two columns and the menu are copied with new ids, and their links are
            // rewired to the copies.
            await Ok(tenant, "api/PF/Form/InitOrgBySrcOrg", new { OrgId = Org, Keyword = src.CODE, Parameter1 = dst1.ID.ToString() });
            var form = Rows<T_PF_FORM>(tenant).Single(t => t.ORG_ID == dst1.ID);
            Assert.Equal(f.Form.CODE, form.CODE);
            var table = Rows<T_PF_PAGE_TABLE>(tenant).Single(t => t.ORG_ID == dst1.ID);
            Assert.Equal(form.ID, table.PAGE_FORM_ID);
            Assert.Equal(2, Rows<T_PF_COLUMN>(tenant).Count(t => t.PAGE_TABLE_ID == table.ID));
            Assert.Equal(form.ID, Rows<T_PF_MENU>(tenant).Single(t => t.ORG_ID == dst1.ID).MENU_FORM_ID);

            // a column changed in the source org after a time is synchronised to the copy
            var since = DateTime.Now;
            using (var db = Db(tenant))
            {
                var column = db.Set<T_PF_COLUMN>().Single(t => t.ID == f.Columns[0].ID);
                column.LABEL = "renamed";
                // MODIFY_TIME is set by hand because the sync picks rows by modification time, not
                // by comparing values.
                column.MODIFY_TIME = DateTime.Now;
                db.SaveChanges();
            }
            // Parameter2 is the start of the window, formatted to whole seconds. One second is
            // taken off so the cutoff sits before the edit made just above.
            await Ok(tenant, "api/PF/Form/SynchFormConfigByOrg", new { Keyword = src.ID.ToString(), Parameter1 = dst1.ID.ToString(), Parameter2 = since.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss") });
            var columns = Rows<T_PF_COLUMN>(tenant).Where(t => t.PAGE_TABLE_ID == table.ID).ToList();
            Assert.Equal(2, columns.Count);
            // Columns[0] of the source is F2, so the copy's F2 takes the new label. The count
            // stays at 2, which shows the sync updated the matching copy instead of adding one.
            Assert.Equal("renamed", columns.Single(t => t.FIELD_NAME == "F2").LABEL);

            // a new org: its admin users and roles, the config and the base config
            await Ok(tenant, "api/PF/Form/SynchFormConfigByOrg", new { Keyword = src.ID.ToString(), Parameter1 = dst2.ID.ToString(), Parameter3 = "true" });
            Assert.Equal(new[] { dst2.CODE + "Admin", dst2.CODE + "System" }, Rows<T_FM_USER>(tenant).Where(t => t.ORG_ID == dst2.ID).Select(t => t.CODE).OrderBy(t => t));
            Assert.Equal(3, Rows<T_FM_ROLE>(tenant).Count(t => t.ORG_ID == dst2.ID && t.ROLE_TYPE == 99));
            Assert.Equal(3, Rows<T_FM_USER_BELONG_ROLE>(tenant).Count(t => t.ORG_ID == dst2.ID));
            Assert.Single(Rows<T_PF_FORM>(tenant), t => t.ORG_ID == dst2.ID);
            Assert.Equal("src system", Rows<T_FM_BASE_CONFIG>(tenant).Single(t => t.ORG_ID == dst2.ID).SYS_NAME);

            // A sync of an existing org without a start time is refused, and so is a sync without
            // any target org.
            Assert.Equal("请填写开始时间", await Error(tenant, "api/PF/Form/SynchFormConfigByOrg", new { Keyword = src.ID.ToString(), Parameter1 = dst1.ID.ToString() }));
            Assert.Equal("目标组织列表不允许为空", await Error(tenant, "api/PF/Form/SynchFormConfigByOrg", new { Keyword = src.ID.ToString() }));
        }

        [Fact]
        public async Task EditPageConfigIsReadWithSubPagesCachedAndClearedFromRedis()
        {
            var tenant = await program.MigratedTenantAsync();
            var f = SeedForm(tenant, Org, Code("P"));
            // A child edit page linked by PARENT_ID with a navigation property, which should show
            // up in Nav_SubPageEdits under NavFields.
            var sub = new T_PF_PAGE_EDIT { ID = Guid.NewGuid(), ORG_ID = Org, PAGE_FORM_ID = f.Form.ID, PARENT_ID = f.Edit.ID, NAV_PROPERTY = "Nav_Details" };
            // The custom edit column is seeded before the first read, yet Nav_Columns lists only
            // E1 and E2, so custom columns are left out of that list.
            Seed(tenant, sub,
                new T_PF_EDIT_COLUMN { ORG_ID = Org, PAGE_EDIT_ID = f.Edit.ID, FIELD_NAME = "custom", IS_CUSTOM = true },
                new T_PF_BTN { ORG_ID = Org, PAGE_ID = f.Edit.ID, NUM = 2, LABEL = "b2" }, new T_PF_BTN { ORG_ID = Org, PAGE_ID = f.Edit.ID, NUM = 1, LABEL = "b1" },
                new T_PF_PAGE_EDIT_PANEL { ORG_ID = Org, PAGE_EDIT_ID = f.Edit.ID, LABEL = "panel" });
            var body = new { OrgId = Org, Keyword = f.Form.CODE };
            var data = (await Ok(tenant, "api/PF/PageEdit/GetEditPageConfigInfo", body))["Data"];
            Assert.Equal(f.Form.ID.ToString(), (string)data["Nav_Form"]["ID"]);
            Assert.Equal(new[] { "E1", "E2" }, data["Nav_PageEdit"]["Nav_Columns"].Select(c => (string)c["FIELD_NAME"]).OrderBy(t => t));
            // b2 is seeded before b1 but comes back second, so buttons are ordered by NUM.
            Assert.Equal(new[] { "b1", "b2" }, data["Nav_PageEdit"]["Nav_Btns"].Select(c => (string)c["LABEL"]));
            Assert.Single(data["Nav_PageEdit"]["Nav_EditPanels"]);
            Assert.Equal("Nav_Details", (string)data["Nav_SubPageEdits"].Single()["NavFields"]);

            // cached: a new column shows only after the form config is cleared from Redis
            Seed(tenant, new T_PF_EDIT_COLUMN { ORG_ID = Org, PAGE_EDIT_ID = f.Edit.ID, FIELD_NAME = "E3" });
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/PageEdit/GetEditPageConfigInfo", body))["Data"]["Nav_PageEdit"]["Nav_Columns"]).Count);
            // After the form config is removed from Redis, the next read rebuilds it and shows E1,
            // E2 and E3.
            await Ok(tenant, "api/PF/Form/ClearFromRedis", new { });
            Assert.Equal(3, ((JArray)(await Ok(tenant, "api/PF/PageEdit/GetEditPageConfigInfo", body))["Data"]["Nav_PageEdit"]["Nav_Columns"]).Count);
            // An unknown form code succeeds with null Data.
            Assert.Null((await Ok(tenant, "api/PF/PageEdit/GetEditPageConfigInfo", new { OrgId = Org, Keyword = Code("none") }))["Data"]?.ToObject<object>());
        }

        [Fact]
        public async Task EditPageConfigOfAPageCodeIsThatPage()
        {
            var tenant = await program.MigratedTenantAsync();
            var f = SeedForm(tenant, Org, Code("P"));
            var other = new T_PF_PAGE_EDIT { ID = Guid.NewGuid(), ORG_ID = Org, PAGE_FORM_ID = f.Form.ID, CODE = Code("O") };
            Seed(tenant, other);
            // Both edit pages belong to the same form. Parameter1 selects one page by its CODE,
            // and the nested Nav_PageEdit.Nav_PageEdit carries that page's id.
            foreach (var page in new[] { f.Edit, other })
                Assert.Equal(page.ID.ToString(), (string)(await Ok(tenant, "api/PF/PageEdit/GetEditPageConfigInfo", new { OrgId = Org, Keyword = f.Form.CODE, Parameter1 = page.CODE }))["Data"]["Nav_PageEdit"]["Nav_PageEdit"]["ID"]);
        }

        [Fact]
        public async Task PageEditUpdateMakesEditColumnsFromTheEntity()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            // EDIT_NAME names an entity, and saving the page generates one edit column per field
            // of it. FORM_ID is marked as a default column and CREATE_TIME is not.
            await Ok(tenant, "api/PF/PageEdit/Update", new { ID = id, ORG_ID = Org, EDIT_NAME = "T_PF_FORM_HOME_CHART" });
            var columns = Rows<T_PF_EDIT_COLUMN>(tenant).Where(t => t.PAGE_EDIT_ID == id).ToList();
            Assert.True(columns.Single(t => t.FIELD_NAME == "FORM_ID").IS_DEFAULT);
            Assert.False(columns.Single(t => t.FIELD_NAME == "CREATE_TIME").IS_DEFAULT);
            // saving it again adds none
            await Ok(tenant, "api/PF/PageEdit/Update", new { ID = id, ORG_ID = Org, EDIT_NAME = "T_PF_FORM_HOME_CHART" });
            Assert.Equal(columns.Count, Rows<T_PF_EDIT_COLUMN>(tenant).Count(t => t.PAGE_EDIT_ID == id));
        }

        [Fact]
        public async Task EditUserCustomConfigIsSavedAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            var f = SeedForm(tenant, Org, Code("U"));
            var read = new { OrgId = Org, Keyword = f.Edit.ID.ToString(), Parameter1 = Me.ToString() };
            // Before anything is saved, the user has no custom columns and Nav_CustomCols is null.
            Assert.Null((await Ok(tenant, "api/PF/PageEdit/GetUserCustomConfigInfo", read))["Data"]["Nav_CustomCols"]?.ToObject<object>());
            // One save stores both the hidden-column list, E1 by id, and the per-user label and
            // order overrides, here for E2.
            await Ok(tenant, "api/PF/PageEdit/SaveUserCustomConfigInfo", new
            {
                OrgId = Org, UserId = Me, PageEditId = f.Edit.ID,
                HiddenEditColumnIds = new[] { f.EditColumns[0].ID.ToString() },
                EditColumns = new[] { new { EDIT_COLUMN_ID = f.EditColumns[1].ID, LABEL = "mine", NUM = 5 } },
            });
            var data = (await Ok(tenant, "api/PF/PageEdit/GetUserCustomConfigInfo", read))["Data"];
            Assert.Equal("E1", (string)data["Nav_CustomHiddenEditCols"].Single()["Nav_EditColumn"]["FIELD_NAME"]);
            Assert.Equal("mine", (string)data["Nav_CustomCols"].Single()["LABEL"]);
            Assert.Equal("E2", (string)data["Nav_CustomCols"].Single()["Nav_EditColumn"]["FIELD_NAME"]);

            // saving without the hidden column and with another label removes and changes them
            await Ok(tenant, "api/PF/PageEdit/SaveUserCustomConfigInfo", new
            {
                OrgId = Org, UserId = Me, PageEditId = f.Edit.ID,
                EditColumns = new[] { new { EDIT_COLUMN_ID = f.EditColumns[1].ID, LABEL = "again", NUM = 6 } },
            });
            data = (await Ok(tenant, "api/PF/PageEdit/GetUserCustomConfigInfo", read))["Data"];
            Assert.Empty((JArray)data["Nav_CustomHiddenEditCols"]);
            Assert.Equal("again", (string)data["Nav_CustomCols"].Single()["LABEL"]);
            // The second save changed the existing override row rather than adding a row, so the
            // table holds one row. The hidden list comes back empty instead of null.
            Assert.Single(Rows<T_FM_USER_C_C_EDIT_COL>(tenant));
            // no user: nothing
            Assert.Null((await Ok(tenant, "api/PF/PageEdit/GetUserCustomConfigInfo", new { OrgId = Org, Keyword = f.Edit.ID.ToString() }))["Data"]?.ToObject<object>());
        }

        [Fact]
        public async Task TablePageConfigHasColumnsButtonsPanelsAndSubTables()
        {
            var tenant = await program.MigratedTenantAsync();
            var f = SeedForm(tenant, Org, Code("T"));
            var child = new T_PF_PAGE_TABLE { ID = Guid.NewGuid(), ORG_ID = Org, PAGE_FORM_ID = f.Form.ID, PARENT_ID = f.Table.ID, CODE = "child" };
            // Buttons are split by BTN_FUN_TYPE: type 1 tied to the table feeds Btns and type 0
            // feeds RowBtns. Only panels with IS_DISPLAY set are returned.
            Seed(tenant, child,
                new T_PF_BTN { ORG_ID = Org, PAGE_ID = f.Table.ID, PAGE_TABLE_ID = f.Table.ID, BTN_FUN_TYPE = 1, LABEL = "form" },
                new T_PF_BTN { ORG_ID = Org, PAGE_ID = f.Table.ID, BTN_FUN_TYPE = 0, LABEL = "row" },
                new T_PF_PAGE_TABLE_PANEL { ORG_ID = Org, PAGE_TABLE_ID = f.Table.ID, LABEL = "shown", IS_DISPLAY = true },
                new T_PF_PAGE_TABLE_PANEL { ORG_ID = Org, PAGE_TABLE_ID = f.Table.ID, LABEL = "hidden" },
                new T_PF_TABLE_PARAMS { ORG_ID = Org, PAGE_TABLE_ID = f.Table.ID });
            var data = (await Ok(tenant, "api/PF/PageTable/GetTablePageConfigInfo", IdRule(f.Table.ID)))["Data"];
            // Columns come back ordered by NUM, F1 then F2. Index 1 is therefore F2, the column
            // that carries the seeded filter.
            Assert.Equal(new[] { "F1", "F2" }, data["Nav_Columns"].Select(c => (string)c["FIELD_NAME"]));
            Assert.Single(data["Nav_Columns"][1]["Nav_Filters"]);
            Assert.Equal("form", (string)data["Btns"].Single()["LABEL"]);
            Assert.Equal("row", (string)data["RowBtns"].Single()["LABEL"]);
            Assert.Equal("shown", (string)data["Nav_TablePanels"].Single()["LABEL"]);
            Assert.Single(data["TableParams"]);
            // HasChildren is true because the child table points at this table through PARENT_ID.
            // The child has no children, so its own flag is false.
            Assert.True((bool)data["HasChildren"]);
            Assert.Equal(f.Form.CODE, (string)data["Nav_Form"]["CODE"]);
            Assert.False((bool)(await Ok(tenant, "api/PF/PageTable/GetTablePageConfigInfo", IdRule(child.ID)))["Data"]["HasChildren"]);
            // An unknown table id is refused with a code prefix rather than null Data.
            Assert.StartsWith("020015", await Error(tenant, "api/PF/PageTable/GetTablePageConfigInfo", IdRule(Guid.NewGuid())));

            // the form's root tables, and the children of a table
            var tables = await Ok(tenant, "api/PF/PageTable/GetTablePageTables", new { OrgId = Org, Keyword = f.Form.CODE });
            Assert.Equal(f.Table.ID.ToString(), (string)tables["Data"]["Nav_Tables"].Single()["ID"]);
            tables = await Ok(tenant, "api/PF/PageTable/GetTablePageTables", new { OrgId = Org, Keyword = f.Form.CODE, Parameter1 = f.Table.ID.ToString() });
            Assert.Equal("child", (string)tables["Data"]["Nav_Tables"].Single()["CODE"]);
        }

        [Fact]
        public async Task PageTableUpdateMakesColumnsFromTheDataTable()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            // DATA_TABLE names the entity whose fields become columns, and TABLE_NAME is copied
            // onto each generated column.
            await Ok(tenant, "api/PF/PageTable/Update", new { ID = id, ORG_ID = Org, DATA_TABLE = "T_PF_FORM_HOME_HMI", TABLE_NAME = "hmi" });
            var columns = Rows<T_PF_COLUMN>(tenant).Where(t => t.PAGE_TABLE_ID == id).ToList();
            Assert.Contains(columns, t => t.FIELD_NAME == "FORM_ID" && t.IS_DEFAULT && t.TABLE_NAME == "hmi");
            // A later save without TABLE_NAME adds no columns but does store the new CODE.
            await Ok(tenant, "api/PF/PageTable/Update", new { ID = id, ORG_ID = Org, DATA_TABLE = "T_PF_FORM_HOME_HMI", CODE = "x" });
            Assert.Equal(columns.Count, Rows<T_PF_COLUMN>(tenant).Count(t => t.PAGE_TABLE_ID == id));
            Assert.Equal("x", Rows<T_PF_PAGE_TABLE>(tenant).Single().CODE);
        }

        [Fact]
        public async Task TableUserCustomConfigAndPageSizeAreSavedAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            var f = SeedForm(tenant, Org, Code("C"));
            var read = new { OrgId = Org, Keyword = f.Table.ID.ToString(), Parameter1 = Me.ToString() };
            // Saves the hidden list, Columns[0] which is F2, and two label overrides. The page
            // size is saved by a separate endpoint.
            await Ok(tenant, "api/PF/PageTable/SaveUserCustomConfigInfo", new
            {
                OrgId = Org, UserId = Me, PageTableId = f.Table.ID,
                HiddenColumnIds = new[] { f.Columns[0].ID.ToString() },
                Columns = new[] { new { COLUMN_ID = f.Columns[1].ID, LABEL = "mine", NUM = 5 }, new { COLUMN_ID = f.Columns[0].ID, LABEL = "other", NUM = 6 } },
            });
            await Ok(tenant, "api/PF/PageTable/SaveUserCustomConfigInfoForPageSize", new { OrgId = Org, UserId = Me, PageTableId = f.Table.ID, DefaultPageSize = 50 });
            var data = (await Ok(tenant, "api/PF/PageTable/GetUserCustomConfigInfo", read))["Data"];
            Assert.Equal("F2", (string)data["Nav_CustomHiddenCols"].Single()["FIELD_NAME"]);
            Assert.Equal(new[] { "mine", "other" }, data["Nav_CustomCols"].Select(c => (string)c["LABEL"]).OrderBy(t => t));
            // The page size is read back through the same user config as the columns.
            Assert.Equal(50, (int)data["DefaultPageSize"]);
            Assert.Equal("F2", (string)(await Ok(tenant, "api/PF/PageTable/GetTablePageHiddenInfo", read))["Data"]["Nav_CustomHiddenCols"].Single()["FIELD_NAME"]);

            // saving again without the hidden column and with one column
            await Ok(tenant, "api/PF/PageTable/SaveUserCustomConfigInfo", new
            {
                OrgId = Org, UserId = Me, PageTableId = f.Table.ID,
                Columns = new[] { new { COLUMN_ID = f.Columns[1].ID, LABEL = "again", NUM = 5 } },
            });
            data = (await Ok(tenant, "api/PF/PageTable/GetUserCustomConfigInfo", read))["Data"];
            // Saving without a hidden list leaves no hidden columns, returned here as null rather
            // than an empty array. The page size set earlier survives the column save.
            Assert.Null(data["Nav_CustomHiddenCols"]?.ToObject<object>());
            Assert.Equal("again", (string)data["Nav_CustomCols"].Single()["LABEL"]);
            Assert.Equal(50, (int)data["DefaultPageSize"]);

            // For table pages, a missing user id and a missing table id are refused with their own
            // messages.
            Assert.Equal("用户ID不允许为空", await Error(tenant, "api/PF/PageTable/GetUserCustomConfigInfo", new { OrgId = Org, Keyword = f.Table.ID.ToString() }));
            Assert.Equal("Table ID不允许为空", await Error(tenant, "api/PF/PageTable/GetTablePageHiddenInfo", new { OrgId = Org, Parameter1 = Me.ToString() }));
        }
    }
}
