using System.Net;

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
        }

        [Fact]
        public async Task UnknownTenantIsRefused()
        {
            var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, "nosuchtenant", "api/FM/Unit/Entities", new { }));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }
    }
}
