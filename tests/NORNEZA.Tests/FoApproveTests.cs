using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the approval steps of a crucial licence job (CrucialLicenseJobController.9).
    /// </summary>
    public partial class FoTests
    {
        private const string Job9 = "api/FO/FOCrucialLicenseJob/";

        /// <summary>
        /// A job of applicant A with two workers, its FO017 template (first step, then a check) and its
        /// approval: the first step is B's (current, with a to-do) and a second first-step node without
        /// a user when <paramref name="openNode"/>; a second step without a user when <paramref name="nextStep"/>.
        /// </summary>
        private async Task<(string tenant, string job, string approve, string a, string b, string e, string task)> ApprovalAsync(bool openNode, bool nextStep)
        {
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), e = Guid.NewGuid().ToString(), f = Guid.NewGuid().ToString();
            AddUser(tenant, a, "Applicant");
            AddUser(tenant, b, "Approver");
            AddUser(tenant, e, "Next");
            AddUser(tenant, f, "Worker");
            string job = Guid.NewGuid().ToString(), temp = Guid.NewGuid().ToString(), approve = Guid.NewGuid().ToString(), task = Guid.NewGuid().ToString();
            async Task Ok(string path, object body) => Assert.True((bool)(await program.PostAsync(tenant, path, body))["IsSuccessful"], path);
            await Ok("api/FO/CrucialLicenseJob/Update", new { ID = job, ORG_ID = Org, APPLY_USER_ID = a, IS_PUBLISH = 4, SAFETY_MEASURES_USER_ID = Guid.NewGuid() });
            await Ok("api/FO/CrucialLicensePerson/BatchUpdate", new { Data = new[] { new { CRUCIAL_LICENSE_JOB_ID = job, USER_ID = a, DEAL_STATUS = 1 }, new { CRUCIAL_LICENSE_JOB_ID = job, USER_ID = f, DEAL_STATUS = 1 } } });
            await Ok("api/PF/ApproveTemp/Update", new { ID = temp, ORG_ID = Org, NAME = "关键许可工作票审批", FORM_CODE = "FO017" });
            await Ok("api/PF/ApproveTempDetail/BatchUpdate", new { Data = new[] {
                new { APPROVE_TEMP_ID = temp, NUM = 1, NAME = "审核", NODE_NAME = "审核", DEFAULT_APPROVE_USER_ROLE_ID = (Guid?)null },
                new { APPROVE_TEMP_ID = temp, NUM = 2, NAME = "检查", NODE_NAME = "检查", DEFAULT_APPROVE_USER_ROLE_ID = (Guid?)Guid.NewGuid() } } });
            await Ok("api/PF/Approve/Update", new { ID = approve, ORG_ID = Org, DATA_ID = job, APPROVE_TEMP_ID = temp, NAME = "关键许可工作票审批", APPROVE_STATUS = 0 });
            var details = new List<object> { new { APPROVE_ID = approve, NUM = 1, NAME = "审核", APPROVE_USER_ID = (string)b, IS_CURRENT = true } };
            if (openNode)
                details.Add(new { APPROVE_ID = approve, NUM = 1, NAME = "审核", APPROVE_USER_ID = (string)null, IS_CURRENT = false });
            if (nextStep)
                details.Add(new { APPROVE_ID = approve, NUM = 2, NAME = "检查", APPROVE_USER_ID = (string)null, IS_CURRENT = false });
            await Ok("api/PF/ApproveDetail/BatchUpdate", new { Data = details });
            await Ok("api/FM/NotificationTask/Update", new { ID = task, ORG_ID = Org, USER_ID = b, SOURCE_DATA_ID = approve, NOTICE_TITLE = "关键许可工作票审批", NOTICE_STATUS = 0 });
            return (tenant, job, approve, a, b, e, task);
        }

        private async Task<JToken> GetJobAsync(string tenant, string job) => (await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(job)))["Data"];

        private async Task<List<JToken>> DetailsAsync(string tenant) => ((JArray)(await program.PostAsync(tenant, "api/PF/ApproveDetail/Entities", new { }))["Data"]).OrderBy(t => (int)t["NUM"]).ThenBy(t => (string)t["APPROVE_USER_ID"] == null).ToList();

        private static int TaskStatus(string tenant, ProgramFixture program, string task)
        {
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            return Notices(connection).Single(t => t.id == task).status;
        }

        /// <summary>
        /// A step as another user; the actions answer a bare bool.
        /// </summary>
        private async Task<(System.Net.HttpStatusCode status, string text)> SendAsAsync(string tenant, string user, string action, object body)
        {
            var request = program.Request(HttpMethod.Post, tenant, Job9 + action, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", user);
            var response = await program.Client.SendAsync(request);
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// An approval id that names nothing: the step is refused (the action throws) and the job stays as it was.
        /// </summary>
        private async Task RefusedAsync(string tenant, string b, string action, string job)
        {
            var (status, _) = await SendAsAsync(tenant, b, action, new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid(), CurrentNode = new { NODE_APPROVE_STATUS = 1 } });
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, status);
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
        }

        private async Task StepAsync(string tenant, string user, string action, object body)
        {
            var (status, text) = await SendAsAsync(tenant, user, action, body);
            Assert.True(status == System.Net.HttpStatusCode.OK && text == "true", status + " " + text);
        }

        private static object Pass(string approve, string job, string next = null) => new { ID = approve, DATA_ID = job, APPROVE_USER_ID = next, CurrentNode = new { NODE_APPROVE_STATUS = 1 } };

        [Fact]
        public async Task ApproveAllowByTheLastFirstStepApproverPutsTheWorkersOnDuty()
        {
            var (tenant, job, approve, _, b, _, task) = await ApprovalAsync(false, true);
            await RefusedAsync(tenant, b, "ApproveAllow", job);
            await StepAsync(tenant, b, "ApproveAllow", Pass(approve, job));
            Assert.Equal((int)NORNEZA.MS.Domain.Enums.BpjsEnum.ONGOING, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var persons = (JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"];
            Assert.Equal(new[] { 2, 2 }, persons.Select(t => (int)t["DEAL_STATUS"]));
            var details = await DetailsAsync(tenant);
            Assert.Equal(new[] { 1, 0 }, details.Select(t => (int)t["NODE_APPROVE_STATUS"]));
            Assert.Equal(1, TaskStatus(tenant, program, task));
            Assert.Equal(0, (int)(await program.PostAsync(tenant, "api/PF/Approve/Get", ById(approve)))["Data"]["APPROVE_STATUS"]);
        }

        [Fact]
        public async Task ApproveAllowUserPassesTheFirstStepAndNamesTheNextApprover()
        {
            var (tenant, job, approve, _, b, e, task) = await ApprovalAsync(true, true);
            await RefusedAsync(tenant, b, "ApproveAllowUser", job);
            await StepAsync(tenant, b, "ApproveAllowUser", Pass(approve, job, e));
            var details = await DetailsAsync(tenant);
            Assert.Equal(new[] { 1, 1, 0 }, details.Select(t => (int)t["NODE_APPROVE_STATUS"]));
            Assert.Equal(e, ((string)details[2]["APPROVE_USER_ID"]).ToLowerInvariant());
            var saved = await GetJobAsync(tenant, job);
            Assert.Equal(2, (int)saved["IS_PUBLISH"]);
            Assert.NotNull((string)saved["APPROVE_ID"]);
            Assert.Equal(1, TaskStatus(tenant, program, task));
        }

        [Fact]
        public async Task ApproveAllowUserFinalClosesTheTaskWhenNoStepFollows()
        {
            var (tenant, job, approve, _, b, e, task) = await ApprovalAsync(true, false);
            await RefusedAsync(tenant, b, "ApproveAllowUserFinal", job);
            await StepAsync(tenant, b, "ApproveAllowUserFinal", Pass(approve, job, e));
            Assert.Equal(new[] { 1, 1 }, (await DetailsAsync(tenant)).Select(t => (int)t["NODE_APPROVE_STATUS"]));
            Assert.Equal(2, TaskStatus(tenant, program, task));
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
        }

        [Fact]
        public async Task ApproveRejectSendsTheJobBackToItsApplicant()
        {
            var (tenant, job, approve, a, b, e, task) = await ApprovalAsync(true, false);
            var other = Guid.NewGuid().ToString();
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/NotificationTask/Update", new { ID = other, ORG_ID = Org, USER_ID = e, SOURCE_DATA_ID = approve, NOTICE_TITLE = "关键许可工作票审批", NOTICE_STATUS = 0 }))["IsSuccessful"]);
            await RefusedAsync(tenant, b, "ApproveReject", job);
            await StepAsync(tenant, b, "ApproveReject", new { ID = approve, DATA_ID = job, Nav_ApproveDetails = new[] { new { CONTEXT = "no gas test" } } });
            Assert.Equal(9, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/PF/Approve/Get", ById(approve)))["Data"]["APPROVE_STATUS"]);
            var persons = (JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"];
            Assert.Equal(new[] { 0, 0 }, persons.Select(t => (int)t["DEAL_STATUS"]));
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            Assert.Equal(1, notices.Single(t => t.id == task).status);
            Assert.Contains(notices, t => t.user.ToLowerInvariant() == a && t.title == "关键许可工作票已被驳回");
            // the other approver's open to-do is gone
            Assert.Equal(0, (int)(await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { FilterGroup = new { Rules = new[] { new { Field = "USER_ID", Operate = 1, Value = e } } } }))["Data"].Count());
            Assert.Equal("no gas test", (string)(await program.PostAsync(tenant, Job9 + "GetEdit", ById(job)))["Data"]["CONTEXT"]);
        }

        [Fact]
        public async Task PublishToIdentifySendsTheJobToTheApproversOfItsLevel()
        {
            var tenant = await program.MigratedTenantAsync();
            string role = Guid.NewGuid().ToString(), approver = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, approver, "Approver");
            AddRow(tenant, "T_PF_APPROVAL_ROLE", role, "Safety officer");
            SetColumn(tenant, "T_FM_USER", Me, "APPROVE_ROLE_ID", role);
            SetColumn(tenant, "T_FM_USER", approver, "APPROVE_ROLE_ID", role);
            string temp = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/PF/ApproveTemp/Update", new { ID = temp, ORG_ID = Org, NAME = "关键许可工作票审批", FORM_CODE = "FO017", PARAM = "部门级", ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/PF/ApproveTempDetail/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, APPROVE_TEMP_ID = temp, NUM = 1, NAME = "审核", APPROVE_ROLE_ID = role });
            // level 1 (部门级) has a template, level 3 (班组级) has none
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/BatchUpdate", new { Data = new[] { new { ID = job, ORG_ID = Org, APPLY_USER_ID = Me, AUDIT_LEVEL = 1 }, new { ID = other, ORG_ID = Org, APPLY_USER_ID = Me, AUDIT_LEVEL = 3 } } });
            var refused = await program.GetAsync(tenant, "api/FO/FOCrucialLicenseJob/PublishToIdentify?id=" + other);
            Assert.StartsWith("获取审批流信息失败", (string)refused["ErrorMessage"]);
            Assert.Equal(0, (int)(await GetJobAsync(tenant, other))["IS_PUBLISH"]);
            var published = await program.GetAsync(tenant, "api/FO/FOCrucialLicenseJob/PublishToIdentify?id=" + job);
            Assert.True((bool)published["IsSuccessful"], published.ToString());
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var approve = ((JArray)(await program.PostAsync(tenant, "api/PF/Approve/Entities", new { }))["Data"]).Single();
            Assert.Equal((job, "FO017_SHOWPRINT", 0), ((string)approve["DATA_ID"], (string)approve["APPROVE_CODE"], (int)approve["APPROVE_STATUS"]));
            var detail = ((JArray)(await program.PostAsync(tenant, "api/PF/ApproveDetail/Entities", new { }))["Data"]).Single();
            Assert.Equal((string)approve["ID"], (string)detail["APPROVE_ID"]);
            var task = NoticesOf(tenant).Single();
            Assert.Equal(((string)detail["APPROVE_USER_ID"]).ToLowerInvariant(), task.user);
            Assert.Equal("关键许可工作票审批", task.title);
        }
    }
}
