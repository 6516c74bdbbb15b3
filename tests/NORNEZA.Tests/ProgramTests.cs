/*
 * Tests against the running program started by the shared fixture: the home page text, tables
 * created at startup for the tenant listed in Redis, and tables created by a Migrate call. They
 * also check that an unregistered tenant is refused and that the WebSocket server adds and removes
 * clients by user. Each test needing a database makes its own tenant, so no test depends on
 * another's data.
 */
using System.Net;
using System.Net.WebSockets;
using System.Text;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Tests
{
    /// <summary>
    /// The program starts, answers, and makes the tenants' databases.
    /// </summary>
    [Collection("Program")]
    public class ProgramTests
    {
        private readonly ProgramFixture program;

        public ProgramTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public async Task HomeIndexAnswers()
        {
            Assert.Equal("APT接口平台", await program.Client.GetStringAsync("Home/Index"));
        }

        [Fact]
        public void StartupMigratesEveryTenantListedInRedis()
        {
            // BootTenant was only placed in the Redis list before startup and never sent to
            // Migrate, so its tables can only come from startup.
            Assert.Contains("T_FM_UNIT", ProgramFixture.Tables(program.TenantConn(program.BootTenant)));
        }

        [Fact]
        public async Task MigrateMakesTheTenantsDatabaseWithTheEntitiesTables()
        {
            var tenant = await program.MigratedTenantAsync();
            var tables = ProgramFixture.Tables(program.TenantConn(tenant));
            Assert.Contains("T_FM_UNIT", tables);
            Assert.Contains("T_FM_API", tables);
            Assert.Contains("T_PF_MENU", tables);
            // every navigation is bound to a key of the entity: none gets a column of its own
            using var connection = new Microsoft.Data.Sqlite.SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT m.name || '.' || p.name FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND p.name GLOB 'Nav_*'";
            Assert.Null(command.ExecuteScalar());
        }

        [Fact]
        public async Task UnknownTenantIsRefused()
        {
            // No Redis key exists for this tenant, so the program answers 400; the request
            // bypasses SendAsync, which would assert 200.
            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, "nosuchtenant", "api/FM/Unit/Entities", new { }));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public async Task WebSocketServerKnowsItsClientsByUser()
        {
            var userId = Guid.NewGuid();
            using var socket = new ClientWebSocket();
            await socket.ConnectAsync(new Uri("ws://127.0.0.1:" + program.WebSocketPort + "/"), CancellationToken.None);
            // The first text message carries the user ID under which the server records this
            // client.
            await socket.SendAsync(Encoding.UTF8.GetBytes(userId.ToString()), WebSocketMessageType.Text, true, CancellationToken.None);
            // The server records the client asynchronously; this polls up to 50 times at 100 ms,
            // about five seconds, before asserting.
            for (var i = 0; i < 50 && !WebSocketServiceHelper.ClintInfos.Any(t => t.UserId == userId); i++)
                await Task.Delay(100);
            Assert.Single(WebSocketServiceHelper.ClintInfos, t => t.UserId == userId);
            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
            // The same wait, this time for the entry to disappear after the close handshake.
            for (var i = 0; i < 50 && WebSocketServiceHelper.ClintInfos.Any(t => t.UserId == userId); i++)
                await Task.Delay(100);
            Assert.DoesNotContain(WebSocketServiceHelper.ClintInfos, t => t.UserId == userId);
        }
    }
}
