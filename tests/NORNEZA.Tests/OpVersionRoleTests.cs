/*
 * Runs the OP version and tenant-role endpoints end to end against SQLite databases and then reads
 * the platform and tenant databases directly to check what was written. Each test migrates a fresh
 * platform tenant through the shared fixture and builds a version and tenants with the helpers. It
 * then posts to the API and checks the results with Scalar. TenantAsync saves a connection record,
 * migrates and creates the tenant, so the tenant database exists before a sync copies menus into
 * it. Menus skips the API and inserts T_PF_MENU rows with EF, which lets tests stage trees that
 * the endpoints only read.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.Migrations;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 002 OP: tenant versions (menus of a version synced to tenants, permission trees) and
    /// tenant roles (the menus a tenant role holds).
    /// </summary>
    [Collection("Program")]
    public class OpVersionRoleTests
    {
        /// <summary>
        /// The fixture is shared by the whole "Program" collection, so each test creates its own
        /// tenants and menus with fresh GUIDs instead of relying on earlier data.
        /// </summary>
        private readonly ProgramFixture program;

        public OpVersionRoleTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Puts the full response text in the assertion message and returns the same object, so
        /// calls chain as Ok(...)["Data"]. Endpoints that report through "flag" are checked
        /// directly instead.
        /// </summary>
        private static JObject Ok(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result;
        }

        /// <summary>
        /// Opens a new connection per call and returns the first column of the first row. SQLite
        /// returns COUNT(*) as a long, which is why the expected counts are written 3L, 2L and so
        /// on. Tests also run UPDATE statements through it and ignore the result.
        /// </summary>
        private static object Scalar(string conn, string sql)
        {
            using var connection = new SqliteConnection(conn);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }

        /// <summary>
        /// A tenant set up through OP (connection record, migration, TenantUpdate).
        /// </summary>
        private async Task<(Guid id, string code, string conn)> TenantAsync(string platform)
        {
            // dbId identifies the connection record; the tenant created below points at it through
            // DB_CONN_ID.
            var dbId = Guid.NewGuid();
            // A random suffix gives each tenant its own database: "ov" plus the first 10 hex
            // digits of a new GUID.
            var conn = program.TenantConn("ov" + Guid.NewGuid().ToString("N").Substring(0, 10));
            Ok(await program.PostAsync(platform, "api/OP/TenantDbConn/Update", new { ID = dbId, DB_CONN = conn }));
            // Migrate is posted only after the connection record is saved; tests later query
            // T_PF_MENU and T_OP_VERSION_MENU in the tenant database.
            Ok(await program.PostAsync(platform, "api/OP/DbMigration/Migrate", new { }));
            var id = Guid.NewGuid();
            var code = "v" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Ok(await program.PostAsync(platform, "api/OP/Tenant/TenantUpdate", new { ID = id, CODE = code, NAME = "Tenant " + code, DB_CONN_ID = dbId, ENABLE_STATUS = 0 }));
            return (id, code, conn);
        }

        /// <summary>
        /// Menus written straight into a database: (id, parent, org, name, code, leaf, enable status).
        /// </summary>
        private static void Menus(string conn, params (Guid id, Guid? parent, Guid org, string name, string code, bool leaf, int status)[] menus)
        {
            // All rows are saved in one SaveChanges. IS_ACTIVE is always true, so ENABLE_STATUS is
            // the only switch a test can use to disable a menu.
            using var context = new MigrationContext(conn);
            foreach (var m in menus)
                context.Add(new T_PF_MENU { ID = m.id, PARENT_ID = m.parent, ORG_ID = m.org, NAME = m.name, CODE = m.code, IS_LEAF = m.leaf, ENABLE_STATUS = m.status, IS_ACTIVE = true });
            context.SaveChanges();
        }

        /// <summary>
        /// A version with menus root → a, b (the version holds root and a).
        /// </summary>
        private async Task<(Guid version, Guid root, Guid a, Guid b)> VersionAsync(string platform)
        {
            // The version's menus live in the platform database with ORG_ID set to the version id;
            // b exists but is never linked, so tests can tell held menus from merely present ones.
            var version = Guid.NewGuid();
            Guid root = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid();
            Ok(await program.PostAsync(platform, "api/OP/Version/Update", new { ID = version, NAME = "Standard" }));
            Menus(program.TenantConn(platform), (root, null, version, "Root", "R", false, 0), (a, root, version, "A", "A", true, 0), (b, root, version, "B", "B", true, 0));
            foreach (var menu in new[] { root, a })
                Ok(await program.PostAsync(platform, "api/OP/VersionMenu/Update", new { ID = Guid.NewGuid(), OP_VERSION_ID = version, MENU_ID = menu }));
            return (version, root, a, b);
        }

        /// <summary>
        /// Each id becomes its own repeated parameter, for example ids=X&amp;ids=Y, and the body is
        /// null. The endpoint picks the version from among these ids.
        /// </summary>
        private Task<JObject> SyncAsync(string platform, params object[] ids)
            => program.PostAsync(platform, "api/OP/TenantVersion/TenantMenuSync?" + string.Join("&", ids.Select(i => "ids=" + i)), null);

        [Fact]
        public async Task TenantMenuSyncBindsTheTenantsAndCopiesTheVersionMenusIntoTheirDatabases()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, a, _) = await VersionAsync(platform);
            var t1 = await TenantAsync(platform);
            var t2 = await TenantAsync(platform);
            // The second id names the version; every id is bound as a tenant.
            var result = await SyncAsync(platform, t1.id, version, t2.id);
            Assert.Equal(1, (int)result["flag"]);
            // Three active rows: both tenants and the version id itself, since every id sent is
            // bound.
            Assert.Equal(3L, Scalar(program.TenantConn(platform), $"SELECT COUNT(*) FROM T_OP_VERSION_TENANT WHERE VERSION_ID = '{version}' AND IS_DELETE = 0"));
            foreach (var t in new[] { t1, t2 })
            {
                // Two menus, root and a; b is not held by the version, so it is not copied, and
                // ORG_ID is rewritten to the tenant id.
                Assert.Equal(2L, Scalar(t.conn, $"SELECT COUNT(*) FROM T_PF_MENU WHERE ORG_ID = '{t.id}'"));
                // The copy keeps the original menu ids, so a still points at root.
                Assert.Equal(root.ToString(), Scalar(t.conn, $"SELECT PARENT_ID FROM T_PF_MENU WHERE ID = '{a}'"));
            }
            // A tenant left out is unbound and loses the menus; the ones sent again are marked too.
            Assert.Equal(1, (int)(await SyncAsync(platform, t1.id, version))["flag"]);
            // The t2 database now has no menus at all.
            Assert.Equal(0L, Scalar(t2.conn, "SELECT COUNT(*) FROM T_PF_MENU"));
            // The first sync's three bindings are soft-deleted, including t1's and the version's,
            // which were sent again.
            Assert.Equal(3L, Scalar(program.TenantConn(platform), $"SELECT COUNT(*) FROM T_OP_VERSION_TENANT WHERE VERSION_ID = '{version}' AND IS_DELETE = 1"));
            // t1 still has root and a after being sent again.
            Assert.Equal(2L, Scalar(t1.conn, $"SELECT COUNT(*) FROM T_PF_MENU WHERE ORG_ID = '{t1.id}'"));
            // An unknown version binds nothing.
            var unknown = await SyncAsync(platform, t1.id, Guid.NewGuid());
            // A flag of 0 and a message mark the failure; no IsSuccessful field is checked here.
            Assert.Equal(0, (int)unknown["flag"]);
            Assert.Equal("没有版本信息", (string)unknown["message"]);
        }

        [Fact]
        public async Task TenantMenuSyncSavedAgainKeepsTheSelectedTenantBoundWithItsMenus()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, _, _) = await VersionAsync(platform);
            var t = await TenantAsync(platform);
            Assert.Equal(1, (int)(await SyncAsync(platform, t.id, version))["flag"]);
            Menus(t.conn, (Guid.NewGuid(), root, t.id, "Own", "O", true, 0));
            Assert.Equal(1, (int)(await SyncAsync(platform, t.id, version))["flag"]);
            // Saving the same selection twice leaves one active binding for the tenant, not two.
            Assert.Equal(1L, Scalar(program.TenantConn(platform), $"SELECT COUNT(*) FROM T_OP_VERSION_TENANT WHERE TENANT_ID = '{t.id}' AND IS_DELETE = 0"));
            // Three menus: root, a and the tenant's own menu, which a second sync does not remove.
            Assert.Equal(3L, Scalar(t.conn, $"SELECT COUNT(*) FROM T_PF_MENU WHERE ORG_ID = '{t.id}'"));
        }

        [Fact]
        public async Task GetRolePermissionKeywordChecksTheTenantMenusTheVersionHolds()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, a, _) = await VersionAsync(platform);
            var t = await TenantAsync(platform);
            Assert.Equal(1, (int)(await SyncAsync(platform, t.id, version))["flag"]);
            // The tenant's own menu is listed unchecked; a disabled one is left out.
            Guid own = Guid.NewGuid();
            Menus(t.conn, (own, root, t.id, "Own", "O", true, 0), (Guid.NewGuid(), root, t.id, "Off", "F", true, 1));
            // Keyword carries the version id and Parameter6 the tenant id, both in the query
            // string with a null body.
            var result = await program.PostAsync(platform, $"api/OP/TenantVersion/GetRolePermissionKeyword?Keyword={version}&Parameter6={t.id}", null);
            Assert.Equal(1, (int)result["flag"]);
            var data = (JObject)result["data"];
            var top = (JArray)data["rolePermissionTreeModels"];
            // Only root is at the top level; the disabled "Off" menu does not appear under it.
            Assert.Equal(root.ToString(), (string)Assert.Single(top)["key"]);
            // The ordering key sorts false before true, so a comes before own regardless of the
            // order the endpoint returns them in.
            Assert.Equal(new[] { a.ToString(), own.ToString() }, top[0]["children"].Select(c => (string)c["key"]).OrderBy(k => k == own.ToString()).ToArray());
            // checks holds exactly the version's menus, root and a; own is listed but not checked.
            Assert.Equal(new[] { root.ToString(), a.ToString() }, data["checks"].Select(c => (string)c).ToArray());
            // checkLastKey keeps only the checked leaf, a.
            Assert.Equal(new[] { a.ToString() }, data["checkLastKey"].Select(c => (string)c).ToArray());
            // checkTenants holds both the tenant id and the version id, matching the bindings made
            // by the sync.
            Assert.Equal(new[] { t.id.ToString(), version.ToString() }, data["checkTenants"].Select(c => (string)c).OrderBy(c => c == version.ToString()).ToArray());
            // Without a version nothing is checked. The filter is read from the query string.
            var none = (JObject)(await program.PostAsync(platform, $"api/OP/TenantVersion/GetRolePermissionKeyword?Parameter6={t.id}", null))["data"];
            Assert.Empty((JArray)none["checks"]);
            // A tenant without a database has no menus to list.
            var bare = Guid.NewGuid();
            using (var context = new MigrationContext(program.TenantConn(platform)))
            {
                // This tenant row has no DB_CONN_ID, so it has no database to read menus from.
                context.Add(new T_OP_TENANT { ID = bare, CODE = "n" + bare.ToString("N").Substring(0, 10), NAME = "No database" });
                context.SaveChanges();
            }
            var empty = await program.PostAsync(platform, $"api/OP/TenantVersion/GetRolePermissionKeyword?Keyword={version}&Parameter6={bare}", null);
            // The call still succeeds (flag 1); only the tree is empty.
            Assert.Equal(1, (int)empty["flag"]);
            Assert.Empty((JArray)empty["data"]["rolePermissionTreeModels"]);
        }

        [Fact]
        public async Task VersionGetTreePermissionFormsJoinsTheVersionAndTenantMenus()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, a, b) = await VersionAsync(platform);
            var t = await TenantAsync(platform);
            await TenantAsync(platform); // a tenant organization with no menus adds nothing
            // The tenant organization's menus in the platform database are merged under the root.
            Guid troot = Guid.NewGuid(), ta = Guid.NewGuid();
            // The tenant's menus are written into the platform database with ORG_ID set to the
            // tenant id; troot is a separate top-level menu.
            Menus(program.TenantConn(platform), (troot, null, t.id, "Tenant root", "TR", false, 0), (ta, troot, t.id, "Tenant A", "TA", true, 0));
            // Only ta is added to the version; troot is not.
            Ok(await program.PostAsync(platform, "api/OP/VersionMenu/Update", new { ID = Guid.NewGuid(), OP_VERSION_ID = version, MENU_ID = ta }));
            // QueryParam carries the version id. This endpoint answers with IsSuccessful and a
            // capitalised "Data".
            var data = (JObject)Ok(await program.PostAsync(platform, "api/OP/TenantVersion/GetTreePermissionForms", new { QueryParam = version.ToString() }))["Data"];
            var rootNode = Assert.Single((JArray)data["rootNodes"]);
            Assert.Equal(root.ToString(), (string)rootNode["key"]);
            // ta shows up under the version's root rather than under troot, and b is listed even
            // though it is not held.
            Assert.Equal(new[] { a, b, ta }.Select(x => x.ToString()).OrderBy(x => x), rootNode["children"].Select(c => (string)c["key"]).OrderBy(x => x));
            // Only the held leaves a and ta are checked; unlike the keyword endpoint, root is not
            // among the check keys.
            Assert.Equal(new[] { a, ta }.Select(x => x.ToString()).OrderBy(x => x), data["CheckKeys"].Select(c => (string)c).OrderBy(x => x));
            Assert.Equal(new[] { a, ta }.Select(x => x.ToString()).OrderBy(x => x), data["LastCheckKeys"].Select(c => (string)c).OrderBy(x => x));
            // An id that names no version fails.
            Assert.False((bool)(await program.PostAsync(platform, "api/OP/TenantVersion/GetTreePermissionForms", new { QueryParam = Guid.NewGuid().ToString() }))["IsSuccessful"]);
        }

        [Fact]
        public async Task RoleGetTreePermissionFormsListsTheTenantMenusAndChecksTheRoles()
        {
            var platform = await program.MigratedTenantAsync();
            var t = await TenantAsync(platform);
            var role = Guid.NewGuid();
            Guid root = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid(), admin = Guid.NewGuid();
            // The design menu and the tenant-admin tree are left out.
            Menus(t.conn, (root, null, t.id, "Root", "R", false, 0), (a, root, t.id, "A", "A", true, 0), (b, root, t.id, "B", "B", true, 0),
                (Guid.NewGuid(), root, t.id, "Design", "MenuDesign", true, 0), (admin, null, t.id, "租户管理端菜单", "M", false, 0),
                (Guid.NewGuid(), admin, t.id, "Admin child", "MC", true, 0));
            // Requests go out under t.code so the role endpoints work on t's database; TENANT_ID
            // here carries the role id.
            Ok(await program.PostAsync(t.code, "api/OP/RoleMenu/Update", new { ID = Guid.NewGuid(), TENANT_ID = role, MENU_ID = b }));
            // A different role holds a, which shows that IsCheck is filtered by the requested
            // role.
            Ok(await program.PostAsync(t.code, "api/OP/RoleMenu/Update", new { ID = Guid.NewGuid(), TENANT_ID = Guid.NewGuid(), MENU_ID = a }));
            var rows = (JArray)Ok(await program.PostAsync(t.code, "api/OP/TenantRole/GetTreePermissionForms", new { SearchValue = role.ToString() }))["Data"]["rowList"];
            // Code carries the menu id; the design menu, the admin root and its child are all
            // absent.
            Assert.Equal(new[] { root, a, b }.Select(x => x.ToString()).OrderBy(x => x), rows.Select(r => (string)r["Code"]).OrderBy(x => x));
            // The parent comes first, ahead of its children.
            Assert.Equal(root.ToString(), (string)rows[0]["Code"]);
            Assert.Equal(new[] { b.ToString() }, rows.Where(r => (bool)r["IsCheck"]).Select(r => (string)r["Code"]));
            Assert.All(rows.Skip(1), r => Assert.Equal(root.ToString(), (string)r["ParentCode"]));
            // A role id that is not a Guid fails.
            Assert.False((bool)(await program.PostAsync(t.code, "api/OP/TenantRole/GetTreePermissionForms", new { SearchValue = "x" }))["IsSuccessful"]);
        }

        [Fact]
        public async Task UpdateCopiesTheVersionMenusAddedAndRemovedToTheTenantDatabase()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, a, b) = await VersionAsync(platform);
            var t = await TenantAsync(platform);
            // The request's tenant is t's organization, so t's database is the one copied to.
            Scalar(program.TenantConn(platform), $"UPDATE T_FM_ORGANIZATION SET TENANT_CODE = '{platform}' WHERE ID = '{t.id}'");
            // Builds the TREENODE shape the Update endpoint reads: the top node is the version id
            // itself, left unchecked, with the menus as children.
            object Node(Guid id, bool check, params object[] children) => new { Node = new { ID = id, ORG_ID = version, IS_CHECK = check }, Children = children };
            // a is unchecked, b checked
            Ok(await program.PostAsync(platform, "api/OP/TenantVersion/Update", new { ID = version, NAME = "Standard", TREENODE = new[] { Node(version, false, Node(root, true), Node(b, true)) } }));
            // The removed menu reaches the tenant's database as deleted.
            Assert.Equal(1L, Scalar(t.conn, $"SELECT IS_DELETED FROM T_OP_VERSION_MENU WHERE MENU_ID = '{a}'"));
            // The added menu is copied too.
            Assert.Equal(1L, Scalar(t.conn, $"SELECT COUNT(*) FROM T_OP_VERSION_MENU WHERE MENU_ID = '{b}' AND IS_DELETED = 0"));
        }

        [Fact]
        public async Task UpdateSavedTwiceKeepsOneRowPerMenuAndDropsTheCopiesOfAnUncheckedMenu()
        {
            var platform = await program.MigratedTenantAsync();
            var (version, root, a, b) = await VersionAsync(platform);
            var t = await TenantAsync(platform);
            Scalar(program.TenantConn(platform), $"UPDATE T_FM_ORGANIZATION SET TENANT_CODE = '{platform}' WHERE ID = '{t.id}'");
            // c copies a (SRC_ID) and the version holds it too.
            var c = Guid.NewGuid();
            // c is another menu of the version under root; the next line points its SRC_ID at a.
            Menus(program.TenantConn(platform), (c, root, version, "C", "C", true, 0));
            Scalar(program.TenantConn(platform), $"UPDATE T_PF_MENU SET SRC_ID = '{a}' WHERE ID = '{c}'");
            Ok(await program.PostAsync(platform, "api/OP/VersionMenu/Update", new { ID = Guid.NewGuid(), OP_VERSION_ID = version, MENU_ID = c }));
            object Node(Guid id, bool check, params object[] children) => new { Node = new { ID = id, ORG_ID = version, IS_CHECK = check }, Children = children };
            // a is always sent unchecked; only c's check state changes between the two saves.
            Task<JObject> Save(bool cChecked) => program.PostAsync(platform, "api/OP/TenantVersion/Update", new { ID = version, NAME = "Standard", TREENODE = new[] { Node(version, false, Node(root, true), Node(a, false), Node(b, true), Node(c, cChecked)) } });
            // Counts active version-menu rows in the platform database for one menu.
            long Rows(Guid menu) => (long)Scalar(program.TenantConn(platform), $"SELECT COUNT(*) FROM T_OP_VERSION_MENU WHERE OP_VERSION_ID = '{version}' AND MENU_ID = '{menu}' AND IS_DELETED = 0");
            // a is unchecked, so c goes with it (step 3)
            Ok(await Save(true));
            // c was sent checked but is still dropped, because its source a is unchecked.
            Assert.Equal(0L, Rows(c));
            // Saved again as the tree now shows it: root and b are held once each
            Ok(await Save(false));
            // After the second save, root and b each have exactly one active row, so a repeated
            // save adds no duplicates; a and c have none.
            Assert.Equal(new[] { 1L, 0L, 1L, 0L }, new[] { root, a, b, c }.Select(Rows).ToArray());
        }
    }
}
