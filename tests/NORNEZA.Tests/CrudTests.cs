/*
 * Drives the generic CRUD endpoints over HTTP through the shared program fixture. Each test works
 * in a tenant of its own, and the exact row counts it asserts rely on that tenant starting empty.
 * Most tests seed two units (KG and M) through Update, then read them back through Entities,
 * Paged, OrderPaged or Get, change them, or delete them. Each reply is checked through its
 * IsSuccessful, Data, TotalCount and ErrorMessage fields. A failing call is expected to come back
 * as a result object with IsSuccessful false, not as an HTTP error status.
 */
using System.Net;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// The generic CRUD of the framework through FM's Unit and Api controllers.
    /// </summary>
    [Collection("Program")]
    public class CrudTests
    {
        private readonly ProgramFixture program;

        public CrudTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Gives a migrated tenant holding exactly the units KG/Kilogram and M/Metre. Each save is
        /// asserted, so a broken Update fails here and not as a wrong count later.
        /// </summary>
        private async Task<string> TenantWithTwoUnitsAsync()
        {
            var tenant = await program.MigratedTenantAsync();
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/Unit/Update", new { CODE = "KG", NAME = "Kilogram" }))["IsSuccessful"]);
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/Unit/Update", new { CODE = "M", NAME = "Metre" }))["IsSuccessful"]);
            return tenant;
        }

        /// <summary>
        /// Posts to Unit/Entities and returns its Data array. A null filter is sent as an empty
        /// JSON object.
        /// </summary>
        private async Task<JArray> UnitsAsync(string tenant, object filter = null)
            => (JArray)(await program.PostAsync(tenant, "api/FM/Unit/Entities", filter ?? new { }))["Data"];

        [Fact]
        public async Task CallWithoutTokenIsRefused()
        {
            var tenant = program.RegisterTenant();
            // The same request with withToken false must be stopped with 401 before any data is
            // read, even on a tenant that was only registered.
            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/FM/Unit/Entities", new { }, withToken: false));
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task TreeCallWithoutTokenIsRefused()
        {
            var tenant = program.RegisterTenant();
            // The Department controller is checked too, so the token rule is tested on a second
            // controller besides Unit.
            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/FM/Department/Entities", new { }, withToken: false));
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task UpdateAddsThenChangesAUnit()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            var units = await UnitsAsync(tenant);
            Assert.Equal(2, units.Count);
            var kg = units.First(u => (string)u["CODE"] == "KG");
            // ORG_ID is not sent in the Update body, so the server must have filled it in on save.
            Assert.Equal("22222222-2222-2222-2222-222222222222", (string)kg["ORG_ID"]);
            // Sending the existing ID makes Update change that row instead of adding one. The
            // count stays 2, the name changes, and CREATE_TIME must stay as first saved.
            await program.PostAsync(tenant, "api/FM/Unit/Update", new { ID = (string)kg["ID"], CODE = "KG", NAME = "Kilo" });
            units = await UnitsAsync(tenant);
            Assert.Equal(2, units.Count);
            Assert.Equal("Kilo", (string)units.First(u => (string)u["CODE"] == "KG")["NAME"]);
            Assert.Equal((string)kg["CREATE_TIME"], (string)units.First(u => (string)u["CODE"] == "KG")["CREATE_TIME"]);
        }

        [Fact]
        public async Task PagedGivesOnePageAndTheTotal()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // Limit 1 over two units returns one row in Data, while TotalCount still reports both.
            var page = await program.PostAsync(tenant, "api/FM/Unit/Paged", new { Limit = 1 });
            Assert.Single((JArray)page["Data"]);
            Assert.Equal(2, (int)page["TotalCount"]);
        }

        [Fact]
        public async Task OrderPagedSortsByTheField()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // Order 1 sorts NAME descending (Metre, Kilogram). Order 0 sorts ascending (Kilogram,
            // Metre), and page 2 of size 1 is therefore Metre.
            var desc = await program.PostAsync(tenant, "api/FM/Unit/OrderPaged", new { Sort = "NAME", Order = 1, Limit = 10 });
            Assert.Equal(new[] { "Metre", "Kilogram" }, ((JArray)desc["Data"]).Select(u => (string)u["NAME"]));
            var second = await program.PostAsync(tenant, "api/FM/Unit/OrderPaged", new { Sort = "NAME", Order = 0, Limit = 1, PageIndex = 2 });
            Assert.Equal("Metre", (string)second["Data"][0]["NAME"]);
        }

        [Fact]
        public async Task GetFindsOneByFilter()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // One filter rule on CODE with value M picks the single Metre unit, which Get returns
            // as an object in Data.
            var unit = await program.PostAsync(tenant, "api/FM/Unit/Get", new
            {
                FilterGroup = new { Rules = new[] { new { Field = "CODE", Operate = 1, Value = "M" } } },
            });
            Assert.Equal("Metre", (string)unit["Data"]["NAME"]);
        }

        [Fact]
        public async Task KeywordNarrowsTheList()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // Keyword Kilo leaves only the Kilogram row, because Metre does not contain it.
            var units = await UnitsAsync(tenant, new { Keyword = "Kilo" });
            Assert.Equal("KG", (string)units.Single()["CODE"]);
        }

        [Fact]
        public async Task BatchUpdateSavesEveryRow()
        {
            var tenant = await program.MigratedTenantAsync();
            // The Api controller has its own table, so this test starts from a bare migrated
            // tenant and saves one row A1.
            await program.PostAsync(tenant, "api/FM/Api/Update", new { CODE = "A1", NAME = "one" });
            var saved = (JArray)(await program.PostAsync(tenant, "api/FM/Api/Entities", new { }))["Data"];
            // One row reuses A1's saved ID and one has a new ID, so a single BatchUpdate must
            // change one row and insert the other.
            var data = new object[]
            {
                new { ID = (string)saved.Single()["ID"], CODE = "A1", NAME = "first" },
                new { ID = Guid.NewGuid().ToString(), CODE = "A2", NAME = "second" },
            };
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/Api/BatchUpdate", new { Data = data }))["IsSuccessful"]);
            // Sorting by CODE puts A1 before A2, so the names must come back as first, then
            // second.
            var apis = (JArray)(await program.PostAsync(tenant, "api/FM/Api/OrderEntities", new { Sort = "CODE" }))["Data"];
            Assert.Equal(new[] { "first", "second" }, apis.Select(a => (string)a["NAME"]));
        }

        [Fact]
        public async Task DeleteRemovesOneAndBatchDeleteTheRest()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // A third unit lets one Delete and one two-ID BatchDelete each have something to
            // remove.
            await program.PostAsync(tenant, "api/FM/Unit/Update", new { CODE = "L", NAME = "Litre" });
            var ids = (await UnitsAsync(tenant)).Select(u => (string)u["ID"]).ToList();
            Assert.True((bool)(await program.GetAsync(tenant, "api/FM/Unit/Delete?id=" + ids[0]))["IsSuccessful"]);
            Assert.Equal(2, (await UnitsAsync(tenant)).Count);
            // BatchDelete takes the remaining IDs as one comma-separated ids parameter.
            Assert.True((bool)(await program.GetAsync(tenant, "api/FM/Unit/BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"]);
            Assert.Empty(await UnitsAsync(tenant));
        }

        [Fact]
        public async Task ErrorInsideSafeExecuteComesBackAsAFailedResult()
        {
            var tenant = await TenantWithTwoUnitsAsync();
            // An ID that is not a Guid must come back as a failed result carrying a non-empty
            // message, not as a thrown error.
            var badId = await program.GetAsync(tenant, "api/FM/Unit/Delete?id=not-a-guid");
            Assert.False((bool)badId["IsSuccessful"]);
            Assert.False(string.IsNullOrEmpty((string)badId["ErrorMessage"]));
            // Deleting an ID that no row has fails, and the message must contain the expected
            // text.
            var missing = await program.GetAsync(tenant, "api/FM/Unit/BatchDelete?ids=" + Guid.NewGuid());
            Assert.False((bool)missing["IsSuccessful"]);
            Assert.Contains("数据不存在", (string)missing["ErrorMessage"]);
            // Sorting by a field the entity doesn't have also fails as a result.
            var badField = await program.PostAsync(tenant, "api/FM/Unit/OrderPaged", new { Sort = "NO_SUCH_FIELD" });
            Assert.False((bool)badField["IsSuccessful"]);
            // None of the three failed calls may have changed the two seeded units.
            Assert.Equal(2, (await UnitsAsync(tenant)).Count);
        }

        [Fact]
        public async Task ApiControllerSavesListsAndDeletes()
        {
            var tenant = await program.MigratedTenantAsync();
            // A row saved through Api/Update must be listed by OrderEntities and then be gone
            // after Delete.
            await program.PostAsync(tenant, "api/FM/Api/Update", new { CODE = "A1", NAME = "Api one" });
            var apis = (JArray)(await program.PostAsync(tenant, "api/FM/Api/OrderEntities", new { Sort = "CODE" }))["Data"];
            Assert.Equal("A1", (string)apis.Single()["CODE"]);
            await program.GetAsync(tenant, "api/FM/Api/Delete?id=" + (string)apis.Single()["ID"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FM/Api/Entities", new { }))["Data"]);
        }
    }
}
