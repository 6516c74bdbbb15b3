/*
 * Exercises CommonService filtering, sorting, paging, tree building and deletes directly, without
 * HTTP, against a private SQLite file. xUnit constructs the class for every test. The constructor
 * migrates a new database and seeds four units: KG Kilogram, G Gram and L with no name in OrgA,
 * and M Metre in OrgB. Every test therefore starts from those four rows, and Dispose clears the
 * pools and deletes the file. Codes runs GetEntities and returns codes in result order. Only the
 * last test uses the program fixture, to reach a tenant database the program created.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Migrations;

namespace NORNEZA.Tests
{
    /// <summary>
    /// The filter, sort, paging and delete rules that every controller rests on.
    /// </summary>
    [Collection("Program")]
    public class QueryRuleTests : IDisposable
    {
        private static readonly Guid OrgA = Guid.NewGuid();
        private static readonly Guid OrgB = Guid.NewGuid();
        /// <summary>
        /// A new file name per instance, so tests never share a database.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "norneza-rules-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly MigrationContext context;
        private readonly CommonService service;
        private readonly ProgramFixture program;

        public QueryRuleTests(ProgramFixture program)
        {
            this.program = program;
            context = new MigrationContext("Data Source=" + file);
            context.Database.Migrate();
            service = new CommonService(new Repository(context), null);
            foreach (var (code, name, org) in new[] { ("KG", "Kilogram", OrgA), ("G", "Gram", OrgA), ("M", "Metre", OrgB), ("L", null, OrgA) })
                service.AddEntityNoCommit(new T_FM_UNIT { CODE = code, NAME = name, ORG_ID = org });
            service.Commit();
        }

        public void Dispose()
        {
            service.Dispose();
            context.Dispose();
            SqliteConnection.ClearAllPools();
            File.Delete(file);
        }

        /// <summary>
        /// A null first argument adds no extra expression; order is passed through to GetEntities.
        /// </summary>
        private List<string> Codes(BaseFilter filter, bool order = true)
            => service.GetEntities<T_FM_UNIT>(null, filter, order).Select(u => u.CODE).ToList();

        private static FilterRule Rule(string field, FilterOperate operate, object value)
            => new FilterRule { Field = field, Operate = operate, Value = value };

        [Fact]
        public void RulesCompareByTheirOperator()
        {
            var like = new BaseFilter { Sort = "CODE" };
            like.FilterGroup.Rules.Add(Rule("NAME", FilterOperate.Like, "ram"));
            // Like matches inside the name: "ram" is in Kilogram and Gram but not Metre, and L's
            // null name does not match; sorted by CODE this gives G, KG.
            Assert.Equal(new[] { "G", "KG" }, Codes(like));

            var notEqual = new BaseFilter { Sort = "CODE" };
            notEqual.FilterGroup.Rules.Add(Rule("CODE", FilterOperate.NotEqual, "KG"));
            // NotEqual drops only KG, leaving G, L, M.
            Assert.Equal(new[] { "G", "L", "M" }, Codes(notEqual));

            var range = new BaseFilter { Sort = "CODE" };
            range.FilterGroup.Rules.Add(Rule("CODE", FilterOperate.Greater, "G"));
            range.FilterGroup.Rules.Add(Rule("CODE", FilterOperate.LessOrEqual, "L"));
            // Both rules of one group must hold: Greater "G" drops G, LessOrEqual "L" drops M,
            // since in string order G < KG < L < M; KG and L remain.
            Assert.Equal(new[] { "KG", "L" }, Codes(range));

            var starts = new BaseFilter();
            starts.FilterGroup.Rules.Add(Rule("NAME", FilterOperate.StartWith, "Met"));
            // Only "Metre" begins with "Met"; the other names are Kilogram, Gram and null.
            Assert.Equal(new[] { "M" }, Codes(starts));
        }

        [Fact]
        public void GroupsJoinRulesWithAndOrOr()
        {
            var filter = new BaseFilter { Sort = "CODE" };
            filter.FilterGroup.Rules.Add(Rule("ORG_ID", FilterOperate.Equal, OrgA.ToString()));
            // IsAnd false makes this nested group true when either rule holds; the outer group
            // ANDs it with the OrgA rule, and M belongs to OrgB, so only G is left.
            var either = new FilterGroup { IsAnd = false };
            either.Rules.Add(Rule("CODE", FilterOperate.Equal, "G"));
            either.Rules.Add(Rule("CODE", FilterOperate.Equal, "M"));
            filter.FilterGroup.Groups.Add(either);
            Assert.Equal(new[] { "G" }, Codes(filter));
        }

        [Fact]
        public void OrgIdRestrictsUnlessTheOrgRuleIsIgnored()
        {
            // BaseFilter(OrgB) limits results to that organization, giving only M; with
            // IgnoreOrgRule all four rows come back.
            Assert.Equal(new[] { "M" }, Codes(new BaseFilter(OrgB)));
            Assert.Equal(4, Codes(new BaseFilter(OrgB) { IgnoreOrgRule = true }).Count);
        }

        [Fact]
        public void KeywordMatchesCodeOrNameAndSkipsNulls()
        {
            List<string> ByKeyword(string keyword)
                => service.GetEntities(QueryExpressions.Keyword<T_FM_UNIT>(keyword), new BaseFilter { Sort = "CODE" }, true).Select(u => u.CODE).ToList();
            // L is found by its code even though its NAME is null; "G" matches code G and the G
            // inside KG, sorted G, KG.
            Assert.Equal(new[] { "L" }, ByKeyword("L"));
            Assert.Equal(new[] { "G", "KG" }, ByKeyword("G"));
            // 下层查询不套用关键字：调用方以它传 ID
            Assert.Equal(4, Codes(new KeywordFilter { Keyword = "L" }).Count);
        }

        [Fact]
        public void OrdersFollowTheSortField()
        {
            // The direction is picked from how OrgA and OrgB compare, so OrgB's row M comes first
            // either way; the extra CODE descending order then sorts OrgA's rows as L, KG, G.
            var filter = new BaseFilter { Sort = "ORG_ID", Order = OrgA.CompareTo(OrgB) < 0 ? DbOrder.DESC : DbOrder.ASC };
            filter.Orders.Add(new DataOrder { Field = "CODE", Order = DbOrder.DESC });
            Assert.Equal(new[] { "M", "L", "KG", "G" }, Codes(filter));
        }

        [Fact]
        public void PagesTakeStartOrPageIndex()
        {
            // Start 1 skips the first row by CODE (G) and Limit 2 takes KG and L; TotalCount still
            // counts all four rows.
            var byStart = service.GetPageEntities<T_FM_UNIT>(null, new KeywordPageFilter { Sort = "CODE", Start = 1, Limit = 2 }, true);
            Assert.Equal(4, byStart.TotalCount);
            Assert.Equal(new[] { "KG", "L" }, byStart.Data.Select(u => u.CODE));
            // PageIndex 2 with Limit 3 is the second page of three: after G, KG, L only M is left.
            var byIndex = service.GetPageEntities<T_FM_UNIT>(null, new KeywordPageFilter { Sort = "CODE", PageIndex = 2, Limit = 3 }, true);
            Assert.Equal(new[] { "M" }, byIndex.Data.Select(u => u.CODE));
            // A default KeywordPageFilter returns all four rows.
            Assert.Equal(4, service.GetPageEntities<T_FM_UNIT>(null, new KeywordPageFilter(), true).Data.Count());
        }

        [Fact]
        public void SoftDeleteHidesTheRowAndRealDeleteRemovesIt()
        {
            var ids = service.GetEntities<T_FM_UNIT>(null, new BaseFilter { Sort = "CODE" }, true).Select(u => u.ID).ToList();
            // G (ids[0]) is deleted with false and KG (ids[1]) with true; afterwards only L and M
            // are visible, while three rows remain when query filters are ignored, G among them
            // with IS_DELETED set.
            service.DeleteEntityNoCommit<T_FM_UNIT>(new[] { ids[0] }, false);
            service.DeleteEntityNoCommit<T_FM_UNIT>(new[] { ids[1] }, true);
            service.Commit();
            Assert.Equal(new[] { "L", "M" }, Codes(new BaseFilter { Sort = "CODE" }));
            Assert.Equal(3, context.Set<T_FM_UNIT>().IgnoreQueryFilters().Count());
            Assert.True(context.Set<T_FM_UNIT>().IgnoreQueryFilters().Single(u => u.ID == ids[0]).IS_DELETED);
            // Deleting the already soft-deleted G again throws BusinessException.
            Assert.Throws<BusinessException>(() => service.DeleteEntityNoCommit<T_FM_UNIT>(new[] { ids[0] }, true));
            // saved again under its key by another request, the deleted row is updated, not added twice
            using (var other = new MigrationContext("Data Source=" + file))
            {
                // A separate context on the same file, so the update is not matched against
                // entities tracked by the first context.
                var again = new CommonService(new Repository(other), null);
                again.UpdateEntityNoCommit(new T_FM_UNIT { ID = ids[0], CODE = "G2", ORG_ID = OrgA });
                again.Commit();
            }
            // The row saved under G's key reappears with code G2 instead of a new row being added.
            Assert.Equal(new[] { "G2", "L", "M" }, Codes(new BaseFilter { Sort = "CODE" }));
        }

        [Fact]
        public void IncludeLoadsNavigationsAndRulesFollowThem()
        {
            var root = new T_PF_MENU();
            service.AddEntityNoCommit(root);
            // Only the child carries an organization; the filter below sets none, so no org rule
            // applies.
            service.AddEntityNoCommit(new T_PF_MENU { PARENT_ID = root.ID, ORG_ID = OrgB });
            service.Commit();
            // Clearing the tracker means Nav_Parent can only be filled by the Include, not by
            // fixup from entities already tracked.
            context.ChangeTracker.Clear();
            var filter = new BaseFilter();
            filter.Include.Add("Nav_Parent");
            // A dotted field path lets the rule compare a property reached through the navigation.
            filter.FilterGroup.Rules.Add(Rule("Nav_Parent.ID", FilterOperate.Equal, root.ID));
            var child = service.GetEntities<T_PF_MENU>(null, filter, false).Single();
            Assert.Equal(root.ID, child.Nav_Parent.ID);
        }

        [Fact]
        public void TreeHangsChildrenUnderTheirParents()
        {
            var root = new T_PF_MENU();
            // IDs are assigned inline so each child's PARENT_ID is known before anything is saved.
            var child = new T_PF_MENU { PARENT_ID = root.ID = Guid.NewGuid() };
            var grandchild = new T_PF_MENU { PARENT_ID = child.ID = Guid.NewGuid() };
            // Added grandchild-first, so the tree shape cannot come from insertion order.
            foreach (var menu in new[] { grandchild, child, root })
                service.AddEntityNoCommit(menu);
            service.Commit();
            var tree = service.GetTreeEntities<T_PF_MENU>(null, new BaseFilter(), false).Single();
            Assert.Equal(root.ID, tree.Node.ID);
            // The root has a child and is not selectable, while the grandchild two levels down is
            // a leaf and selectable.
            Assert.False(tree.Selectable);
            var leaf = tree.Children.Single().Children.Single();
            Assert.Equal((grandchild.ID, 2, true, true), (leaf.Node.ID, leaf.Level, leaf.IsLeaf, leaf.Selectable));
            // With root excluded, child has no parent in the result and becomes the single top
            // node.
            var subtree = service.GetTreeEntities<T_PF_MENU>(t => t.ID != root.ID, new BaseFilter(), true).Single();
            Assert.Equal(child.ID, subtree.Node.ID);
        }

        [Fact]
        public async Task SpecifiedTenantIsQueriedInsteadOfTheOwnDatabase()
        {
            var tenant = await program.MigratedTenantAsync();
            // The unit is written through the program into the tenant's own database, not into
            // this class's file.
            await program.PostAsync(tenant, "api/FM/Unit/Update", new { CODE = "T", NAME = "Tonne" });
            var filter = new BaseFilter { IsSpecifyDb = true, SpecifyTenant = tenant };
            // IsSpecifyDb with SpecifyTenant reads that tenant's database, which holds only T and
            // none of the four local rows.
            Assert.Equal(new[] { "T" }, Codes(filter));
            // A tenant with no Redis entry makes the query throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Codes(new BaseFilter { IsSpecifyDb = true, SpecifyTenant = "nosuchtenant" }));
        }
    }
}
