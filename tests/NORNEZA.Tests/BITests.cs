using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Migrations;
using NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006's BI statistics (BIStatiscialAnalysisController) on data written to the tenant database.
    /// </summary>
    [Collection("Program")]
    public class BITests
    {
        private static readonly Guid Org = Guid.Parse("22222222-2222-2222-2222-222222222222");
        private readonly ProgramFixture program;

        public BITests(ProgramFixture program)
        {
            this.program = program;
        }

        private async Task<string> TenantWithAsync(params MesEntityBase[] rows)
        {
            var tenant = await program.MigratedTenantAsync();
            using var db = new MigrationContext(program.TenantConn(tenant));
            foreach (var row in rows)
            {
                if (row.ID == Guid.Empty)
                    row.ID = Guid.NewGuid();
                row.ORG_ID ??= Org;
                db.Add(row);
            }
            db.SaveChanges();
            return tenant;
        }

        private static List<(string, int)> Levels(JObject result)
        {
            Assert.True((bool)result["IsSuccessful"], result.ToString());
            return result["Data"].Select(t => ((string)t["RISK_LEVEL"], (int)t["COUNT"])).ToList();
        }

        [Fact]
        public async Task LicenseJobsAreCountedByApprovalLevel()
        {
            var tenant = await TenantWithAsync(
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 1 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 1 },
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 2 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 0 },
                new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 7 }, new T_FO_CRUCIAL_LICENSE_JOB { AUDIT_LEVEL = 4, IS_DELETED = true });
            var expected = new List<(string, int)> { ("一级审批", 2), ("二级审批", 1), ("三级审批", 0), ("四级审批", 0), ("无审批层级", 1) };
            Assert.Equal(expected, Levels(await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/GetLicenseJob", new { OrgId = Org })));
            Assert.Equal(expected, Levels(await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/GetApprovalAuditLevel", new { OrgId = Org })));
        }

        /// <summary>
        /// A logged callback that was not run: its interface is the program's route and its id the unit's.
        /// </summary>
        private static T_PF_SYS_LOG CallBackLog(string callBack, string id)
            => new T_PF_SYS_LOG { LOG_TYPE = 80, LOG_DATA = "未执行回调：" + callBack + "ID DATA_ID(" + id + ")" };

        private async Task RetriesCallBacksAsync(Func<string, Task<JObject>> run)
        {
            var unit = new NORNEZA.BaseData.Domain.Entities.FM.T_FM_UNIT { ID = Guid.NewGuid(), CODE = "KG", NAME = "Kilogram" };
            var done = CallBackLog("FM/Unit/Delete", unit.ID.ToString());
            var unknown = CallBackLog("FM/Nothing/BackUpdate", Guid.NewGuid().ToString());
            var unparsed = new T_PF_SYS_LOG { LOG_TYPE = 80, LOG_DATA = "未执行回调 without separators" };
            var other = new T_PF_SYS_LOG { LOG_TYPE = 81, LOG_DATA = "已执行回调：FM/Unit/DeleteID DATA_ID(" + unit.ID + ")" };
            var tenant = await TenantWithAsync(unit, done, unknown, unparsed, other);

            await run(tenant);

            using var db = new MigrationContext(program.TenantConn(tenant));
            var logs = db.Set<T_PF_SYS_LOG>().ToDictionary(t => t.ID);
            Assert.Equal(81, logs[done.ID].LOG_TYPE);
            Assert.StartsWith("已执行回调：", logs[done.ID].LOG_DATA);
            Assert.Equal(82, logs[unknown.ID].LOG_TYPE);
            Assert.StartsWith("未执行回调且跑批失败：", logs[unknown.ID].LOG_DATA);
            Assert.Equal(80, logs[unparsed.ID].LOG_TYPE);
            Assert.Equal(other.LOG_DATA, logs[other.ID].LOG_DATA);
            Assert.Empty(db.Set<NORNEZA.BaseData.Domain.Entities.FM.T_FM_UNIT>());
        }

        [Fact]
        public async Task ExecuteLogRunsTheLoggedCallBacks()
            => await RetriesCallBacksAsync(async tenant =>
            {
                var result = await program.PostAsync(tenant, "api/BI/BIStatiscialAnalysisController/ExecuteLog", new { OrgId = Org });
                Assert.True((bool)result["IsSuccessful"] && (bool)result["Data"], result.ToString());
                return result;
            });

        [Fact]
        public async Task ShowCallBackLogRunsTheLoggedCallBacks()
            => await RetriesCallBacksAsync(async tenant =>
            {
                var response = await program.Client.SendAsync(program.Request(HttpMethod.Get, tenant, "api/BI/BIStatiscialAnalysisController/ShowCallBackLog?OrgId=" + Org));
                Assert.Equal("true", await response.Content.ReadAsStringAsync());
                return null;
            });
    }
}
