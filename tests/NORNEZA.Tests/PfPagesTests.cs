/*
 * Integration tests that call the PF page-configuration endpoints over HTTP for a migrated tenant
 * and check the JSON replies or read the tenant's tables directly. Each test seeds rows with Seed,
 * calls the endpoints through Ok or the program's GetAsync and PostAsync, and then reads the
 * stored rows back through Rows. Together they cover listing and paging, cascading deletes of
 * columns and trees, swapping column numbers, building the tree page configuration, and preparing,
 * handing out, dropping and releasing code-rule serials.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 005's page configuration controllers of api/PF: columns, code rules, tree pages.
    /// </summary>
    [Collection("Program")]
    public class PfPagesTests : ProgramTestBase
    {
        public PfPagesTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Opens a fresh context for each call and reads without tracking, so the rows reflect what
        /// the endpoints committed. It returns every row, including those flagged IS_DELETED, which
        /// is why callers filter on that flag themselves.
        /// </summary>
        private List<T> Rows<T>(string tenant) where T : class
        {
            using var db = Db(tenant);
            return db.Set<T>().AsNoTracking().ToList();
        }

        /// <summary>
        /// Builds a query body whose filter group holds one rule on the ID field, the shape that
        /// Get expects in these tests.
        /// </summary>
        private static object IdRule(string id) => new { FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredAndRead()
        {
            // The exact counts below assume that the tenant has no earlier rows in these three
            // tables.
            var tenant = await program.MigratedTenantAsync();
            foreach (var route in new[] { "Column", "CodeRule", "PageTree" })
            {
                var api = "api/PF/" + route + "/";
                // Three new ids, so each Update call below creates a new row instead of changing
                // an existing one.
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() }.Select(t => t.ToString()).ToArray();
                foreach (var id in ids)
                    await Ok(tenant, api + "Update", new { ID = id });
                Assert.Equal(3, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(3, ((JArray)(await Ok(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // With Limit 2 over three rows, the first page holds two rows while TotalCount
                // still reports all three.
                var page = await Ok(tenant, api + "Paged", new { Limit = 2 });
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(3, (int)page["TotalCount"]);
                // PageIndex 2 with Limit 2 skips two of the three rows and leaves one, so page
                // indexes start at 1.
                Assert.Single((JArray)(await Ok(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["Data"]);
                Assert.Equal(ids[1], (string)(await Ok(tenant, api + "Get", IdRule(ids[1])))["Data"]["ID"]);
                // Delete takes one id in the query string, while BatchDelete takes a
                // comma-separated list. Once both have run, Entities lists nothing, so deleted
                // rows are left out of listings.
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"]);
                Assert.Empty((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]);
            }
            // a malformed column id
            Assert.False((bool)(await program.GetAsync(tenant, "api/PF/Column/Delete?id=x"))["IsSuccessful"]);
        }

        [Fact]
        public async Task ColumnDeleteRemovesTheRowsThatNameTheColumn()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid gone = Guid.NewGuid(), kept = Guid.NewGuid();
            // Each column gets a filter row, but the two user configuration column rows point only
            // at the column being deleted.
            Seed(tenant, new T_PF_COLUMN { ID = gone }, new T_PF_COLUMN { ID = kept },
                new T_PF_COLUMN_FILTER { COLUMN_ID = gone }, new T_PF_COLUMN_FILTER { COLUMN_ID = kept },
                new T_FM_USER_CUSTOM_CONFIG_H_COL { COLUMN_ID = gone }, new T_FM_USER_C_C_TABLE_COL { COLUMN_ID = gone });
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/Column/Delete?id=" + gone))["IsSuccessful"]);
            // Only the kept column's filter survives, so Delete reaches every row that names the
            // deleted column and no others.
            Assert.Equal(new[] { kept }, Rows<T_PF_COLUMN_FILTER>(tenant).Where(t => !t.IS_DELETED).Select(t => t.COLUMN_ID));
            Assert.DoesNotContain(Rows<T_FM_USER_CUSTOM_CONFIG_H_COL>(tenant), t => !t.IS_DELETED);
            Assert.DoesNotContain(Rows<T_FM_USER_C_C_TABLE_COL>(tenant), t => !t.IS_DELETED);
            Assert.Equal(new[] { kept }, Rows<T_PF_COLUMN>(tenant).Where(t => !t.IS_DELETED).Select(t => t.ID));
        }

        [Fact]
        public async Task ColumnChangeNumSwapsTheNumbers()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            Seed(tenant, new T_PF_COLUMN { ID = a, NUM = 3, LABEL = "A" }, new T_PF_COLUMN { ID = b, NUM = 7, LABEL = "B" });
            // The swap exchanges NUM only: a goes from 3 to 7 and b from 7 to 3, while each label
            // stays with its own row.
            await Ok(tenant, "api/PF/Column/ChangeNum", new { Parameter1 = a.ToString(), Parameter2 = b.ToString() });
            var cols = Rows<T_PF_COLUMN>(tenant).ToDictionary(t => t.ID);
            Assert.Equal((7, "A"), (cols[a].NUM, cols[a].LABEL));
            Assert.Equal((3, "B"), (cols[b].NUM, cols[b].LABEL));
            // A call without Parameter2 fails. It is sent through PostAsync so that the
            // unsuccessful reply can be inspected.
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/Column/ChangeNum", new { Parameter1 = a.ToString() }))["IsSuccessful"]);
        }

        [Fact]
        public async Task PageTreeDeleteRemovesTheTreeWithItsColumns()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid gone = Guid.NewGuid(), kept = Guid.NewGuid();
            // The tree being deleted owns two tree columns and the kept tree owns one.
            Seed(tenant, new T_PF_PAGE_TREE { ID = gone }, new T_PF_PAGE_TREE { ID = kept },
                new T_PF_TREE_COLUMN { PAGE_TREE_ID = gone }, new T_PF_TREE_COLUMN { PAGE_TREE_ID = gone }, new T_PF_TREE_COLUMN { PAGE_TREE_ID = kept });
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/PageTree/Delete?id=" + gone))["IsSuccessful"]);
            Assert.Equal(new[] { kept }, Rows<T_PF_TREE_COLUMN>(tenant).Where(t => !t.IS_DELETED).Select(t => t.PAGE_TREE_ID));
            Assert.Equal(new[] { kept }, Rows<T_PF_PAGE_TREE>(tenant).Where(t => !t.IS_DELETED).Select(t => t.ID));
            // a tree that isn't there
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/PageTree/Get", IdRule(gone.ToString())))["IsSuccessful"]);
        }

        [Fact]
        public async Task PageTreeConfigInfoGathersTheFormsTreeColumnsButtonsAndPictureFilters()
        {
            var tenant = await program.MigratedTenantAsync();
            Guid form = Guid.NewGuid(), tree = Guid.NewGuid(), other = Guid.NewGuid(), pic = Guid.NewGuid(), filter = Guid.NewGuid();
            // A unique code keeps the Keyword lookup from matching forms left by other tests.
            var code = "TREE" + Guid.NewGuid().ToString("N");
            // The tree is linked to the form by PAGE_FORM_ID, and buttons are linked to the tree
            // by PAGE_ID. The columns and button of the other tree must not appear in the result.
            Seed(tenant, new T_PF_FORM { ID = form, CODE = code, ORG_ID = Org }, new T_PF_PAGE_TREE { ID = tree, PAGE_FORM_ID = form }, new T_PF_PAGE_TREE { ID = other },
                new T_PF_TREE_COLUMN { PAGE_TREE_ID = tree, NUM = 2, ORG_ID = Org }, new T_PF_TREE_COLUMN { PAGE_TREE_ID = tree, NUM = 1, ORG_ID = Org }, new T_PF_TREE_COLUMN { PAGE_TREE_ID = other, ORG_ID = Org },
                new T_PF_BTN { PAGE_ID = tree, LABEL = "add", ORG_ID = Org }, new T_PF_BTN { PAGE_ID = other, LABEL = "x", ORG_ID = Org },
                new NORNEZA.BaseData.Domain.Entities.BD.T_BD_PICTURE { ID = pic, CODE = "P1" },
                new T_PF_PIC_FILTER { ID = filter, PAGE_FORM_ID = form, PICTURE_ID = pic, NUM = 1 },
                new T_PF_PIC_FILTER_DETAIL { PIC_FILTER_ID = filter, NAME = "STATUS", VALUE = "1" });
            // Without a Keyword the endpoint has no form to look up and reports failure.
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/PageTree/GetTreePageConfigInfo", new { }))["IsSuccessful"]);
            var model = (await Ok(tenant, "api/PF/PageTree/GetTreePageConfigInfo", new { Keyword = code }))["Data"];
            Assert.Equal(code, (string)model["Nav_Form"]["CODE"]);
            Assert.Equal(tree.ToString(), (string)model["Nav_PageTree"]["ID"]);
            // The tree columns are seeded with NUM 2 and then 1 but come back as 1 and then 2, so
            // the result is ordered by NUM.
            Assert.Equal(new[] { 1, 2 }, model["Nav_Columns"].Select(t => (int)t["NUM"]));
            Assert.Equal("add", (string)model["Nav_Btns"].Single()["LABEL"]);
            var pf = model["Nav_PicFilter"].Single();
            Assert.Equal("P1", (string)pf["Nav_Picture"]["CODE"]);
            Assert.Equal("STATUS", (string)pf["Nav_PicFilterDetail"].Single()["NAME"]);
        }

        [Fact]
        public async Task CodeRuleGenSerialPreparesFreeSerialsThatCodesTakeFirst()
        {
            var tenant = await program.MigratedTenantAsync();
            var org = Guid.NewGuid();
            // Serials start with the prefix P followed by today's date in the rule's yyMMdd
            // format, and each ends in a three-digit number because SERIAL_LEN is 3.
            var head = "P" + DateTime.Now.ToString("yyMMdd");
            Seed(tenant, new T_PF_CODE_RULE { ORG_ID = org, CODE_TYPE = 5, PREFIX = "P", DATE_FORMAT = "yyMMdd", SERIAL_LEN = 3 },
                new T_PF_CODE_RULE_SERIAL { ORG_ID = org, CODE_TYPE = 5, SERIAL = head + "004", STATUS = 1 });
            // Keyword is the number of serials to prepare. A value of "0" gives false in Data, and
            // "2" gives true.
            Assert.False((bool)(await Ok(tenant, "api/PF/CodeRule/GenSerial", new { OrgId = org, Keyword = "0" }))["Data"]);
            Assert.True((bool)(await Ok(tenant, "api/PF/CodeRule/GenSerial", new { OrgId = org, Keyword = "2" }))["Data"]);
            var free = Rows<T_PF_CODE_RULE_SERIAL>(tenant).Where(t => t.STATUS == 0).Select(t => t.SERIAL).OrderBy(t => t);
            // The new free serials continue after the highest existing one, which is already in
            // use: after 004 come 005 and 006.
            Assert.Equal(new[] { head + "005", head + "006" }, free);
            // GenSystemCode hands out the lowest free serial, 005, and takes it out of the free
            // pool, leaving only 006 free.
            Assert.Equal(head + "005", (string)(await Ok(tenant, "api/PF/CodeRule/GenSystemCode", new { OrgId = org, CodeType = 5, Count = 1 }))["Data"]);
            Assert.Equal(1, Rows<T_PF_CODE_RULE_SERIAL>(tenant).Count(t => t.STATUS == 0));
        }

        [Fact]
        public async Task CodeRuleRunPreparesSerialsOfEveryRule()
        {
            var tenant = await program.MigratedTenantAsync();
            // These rules set no date format or serial length, so only the prefix is checked.
            Seed(tenant, new T_PF_CODE_RULE { CODE_TYPE = 1, PREFIX = "A" }, new T_PF_CODE_RULE { CODE_TYPE = 2, PREFIX = "B" });
            await Ok(tenant, "api/PF/CodeRule/Run", new { });
            var serials = Rows<T_PF_CODE_RULE_SERIAL>(tenant);
            // Run prepares ten free serials for each rule, and each serial starts with that rule's
            // prefix.
            Assert.Equal(10, serials.Count(t => t.CODE_TYPE == 1 && t.STATUS == 0 && t.SERIAL.StartsWith("A")));
            Assert.Equal(10, serials.Count(t => t.CODE_TYPE == 2 && t.STATUS == 0 && t.SERIAL.StartsWith("B")));
        }

        [Fact]
        public async Task CodeRuleCheckDropsFreeSerialsOfEarlierDays()
        {
            var tenant = await program.MigratedTenantAsync();
            // Today's date in yyyyMMdd, the same format as SERIAL_DATE.
            var today = DateTime.Now.ToString("yyyyMMdd");
            Seed(tenant, new T_PF_CODE_RULE_SERIAL { SERIAL = "old", SERIAL_DATE = "20000101", STATUS = 0 },
                new T_PF_CODE_RULE_SERIAL { SERIAL = "used", SERIAL_DATE = "20000101", STATUS = 1 },
                new T_PF_CODE_RULE_SERIAL { SERIAL = "new", SERIAL_DATE = today, STATUS = 0 });
            await Ok(tenant, "api/PF/CodeRule/Check", new { });
            // Rows here includes flagged rows, so "old" has been removed outright. Only free
            // serials of earlier days are dropped, and "used" stays even though its date is old.
            Assert.Equal(new[] { "new", "used" }, Rows<T_PF_CODE_RULE_SERIAL>(tenant).Select(t => t.SERIAL).OrderBy(t => t));
        }

        [Fact]
        public async Task CodeRuleReleasePreUseSerialFreesTheNamedReservedSerials()
        {
            var tenant = await program.MigratedTenantAsync();
            var org = Guid.NewGuid();
            Seed(tenant, new T_PF_CODE_RULE_SERIAL { ORG_ID = org, CODE_TYPE = 1, SERIAL = "A01", STATUS = 1 },
                new T_PF_CODE_RULE_SERIAL { ORG_ID = org, CODE_TYPE = 1, SERIAL = "A02", STATUS = 1 },
                new T_PF_CODE_RULE_SERIAL { ORG_ID = org, CODE_TYPE = 2, SERIAL = "A01", STATUS = 1 },
                new T_PF_CODE_RULE_SERIAL { ORG_ID = org, CODE_TYPE = 2, SERIAL = "B05", STATUS = 1 });
            // Without a Keyword nothing is released and Data is false.
            Assert.False((bool)(await Ok(tenant, "api/PF/CodeRule/ReleasePreUseSerial", new { OrgId = org }))["Data"]);
            // Keyword holds CODE_TYPE:SERIAL pairs separated by semicolons. The entry "bad" has no
            // colon and is skipped without failing the call.
            await Ok(tenant, "api/PF/CodeRule/ReleasePreUseSerial", new { OrgId = org, Keyword = "1:A01;2:B05;bad" });
            var free = Rows<T_PF_CODE_RULE_SERIAL>(tenant).Where(t => t.STATUS == 0).Select(t => t.CODE_TYPE + t.SERIAL).OrderBy(t => t);
            // Type and serial are joined for comparison, so type 1 with A01 becomes "1A01". Type
            // 2's A01 and type 1's A02 stay reserved because each pair matches both type and
            // serial.
            Assert.Equal(new[] { "1A01", "2B05" }, free);
        }
    }
}
