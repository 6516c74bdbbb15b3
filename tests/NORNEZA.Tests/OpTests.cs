/*
 * Drives the OP routes end to end through the shared ProgramFixture. Each test takes a migrated
 * tenant, posts JSON under a tenant header, and checks the JSON envelope, the SQLite rows the
 * server wrote and, for tenant connections, the Redis entries. Ok and Failed unwrap the
 * IsSuccessful envelope, and Scalar reads one value straight from a database file.
 * SetUpTenantAsync builds on DbConnAsync: a connection record has to exist and the migration has
 * to run before TenantUpdate can place a tenant on it. Tests in the "Program" collection share one
 * fixture, so each one keys its data on fresh GUIDs, codes and database files.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.Migrations;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 002: OP tenants (set-up, enabling, domains, expiration, password), notices and migration,
    /// LG records, BD tenant information and TALDAREN billing rules and recharge cards.
    /// </summary>
    [Collection("Program")]
    public class OpTests
    {
        /// <summary>
        /// Shared by every test in the collection, so whatever it holds outlives a single test;
        /// tests keep apart by creating their own ids.
        /// </summary>
        private readonly ProgramFixture program;

        public OpTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Passes the whole result as the assertion message so the server's error text shows up
        /// when a call fails. It returns the same object so callers can index straight into
        /// ["Data"].
        /// </summary>
        private static JObject Ok(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result;
        }

        /// <summary>
        /// The mirror of Ok: it requires a failed envelope and returns its ErrorMessage so callers
        /// can compare the text or its prefix. The cast yields null when the envelope has no
        /// message.
        /// </summary>
        private static string Failed(JObject result)
        {
            Assert.False((bool)result["IsSuccessful"], result.ToString());
            return (string)result["ErrorMessage"];
        }

        /// <summary>
        /// Opens a fresh connection for each call, so it sees whatever the server has committed.
        /// ExecuteScalar gives the first column of the first row, or null when no row matches.
        /// SQLite integers come back as long, which is why callers compare with 1L and 0L.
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
        /// A connection record in the platform tenant's database, pointing at a new database file.
        /// </summary>
        private async Task<(string id, string conn)> DbConnAsync(string platform)
        {
            var id = Guid.NewGuid().ToString();
            // Ten hex characters from a new GUID name a new database file, so no two records ever
            // share a database.
            var conn = program.TenantConn("op" + Guid.NewGuid().ToString("N").Substring(0, 10));
            // DB_CONN_WAN gets a distinct value built from the same string; the tests only read
            // DB_CONN back.
            Ok(await program.PostAsync(platform, "api/OP/TenantDbConn/Update", new { ID = id, DB_CONN = conn, DB_CONN_WAN = conn + ";wan" }));
            return (id, conn);
        }

        /// <summary>
        /// A tenant set up through OP's migration and TenantUpdate: its database, organization and
        /// Redis entry.
        /// </summary>
        private async Task<(string id, string code, string conn)> SetUpTenantAsync(string platform, object extra = null)
        {
            // The record has to exist before Migrate so the migration builds the tables in its new
            // database. TenantUpdate then writes the organization into those tables.
            var (dbId, conn) = await DbConnAsync(platform);
            Ok(await program.PostAsync(platform, "api/OP/DbMigration/Migrate", new { }));
            var id = Guid.NewGuid().ToString();
            // The "c" prefix plus ten hex characters keeps codes unique across calls, which
            // matters because the code also keys the tenant's Redis entry.
            var code = "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // ENABLE_STATUS 0 is the value TenantInfo/Entities lists. A tenant given 1 through
            // extra is left out of that list.
            var tenant = JObject.FromObject(new { ID = id, CODE = code, NAME = "Tenant " + code, DB_CONN_ID = dbId, ENABLE_STATUS = 0 });
            if (extra != null)
                tenant.Merge(JObject.FromObject(extra));
            Ok(await program.PostAsync(platform, "api/OP/Tenant/TenantUpdate", tenant));
            return (id, code, conn);
        }

        [Fact]
        public async Task LgRecordsAreStoredReadAndDeleted()
        {
            var tenant = await program.MigratedTenantAsync();
            // Each name becomes api/OP/{name}/, and every one of these must answer the same
            // generic set of actions checked below.
            var routes = new[]
            {
                "BillingRule", "BillingRuleVersion", "ChargeTimeSet", "Client", "ClinetOpenid", "CommonQuestion",
                "FileFirmware", "Member", "Menu", "Notice", "NoticeDetail", "PeakValleyConfig", "RechargeCard",
                "RechargeOrder", "RechargeSetting", "RfidCard", "RoleMenu", "Tenant", "TenantDbConn", "TenantDomain",
                "TenantExpiration", "User", "Version", "VersionMenu", "VersionTenant",
            };
            // A fresh ORG_ID filters every query in the loop, so rows from other tests or earlier
            // routes can't change the counts.
            var org = Guid.NewGuid().ToString();
            foreach (var route in routes)
            {
                var api = "api/OP/" + route + "/";
                // Three ids: the first is saved through Update and the other two through
                // BatchUpdate, so both write paths are counted.
                var ids = Enumerable.Range(0, 3).Select(_ => Guid.NewGuid().ToString()).ToList();
                Ok(await program.PostAsync(tenant, api + "Update", new { ID = ids[0], ORG_ID = org }));
                Ok(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { new { ID = ids[1], ORG_ID = org }, new { ID = ids[2], ORG_ID = org } } }));
                var byOrg = new { OrgId = org };
                Assert.Equal(3, ((JArray)Ok(await program.PostAsync(tenant, api + "Entities", byOrg))["Data"]).Count);
                Assert.Equal(3, ((JArray)Ok(await program.PostAsync(tenant, api + "OrderEntities", byOrg))["Data"]).Count);
                // A limit of 2 over 3 rows: Data holds only the page of 2, while TotalCount
                // reports all 3 rows that match the filter.
                var page = Ok(await program.PostAsync(tenant, api + "OrderPaged", new { OrgId = org, Limit = 2 }));
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(3, (int)page["TotalCount"]);
                // With Limit 1, Paged must still report the full total of 3.
                Assert.Equal(3, (int)Ok(await program.PostAsync(tenant, api + "Paged", new { OrgId = org, Limit = 1 }))["TotalCount"]);
                // A filter rule on the ID field selects the second row, and Get returns it as one
                // object rather than an array.
                var get = new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = ids[1] } } } };
                Assert.Equal(ids[1], (string)Ok(await program.PostAsync(tenant, api + "Get", get))["Data"]["ID"]);
                // Delete takes one id in the query string; BatchDelete takes a comma-separated
                // list.
                Ok(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]));
                Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]));
                Assert.Empty((JArray)Ok(await program.PostAsync(tenant, api + "Entities", byOrg))["Data"]);
                // Deleting an id that is already gone fails, and its message starts with the
                // server's "data does not exist" text.
                Assert.StartsWith("数据不存在", Failed(await program.GetAsync(tenant, api + "Delete?id=" + ids[0])));
            }
        }

        [Fact]
        public async Task MenuTreeDataNestsChildrenUnderTheirParent()
        {
            var tenant = await program.MigratedTenantAsync();
            var root = Guid.NewGuid().ToString();
            // The children come in the same batch as their parent. The Guid objects serialize to
            // the same string form as root, so PARENT_ID matches it.
            Ok(await program.PostAsync(tenant, "api/OP/Menu/BatchUpdate", new
            {
                Data = new object[] { new { ID = root }, new { ID = Guid.NewGuid(), PARENT_ID = root }, new { ID = Guid.NewGuid(), PARENT_ID = root } },
            }));
            // TreeData wraps each item as Node plus Children: the root is the single top-level
            // entry, and both children sit under it.
            var tree = (JArray)Ok(await program.PostAsync(tenant, "api/OP/Menu/TreeData", new { }))["Data"];
            Assert.Single(tree);
            Assert.Equal(root, (string)tree[0]["Node"]["ID"]);
            Assert.Equal(2, ((JArray)tree[0]["Children"]).Count);
        }

        [Fact]
        public async Task TenantUpdateMakesTheTenantReachableThroughItsHeader()
        {
            var platform = await program.MigratedTenantAsync();
            var (id, code, conn) = await SetUpTenantAsync(platform);
            // Its connection is kept in Redis, AES-encrypted with ConnDataKey.
            var redis = new CSRedis.CSRedisClient("127.0.0.1:6379");
            // The key is TenantConnKey followed by the tenant code. Decrypting the value must give
            // back exactly the connection string from DbConnAsync.
            Assert.Equal(conn, EncryptHelper.AesDecrypt(redis.Get(ProgramFixture.TenantConnKey + code), ProgramFixture.ConnDataKey));
            // The organization of the tenant is in the platform's and in the tenant's database.
            Assert.Equal(code, Scalar(conn, $"SELECT TENANT_CODE FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            // The same organization row also has to be in the platform's database.
            Assert.Equal(code, Scalar(program.TenantConn(platform), $"SELECT TENANT_CODE FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            var tenant = (JObject)Ok(await program.PostAsync(platform, "api/OP/Tenant/Get", new { Keyword = code }))["Data"];
            // No EXPIRATION_TIME was sent, so TenantUpdate sets it one year from now. Only the
            // date part is compared, so the time of day doesn't matter.
            Assert.Equal(DateTime.Now.AddYears(1).Date, DateTime.Parse((string)tenant["EXPIRATION_TIME"]).Date);
            // A request with its Tenant header is served from its database.
            Ok(await program.PostAsync(code, "api/OP/Notice/Update", new { ID = Guid.NewGuid() }));
            // The notice is counted in the tenant's own file and is absent from the platform's,
            // which shows how the header routed it.
            Assert.Equal(1L, Scalar(conn, "SELECT COUNT(*) FROM T_OP_NOTICE"));
            Assert.Equal(0L, Scalar(program.TenantConn(platform), "SELECT COUNT(*) FROM T_OP_NOTICE"));
            // An update renames the organization in both databases and keeps the expiration.
            Ok(await program.PostAsync(platform, "api/OP/Tenant/TenantUpdate", new { ID = id, CODE = code, NAME = "Renamed", DB_CONN_ID = tenant["DB_CONN_ID"], EXPIRATION_TIME = "2030-01-01 00:00:00" }));
            // Only the tenant's database is checked for the new name here.
            Assert.Equal("Renamed", Scalar(conn, $"SELECT NAME FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            // The explicit expiration replaces the one-year default and reads back in the same
            // text format.
            Assert.Equal("2030-01-01 00:00:00", (string)Ok(await program.PostAsync(platform, "api/OP/Tenant/Get", new { Keyword = code }))["Data"]["EXPIRATION_TIME"]);
            // An unknown connection record fails.
            Failed(await program.PostAsync(platform, "api/OP/Tenant/TenantUpdate", new { ID = Guid.NewGuid(), CODE = "x" + code, DB_CONN_ID = Guid.NewGuid() }));
        }

        [Fact]
        public async Task EnableAndDomainFullUpdateSetTheOrganizationStatus()
        {
            var platform = await program.MigratedTenantAsync();
            var (id, code, conn) = await SetUpTenantAsync(platform);
            // Get by Keyword returns the full tenant row, which is posted back whole to Enable.
            var tenant = (JObject)Ok(await program.PostAsync(platform, "api/OP/Tenant/Get", new { Keyword = code }))["Data"];
            // Enable sets status 1 in three places: the tenant's organization row, the platform's
            // copy of it, and the tenant record itself.
            Ok(await program.PostAsync(platform, "api/OP/Tenant/Enable", tenant));
            Assert.Equal(1L, Scalar(conn, $"SELECT ENABLE_STATUS FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            Assert.Equal(1L, Scalar(program.TenantConn(platform), $"SELECT ENABLE_STATUS FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            Assert.Equal(1, (int)Ok(await program.PostAsync(platform, "api/OP/Tenant/Get", new { Keyword = code }))["Data"]["ENABLE_STATUS"]);

            // The status is set back to 0 and two domains are attached, so one FullUpdate call
            // saves the tenant together with its Nav_Domains.
            tenant["ENABLE_STATUS"] = 0;
            tenant["Nav_Domains"] = new JArray(
                JObject.FromObject(new { ID = Guid.NewGuid(), DOMAIN_NAME = "a.example", TENANT_ID = id }),
                JObject.FromObject(new { ID = Guid.NewGuid(), DOMAIN_NAME = "b.example", TENANT_ID = id }));
            Ok(await program.PostAsync(platform, "api/OP/TenantDomain/FullUpdate", tenant));
            // The status of 0 carried in the tenant body reaches the organization too.
            Assert.Equal(0L, Scalar(conn, $"SELECT ENABLE_STATUS FROM T_FM_ORGANIZATION WHERE ID = '{id.ToLower()}'"));
            var domains = (JArray)Ok(await program.PostAsync(platform, "api/OP/TenantDomain/Entities", new { }))["Data"];
            // The names are sorted so the check doesn't depend on the order the rows come back in.
            Assert.Equal(new[] { "a.example", "b.example" }, domains.Select(d => (string)d["DOMAIN_NAME"]).OrderBy(d => d));
            // A tenant with no organization fails.
            Failed(await program.PostAsync(platform, "api/OP/Tenant/Enable", new { ID = Guid.NewGuid() }));
        }

        [Fact]
        public async Task UpdateExpirationAddsYearsOrMonths()
        {
            var platform = await program.MigratedTenantAsync();
            var tenantId = Guid.NewGuid();
            // Update writes the tenant row directly, with no connection or organization; that is
            // enough, because the renewals below only read and write tenant data.
            Ok(await program.PostAsync(platform, "api/OP/Tenant/Update", new { ID = tenantId, CODE = "e1", EXPIRATION_TIME = "2026-03-31 00:00:00" }));
            // UNIT 1 with DURATION 2 adds two years and keeps the 31st of March. UNIT 2 with
            // DURATION 1 then adds one month. April has 30 days, so the 31st clamps to the 30th,
            // the same way DateTime.AddMonths does.
            Ok(await program.PostAsync(platform, "api/OP/TenantExpiration/UpdateExpiration", new { TENANT_ID = tenantId, UNIT = 1, DURATION = 2 }));
            Ok(await program.PostAsync(platform, "api/OP/TenantExpiration/UpdateExpiration", new { TENANT_ID = tenantId, UNIT = 2, DURATION = 1 }));
            Assert.Equal("2028-04-30 00:00:00", (string)Ok(await program.PostAsync(platform, "api/OP/Tenant/Get", new { Keyword = "e1" }))["Data"]["EXPIRATION_TIME"]);
            // Each renewal stores a row with LAST_TIME (before) and EXPIRATION_TIME (after).
            // Joined as "before>after" and sorted, the two rows chain: the second one starts where
            // the first one ended.
            var renewals = ((JArray)Ok(await program.PostAsync(platform, "api/OP/TenantExpiration/Entities", new { }))["Data"])
                .Select(r => (string)r["LAST_TIME"] + ">" + (string)r["EXPIRATION_TIME"]).OrderBy(r => r);
            Assert.Equal(new[] { "2026-03-31 00:00:00>2028-03-31 00:00:00", "2028-03-31 00:00:00>2028-04-30 00:00:00" }, renewals);
            // Renewing an unknown tenant fails.
            Failed(await program.PostAsync(platform, "api/OP/TenantExpiration/UpdateExpiration", new { TENANT_ID = Guid.NewGuid(), UNIT = 1, DURATION = 1 }));
        }

        [Fact]
        public async Task ReSetPwdSetsTheAdministratorsPassword()
        {
            var platform = await program.MigratedTenantAsync();
            var userId = Guid.NewGuid();
            // USER_ID, passed to TenantUpdate, names the user whose password ReSetPwd resets.
            var (id, code, conn) = await SetUpTenantAsync(platform, new { USER_ID = userId });
            // MigrationContext writes straight into the tenant's database to seed the users. The
            // second user checks that only the named one changes.
            using (var context = new MigrationContext(conn))
            {
                context.AddEntity(new T_FM_USER { ID = userId, PASSWORD = "old" });
                context.AddEntity(new T_FM_USER { ID = Guid.NewGuid(), PASSWORD = "other" });
                context.SaveChanges();
            }
            // The tenant is looked up by its id through Keyword, and the named user's PASSWORD is
            // overwritten with a fixed stored value.
            Ok(await program.PostAsync(platform, "api/OP/Tenant/ReSetPwd", new { Keyword = id }));
            Assert.Equal("E1786865F3D7024B76DFD51F520D51DF", Scalar(conn, $"SELECT PASSWORD FROM T_FM_USER WHERE ID = '{userId.ToString().ToLower()}'"));
            // The only row not holding the new value is the second user, which still has its old
            // password.
            Assert.Equal("other", Scalar(conn, "SELECT PASSWORD FROM T_FM_USER WHERE PASSWORD <> 'E1786865F3D7024B76DFD51F520D51DF'"));
            // A tenant without an administrator fails.
            var (other, _, _) = await SetUpTenantAsync(platform);
            // The second tenant was set up without USER_ID, so the reset fails with the server's
            // "user does not exist" message.
            Assert.Equal("用户不存在", Failed(await program.PostAsync(platform, "api/OP/Tenant/ReSetPwd", new { Keyword = other })));
        }

        [Fact]
        public async Task TemplateAndVersionQueriesSelectTheirTenants()
        {
            var platform = await program.MigratedTenantAsync();
            var template = Guid.NewGuid();
            // One template, two tenants that point at it through TEMPLATE_ID, and one unrelated
            // tenant. BatchUpdate writes tenant rows only.
            Ok(await program.PostAsync(platform, "api/OP/Tenant/BatchUpdate", new
            {
                Data = new object[]
                {
                    new { ID = template, CODE = "tpl", IS_TEMPLATE = true },
                    new { ID = Guid.NewGuid(), CODE = "a", TEMPLATE_ID = template },
                    new { ID = Guid.NewGuid(), CODE = "b", TEMPLATE_ID = template },
                    new { ID = Guid.NewGuid(), CODE = "c" },
                },
            }));
            // Only the row with IS_TEMPLATE set comes back, even with room for 10.
            var templates = Ok(await program.PostAsync(platform, "api/OP/Tenant/OrderPagedTemplate", new { Limit = 10 }));
            Assert.Equal("tpl", (string)((JArray)templates["Data"]).Single()["CODE"]);
            // Parameter10 carries the template id, and only tenants with that TEMPLATE_ID are
            // returned.
            var fromTemplate = (JArray)Ok(await program.PostAsync(platform, "api/OP/Tenant/VersionOrderEntities", new { Parameter10 = template }))["Data"];
            Assert.Equal(new[] { "a", "b" }, fromTemplate.Select(t => (string)t["CODE"]).OrderBy(c => c));
            // A Parameter10 that can't be read as a GUID makes the call fail.
            Failed(await program.PostAsync(platform, "api/OP/Tenant/VersionOrderEntities", new { Parameter10 = "no-guid" }));
        }

        [Fact]
        public async Task OpMigrateMakesTheTablesOfEveryTenantConnection()
        {
            var platform = await program.MigratedTenantAsync();
            // Two records mean two new files, and one Migrate call has to reach both of them.
            var (_, first) = await DbConnAsync(platform);
            var (_, second) = await DbConnAsync(platform);
            Ok(await program.PostAsync(platform, "api/OP/DbMigration/Migrate", new { }));
            // Migrate builds both the OP tables and the organization tables; one of each is
            // checked per file.
            Assert.Contains("T_OP_TENANT", ProgramFixture.Tables(first));
            Assert.Contains("T_FM_ORGANIZATION", ProgramFixture.Tables(second));
            // A connection that can't be opened stops the migration with an error.
            Ok(await program.PostAsync(platform, "api/OP/TenantDbConn/Update", new { DB_CONN = "Data Source=" + Path.Combine(program.DataDir, "missing", "x.db") }));
            Failed(await program.PostAsync(platform, "api/OP/DbMigration/Migrate", new { }));
        }

        [Fact]
        public async Task NoticeFullUpdateSavesTheDetailsAndSendNoteAndTenantRoleUpdateAnswer()
        {
            var tenant = await program.MigratedTenantAsync();
            var notice = Guid.NewGuid();
            // FullUpdate saves the notice and the details in Nav_NoticeDetails in a single call.
            Ok(await program.PostAsync(tenant, "api/OP/OPNotice/FullUpdate", new
            {
                ID = notice,
                Nav_NoticeDetails = new[] { new { ID = Guid.NewGuid(), NOTICE_ID = notice }, new { ID = Guid.NewGuid(), NOTICE_ID = notice } },
            }));
            Assert.Single((JArray)Ok(await program.PostAsync(tenant, "api/OP/Notice/Entities", new { }))["Data"]);
            var details = (JArray)Ok(await program.PostAsync(tenant, "api/OP/NoticeDetail/Entities", new { }))["Data"];
            // Only details that carry this notice's id are counted.
            Assert.Equal(2, details.Count(d => (string)d["NOTICE_ID"] == notice.ToString()));
            // A detail of an unknown notice breaks its key and nothing is saved.
            Failed(await program.PostAsync(tenant, "api/OP/OPNotice/FullUpdate", new { ID = Guid.NewGuid(), Nav_NoticeDetails = new[] { new { NOTICE_ID = Guid.NewGuid() } } }));
            Assert.Single((JArray)Ok(await program.PostAsync(tenant, "api/OP/Notice/Entities", new { }))["Data"]);
            // Only a true Data is checked; the Keyword is an arbitrary value.
            Assert.True((bool)Ok(await program.PostAsync(tenant, "api/OP/OPNotic/SendNote", new { Keyword = "x" }))["Data"]);
            // TenantRole's Update, like SendNote, only answers.
            Assert.True((bool)Ok(await program.PostAsync(tenant, "api/OP/TenantRole/Update", new { ID = Guid.NewGuid() }))["Data"]);
        }

        [Fact]
        public async Task BillingRuleKeepsEveryVersionAndPointsAtTheLast()
        {
            var tenant = await program.MigratedTenantAsync();
            var rule = Guid.NewGuid();
            var first = Guid.NewGuid();
            // The outcome of FullUpdate sits inside Data as IsSucceed and Msg, separate from the
            // envelope's IsSuccessful.
            var saved = Ok(await program.PostAsync(tenant, "api/OP/OPBillingRule/FullUpdate", new { ID = rule, Nav_Versions = new[] { new { ID = first } } }));
            Assert.True((bool)saved["Data"]["IsSucceed"]);
            // With two versions the envelope still succeeds, but Data carries the refusal saying
            // exactly one version is required.
            var twoVersions = Ok(await program.PostAsync(tenant, "api/OP/OPBillingRule/FullUpdate", new { ID = Guid.NewGuid(), Nav_Versions = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } } }));
            Assert.Equal("计费规则版本必须且只能写一个", (string)twoVersions["Data"]["Msg"]);
            // A filter rule on the rule's ID; GetVersion uses it to return the version the rule
            // currently points at.
            var byRule = new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = rule } } } };
            Assert.Equal(first.ToString(), (string)Ok(await program.PostAsync(tenant, "api/OP/OPBillingRule/GetVersion", byRule))["Data"]["ID"]);
            // Posting the existing version id adds a new version row with a new id rather than
            // overwriting, and the rule then points at that new row.
            Ok(await program.PostAsync(tenant, "api/OP/OPBillingRule/UpdateVersion", new { ID = first, RULE_ID = rule }));
            var current = (string)Ok(await program.PostAsync(tenant, "api/OP/OPBillingRule/GetVersion", byRule))["Data"]["ID"];
            Assert.NotEqual(first.ToString(), current);
            var versions = (JArray)Ok(await program.PostAsync(tenant, "api/OP/BillingRuleVersion/Entities", new { }))["Data"];
            // Two rows: the first version and the one UpdateVersion added. The refused rule left
            // no versions.
            Assert.Equal(2, versions.Count);
            // FullDelete removes the rule and all its versions, so a second delete of the same id
            // fails.
            Ok(await program.GetAsync(tenant, "api/OP/OPBillingRule/FullDelete?id=" + rule));
            Assert.Empty((JArray)Ok(await program.PostAsync(tenant, "api/OP/BillingRuleVersion/Entities", new { }))["Data"]);
            Assert.Empty((JArray)Ok(await program.PostAsync(tenant, "api/OP/BillingRule/Entities", new { }))["Data"]);
            Failed(await program.GetAsync(tenant, "api/OP/OPBillingRule/FullDelete?id=" + rule));
        }

        [Fact]
        public async Task OrderPagedNoSelectLeavesOutTheCardsMembersHold()
        {
            var tenant = await program.MigratedTenantAsync();
            var cards = Enumerable.Range(0, 3).Select(_ => Guid.NewGuid()).ToList();
            Ok(await program.PostAsync(tenant, "api/OP/RechargeCard/BatchUpdate", new { Data = cards.Select(c => new { ID = c }) }));
            // One member holds the second card and one holds none; a member without a card must
            // not rule out any card.
            Ok(await program.PostAsync(tenant, "api/OP/Member/BatchUpdate", new { Data = new object[] { new { RECHARGE_CARD_ID = cards[1] }, new { ID = Guid.NewGuid() } } }));
            // The page holds 1 card, but TotalCount counts every free card: 3 cards minus the 1
            // held gives 2.
            var page = Ok(await program.PostAsync(tenant, "api/OP/OPRechargeCard/OrderPagedNoSelect", new { Limit = 1 }));
            Assert.Equal(2, (int)page["TotalCount"]);
            var free = (JArray)Ok(await program.PostAsync(tenant, "api/OP/OPRechargeCard/OrderPagedNoSelect", new { Limit = 10 }))["Data"];
            Assert.Equal(new[] { cards[0], cards[2] }.Select(c => c.ToString()).OrderBy(c => c), free.Select(c => (string)c["ID"]).OrderBy(c => c));
            // Sorting by a field the cards don't have makes the call fail rather than being
            // ignored.
            Failed(await program.PostAsync(tenant, "api/OP/OPRechargeCard/OrderPagedNoSelect", new { Limit = 10, Sort = "NO_SUCH_FIELD" }));
        }

        [Fact]
        public async Task TenantInfoWritesTheConnectionsStartupReads()
        {
            var platform = await program.MigratedTenantAsync();
            var (_, first) = await DbConnAsync(platform);
            var (_, second) = await DbConnAsync(platform);
            // GetAllDbConn returns each connection encrypted with the given deskey. Decrypting
            // with the same key gives back exactly the two new files' strings.
            var all = (JArray)Ok(await program.GetAsync(platform, "api/OP/TenantInfo/GetAllDbConn?deskey=" + ProgramFixture.ConnDataKey))["Data"];
            Assert.Equal(new[] { first, second }.OrderBy(c => c), all.Select(c => EncryptHelper.AesDecrypt((string)c, ProgramFixture.ConnDataKey)).OrderBy(c => c));
            // Startup reads this list from Redis under TenantConnKey + "_All_" + Env.
            var redis = new CSRedis.CSRedisClient("127.0.0.1:6379");
            var key = ProgramFixture.TenantConnKey + "_All_" + ConfigurationManager.AppSettings["Env"];
            // The Redis entry holds the same encrypted strings, in the same order, that the call
            // returned.
            Assert.Equal(all.Select(c => (string)c), redis.Get<List<string>>(key));

            var (id, code, conn) = await SetUpTenantAsync(platform);
            // GetDbConn encrypts with the deskey it is given and caches the result under the
            // tenantKey prefix.
            var one = (string)Ok(await program.GetAsync(platform, $"api/OP/TenantInfo/GetDbConn?code={code}&deskey=k1c4u1x4g6t3b6u7&tenantKey=Pre_"))["Data"];
            Assert.Equal(conn, EncryptHelper.AesDecrypt(one, "k1c4u1x4g6t3b6u7"));
            // The cache key is the prefix, the code, "_" and the Env setting.
            Assert.Equal(one, redis.Get("Pre_" + code + "_" + ConfigurationManager.AppSettings["Env"]));
            // An unknown code still succeeds, with an empty string as Data.
            Assert.Equal("", (string)Ok(await program.GetAsync(platform, "api/OP/TenantInfo/GetDbConn?code=unknown&deskey=k&tenantKey=Pre_"))["Data"]);
        }

        [Fact]
        public async Task TenantInfoListsEnabledTenantsAndTheOrganizationsOfADomain()
        {
            var platform = await program.MigratedTenantAsync();
            var (id, code, _) = await SetUpTenantAsync(platform);
            await SetUpTenantAsync(platform, new { ENABLE_STATUS = 1 });
            var enabled = (JArray)Ok(await program.PostAsync(platform, "api/OP/TenantInfo/Entities", new { }))["Data"];
            // Only the tenant with ENABLE_STATUS 0 comes back; the one set to 1 is left out.
            Assert.Equal(code, (string)enabled.Single()["CODE"]);

            // An unregistered domain is refused; the caller's registered one is looked up.
            Assert.StartsWith("020027", Failed(await program.PostAsync(platform, "api/OP/TenantInfo/GetOrgList", new { Parameter10 = "any", Parameter11 = "0" })));
            // Parameter10 carries the domain, port included, and must match a registered
            // DOMAIN_NAME exactly. With Parameter11 "0", the organizations are read for the tenant
            // that owns the domain.
            var byDomain = new { Parameter10 = "t01.example:80", Parameter11 = "0" };
            Ok(await program.PostAsync(platform, "api/OP/TenantDomain/Update", new { DOMAIN_NAME = byDomain.Parameter10, TENANT_ID = id }));
            var orgs = Ok(await program.PostAsync(platform, "api/OP/TenantInfo/GetOrgList", byDomain))["Data"];
            // Data.Tenant gives the owning tenant's code, and Data.Data gives its organization
            // tree as Node entries. That tenant's organization ID is the tenant's own id.
            Assert.Equal(code, (string)orgs["Tenant"]);
            Assert.Equal(id, (string)((JArray)orgs["Data"]).Single()["Node"]["ID"]);
            // Parameter11 other than 0 reads the organizations of the caller's own database.
            var own = Ok(await program.PostAsync(platform, "api/OP/TenantInfo/GetOrgList", new { byDomain.Parameter10, Parameter11 = "1" }))["Data"];
            Assert.Equal(id, (string)((JArray)own["Data"]).Single()["Node"]["ID"]);
        }
    }
}
