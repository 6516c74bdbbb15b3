using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Migrations;

namespace NORNEZA.Tests
{
    /// <summary>
    /// What the test classes that run against the started program share: the fixture, the request's user and
    /// organization, the tenant's database, and calls that must succeed or fail.
    /// </summary>
    public abstract class ProgramTestBase
    {
        /// <summary>
        /// The user the fixture's requests are made as (its userid header).
        /// </summary>
        protected static readonly Guid Me = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// The organization the fixture's requests name (its orgId header).
        /// </summary>
        protected static readonly Guid Org = Guid.Parse("22222222-2222-2222-2222-222222222222");

        protected readonly ProgramFixture program;

        protected ProgramTestBase(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// The tenant's database, as the program opens it.
        /// </summary>
        protected EfDbContext Db(string tenant) => new EfDbContext(new DbContextOptionsBuilder<EfDbContext>().UseSqlite(program.TenantConn(tenant)).Options);

        /// <summary>
        /// Rows that no controller under test writes (users, departments, forms, ...), stored in the tenant's database.
        /// </summary>
        protected void Seed(string tenant, params object[] entities)
        {
            using var db = Db(tenant);
            db.AddRange(entities);
            db.SaveChanges();
        }

        /// <summary>
        /// A call that must succeed: a GET when there is no body, else a POST of the body.
        /// </summary>
        protected async Task<JObject> Ok(string tenant, string path, object body)
        {
            var result = body == null ? await program.GetAsync(tenant, path) : await program.PostAsync(tenant, path, body);
            Assert.True((bool)result["IsSuccessful"], path + " " + result);
            return result;
        }

        /// <summary>
        /// A call that must fail (a GET when there is no body, else a POST of the body); returns its error message.
        /// </summary>
        protected async Task<string> Error(string tenant, string path, object body)
        {
            var result = body == null ? await program.GetAsync(tenant, path) : await program.PostAsync(tenant, path, body);
            Assert.False((bool)result["IsSuccessful"], path + " " + result);
            return (string)result["ErrorMessage"];
        }

        /// <summary>
        /// A request made by another user (and department, and user name) than the fixture's.
        /// </summary>
        protected async Task<JObject> AsUser(string tenant, HttpMethod method, string path, object body, Guid user, Guid? department = null, string userName = null)
        {
            var request = program.Request(method, tenant, path, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", user.ToString());
            if (userName != null)
            {
                request.Headers.Remove("username");
                request.Headers.Add("username", userName);
            }
            if (department != null)
                request.Headers.Add("departmentId", department.ToString());
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// A filter on the record's ID, with the navigations to include.
        /// </summary>
        protected static object ById(Guid id, params string[] include) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } }, Include = include };

        /// <summary>
        /// A migrated tenant holding the given rows (of the request's organization, made now, unless they say otherwise).
        /// </summary>
        protected async Task<string> TenantWithAsync(params MesEntityBase[] rows)
        {
            var tenant = await program.MigratedTenantAsync();
            using var db = new MigrationContext(program.TenantConn(tenant));
            foreach (var row in rows)
            {
                if (row.ID == Guid.Empty)
                    row.ID = Guid.NewGuid();
                row.ORG_ID ??= Org;
                row.CREATE_TIME ??= DateTime.Now;
                db.Add(row);
            }
            db.SaveChanges();
            return tenant;
        }
    }
}
