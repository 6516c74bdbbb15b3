/*
 * Drives the approval workflow of a crucial licence job through the HTTP API, each time against a
 * freshly migrated tenant database. PublishedAsync seeds users, two approval roles and a two-step
 * FO017 template, publishes a job, and returns the ids the tests need. SendAsAsync replays a
 * request under another userid header, and StepAsync and RefusedAsync build their assertions on
 * it. The tests then call ApproveAllow, ApproveAllowUser, ApproveReject, FullUpdateNew and
 * PublishToIdentify. After each step they check the job's IS_PUBLISH, the approval's
 * APPROVE_STATUS, the ordered approval details and the to-do notices.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the approval steps of a crucial licence job (CrucialLicenseJobController.ApprovalSteps).
    /// </summary>
    public partial class FoTests
    {
        /// <summary>
        /// Route prefix for the job actions under test. GetJobAsync and the BatchUpdate seeding use
        /// the different prefix api/FO/CrucialLicenseJob.
        /// </summary>
        private const string Job9 = "api/FO/FOCrucialLicenseJob/";

        /// <summary>
        /// A job of applicant Me sent by FullUpdate (SaveAndNotify, Me its only worker) under a FO017 template of two steps:
        /// 审核 by the role 班组长 (B holds it), 检查 by the role 部门负责人 (C holds it); E holds no role.
        /// </summary>
        private async Task<(string tenant, string job, string approve, string b, string c, string e)> PublishedAsync()
        {
            // A fresh tenant per call keeps the Single assertions on approvals and notices below
            // valid, since nothing from earlier calls is present.
            var tenant = await program.MigratedTenantAsync();
            // Every id is a new Guid string. E gets no role, so it can later be named as the
            // chosen next approver without being a template approver.
            string b = Guid.NewGuid().ToString(), c = Guid.NewGuid().ToString(), e = Guid.NewGuid().ToString(), monitor = Guid.NewGuid().ToString();
            string lead = Guid.NewGuid().ToString(), head = Guid.NewGuid().ToString(), temp = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, monitor, "Monitor");
            AddRow(tenant, "T_PF_APPROVAL_ROLE", lead, "班组长");
            AddRow(tenant, "T_PF_APPROVAL_ROLE", head, "部门负责人");
            // Each tuple pairs a user with the role it holds. A null role skips SetColumn, leaving
            // E without APPROVE_ROLE_ID.
            foreach (var (user, name, role) in new[] { (b, "B", lead), (c, "C", head), (e, "E", null) })
            {
                AddUser(tenant, user, name);
                if (role != null)
                    SetColumn(tenant, "T_FM_USER", user, "APPROVE_ROLE_ID", role);
            }
            // FORM_CODE FO017 with PARAM 部门级 is the template the job below is sent under with
            // AUDIT_LEVEL 1.
            await OkAsync(tenant, "api/PF/ApproveTemp/Update", new { ID = temp, ORG_ID = Org, NAME = "关键许可工作票审批", FORM_CODE = "FO017", PARAM = "部门级", ENABLE_STATUS = 0 });
            // NUM orders the steps: step 1 goes to role lead (held by B), step 2 to role head
            // (held by C). Step 2's DEFAULT_APPROVE_USER_ROLE_ID is a fresh Guid that names no
            // seeded role.
            await OkAsync(tenant, "api/PF/ApproveTempDetail/BatchUpdate", new { Data = new[] {
                new { APPROVE_TEMP_ID = temp, NUM = 1, NAME = "审核", NODE_NAME = "审核", APPROVE_ROLE_ID = lead, DEFAULT_APPROVE_USER_ROLE_ID = (Guid?)null },
                new { APPROVE_TEMP_ID = temp, NUM = 2, NAME = "检查", NODE_NAME = "检查", APPROVE_ROLE_ID = head, DEFAULT_APPROVE_USER_ROLE_ID = (Guid?)Guid.NewGuid() } } });
            // Job builds the body with monitor as its second argument and Me as the single worker
            // entry. Converting it to a JObject lets PUBLISH and AUDIT_LEVEL be set before
            // sending.
            var sent = JObject.FromObject(Job(job, monitor, new { USER_ID = Me, JOB_DOCUMENT = "C-1" }));
            sent["PUBLISH"] = "SaveAndNotify";
            sent["AUDIT_LEVEL"] = 1;
            await OkAsync(tenant, Job9 + "FullUpdate", sent);
            // After SaveAndNotify, IS_PUBLISH reads 4. RefusedAsync later checks that it is still
            // 4.
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            // Single asserts that exactly one approval exists in the tenant. Its ID is what each
            // approval step sends as ID.
            var approve = (string)((JArray)(await program.PostAsync(tenant, "api/PF/Approve/Entities", new { }))["Data"]).Single()["ID"];
            // only the current step's approver has a to-do
            Assert.Equal(new[] { b }, NoticesOf(tenant).Select(t => t.user));
            return (tenant, job, approve, b, c, e);
        }
        private async Task<JToken> GetJobAsync(string tenant, string job) => (await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(job)))["Data"];

        /// <summary>
        /// Sorts by step NUM, then puts rows with an approver before rows whose APPROVE_USER_ID is
        /// null (false sorts before true). Index 1 is therefore the second step's row once step 1
        /// has one row.
        /// </summary>
        private async Task<List<JToken>> DetailsAsync(string tenant) => ((JArray)(await program.PostAsync(tenant, "api/PF/ApproveDetail/Entities", new { }))["Data"]).OrderBy(t => (int)t["NUM"]).ThenBy(t => (string)t["APPROVE_USER_ID"] == null).ToList();

        /// <summary>
        /// A step as another user; the actions answer a bare bool.
        /// </summary>
        private async Task<(System.Net.HttpStatusCode status, string text)> SendAsAsync(string tenant, string user, string action, object body)
        {
            // The userid header from program.Request is removed before adding the new one, so the
            // request carries only the given user rather than two values.
            var request = program.Request(HttpMethod.Post, tenant, Job9 + action, body);
            request.Headers.Remove("userid");
            request.Headers.Add("userid", user);
            var response = await program.Client.SendAsync(request);
            // The raw body is returned unparsed because StepAsync compares it to the exact text
            // true.
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// An approval id that names nothing: the step is refused (the action throws) and the job stays as it was.
        /// </summary>
        private async Task RefusedAsync(string tenant, string b, string action, string job)
        {
            // Fresh Guids for ID and DATA_ID match no approval and no job. NODE_APPROVE_STATUS 1
            // is the same value a real passing step sends, so only the ids differ.
            var (status, _) = await SendAsAsync(tenant, b, action, new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid(), CurrentNode = new { NODE_APPROVE_STATUS = 1 } });
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, status);
            // An unchanged IS_PUBLISH of 4 shows the refused call left the job as PublishedAsync
            // published it.
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
        }

        private async Task StepAsync(string tenant, string user, string action, object body)
        {
            var (status, text) = await SendAsAsync(tenant, user, action, body);
            // Requires both status 200 and the exact body true. The message carries both, so a
            // failure shows what came back.
            Assert.True(status == System.Net.HttpStatusCode.OK && text == "true", status + " " + text);
        }

        /// <summary>
        /// next defaults to null; only the ApproveAllowUser test passes one (E).
        /// </summary>
        private static object Pass(string approve, string job, string next = null) => new { ID = approve, DATA_ID = job, APPROVE_USER_ID = next, CurrentNode = new { NODE_APPROVE_STATUS = 1 } };

        private async Task<int> ApprovalStatusAsync(string tenant, string approve) => (int)(await program.PostAsync(tenant, "api/PF/Approve/Get", ById(approve)))["Data"]["APPROVE_STATUS"];

        [Fact]
        public async Task ApproveAllowMovesEachStepOnAndTheLastStartsTheJob()
        {
            var (tenant, job, approve, b, c, _) = await PublishedAsync();
            // The refused call runs first, so the real step below starts from the untouched
            // published job.
            await RefusedAsync(tenant, b, "ApproveAllow", job);
            await StepAsync(tenant, b, "ApproveAllow", Pass(approve, job));
            // After the first of two steps, IS_PUBLISH moves from 4 to 2.
            Assert.Equal(2, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var details = await DetailsAsync(tenant);
            // Step 1 is done (status 1) and no longer current; step 2 is now current with status
            // 0.
            Assert.Equal(new[] { (1, false), (0, true) }, details.Select(t => ((int)t["NODE_APPROVE_STATUS"], (bool)t["IS_CURRENT"])));
            // The approval as a whole stays at 0 while a step is still open.
            Assert.Equal(0, await ApprovalStatusAsync(tenant, approve));
            // B's to-do is closed (1) and C now has an open one (0). Ordering by status gives the
            // tuples a fixed order to compare.
            Assert.Equal(new[] { (c, 0), (b, 1) }, NoticesOf(tenant).Select(t => (t.user, t.status)).OrderBy(t => t.Item2));
            await StepAsync(tenant, c, "ApproveAllow", Pass(approve, job));
            // The second and last step sets IS_PUBLISH to BpjsEnum.ONGOING.
            Assert.Equal((int)NORNEZA.MS.Domain.Enums.BpjsEnum.ONGOING, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            // The single person row of the job reads DEAL_STATUS 2 once the approval completes.
            Assert.Equal(2, (int)((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"]).Single()["DEAL_STATUS"]);
            // Both details, the approval itself and every to-do end with status 1.
            Assert.Equal(new[] { 1, 1 }, (await DetailsAsync(tenant)).Select(t => (int)t["NODE_APPROVE_STATUS"]));
            Assert.Equal(1, await ApprovalStatusAsync(tenant, approve));
            Assert.All(NoticesOf(tenant), t => Assert.Equal(1, t.status));
        }

        [Fact]
        public async Task ApproveAllowUserGivesTheNextStepToTheChosenApprover()
        {
            // Both actions must meet the same expectations, each on its own tenant from
            // PublishedAsync.
            foreach (var action in new[] { "ApproveAllowUser", "ApproveAllowUserFinal" })
            {
                var (tenant, job, approve, b, c, e) = await PublishedAsync();
                await RefusedAsync(tenant, b, action, job);
                // B passes step 1 and names E, who holds no role, as the next approver.
                await StepAsync(tenant, b, action, Pass(approve, job, e));
                var next = (await DetailsAsync(tenant))[1];
                // The stored id is lowercased before comparing with e, because the server's Guid
                // text may differ in case from Guid.ToString().
                Assert.Equal((e, true, 0), (((string)next["APPROVE_USER_ID"]).ToLowerInvariant(), (bool)next["IS_CURRENT"], (int)next["NODE_APPROVE_STATUS"]));
                // E gets the open to-do instead of C, who holds step 2's role.
                Assert.Equal(new[] { (e, 0), (b, 1) }, NoticesOf(tenant).Select(t => (t.user, t.status)).OrderBy(t => t.Item2));
                Assert.Equal(0, await ApprovalStatusAsync(tenant, approve));
            }
        }

        [Fact]
        public async Task FullUpdateNewSavesTheApprovalItsToDosName()
        {
            var tenant = await program.MigratedTenantAsync();
            // Me and the worker share one role and one department. The counts of two asserted
            // below match these two users.
            string role = Guid.NewGuid().ToString(), department = Guid.NewGuid().ToString(), worker = Guid.NewGuid().ToString(), temp = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString();
            AddRow(tenant, "T_PF_APPROVAL_ROLE", role, "班组长");
            AddRow(tenant, "T_FM_DEPARTMENT", department, "Team");
            foreach (var (user, name) in new[] { (Me, "Me"), (worker, "Worker") })
            {
                AddUser(tenant, user, name);
                SetColumn(tenant, "T_FM_USER", user, "APPROVE_ROLE_ID", role);
                SetColumn(tenant, "T_FM_USER", user, "DEPARTMENT_ID", department);
            }
            await OkAsync(tenant, "api/PF/ApproveTemp/Update", new { ID = temp, ORG_ID = Org, NAME = "关键许可工作票审批", FORM_CODE = "FO017", PARAM = "公司级", ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/PF/ApproveTempDetail/Update", new { APPROVE_TEMP_ID = temp, ORG_ID = Org, NUM = 1, NAME = "审核", APPROVE_ROLE_ID = role, REMARK = "FO017" });
            // Two worker entries this time: Me with C-1 and the worker with C-2.
            var sent = JObject.FromObject(Job(job, worker, new { USER_ID = Me, JOB_DOCUMENT = "C-1" }, new { USER_ID = worker, JOB_DOCUMENT = "C-2" }));
            sent["PUBLISH"] = "SaveAndNotify";
            await OkAsync(tenant, Job9 + "FullUpdateNew", sent);
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var approve = ((JArray)(await program.PostAsync(tenant, "api/PF/Approve/Entities", new { }))["Data"]).Single();
            Assert.Equal(job, (string)approve["DATA_ID"]);
            // Details and to-dos are counted by the approval's ID, which ties them to the one
            // approval FullUpdateNew created.
            Assert.Equal(2, (await DetailsAsync(tenant)).Count(t => (string)t["APPROVE_ID"] == (string)approve["ID"]));
            var todos = (JArray)(await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { }))["Data"];
            Assert.Equal(2, todos.Count(t => (string)t["SOURCE_DATA_ID"] == (string)approve["ID"]));
        }

        [Fact]
        public async Task ApproveRejectSendsTheJobBackToItsApplicant()
        {
            var (tenant, job, approve, b, _, e) = await PublishedAsync();
            // Single also asserts that B holds the only notice right after publishing. Its id is
            // checked again once the job is rejected.
            var task = NoticesOf(tenant).Single().id;
            var other = Guid.NewGuid().ToString();
            // A second open to-do for E on the same approval is added directly, so the test can
            // check that rejecting removes it.
            Assert.True((bool)(await program.PostAsync(tenant, "api/FM/NotificationTask/Update", new { ID = other, ORG_ID = Org, USER_ID = e, SOURCE_DATA_ID = approve, NOTICE_TITLE = "关键许可工作票审批", NOTICE_STATUS = 0 }))["IsSuccessful"]);
            await RefusedAsync(tenant, b, "ApproveReject", job);
            // The rejection reason travels as the CONTEXT of the first detail and is read back
            // from GetEdit at the end.
            await StepAsync(tenant, b, "ApproveReject", new { ID = approve, DATA_ID = job, Nav_ApproveDetails = new[] { new { CONTEXT = "no gas test" } } });
            // Rejection sets IS_PUBLISH to 9, APPROVE_STATUS to 2 and the person row's DEAL_STATUS
            // back to 0.
            Assert.Equal(9, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            Assert.Equal(2, await ApprovalStatusAsync(tenant, approve));
            Assert.Equal(0, (int)((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"]).Single()["DEAL_STATUS"]);
            // Notices read through a direct SQLite connection carry the title needed to find the
            // rejection notice sent to Me.
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            var notices = Notices(connection);
            // B's own to-do is closed (status 1) rather than removed.
            Assert.Equal(1, notices.Single(t => t.id == task).status);
            Assert.Contains(notices, t => t.user == Me && t.title == "关键许可工作票已被驳回");
            // the other approver's open to-do is gone
            Assert.Equal(0, (int)(await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { FilterGroup = new { Rules = new[] { new { Field = "USER_ID", Operate = 1, Value = e } } } }))["Data"].Count());
            // GetEdit exposes the rejection text as the job's CONTEXT.
            Assert.Equal("no gas test", (string)(await program.PostAsync(tenant, Job9 + "GetEdit", ById(job)))["Data"]["CONTEXT"]);
        }

        [Fact]
        public async Task PublishToIdentifySendsTheJobToTheApproversOfItsLevel()
        {
            var tenant = await program.MigratedTenantAsync();
            // Me and the approver are given the same role, which is the role of the template's
            // only step.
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
            // The level 3 job is tried first. Its error message starts with 获取审批流信息失败 and its
            // IS_PUBLISH stays 0.
            var refused = await program.GetAsync(tenant, "api/FO/FOCrucialLicenseJob/PublishToIdentify?id=" + other);
            Assert.StartsWith("获取审批流信息失败", (string)refused["ErrorMessage"]);
            Assert.Equal(0, (int)(await GetJobAsync(tenant, other))["IS_PUBLISH"]);
            var published = await program.GetAsync(tenant, "api/FO/FOCrucialLicenseJob/PublishToIdentify?id=" + job);
            Assert.True((bool)published["IsSuccessful"], published.ToString());
            // The level 1 job publishes and reads IS_PUBLISH 4, as in PublishedAsync.
            Assert.Equal(4, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var approve = ((JArray)(await program.PostAsync(tenant, "api/PF/Approve/Entities", new { }))["Data"]).Single();
            // The approval is stored under APPROVE_CODE FO017_SHOWPRINT rather than the template's
            // FO017, with APPROVE_STATUS 0.
            Assert.Equal((job, "FO017_SHOWPRINT", 0), ((string)approve["DATA_ID"], (string)approve["APPROVE_CODE"], (int)approve["APPROVE_STATUS"]));
            var detail = ((JArray)(await program.PostAsync(tenant, "api/PF/ApproveDetail/Entities", new { }))["Data"]).Single();
            Assert.Equal((string)approve["ID"], (string)detail["APPROVE_ID"]);
            var task = NoticesOf(tenant).Single();
            // The single to-do belongs to the user named by the single detail. The detail's id is
            // lowercased to match task.user.
            Assert.Equal(((string)detail["APPROVE_USER_ID"]).ToLowerInvariant(), task.user);
            Assert.Equal("关键许可工作票审批", task.title);
        }
    }
}
