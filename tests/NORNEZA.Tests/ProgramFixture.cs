/*
 * Starts the web program once for a test collection and gives tests the means to reach it.
 * InitializeAsync first creates a temporary data directory, connects to Redis on the local default
 * port and starts the token issuer. It then writes the encrypted list of all tenant connections.
 * Next it builds and starts the host with command-line settings for that issuer, environment,
 * WebSocket port and data directory. Last, it obtains a client-credentials access token. Tests
 * then register tenants in Redis, build requests carrying the token and fixed user headers, and
 * read back the table names of a tenant's SQLite file.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORNEZA.Infrastructure.Core.Utils;
using NORNEZA.Stubs.TokenIssuer;

namespace NORNEZA.Tests
{
    /// <summary>
    /// The program started once through its own host builder, with the stand-in token issuer and the
    /// machine's Redis; tenants are registered in Redis as OP's TenantUpdate writes them.
    /// </summary>
    public class ProgramFixture : IAsyncLifetime
    {
        /// <summary>
        /// Key given to EncryptHelper.AesEncrypt for every connection string written here; the
        /// program has to decrypt with the same key to open a tenant's database.
        /// </summary>
        public const string ConnDataKey = "NORNEZA-LocalKey";
        /// <summary>
        /// Redis key prefix: one tenant's connection is stored under prefix + code, the list of all
        /// connections under prefix + "_All_" + env.
        /// </summary>
        public const string TenantConnKey = "NORNEZA_TenantConn_";
        /// <summary>
        /// Eight hex characters unique to this fixture instance, folded into BootTenant and Env so
        /// that runs sharing one Redis read separate keys.
        /// </summary>
        private readonly string runId = Guid.NewGuid().ToString("N").Substring(0, 8);
        private WebApplication issuer;
        private IWebHost host;
        private CSRedis.CSRedisClient redis;

        /// <summary>
        /// A new directory per fixture; every tenant's .db file and the "files" folder given as
        /// Img_Local live under it.
        /// </summary>
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "norneza-tests-" + Guid.NewGuid().ToString("N"));
        public HttpClient Client { get; private set; }
        public string Token { get; private set; }
        public string BootTenant => "boot" + runId;
        /// <summary>
        /// Chosen once and passed to the program as AppSettings:WebSocketPort, so tests know where
        /// to connect.
        /// </summary>
        public int WebSocketPort { get; } = FreePort();
        public string IssuerUrl { get; private set; }
        public string Env => "test" + runId;

        public async Task InitializeAsync()
        {
            Directory.CreateDirectory(DataDir);
            redis = new CSRedis.CSRedisClient("127.0.0.1:6379");
            // Port 0 lets the OS pick; the address actually bound is read back from issuer.Urls on
            // the next line.
            issuer = TokenIssuerApp.Start("http://127.0.0.1:0");
            var issuerUrl = IssuerUrl = issuer.Urls.First();
            var env = "test" + runId;
            // Startup migrates every tenant database named in the list of all connections.
            redis.Set(TenantConnKey + "_All_" + env, new List<string> { EncryptHelper.AesEncrypt(TenantConn(BootTenant), ConnDataKey) }, 600);
            // The list written above must already be in Redis before StartAsync below, since
            // startup reads it; it expires after 600 seconds.
            var url = "http://127.0.0.1:" + FreePort();
            // Settings are passed as command-line arguments; the default connection gets its own
            // SQLite file in DataDir like any tenant.
            host = NORNEZA.PF.WebApi.Program.CreateWebHostBuilder(new[]
            {
                "--urls", url,
                "--AppSettings:IdentityServer=" + issuerUrl,
                "--AppSettings:Env=" + env,
                "--AppSettings:WebSocketPort=" + WebSocketPort,
                "--AppSettings:Img_Local=" + Path.Combine(DataDir, "files"),
                "--ConnectionStrings:default=" + TenantConn("default"),
            }).Build();
            // Once this returns the host is listening on url, so Client can be created against it.
            await host.StartAsync();
            Client = new HttpClient { BaseAddress = new Uri(url) };
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials", ["client_id"] = "norneza.test",
                ["client_secret"] = "norneza-test-secret", ["scope"] = "NORNEZA",
            });
            // Client-credentials grant at the issuer's token endpoint; the access_token read from
            // the JSON reply becomes the Bearer value that Request adds.
            var token = await new HttpClient().PostAsync(issuerUrl + "/connect/token", form);
            Token = JObject.Parse(await token.Content.ReadAsStringAsync())["access_token"].ToString();
        }

        public async Task DisposeAsync()
        {
            // The host is stopped before the issuer it validates tokens against.
            await host.StopAsync();
            await issuer.StopAsync();
            // Pooled SQLite connections can keep the .db files open; clearing the pools first lets
            // the directory delete below remove them.
            SqliteConnection.ClearAllPools();
            // every run makes a database per tenant: leave no files behind
            Directory.Delete(DataDir, true);
        }

        /// <summary>
        /// For example tenant "abc" maps to "Data Source=" + DataDir + "/abc.db"; RegisterTenant,
        /// Tables and the tests all derive paths through this.
        /// </summary>
        public string TenantConn(string tenant) => "Data Source=" + Path.Combine(DataDir, tenant + ".db");

        /// <summary>
        /// A new tenant: its connection kept AES-encrypted in Redis under TenantConnKey + code.
        /// </summary>
        public string RegisterTenant(string code = null)
        {
            // With no code given, the tenant is "t" plus ten hex characters, new on each call.
            code ??= "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // Expires after 600 seconds, so the tenant has to be used within that time.
            redis.Set(TenantConnKey + code, EncryptHelper.AesEncrypt(TenantConn(code), ConnDataKey), 600);
            return code;
        }

        /// <summary>
        /// A registered tenant whose database was made by the Migrate call.
        /// </summary>
        public async Task<string> MigratedTenantAsync()
        {
            var tenant = RegisterTenant();
            // Migrate creates the tenant's database; if IsSuccessful is false the assertion fails
            // with the whole response as its message.
            var result = await PostAsync(tenant, "api/PF/DbMigration/Migrate", new { });
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return tenant;
        }

        /// <summary>
        /// Every request names the given tenant and the same fixed userid, username and orgId
        /// headers; withToken false leaves out Authorization, and a non-null body is sent as JSON.
        /// </summary>
        public HttpRequestMessage Request(HttpMethod method, string tenant, string path, object body = null, bool withToken = true)
        {
            var request = new HttpRequestMessage(method, path);
            if (withToken)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            request.Headers.Add("Tenant", tenant);
            request.Headers.Add("userid", "11111111-1111-1111-1111-111111111111");
            request.Headers.Add("username", "tester");
            request.Headers.Add("orgId", "22222222-2222-2222-2222-222222222222");
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return request;
        }

        public async Task<JObject> PostAsync(string tenant, string path, object body)
            => await SendAsync(Request(HttpMethod.Post, tenant, path, body));

        public async Task<JObject> GetAsync(string tenant, string path)
            => await SendAsync(Request(HttpMethod.Get, tenant, path));

        /// <summary>
        /// Asserts status 200 before parsing, so any other status fails the test with the status
        /// and body; callers that expect a refusal send through Client directly.
        /// </summary>
        private async Task<JObject> SendAsync(HttpRequestMessage request)
        {
            var response = await Client.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.StatusCode + " " + text);
            return JObject.Parse(text);
        }

        public static List<string> Tables(string conn)
        {
            using var connection = new SqliteConnection(conn);
            connection.Open();
            using var command = connection.CreateCommand();
            // Only tables are listed; indexes and views in sqlite_master are skipped.
            command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
            using var reader = command.ExecuteReader();
            var names = new List<string>();
            while (reader.Read())
                names.Add(reader.GetString(0));
            return names;
        }

        /// <summary>
        /// Binds port 0 on loopback so the OS assigns a free port, reads its number, and releases
        /// it so the program can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// xUnit creates one ProgramFixture for all classes marked [Collection("Program")] and disposes
    /// it after they finish.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
