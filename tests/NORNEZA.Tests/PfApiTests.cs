/*
 * Drives the platform's HTTP API end to end and checks what each call leaves behind. Most tests
 * create a fresh migrated tenant, seed rows directly with the base's Seed and Db helpers, and call
 * controllers through program.PostAsync and GetAsync. They then assert on the JSON envelope
 * (IsSuccessful, Data, ErrorMessage, TotalCount) and also on the database, Redis, connected
 * WebSocket clients or the PostgreSQL OAuth tables. ApprovalAsync builds a two-step approval that
 * later tests submit, reject, reassign or withdraw. ChannelTenantAsync points an organization at
 * the OAuth database for the data-channel tests. Redis keys and the server's WebSocket client list
 * are not per tenant, so tests that touch them share that state.
 */
using System.Net.WebSockets;
using System.Text;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 005's WebApi controllers: approvals, approval templates and roles, extend, values.
    /// </summary>
    [Collection("Program")]
    public class PfApiTests : ProgramTestBase
    {
        /// <summary>
        /// Fixed user ID that plays the approval creator and first approver. The AddLog and
        /// version-notice tests also expect it as the acting user without ever sending it in a
        /// body.
        /// </summary>
        private const string UserA = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// The xUnit collection attribute makes every class in "Program" share this one running
        /// program fixture, and those classes do not run in parallel with each other.
        /// </summary>
        public PfApiTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// A POST that must succeed, also when there is no body (a POST without content, not the base's GET).
        /// </summary>
        private new async Task<JObject> Ok(string tenant, string path, object body)
        {
            // Returns the parsed response envelope. The body may be null: the FlowSchemes updates
            // pass their model in the query string instead.
            var result = await program.PostAsync(tenant, path, body);
            // The assertion message carries the path and the whole response, so a failure shows
            // the server's ErrorMessage.
            Assert.True((bool)result["IsSuccessful"], path + " " + result);
            return result;
        }

        private List<T_FM_NOTIFICATION_TASK> Tasks(string tenant)
        {
            // A fresh context per call, disposed on return, so each read sees what earlier
            // requests committed.
            using var db = Db(tenant);
            // ToList runs the query before the context is disposed.
            return db.Set<T_FM_NOTIFICATION_TASK>().ToList();
        }

        /// <summary>
        /// Both cases are needed: a missing property gives C# null, while a property holding JSON
        /// null gives a token of type Null.
        /// </summary>
        private static bool NoData(JObject result) => result["Data"] == null || result["Data"].Type == JTokenType.Null;

        /// <summary>
        /// Builds a filter group with a single rule on the ID field, the shape Get and FullGet
        /// accept. The tests rely on it selecting exactly the record whose ID is given.
        /// </summary>
        private static object IdRule(string id) => new { FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // Controllers that only need the generic create, read, page and delete actions. Each
            // one gets the same round trip below.
            var routes = new[] { "AppVersion", "AppVersionFile", "ApprovalRole", "Approve", "ApproveDetail", "ApproveOperationRole", "ApproveRejectConfig",
                "ApproveRoleDepartment", "ApproveTemp", "ApproveTempDetail", "ClientScopes", "CodeRuleRunLog", "ComplaintLog", "DataChannel", "DataFrequency",
                "Fddeback", "FddebackFile", "FormHomeChart", "FormHomeHmi", "FormHomeRanking", "FormHomeStatistic", "FormRelation", "MqttConfig",
                "MqttConfigTheme", "PicFilter", "PicFilterDetail", "QuestionFeedback", "QuestionFeedbackFile", "Scopes", "VersionManage" };
            // a detail names its approval
            var approve = Guid.NewGuid().ToString();
            // ApproveDetail rows must name an existing approval. This seeded approval is also
            // counted by the Approve route itself, which is why that route expects one row more
            // everywhere.
            Seed(tenant, new T_PF_APPROVE { ID = Guid.Parse(approve), NAME = "A" });
            // Only ApproveDetail needs a foreign key; every other route is created from an ID
            // alone.
            JObject Row(string route, string id) => route == "ApproveDetail" ? JObject.FromObject(new { ID = id, APPROVE_ID = approve }) : JObject.FromObject(new { ID = id });
            foreach (var route in routes)
            {
                var api = "api/PF/" + route + "/";
                // Three new IDs per route: ids[0] goes through Update and ids[1] and ids[2]
                // through BatchUpdate, so both write paths are covered.
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() }.Select(t => t.ToString()).ToArray();
                await Ok(tenant, api + "Update", Row(route, ids[0]));
                // BatchUpdate takes its rows wrapped in a Data array, not as a bare list.
                await Ok(tenant, api + "BatchUpdate", new { Data = new[] { Row(route, ids[1]), Row(route, ids[2]) } });
                // Three created rows, or four on Approve because of the seeded approval. Entities
                // and OrderEntities must agree on the count.
                Assert.Equal(route == "Approve" ? 4 : 3, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                Assert.Equal(route == "Approve" ? 4 : 3, ((JArray)(await Ok(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                // Limit caps the rows returned, while TotalCount still reports every row that
                // matches.
                var page = await Ok(tenant, api + "Paged", new { Limit = 2 });
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(route == "Approve" ? 4 : 3, (int)page["TotalCount"]);
                // Page 2 of size 2 holds the remainder. With 3 rows that is 3 - 2 = 1 row; with
                // the seeded approval it is 4 - 2 = 2 rows. This shows PageIndex counts from 1.
                Assert.Equal(route == "Approve" ? 2 : 1, ((JArray)(await Ok(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["Data"]).Count);
                // Get returns a single object in Data, not an array.
                Assert.Equal(ids[1], (string)(await Ok(tenant, api + "Get", IdRule(ids[1])))["Data"]["ID"]);
                // Deletes are GET requests with the ID in the query string. BatchDelete takes the
                // IDs joined by commas.
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"]);
                // After both deletes only the seeded approval is left on the Approve route; every
                // other route is empty.
                Assert.Equal(route == "Approve" ? 1 : 0, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                // Deleting an ID that is already gone must fail. The route name in the message
                // shows which controller broke the loop.
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], route);
            }
        }

        [Fact]
        public async Task ApprovalRoleFullUpdateSavesTheRoleWithItsDepartments()
        {
            var tenant = await program.MigratedTenantAsync();
            var roleId = Guid.NewGuid().ToString();
            var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
            // The departments must exist before the role's department links are saved.
            Seed(tenant, ids.Select(id => (object)new T_FM_DEPARTMENT { ID = id, NAME = "D" }).ToArray());
            // Three links: one carrying another role's ID, one with no role, and one flagged
            // IS_DELETED. This checks how FullUpdate treats each case.
            var departs = new object[]
            {
                new { ID = Guid.NewGuid(), DEPARTMENT_ID = ids[0], APPROVAL_ROLE_ID = Guid.NewGuid() },
                new { ID = Guid.NewGuid(), DEPARTMENT_ID = ids[1] },
                new { ID = Guid.NewGuid(), DEPARTMENT_ID = ids[2], IS_DELETED = true },
            };
            // FullUpdate saves the role header and its Nav_ApproveDeparts in one call.
            await Ok(tenant, "api/PF/ApprovalRole/FullUpdate", new { ID = roleId, CODE = "R1", NAME = "Safety officer", Nav_ApproveDeparts = departs });
            Assert.Equal("Safety officer", (string)(await Ok(tenant, "api/PF/ApprovalRole/Get", IdRule(roleId)))["Data"]["NAME"]);
            var saved = (JArray)(await Ok(tenant, "api/PF/ApproveRoleDepartment/Entities", new { }))["Data"];
            // Only two links come back, so the IS_DELETED one is not among the stored rows that
            // Entities returns.
            Assert.Equal(2, saved.Count);
            // Both surviving links point at the saved role, including the one sent with a
            // different APPROVAL_ROLE_ID. FullUpdate overwrites the link's role ID with the
            // parent's.
            Assert.All(saved, d => Assert.Equal(roleId, (string)d["APPROVAL_ROLE_ID"]));
        }

        [Fact]
        public async Task ApproveTempFullUpdateNamesTheFirstStepsRoleAndGetDetailDraftsAnApproval()
        {
            var tenant = await program.MigratedTenantAsync();
            var first = Guid.NewGuid();
            var last = Guid.NewGuid();
            await Ok(tenant, "api/PF/ApprovalRole/Update", new { ID = first, NAME = "Leader" });
            await Ok(tenant, "api/PF/ApprovalRole/Update", new { ID = last, NAME = "Manager" });
            var users = new[] { Guid.NewGuid(), Guid.NewGuid() };
            // The users named as default approvers must exist.
            Seed(tenant, users.Select(id => (object)new T_FM_USER { ID = id, NAME = "U" }).ToArray());
            var tempId = Guid.NewGuid().ToString();
            // The steps are sent out of NUM order, and APPROVE_ROLE_NAME is sent as a placeholder,
            // to show that FullUpdate derives it.
            await Ok(tenant, "api/PF/ApproveTemp/FullUpdate", new
            {
                ID = tempId, NAME = "Two steps", APPROVE_ROLE_NAME = "sent",
                Nav_ApproveTempDetails = new[]
                {
                    new { ID = Guid.NewGuid(), APPROVE_TEMP_ID = tempId, NUM = 2, NAME = "Second", APPROVE_ROLE_ID = last, DEFAULT_APPROVE_USER_ID = users[1], IS_ALLOW_UPDATE = true },
                    new { ID = Guid.NewGuid(), APPROVE_TEMP_ID = tempId, NUM = 1, NAME = "First", APPROVE_ROLE_ID = first, DEFAULT_APPROVE_USER_ID = users[0], IS_ALLOW_UPDATE = false },
                },
            });
            // APPROVE_ROLE_NAME now holds the name of the role on the step with the lowest NUM,
            // even though that step was listed second.
            Assert.Equal("Leader", (string)(await Ok(tenant, "api/PF/ApproveTemp/Get", IdRule(tempId)))["Data"]["APPROVE_ROLE_NAME"]);
            // GetDetail takes the template ID as Keyword. It returns a draft approval whose
            // Nav_ApproveDetails are built from the template's steps.
            var draft = (await Ok(tenant, "api/PF/ApproveTemp/GetDetail", new { Keyword = tempId }))["Data"];
            // The draft's step order is not asserted, so it is sorted by NUM here first.
            var steps = ((JArray)draft["Nav_ApproveDetails"]).OrderBy(t => (int)t["NUM"]).ToList();
            Assert.Equal(new[] { "First", "Second" }, steps.Select(t => (string)t["NAME"]));
            // IS_ALLOW_UPDATE is copied per step: the second step keeps true.
            Assert.True((bool)steps[1]["IS_ALLOW_UPDATE"]);
            // An unknown template still succeeds, with an empty step list rather than an error.
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/ApproveTemp/GetDetail", new { Keyword = Guid.NewGuid().ToString() }))["Data"]["Nav_ApproveDetails"]);
        }

        /// <summary>
        /// A template with a reject interface, a form named by the approval, and an approval of two steps (user A, then user B).
        /// </summary>
        private async Task<(string Tenant, string ApproveId, string Node1, string Node2, string UserB)> ApprovalAsync(string rejectInterface = "PF/Form/Rejected")
        {
            // Every call gets its own tenant, so tests that use this helper never see each other's
            // approvals or tasks.
            var tenant = await program.MigratedTenantAsync();
            var userB = Guid.NewGuid().ToString();
            // Both users are seeded by name. The names come back in the notification task's
            // USER_NAME and in the reject content strings.
            Seed(tenant, new T_FM_USER { ID = Guid.Parse(UserA), NAME = "Alice" }, new T_FM_USER { ID = Guid.Parse(userB), NAME = "Bob" });
            var tempId = Guid.NewGuid().ToString();
            // The template's REJECT_INTERFACE is what Reject returns. Passing null produces a
            // template that Reject refuses.
            await Ok(tenant, "api/PF/ApproveTemp/Update", new { ID = tempId, NAME = "T", REJECT_INTERFACE = rejectInterface });
            // The form's CODE matches the approval's APPROVE_CODE.
            // SubmitFinishesAnApprovalWhoseCodeNamesNoForm shows that submission also completes
            // without such a form.
            Seed(tenant, new T_PF_FORM { ID = Guid.NewGuid(), CODE = "PF_FORM_A", NAME = "Form A", TABLE_NAME = "T_PF_FORM", ORG_ID = Org });
            var approveId = Guid.NewGuid().ToString();
            var node1 = Guid.NewGuid().ToString();
            var node2 = Guid.NewGuid().ToString();
            // The approval starts with APPROVE_STATUS 0 and node 1 as the current node. Its
            // details are sent in reverse NUM order so FullGet's ordering can be checked.
            // CALLBACK_INTERFACE is what the last successful Submit returns.
            await Ok(tenant, "api/PF/Approve/FullUpdate", new
            {
                ID = approveId, NAME = "Leave审批", APPROVE_CODE = "PF_FORM_A", APPROVE_TEMP_ID = tempId, APPROVE_STATUS = 0,
                DATA_ID = Guid.NewGuid(), CALLBACK_INTERFACE = "PF/Form/Done", CREATER_ID = UserA,
                Nav_ApproveDetails = new object[]
                {
                    new { ID = node2, APPROVE_ID = approveId, NUM = 2, NAME = "B", APPROVE_USER_ID = userB, NODE_APPROVE_STATUS = 0, IS_CURRENT = false },
                    new { ID = node1, APPROVE_ID = approveId, NUM = 1, NAME = "A", APPROVE_USER_ID = UserA, NODE_APPROVE_STATUS = 0, IS_CURRENT = true },
                },
            });
            return (tenant, approveId, node1, node2, userB);
        }

        /// <summary>
        /// The same ID filter as IdRule, plus an Include so the approval comes back with its
        /// details.
        /// </summary>
        private async Task<JToken> FullGetAsync(string tenant, string approveId)
            => (await Ok(tenant, "api/PF/Approve/FullGet", new { FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "ID", Operate = 1, Value = approveId } } }, Include = new[] { "Nav_ApproveDetails" } }))["Data"];

        [Fact]
        public async Task FullUpdateSavesDetailsAndFullGetOrdersThemWithTheRejectInterface()
        {
            var a = await ApprovalAsync();
            var approve = await FullGetAsync(a.Tenant, a.ApproveId);
            // The details come back ordered by NUM (node 1, then node 2), although they were saved
            // in the opposite order.
            Assert.Equal(new[] { a.Node1, a.Node2 }, ((JArray)approve["Nav_ApproveDetails"]).Select(t => (string)t["ID"]));
            // The approval itself has no reject interface; FullGet fills it in from the template.
            Assert.Equal("PF/Form/Rejected", (string)approve["REJECT_INTERFACE"]);
        }

        [Fact]
        public async Task SubmitPassesTheApprovalStepByStep()
        {
            var a = await ApprovalAsync();
            // Passing node 1 with NODE_APPROVE_STATUS 1 advances the approval. Data is an empty
            // string while further steps remain.
            var result = await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave审批", CurrentNode = new { ID = a.Node1, NUM = 1, APPROVE_USER_ID = UserA, NODE_APPROVE_STATUS = 1, CONTEXT = "ok" } });
            Assert.Equal("", (string)result["Data"]);
            var approve = await FullGetAsync(a.Tenant, a.ApproveId);
            // The approval stays at status 0 until its last step passes.
            Assert.Equal(0, (int)approve["APPROVE_STATUS"]);
            var nodes = (JArray)approve["Nav_ApproveDetails"];
            Assert.Equal(1, (int)nodes[0]["NODE_APPROVE_STATUS"]);
            Assert.Equal("ok", (string)nodes[0]["CONTEXT"]);
            // The current flag moves from node 1 to node 2.
            Assert.False((bool)nodes[0]["IS_CURRENT"]);
            Assert.True((bool)nodes[1]["IS_CURRENT"]);
            // Exactly one notification task is opened, for the next approver. It points back at
            // the approval through SOURCE_DATA_ID.
            var task = Assert.Single(Tasks(a.Tenant));
            Assert.Equal(a.UserB, task.USER_ID.ToString());
            Assert.Equal("Bob", task.USER_NAME);
            Assert.Equal(a.ApproveId, task.SOURCE_DATA_ID.ToString());

            // the first node is no longer current
            var again = await program.PostAsync(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, CurrentNode = new { ID = a.Node1, NUM = 1, NODE_APPROVE_STATUS = 1 } });
            Assert.False((bool)again["IsSuccessful"]);
            Assert.Equal("020030", (string)again["ErrorMessage"]);

            // Passing the last node finishes the approval, and the response carries the approval's
            // CALLBACK_INTERFACE.
            result = await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave审批", CurrentNode = new { ID = a.Node2, NUM = 2, APPROVE_USER_ID = a.UserB, NODE_APPROVE_STATUS = 1, CONTEXT = "fine" } });
            Assert.Equal("PF/Form/Done", (string)result["Data"]);
            Assert.Equal(1, (int)(await FullGetAsync(a.Tenant, a.ApproveId))["APPROVE_STATUS"]);
            // No new task is created: the next approver's existing task is marked NOTICE_STATUS 1.
            Assert.Equal(1, Assert.Single(Tasks(a.Tenant)).NOTICE_STATUS);

            // the approval is finished
            again = await program.PostAsync(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, CurrentNode = new { ID = a.Node2, NODE_APPROVE_STATUS = 1 } });
            Assert.Equal("020028", (string)again["ErrorMessage"]);
        }

        [Fact]
        public async Task SubmitFinishesAnApprovalWhoseCodeNamesNoForm()
        {
            var a = await ApprovalAsync();
            using (var db = Db(a.Tenant))
            {
                // The approval's code is changed directly in the database, so that no form carries
                // a matching CODE.
                db.Set<T_PF_APPROVE>().Single(t => t.ID == Guid.Parse(a.ApproveId)).APPROVE_CODE = "NO_FORM";
                db.SaveChanges();
            }
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave审批", CurrentNode = new { ID = a.Node1, NUM = 1, APPROVE_USER_ID = UserA, NODE_APPROVE_STATUS = 1 } });
            var result = await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave审批", CurrentNode = new { ID = a.Node2, NUM = 2, APPROVE_USER_ID = a.UserB, NODE_APPROVE_STATUS = 1 } });
            // Both steps still pass, and the callback is returned as usual.
            Assert.Equal("PF/Form/Done", (string)result["Data"]);
            Assert.Equal(1, (int)(await FullGetAsync(a.Tenant, a.ApproveId))["APPROVE_STATUS"]);
        }

        [Fact]
        public async Task SubmitWithRejectionNotifiesTheCreator()
        {
            var a = await ApprovalAsync();
            // NODE_APPROVE_STATUS 2 on the first node rejects the whole approval right away.
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave", CurrentNode = new { ID = a.Node1, NUM = 1, NODE_APPROVE_STATUS = 2, CONTEXT = "no" } });
            var approve = await FullGetAsync(a.Tenant, a.ApproveId);
            Assert.Equal(2, (int)approve["APPROVE_STATUS"]);
            var task = Assert.Single(Tasks(a.Tenant));
            // The rejection task goes to the approval's creator, not to the next approver.
            Assert.Equal(UserA, task.USER_ID.ToString());
            // The title starts with the NAME sent in the Submit body ("Leave"), not the stored
            // name, followed by fixed text.
            Assert.Equal("Leave已被驳回,请重新新建表单提交审核", task.NOTICE_TITLE);
        }

        [Fact]
        public async Task RejectReturnsTheTemplatesInterfaceAndReadsBackTheRejection()
        {
            var a = await ApprovalAsync();
            // Reject returns the template's REJECT_INTERFACE and sets the approval to status 2.
            var result = await Ok(a.Tenant, "api/PF/Approve/Reject", new { ID = a.ApproveId, CurrentNode = new { ID = a.Node1, NODE_APPROVE_STATUS = 2, CONTEXT = "missing data" } });
            Assert.Equal("PF/Form/Rejected", (string)result["Data"]);
            var approve = await FullGetAsync(a.Tenant, a.ApproveId);
            Assert.Equal(2, (int)approve["APPROVE_STATUS"]);
            // GetRejectContentByAPPID builds its text from the rejecting approver's user name and
            // the node's CONTEXT.
            var content = (string)(await program.GetAsync(a.Tenant, "api/PF/Approve/GetRejectContentByAPPID?ApproveID=" + a.ApproveId))["Data"];
            Assert.Equal("Alice 驳回内容：missing data", content);
            // An ApproveID that is not a GUID is answered with a fixed error message.
            var bad = await program.GetAsync(a.Tenant, "api/PF/Approve/GetRejectContentByAPPID?ApproveID=x");
            Assert.Equal("传参有误", (string)bad["ErrorMessage"]);

            // A second approval whose template has no reject interface.
            var other = await ApprovalAsync(rejectInterface: null);
            var refused = await program.PostAsync(other.Tenant, "api/PF/Approve/Reject", new { ID = other.ApproveId, CurrentNode = new { ID = other.Node1, NODE_APPROVE_STATUS = 2 } });
            // Reject is refused with this code when the template has no interface, and the
            // approval's status stays 0, so nothing was saved.
            Assert.Equal("020030", (string)refused["ErrorMessage"]);
            Assert.Equal(0, (int)(await FullGetAsync(other.Tenant, other.ApproveId))["APPROVE_STATUS"]);
        }

        [Fact]
        public async Task ComplaintHandsTheNodeAndTaskToAnotherUser()
        {
            var a = await ApprovalAsync();
            // After the first step, node 2 is current and the second user holds the open task.
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave", CurrentNode = new { ID = a.Node1, NUM = 1, APPROVE_USER_ID = UserA, NODE_APPROVE_STATUS = 1 } });
            var carol = Guid.NewGuid().ToString();
            Seed(a.Tenant, new T_FM_USER { ID = Guid.Parse(carol), NAME = "Carol" });
            // Complaint takes the node ID as Keyword and the new approver's ID as Parameter1.
            await Ok(a.Tenant, "api/PF/Approve/Complaint", new { Keyword = a.Node2, Parameter1 = carol });
            var node = ((JArray)(await FullGetAsync(a.Tenant, a.ApproveId))["Nav_ApproveDetails"])[1];
            Assert.Equal(carol, (string)node["APPROVE_USER_ID"]);
            // The existing task is reassigned, with both user ID and name, rather than a second
            // task being added.
            var task = Assert.Single(Tasks(a.Tenant));
            Assert.Equal(carol, task.USER_ID.ToString());
            Assert.Equal("Carol", task.USER_NAME);
            // One complaint log row records which node was handed over.
            var log = Assert.Single((JArray)(await Ok(a.Tenant, "api/PF/ComplaintLog/Entities", new { }))["Data"]);
            Assert.Equal(a.Node2, (string)log["APPROVE_DETAIL_ID"]);
            // Without a Keyword, the call fails with this code.
            var missing = await program.PostAsync(a.Tenant, "api/PF/Approve/Complaint", new { Parameter1 = carol });
            Assert.Equal("020005", (string)missing["ErrorMessage"]);
        }

        [Fact]
        public async Task ChangeStatusWithdrawsAndClosesTheCreatorsTask()
        {
            var a = await ApprovalAsync();
            // The approval is rejected first, which opens a task for its creator.
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave", CurrentNode = new { ID = a.Node1, NUM = 1, NODE_APPROVE_STATUS = 2 } });
            var approve = await FullGetAsync(a.Tenant, a.ApproveId);
            // The details are cleared so that ChangeStatus receives only the approval header as
            // read back by FullGet.
            approve["Nav_ApproveDetails"] = null;
            await Ok(a.Tenant, "api/PF/Approve/ChangeStatus", approve);
            // After the withdrawal the approval has status 3, and the creator's rejection task is
            // closed.
            Assert.Equal(3, (int)(await FullGetAsync(a.Tenant, a.ApproveId))["APPROVE_STATUS"]);
            Assert.Equal(1, Assert.Single(Tasks(a.Tenant)).NOTICE_STATUS);
        }

        [Fact]
        public async Task GetDataIdAndGetApproveInfoFindTheLatestApprovalOfTheData()
        {
            var tenant = await program.MigratedTenantAsync();
            var dataId = Guid.NewGuid().ToString();
            var older = Guid.NewGuid().ToString();
            var newer = Guid.NewGuid().ToString();
            // Two approvals for the same data record, one day apart by CREATE_TIME and with
            // different PARAM values.
            await Ok(tenant, "api/PF/Approve/Update", new { ID = older, DATA_ID = dataId, PARAM = "P1", CREATE_TIME = DateTime.Now.AddDays(-1) });
            await Ok(tenant, "api/PF/Approve/Update", new { ID = newer, DATA_ID = dataId, PARAM = "P2", CREATE_TIME = DateTime.Now });
            // With no Parameter1, GetDataId returns the approval with the newest CREATE_TIME.
            Assert.Equal(newer, (string)(await Ok(tenant, "api/PF/Approve/GetDataId", new { Keyword = dataId }))["Data"]);
            // Parameter1 limits the match to approvals whose PARAM equals it. Here that is the
            // older one.
            Assert.Equal(older, (string)(await Ok(tenant, "api/PF/Approve/GetDataId", new { Keyword = dataId, Parameter1 = "P1" }))["Data"]);
            // A data ID with no approval gives an empty string, not a failure.
            Assert.Equal("", (string)(await Ok(tenant, "api/PF/Approve/GetDataId", new { Keyword = Guid.NewGuid().ToString() }))["Data"]);
            var info = (JArray)(await Ok(tenant, "api/PF/Approve/GetApproveInfo", new { Keyword = dataId }))["Data"];
            // GetApproveInfo lists every approval of the data record, newest first.
            Assert.Equal(new[] { newer, older }, info.Select(t => (string)t["ID"]));
            // A Keyword that is not a GUID makes the call fail.
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/Approve/GetApproveInfo", new { Keyword = "not-a-guid" }))["IsSuccessful"]);
        }

        [Fact]
        public async Task GetRejectContentNamesWhoRejectedTheData()
        {
            var a = await ApprovalAsync();
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave", CurrentNode = new { ID = a.Node1, NUM = 1, NODE_APPROVE_STATUS = 1 } });
            // The second approver rejects the approval at the last step with a CONTEXT.
            await Ok(a.Tenant, "api/PF/Approve/Submit", new { ID = a.ApproveId, NAME = "Leave", CurrentNode = new { ID = a.Node2, NUM = 2, NODE_APPROVE_STATUS = 2, CONTEXT = "redo" } });
            var dataId = (string)(await FullGetAsync(a.Tenant, a.ApproveId))["DATA_ID"];
            // GetRejectContent is looked up by the approval's DATA_ID in the query string, not by
            // the approval ID. Its text format also differs from GetRejectContentByAPPID.
            var content = await program.PostAsync(a.Tenant, "api/PF/Approve/GetRejectContent?id=" + dataId, new { });
            Assert.Equal("Bob驳回，内容：redo", (string)content["Data"]);
        }

        [Fact]
        public async Task AddLogRecordsTheFailedCallbackThatBIRunsAgain()
        {
            var tenant = await program.MigratedTenantAsync();
            var org = Guid.NewGuid();
            var approve = new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = org, DATA_ID = Guid.NewGuid() };
            Seed(tenant, approve);
            // AddLog stores a callback that was not run, for later replay. The approval must
            // already exist.
            await Ok(tenant, "api/PF/Approve/AddLog", new { approve.ID, ORG_ID = org, approve.DATA_ID, CALLBACK_INTERFACE = "FO/FOJobEventRecord/BackUpdate" });
            using (var db = Db(tenant))
            {
                var log = Assert.Single(db.Set<T_PF_SYS_LOG>());
                // The test expects log type 80 when the log is written; after the rerun below it
                // expects 81.
                Assert.Equal(80, log.LOG_TYPE);
                Assert.StartsWith("未执行回调：FO/FOJobEventRecord/BackUpdate", log.LOG_DATA);
                // The log's user is the acting user, not a value sent in the body, and its
                // organization is taken from the body's ORG_ID.
                Assert.Equal(UserA, log.USER_ID.ToString());
                Assert.Equal(org, log.ORG_ID);
            }
            // BI reruns it: the approval is finished and the log marked as run
            await Ok(tenant, "api/BI/BIStatiscialAnalysisController/ExecuteLog", new { OrgId = org });
            using (var db = Db(tenant))
            {
                Assert.Equal(1, db.Set<T_PF_APPROVE>().Single().APPROVE_STATUS);
                Assert.Equal(81, db.Set<T_PF_SYS_LOG>().Single().LOG_TYPE);
            }
            // An unknown approval ID makes AddLog fail.
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/Approve/AddLog", new { ID = Guid.NewGuid() }))["IsSuccessful"]);
        }

        [Fact]
        public async Task ExtendListsEnumsEntitiesAndFields()
        {
            var tenant = await program.MigratedTenantAsync();
            // GetEnum returns the options of the named enum, each with a NAME.
            var values = (JArray)(await program.GetAsync(tenant, "api/PF/Extend/GetEnum?name=ApproveNodeStatus"))["Data"];
            Assert.Equal(new[] { "未完成", "已完成", "驳回" }, values.Select(t => (string)t["NAME"]));
            // Enum returns the same options as one string of value:name pairs joined by commas.
            Assert.Equal("0:未完成,1:已完成,2:驳回", (string)(await program.GetAsync(tenant, "api/PF/Extend/Enum?name=ApproveNodeStatus"))["Data"]);
            // An unknown enum name gives an empty list, not an error.
            Assert.Empty((JArray)(await program.GetAsync(tenant, "api/PF/Extend/GetEnum?name=NoSuchEnum"))["Data"]);
            var all = (JArray)(await program.GetAsync(tenant, "api/PF/Extend/GetAllEnum"))["Data"];
            // GetAllEnum groups options under EnumName. ApproveStatus must have four options,
            // matching the statuses 0 to 3 that the approval tests reach.
            Assert.Equal(4, ((JArray)all.Single(t => (string)t["EnumName"] == "ApproveStatus")["options"]).Count);

            // The EntityName rule with value T_PF_APPROVE must also match T_PF_APPROVE_DETAIL, as
            // the next assertion shows.
            var entities = await Ok(tenant, "api/PF/Extend/EntityOrderPaged", new { Limit = 5, FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "EntityName", Operate = 8, Value = "T_PF_APPROVE" } } } });
            // Each entity row carries its ModuleType; the approval detail entity is expected under
            // module 1.
            Assert.Contains(((JArray)entities["Data"]), t => (string)t["EntityName"] == "T_PF_APPROVE_DETAIL" && (int)t["ModuleType"] == 1);
            // At least six entities match, and TotalCount counts past the five-row limit.
            Assert.True((int)entities["TotalCount"] >= 6);

            // Keyword names the entity whose fields are listed.
            var fields = (JArray)(await Ok(tenant, "api/PF/Extend/EntityFieldOrderPaged", new { Keyword = "T_PF_APPROVE_DETAIL", Limit = 100 }))["Data"];
            // A nullable Guid property is reported with this exact type name, space included.
            Assert.Equal("Guid ?", (string)fields.Single(t => (string)t["Field"] == "APPROVE_USER_ID")["FieldTypeName"]);
            // Navigation properties are reported with FieldType 2.
            Assert.Equal(2, (int)fields.Single(t => (string)t["Field"] == "Nav_Approve")["FieldType"]);

            var code = "F" + Guid.NewGuid().ToString("N");
            // EntityField looks up the form by CODE and organization and lists the fields of the
            // form's TABLE_NAME.
            Seed(tenant, new T_PF_FORM { ID = Guid.NewGuid(), CODE = code, NAME = "Approvals", TABLE_NAME = "T_PF_APPROVE", ORG_ID = Org });
            var top = (JArray)(await Ok(tenant, "api/PF/Extend/EntityField", new { Keyword = code, OrgId = Org }))["Data"];
            // A navigation collection is a tree node that can be expanded, so it is not a leaf.
            Assert.False((bool)top.Single(t => (string)t["Node"]["Field"] == "Nav_ApproveDetails")["IsLeaf"]);
            // A PARENT_ID rule written as the navigation name and entity name expands that
            // navigation. Its fields come back with NavField prefixed by the navigation path.
            var child = (JArray)(await Ok(tenant, "api/PF/Extend/EntityField", new { Keyword = code, OrgId = Org, FilterGroup = new { IsAnd = true, Rules = new[] { new { Field = "PARENT_ID", Operate = 1, Value = "Nav_Approve.T_PF_APPROVE" } } } }))["Data"];
            Assert.Contains(child, t => (string)t["Node"]["NavField"] == "Nav_Approve.NAME");
            // A form code with no form is answered with this code.
            Assert.Equal("020015", (string)(await program.PostAsync(tenant, "api/PF/Extend/EntityField", new { Keyword = "NOFORM", OrgId = Org }))["ErrorMessage"]);
            Assert.Equal(2, (int)(await Ok(tenant, "api/PF/Extend/TreeEntityField", new { Limit = 10 }))["TotalCount"]);
        }

        /// <summary>
        /// Registers a WebSocket client for one user: the first text frame sent must be the user
        /// ID. The loop polls the server's client list every 100 ms, at most 50 times (about 5 s),
        /// until the user shows up. The socket is returned either way, so a missing registration
        /// only shows later as a receive timeout.
        /// </summary>
        private async Task<ClientWebSocket> ClientOfAsync(Guid userId)
        {
            var socket = new ClientWebSocket();
            await socket.ConnectAsync(new Uri("ws://127.0.0.1:" + program.WebSocketPort + "/"), CancellationToken.None);
            await socket.SendAsync(Encoding.UTF8.GetBytes(userId.ToString()), WebSocketMessageType.Text, true, CancellationToken.None);
            for (var i = 0; i < 50 && !WebSocketServiceHelper.ClintInfos.Any(t => t.UserId == userId); i++)
                await Task.Delay(100);
            return socket;
        }

        private static async Task<JObject> ReceiveAsync(ClientWebSocket socket)
        {
            // One receive into an 8192-byte buffer. A message must arrive whole in that single
            // read for the parse to succeed.
            var buffer = new byte[8192];
            // If no message arrives within 10 seconds, the token cancels the receive and the test
            // fails instead of hanging.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            var result = await socket.ReceiveAsync(buffer, timeout.Token);
            return JObject.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count));
        }

        [Fact]
        public async Task SendInfoAndSendAlarmInfoReachTheUsersClients()
        {
            var tenant = await program.MigratedTenantAsync();
            var alice = Guid.NewGuid();
            var bob = Guid.NewGuid();
            using var aliceSocket = await ClientOfAsync(alice);
            using var bobSocket = await ClientOfAsync(bob);
            // SendInfo addresses a single user by UserId.
            await Ok(tenant, "api/PF/Extend/SendInfo", new { UserId = bob, Title = "Hello", Message = "for Bob" });
            var message = await ReceiveAsync(bobSocket);
            Assert.Equal("Notification", (string)message["Type"]);
            Assert.Equal("for Bob", (string)message["Data"]["Message"]);
            await Ok(tenant, "api/PF/Extend/SendAlarmInfo", new { UserIds = new[] { alice, bob }, Title = "Alarm" });
            // The first message on the first user's socket is the alarm. This also proves that
            // SendInfo, addressed to the other user, did not reach this socket.
            Assert.Equal("Alarm", (string)(await ReceiveAsync(aliceSocket))["Type"]);
            Assert.Equal("Alarm", (string)(await ReceiveAsync(bobSocket))["Data"]["Title"]);
            // SendAlarmInfo without UserIds fails.
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/Extend/SendAlarmInfo", new { Title = "no users" }))["IsSuccessful"]);
        }

        [Fact]
        public async Task ValuesAnswers()
        {
            // No tenant is involved here: the raw HttpClient is used without program.Request.
            var response = await program.Client.GetStringAsync("api/Values/GetValues");
            Assert.Equal("value", response);
            Assert.Contains("RELEASE", await program.Client.GetStringAsync("api/Values"));
        }

        [Fact]
        public async Task RecordsOfThePfControllersAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // A second set of generic CRUD controllers, checked with the same round trip as the
            // first test. Some need parent rows, which are seeded below.
            var routes = new[] { "AppMenu", "Btn", "ClientMenu", "ColumnFilter", "EditColumnFillMap", "EditColumnFillMapDetail", "EditColumnFilter",
                "FIOperationHistory", "ImgFile", "MesLog", "PageChartParam", "PageEditPanel", "PageTablePanel", "ParamItem", "ParamScheme", "QueryApp",
                "SysLog", "TableParams", "TreeColumn", "FlowSchemes", "Menu", "Query", "EditColumn" };
            // the edit column that fill maps and filters name
            var column = Guid.NewGuid();
            var map = Guid.NewGuid();
            var tree = Guid.NewGuid();
            var tableColumn = Guid.NewGuid();
            var chart = Guid.NewGuid();
            // Parent rows for the foreign keys: an edit column with one fill map, a page tree, a
            // table column and a page chart. The seeded edit column is also counted by the
            // EditColumn route.
            Seed(tenant, new T_PF_EDIT_COLUMN { ID = column, ORG_ID = Org }, new T_PF_EDIT_COLUMN_FILL_MAP { ID = map, EDIT_COLUMN_ID = column }, new T_PF_PAGE_TREE { ID = tree },
                new T_PF_COLUMN { ID = tableColumn }, new T_PF_PAGE_CHART { ID = chart });
            foreach (var route in routes)
            {
                var api = "api/PF/" + route + "/";
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() }.Select(t => t.ToString()).ToArray();
                foreach (var id in ids)
                {
                    // FlowSchemes takes its model as escaped JSON in the query string and gets no
                    // body.
                    if (route == "FlowSchemes")
                        await Ok(tenant, api + "Update?model=" + Uri.EscapeDataString(JObject.FromObject(new { ID = id }).ToString()), null);
                    else
                        await Ok(tenant, api + "Update", route == "EditColumnFillMapDetail" ? new { ID = id, EDIT_COLUMN_FILL_MAP_ID = map }
                            : route.StartsWith("EditColumnFi") ? (object)new { ID = id, EDIT_COLUMN_ID = column, ORG_ID = Org }
                            : route == "TreeColumn" ? new { ID = id, PAGE_TREE_ID = tree } : route == "ColumnFilter" ? new { ID = id, COLUMN_ID = tableColumn }
                            : route == "PageChartParam" ? new { ID = id, PAGE_CHART_ID = chart } : new { ID = id });
                }
                // the edit columns hold the seeded one too
                var seeded = route == "EditColumn" ? 1 : 0;
                // Entities counts the three new rows plus the seeded row on the EditColumn route.
                Assert.Equal(3 + seeded, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
                // PageChartParam is left out of the OrderEntities check; every other route must
                // agree with Entities.
                if (route != "PageChartParam")
                    Assert.Equal(3 + seeded, ((JArray)(await Ok(tenant, api + "OrderEntities", new { }))["Data"]).Count);
                var page = await Ok(tenant, api + "Paged", new { Limit = 2 });
                Assert.Equal(2, ((JArray)page["Data"]).Count);
                Assert.Equal(3 + seeded, (int)page["TotalCount"]);
                // Page 2 of size 2 holds 3 - 2 = 1 row, or 4 - 2 = 2 rows for EditColumn.
                Assert.Equal(1 + seeded, ((JArray)(await Ok(tenant, api + "OrderPaged", new { Limit = 2, PageIndex = 2 }))["Data"]).Count);
                Assert.Equal(ids[1], (string)(await Ok(tenant, api + "Get", IdRule(ids[1])))["Data"]["ID"]);
                Assert.True((bool)(await program.GetAsync(tenant, api + "Delete?id=" + ids[0]))["IsSuccessful"], route);
                Assert.True((bool)(await program.GetAsync(tenant, api + "BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"], route);
                // After the deletes only the seeded edit column is left, and every other route is
                // empty.
                Assert.Equal(seeded, ((JArray)(await Ok(tenant, api + "Entities", new { }))["Data"]).Count);
            }
        }

        [Fact]
        public async Task FullUpdatesSaveTheirDetails()
        {
            var tenant = await program.MigratedTenantAsync();
            var scheme = Guid.NewGuid().ToString();
            // Each FullUpdate below saves a parent together with its detail collection. The
            // details' parent IDs match the header's ID.
            await Ok(tenant, "api/PF/ParamScheme/FullUpdate", new { ID = scheme, Nav_Details = new[] { new { ID = Guid.NewGuid(), PARAM_SCHEME_ID = scheme }, new { ID = Guid.NewGuid(), PARAM_SCHEME_ID = scheme } } });
            using (var db = Db(tenant))
                Assert.Equal(2, db.Set<T_PF_PARAM_SCHEME_DETAIL>().Count(t => t.PARAM_SCHEME_ID == Guid.Parse(scheme)));
            var filter = Guid.NewGuid().ToString();
            // Note the route prefix: the FullUpdate lives under PFPicFilter, while the details are
            // read from PicFilterDetail.
            await Ok(tenant, "api/PF/PFPicFilter/FullUpdate", new { ID = filter, Nav_PicFilterDetail = new[] { new { ID = Guid.NewGuid(), PIC_FILTER_ID = filter }, new { ID = Guid.NewGuid(), PIC_FILTER_ID = filter } } });
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/PicFilterDetail/Entities", new { }))["Data"]).Count);
            var config = Guid.NewGuid().ToString();
            await Ok(tenant, "api/PF/PFMqttConfig/FullUpdate", new { ID = config, CODE = "M1", Nav_MqttConfigTheme = new[] { new { ID = Guid.NewGuid(), MQTT_CONFIG_ID = config, THEME = "a" }, new { ID = Guid.NewGuid(), MQTT_CONFIG_ID = config, THEME = "b" } } });
            // The Redis action of PFMqttConfig returns every stored config together with its
            // themes. Only one exists in this tenant.
            var configs = (JArray)(await Ok(tenant, "api/PF/PFMqttConfig/Redis", new { }))["Data"];
            Assert.Equal(new[] { "a", "b" }, ((JArray)Assert.Single(configs)["Nav_MqttConfigTheme"]).Select(t => (string)t["THEME"]).OrderBy(t => t));

            var version = Guid.NewGuid().ToString();
            await Ok(tenant, "api/PF/AppVersion/FullUpdate", new { ID = version, UPGRADE = 0, Nav_Files = new[] { new { ID = Guid.NewGuid(), APP_VERSION_ID = version }, new { ID = Guid.NewGuid(), APP_VERSION_ID = version } } });
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/AppVersionFile/Entities", new { }))["Data"]).Count);
            // DeleteRelation removes the version together with its file rows.
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/AppVersion/DeleteRelation?id=" + version))["IsSuccessful"]);
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/AppVersionFile/Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/AppVersion/Entities", new { }))["Data"]);
            // An ID that is not a GUID makes DeleteRelation fail.
            Assert.False((bool)(await program.GetAsync(tenant, "api/PF/AppVersion/DeleteRelation?id=x"))["IsSuccessful"]);
        }

        [Fact]
        public async Task SysLogRecordsTheOperationsOfAUser()
        {
            var tenant = await program.MigratedTenantAsync();
            var form = Guid.NewGuid();
            Seed(tenant, new T_PF_FORM { ID = form, CODE = "PF_FORM_LOG", NAME = "F" });
            // Keyword carries the user ID. AddAddLog resolves Parameter2, a form ID, to the form's
            // CODE, and Parameter3 becomes the TITLE.
            await Ok(tenant, "api/PF/SysLog/AddAddLog", new { Keyword = UserA, Parameter2 = form.ToString(), Parameter3 = "add", Parameter4 = "one", Parameter5 = "api/x" });
            await Ok(tenant, "api/PF/SysLog/AddEditLog", new { Keyword = UserA, Parameter1 = "T_PF_MENU", Parameter3 = "edit" });
            await Ok(tenant, "api/PF/SysLog/AddDeleteLog", new { Keyword = UserA, Parameter1 = "T_PF_MENU", Parameter3 = "delete" });
            await Ok(tenant, "api/PF/SysLog/AddOtherLog", new { Keyword = UserA, Parameter1 = "T_PF_MENU", Parameter3 = "print" });
            // For AddLoginOut, Parameter1 gives the log type; here that is type 2.
            await Ok(tenant, "api/PF/SysLog/AddLoginOut", new { Keyword = UserA, Parameter1 = "2" });
            // Without a Keyword the call still succeeds but writes nothing, so only five logs
            // exist afterwards.
            await Ok(tenant, "api/PF/SysLog/AddAddLog", new { Parameter1 = "no user" });
            var logs = (JArray)(await Ok(tenant, "api/PF/SysLog/Entities", new { }))["Data"];
            Assert.Equal(5, logs.Count);
            var added = logs.Single(t => (int)t["LOG_TYPE"] == 10);
            Assert.Equal("PF_FORM_LOG", (string)added["FORM_CODE"]);
            Assert.Equal("add", (string)added["TITLE"]);
            // The add, edit, delete and other logs get types 10 to 13, and the login/out call gets
            // the type it was sent.
            Assert.Equal(new[] { 2, 10, 11, 12, 13 }, logs.Select(t => (int)t["LOG_TYPE"]).OrderBy(t => t));
        }

        [Fact]
        public async Task RedisKeepsStylesValuesAndClearsListedCaches()
        {
            var tenant = await program.MigratedTenantAsync();
            var key = "k" + Guid.NewGuid().ToString("N");
            // SetStyle stores Parameter1 under Keyword; GetStyle reads it back as a number.
            await Ok(tenant, "api/PF/Redis/SetStyle", new { Keyword = key, Parameter1 = "3" });
            Assert.Equal(3, (int)(await Ok(tenant, "api/PF/Redis/GetStyle", new { Keyword = key }))["Data"]);
            // An unknown key reads as 0 rather than failing.
            Assert.Equal(0, (int)(await Ok(tenant, "api/PF/Redis/GetStyle", new { Keyword = key + "x" }))["Data"]);
            // Without a Keyword, SetStyle is refused with this code.
            Assert.Equal("020023", (string)(await program.PostAsync(tenant, "api/PF/Redis/SetStyle", new { Parameter1 = "3" }))["ErrorMessage"]);
            // SetValue and GetValue take the organization as well as the key.
            await Ok(tenant, "api/PF/Redis/SetValue", new { Keyword = key, OrgId = Org, Parameter1 = "v1" });
            Assert.Equal("v1", (string)(await Ok(tenant, "api/PF/Redis/GetValue", new { Keyword = key, OrgId = Org }))["Data"]);

            // A direct client on the local Redis shows where the controller looks. The hash
            // RedisListKeys_ plus the organization ID maps list names to cache keys.
            var redis = new CSRedis.CSRedisClient("127.0.0.1:6379");
            var org = Guid.NewGuid();
            redis.HSet("RedisListKeys_" + org, "forms", key + "_cache");
            redis.HSet("RedisListKeys_" + org, "menus", key + "_menus");
            redis.Set(key + "_cache", "x");
            // Entities lists one entry per hash field, here two.
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/Redis/Entities", new { OrgId = org }))["Data"]).Count);
            // Clear with a list name deletes the cache key stored under that field and removes the
            // field from the hash.
            await Ok(tenant, "api/PF/Redis/Clear", new { OrgId = org, Keyword = "forms" });
            Assert.False(redis.Exists(key + "_cache"));
            // Only the other list name is left, reported in ID.
            Assert.Equal("menus", (string)Assert.Single((JArray)(await Ok(tenant, "api/PF/Redis/Entities", new { OrgId = org }))["Data"])["ID"]);
        }

        [Fact]
        public async Task GetFlowSchemeReturnsTheScheme()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid().ToString();
            // Two schemes are stored, so the lookup has to pick the right one.
            foreach (var scheme in new[] { id, Guid.NewGuid().ToString() })
                await Ok(tenant, "api/PF/FlowSchemes/Update?model=" + Uri.EscapeDataString(JObject.FromObject(new { ID = scheme }).ToString()), null);
            var found = await program.GetAsync(tenant, "api/PF/FlowSchemes/GetFlowScheme?id=" + id);
            Assert.True((bool)found["IsSuccessful"], found.ToString());
            // The scheme comes back nested under Data.Scheme.
            Assert.Equal(id, (string)found["Data"]["Scheme"]["ID"]);
            // An unknown scheme ID makes GetFlowScheme fail.
            Assert.False((bool)(await program.GetAsync(tenant, "api/PF/FlowSchemes/GetFlowScheme?id=" + Guid.NewGuid()))["IsSuccessful"]);
        }

        /// <summary>
        /// The OAuth client database of the data channels: Debian's PostgreSQL made by stubs/oauth-db.sh.
        /// </summary>
        private static string OAuthConn => Environment.GetEnvironmentVariable("NORNEZA_OAUTH_CONN") ?? "Host=localhost;Port=5432;Database=norneza_oauth;Username=norneza;Password=norneza";

        private static List<object[]> OAuthRows(string sql, string appId)
        {
            using var connection = new Npgsql.NpgsqlConnection(OAuthConn);
            connection.Open();
            using var command = new Npgsql.NpgsqlCommand(sql, connection);
            command.Parameters.AddWithValue("appId", appId);
            using var reader = command.ExecuteReader();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                // GetValues fills the array in column order, so callers index columns by their
                // position in the SELECT.
                reader.GetValues(row);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// A tenant whose organization names the OAuth database (external connection D001) and has two scopes.
        /// </summary>
        private async Task<(string Tenant, Guid Scope1, Guid Scope2)> ChannelTenantAsync()
        {
            // The tenant's organization must have an external connection with CODE D001 whose
            // detail VALUE is the connection string. JoinAdd writes OAuth clients through that
            // connection.
            var tenant = await program.MigratedTenantAsync();
            var config = Guid.NewGuid();
            var scopes = (Guid.NewGuid(), Guid.NewGuid());
            // The scope rows' NAMEs are what end up as the client's scopes in the OAuth tables.
            Seed(tenant, new T_FM_EXT_CONN_CONFIG { ID = config, CODE = "D001", ORG_ID = Org },
                new T_FM_EXT_CONN_CONFIG_DETAIL { ID = Guid.NewGuid(), EXT_CONN_CONFIG_ID = config, NAME = "Conn", VALUE = OAuthConn },
                new T_PF_SCOPES { ID = scopes.Item1, NAME = "api.read" }, new T_PF_SCOPES { ID = scopes.Item2, NAME = "api.write" });
            return (tenant, scopes.Item1, scopes.Item2);
        }

        /// <summary>
        /// One row per client: Enabled, AccessTokenLifetime, ClientName, its scopes joined by
        /// commas in alphabetical order, the smallest secret value, and the number of grant types.
        /// Sorting inside string_agg keeps the joined scopes deterministic.
        /// </summary>
        private const string ClientOf = "SELECT c.\"Enabled\", c.\"AccessTokenLifetime\", c.\"ClientName\", (SELECT string_agg(s.\"Scope\", ',' ORDER BY s.\"Scope\") FROM \"ClientScopes\" s WHERE s.\"ClientId\" = c.\"Id\"), "
            + "(SELECT min(k.\"Value\") FROM \"ClientSecrets\" k WHERE k.\"ClientId\" = c.\"Id\"), (SELECT count(*) FROM \"ClientGrantTypes\" g WHERE g.\"ClientId\" = c.\"Id\") FROM \"Clients\" c WHERE c.\"ClientId\" = @appId";

        [Fact]
        public async Task JoinAddWritesTheOAuthClientAndJobDeleteRemovesIt()
        {
            var (tenant, read, write) = await ChannelTenantAsync();
            var id = Guid.NewGuid().ToString();
            var appId = "app-" + Guid.NewGuid().ToString("N");
            // The channel always uses the same ID and APP_ID, so a second JoinAdd acts on the same
            // client.
            object Channel(int lifeTime, params Guid[] scopes) => new
            {
                ID = id, ORG_ID = Org, NAME = "Plant data", APP_ID = appId, SECURITY_KEY = "s3cret", LIFE_TIME = lifeTime, ENABLE_STATUS = 0,
                Nav_ClientScopes = scopes.Select(t => new { ID = Guid.NewGuid(), SCOPE_ID = t }).ToArray(),
            };
            // JoinAdd saves the channel and its ClientScopes locally and writes the matching OAuth
            // client.
            await Ok(tenant, "api/PF/DataChannel/JoinAdd", Channel(3600, read, write));
            var client = Assert.Single(OAuthRows(ClientOf, appId));
            // The test expects Enabled true for ENABLE_STATUS 0, the lifetime in seconds, and the
            // security key stored as its SHA-256 hash. It also expects a single grant type, given
            // as 1L because count(*) is a bigint in PostgreSQL.
            Assert.Equal(new object[] { true, 3600, "Plant data", "api.read,api.write", IdentityModel.StringExtensions.ToSha256("s3cret"), 1L }, client);
            // Two ClientScopes rows point at the channel.
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/PF/ClientScopes/Entities", new { }))["Data"]).Count(t => (string)t["DATA_CHANNEL_ID"] == id));

            // saved again: the client is updated, its scopes replaced
            await Ok(tenant, "api/PF/DataChannel/JoinAdd", Channel(60, write));
            client = Assert.Single(OAuthRows(ClientOf, appId));
            Assert.Equal(60, client[1]);
            Assert.Equal("api.write", client[3]);

            // JobDelete removes the OAuth client as well as the channel and its scope rows.
            Assert.True((bool)(await program.GetAsync(tenant, "api/PF/DataChannel/JobDelete?id=" + id))["IsSuccessful"]);
            Assert.Empty(OAuthRows(ClientOf, appId));
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/DataChannel/Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await Ok(tenant, "api/PF/ClientScopes/Entities", new { }))["Data"]);

            // an organization without the OAuth connection
            var refused = await program.PostAsync(tenant, "api/PF/DataChannel/JoinAdd", new { ID = Guid.NewGuid(), ORG_ID = Guid.NewGuid(), APP_ID = appId });
            Assert.Equal("20002", (string)refused["ErrorMessage"]);
            // Nothing is written to the OAuth tables for the refused channel.
            Assert.Empty(OAuthRows(ClientOf, appId));
        }

        [Fact]
        public async Task ConnectAndWebSocketInfoJobDeleteRemoveTheirClients()
        {
            var (tenant, read, _) = await ChannelTenantAsync();
            // Both routes must behave like DataChannel's own JobDelete: they remove the OAuth
            // client and the channel.
            foreach (var route in new[] { "api/PF/Connect/JobDelete", "api/PF/WebSocketInfo/JobDelete" })
            {
                var id = Guid.NewGuid().ToString();
                var appId = "app-" + Guid.NewGuid().ToString("N");
                // A fresh channel and client for each route, each with one scope.
                await Ok(tenant, "api/PF/DataChannel/JoinAdd", new { ID = id, ORG_ID = Org, NAME = "C", APP_ID = appId, SECURITY_KEY = "k", LIFE_TIME = 10, Nav_ClientScopes = new[] { new { ID = Guid.NewGuid(), SCOPE_ID = read } } });
                Assert.Single(OAuthRows(ClientOf, appId));
                Assert.True((bool)(await program.GetAsync(tenant, route + "?id=" + id))["IsSuccessful"], route);
                Assert.Empty(OAuthRows(ClientOf, appId));
                Assert.Empty((JArray)(await Ok(tenant, "api/PF/DataChannel/Entities", new { }))["Data"]);
                // Deleting an unknown channel ID gives this code.
                Assert.Equal("20002", (string)(await program.GetAsync(tenant, route + "?id=" + Guid.NewGuid()))["ErrorMessage"]);
            }
            // ConcurrencyNum reports how many WebSocket clients are registered right now, read
            // from the same list ClientOfAsync polls.
            Assert.Equal(WebSocketServiceHelper.ClintInfos.Count, (int)(await Ok(tenant, "api/PF/WebSocketInfo/ConcurrencyNum", new { }))["Data"]);
        }

        [Fact]
        public async Task JudgeNoticesAnInterruptedCollectionAtMostThreeTimes()
        {
            var tenant = await program.MigratedTenantAsync();
            // The base config's SYS_NAME appears in brackets at the start of the notice message.
            Seed(tenant, new T_FM_BASE_CONFIG { ID = Guid.NewGuid(), ORG_ID = Org, SYS_NAME = "Plant", TEL = "13800000000" });
            // These Redis keys have no tenant or organization in their names, so this test shares
            // them with anything else that uses the same Redis.
            var redis = new CSRedis.CSRedisClient("127.0.0.1:6379");
            // A last-collection time 40 minutes old counts as interrupted. The notice time is set
            // the same so that a new notice is due.
            var old = DateTime.Now.AddMinutes(-40).ToString("yyyy-MM-dd HH:mm:ss");
            redis.Set("Last_ConnetTime", old);
            redis.Set("Last_NoticeTime", old);
            // Two notices have already been sent.
            redis.Set("Last_NoticeCount", 2);
            // Judge returns true for an interrupted collection. It writes one notice and raises
            // the count from 2 to 3.
            Assert.True((bool)(await Ok(tenant, "api/PF/Connect/Judge", new { OrgId = Org }))["Data"]);
            using (var db = Db(tenant))
                Assert.StartsWith("[Plant]系统数据采集已中断", Assert.Single(db.Set<T_FM_NOTICE>()).MESSAGE);
            Assert.Equal(3, redis.Get<int>("Last_NoticeCount"));
            // the third notice was the last
            redis.Set("Last_NoticeTime", old);
            await Ok(tenant, "api/PF/Connect/Judge", new { OrgId = Org });
            using (var db = Db(tenant))
                Assert.Single(db.Set<T_FM_NOTICE>());
            // with no notice sent before, the first one goes out
            redis.Del("Last_NoticeTime");
            redis.Set("Last_NoticeCount", 0);
            await Ok(tenant, "api/PF/Connect/Judge", new { OrgId = Org });
            using (var db = Db(tenant))
                Assert.Equal(2, db.Set<T_FM_NOTICE>().Count());
            // Without any last-collection time, Judge reports false.
            redis.Del("Last_ConnetTime");
            Assert.False((bool)(await Ok(tenant, "api/PF/Connect/Judge", new { OrgId = Org }))["Data"]);
        }

        [Fact]
        public async Task VersionManageNotifiesTheUserAndReadsTheNewestVersion()
        {
            var tenant = await program.MigratedTenantAsync();
            // The test user is connected by WebSocket so that the release notice can be received.
            using var socket = await ClientOfAsync(Guid.Parse(UserA));
            // FullUpdateToNotifice saves the version and pushes a notice whose text embeds CONTENT
            // and VERSION.
            await Ok(tenant, "api/PF/VersionManage/FullUpdateToNotifice", new { ID = Guid.NewGuid(), VERSION = "2.0", VERSION_NO = "200", VERSION_ZH = "二", CONTENT = "fixes", CREATE_TIME = DateTime.Now.AddDays(-1) });
            var message = await ReceiveAsync(socket);
            Assert.Equal("tester发布了新的系统版本,更新内容：fixes,最新版本为2.0,请知悉！", (string)message["Data"]["Message"]);
            // This second version has no CREATE_TIME, while the first one is dated a day earlier.
            await Ok(tenant, "api/PF/VersionManage/FullUpdateToNotifice", new { ID = Guid.NewGuid(), VERSION = "2.1", VERSION_NO = "210", VERSION_ZH = "二点一", CONTENT = "more" });
            // GetLastVersion returns the VERSION of the newest record.
            Assert.Equal("2.1", (string)(await Ok(tenant, "api/PF/VersionManage/GetLastVersion", new { OrgId = Org }))["Data"]);
            var current = (await Ok(tenant, "api/PF/VersionManage/GetCurrVer", new { OrgId = Org }))["Data"];
            // GetCurrVer returns the newest record's VERSION_NO and VERSION_ZH under the names
            // Version and Version_ZH.
            Assert.Equal("210", (string)current["Version"]);
            Assert.Equal("二点一", (string)current["Version_ZH"]);
            // An organization with no versions gives null Data, not an error.
            Assert.Null((string)(await Ok(tenant, "api/PF/VersionManage/GetLastVersion", new { OrgId = Guid.NewGuid() }))["Data"]);
        }

        [Fact]
        public async Task SearchAndCustomPageConfigsComeWithTheirForm()
        {
            var tenant = await program.MigratedTenantAsync();
            var form = Guid.NewGuid();
            var code = "F" + Guid.NewGuid().ToString("N");
            var link1 = Guid.NewGuid();
            var link2 = Guid.NewGuid();
            var org = Org;
            // Two query links on the form with NUM 2 and 1. Both queries hang off the first link,
            // and one custom page belongs to the form.
            Seed(tenant, new T_PF_FORM { ID = form, CODE = code, ORG_ID = org },
                new T_PF_FORM_QUERY { ID = link1, PAGE_FORM_ID = form, NUM = 2, ORG_ID = org }, new T_PF_FORM_QUERY { ID = link2, PAGE_FORM_ID = form, NUM = 1, ORG_ID = org },
                new T_PF_QUERY { ID = Guid.NewGuid(), PAGE_FORM_QUERY_ID = link1, CODE = "Q1", ORG_ID = org }, new T_PF_QUERY { ID = Guid.NewGuid(), PAGE_FORM_QUERY_ID = link1, CODE = "Q2", ORG_ID = org },
                new T_PF_PAGE_CUSTOM { ID = Guid.NewGuid(), PAGE_FORM_ID = form, ORG_ID = org });
            // The form is found by CODE and organization. Parameter2 limits the queries returned
            // to that code.
            var search = (await Ok(tenant, "api/PF/FormQuery/GetSearchConfigInfo", new { Keyword = code, OrgId = Org, Parameter2 = "Q2" }))["Data"];
            Assert.Equal(code, (string)search["Nav_Form"]["CODE"]);
            var links = (JArray)search["Nav_FormQuery"];
            // The links come back ordered by NUM, so link2 (NUM 1) comes first.
            Assert.Equal(new[] { link2.ToString(), link1.ToString() }, links.Select(t => (string)t["ID"]));
            // Of link1's two queries only Q2 matches Parameter2.
            Assert.Equal("Q2", (string)Assert.Single((JArray)links[1]["Nav_Querys"])["CODE"]);
            // An unknown form code still succeeds, with no Data.
            Assert.True(NoData(await Ok(tenant, "api/PF/FormQuery/GetSearchConfigInfo", new { Keyword = "NOFORM" + code, OrgId = Org, Parameter1 = Guid.NewGuid().ToString() })));

            // GetCustomPageConfigInfo looks up the form the same way and returns its custom page.
            var custom = (await Ok(tenant, "api/PF/PageCustom/GetCustomPageConfigInfo", new { Keyword = code, OrgId = Org }))["Data"];
            Assert.Equal(form.ToString(), (string)custom["Nav_PageCustom"]["PAGE_FORM_ID"]);
            Assert.True(NoData(await Ok(tenant, "api/PF/PageCustom/GetCustomPageConfigInfo", new { Keyword = "NOFORM", OrgId = Org })));
        }

        /// <summary>
        /// Builds a workbook in memory with a header row and then one row per string array. It
        /// posts the workbook as multipart form data together with OrgId, the fixed import config
        /// code and delFlag. The response is parsed whatever its HTTP status, so callers check
        /// IsSuccessful themselves.
        /// </summary>
        private async Task<JObject> ImportAsync(string tenant, string action, bool delFlag, params string[][] rows)
        {
            var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = workbook.CreateSheet("Rules");
            var header = sheet.CreateRow(0);
            // Writes the three header titles into cells 0 to 2 by pairing each new cell with its
            // title.
            new[] { "Code", "Name", "Type" }.Select((t, c) => header.CreateCell(c)).Zip(new[] { "Code", "Name", "Type" }).ToList().ForEach(t => t.First.SetCellValue(t.Second));
            for (var r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (var c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using var stream = new MemoryStream();
            // The true argument leaves the MemoryStream open, so ToArray can still read it
            // afterwards.
            workbook.Write(stream, true);
            var content = new MultipartFormDataContent
            {
                { new StringContent(Org.ToString()), "OrgId" },
                { new StringContent("IMP_RULES"), "ImportConfigCode" },
                { new StringContent(delFlag.ToString().ToLower()), "delFlag" },
                { new ByteArrayContent(stream.ToArray()), "file", "rules.xlsx" },
            };
            // program.Request adds the tenant to the request. The multipart body is then attached
            // by hand and sent with the raw client.
            var request = program.Request(HttpMethod.Post, tenant, "api/PF/Import/" + action);
            request.Content = content;
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ImportReadsTheUploadedExcelByItsConfig()
        {
            var tenant = await program.MigratedTenantAsync();
            var org = Org;
            var config = Guid.NewGuid();
            var detail = Guid.NewGuid();
            // The config maps columns 0, 1 and 2 to CODE, NAME and CODE_TYPE of the code rule
            // entity. START_ROW 1 skips the header row.
            Seed(tenant, new T_FM_IMPORT_CONFIG { ID = config, CODE = "IMP_RULES", ORG_ID = org },
                new T_FM_IMPORT_CONFIG_DETAIL { ID = detail, IMPORT_CONFIG_ID = config, NUM = 1, ENTITY_NAME = "T_PF_CODE_RULE", START_ROW = 1, ORG_ID = org },
                new T_FM_IMPORT_CONFIG_FIELD { ID = Guid.NewGuid(), IMPORT_CONFIG_DETAIL_ID = detail, COLUMN_INDEX = 0, FIELD_NAME = "CODE" },
                new T_FM_IMPORT_CONFIG_FIELD { ID = Guid.NewGuid(), IMPORT_CONFIG_DETAIL_ID = detail, COLUMN_INDEX = 1, FIELD_NAME = "NAME" },
                new T_FM_IMPORT_CONFIG_FIELD { ID = Guid.NewGuid(), IMPORT_CONFIG_DETAIL_ID = detail, COLUMN_INDEX = 2, FIELD_NAME = "CODE_TYPE" });

            // GetImportData only previews: it returns the parsed rows under Data.Data and saves
            // nothing.
            var preview = await ImportAsync(tenant, "GetImportData", false, new[] { "R1", "Rule 1", "5" }, new[] { "R2", "Rule 2", "7" });
            Assert.True((bool)preview["IsSuccessful"], preview.ToString());
            Assert.Equal(new[] { "R1", "R2" }, ((JArray)preview["Data"]["Data"]).Select(t => (string)t["CODE"]));
            using (var db = Db(tenant))
                Assert.Empty(db.Set<T_PF_CODE_RULE>());

            // A CODE_TYPE that is not a number skips only that row and adds one message naming the
            // field and the bad value. The other row is still saved.
            var saved = await ImportAsync(tenant, "ImportAndUpdate", false, new[] { "R1", "Rule 1", "5" }, new[] { "R2", "Rule 2", "x" });
            Assert.Contains("CODE_TYPE格式不正确：x", (string)Assert.Single((JArray)saved["Data"]["MessageList"]));
            using (var db = Db(tenant))
                Assert.Equal(5, Assert.Single(db.Set<T_PF_CODE_RULE>()).CODE_TYPE);

            // With delFlag true the earlier rows stop counting, and only the rows of this file
            // remain as rows not marked deleted.
            await ImportAsync(tenant, "ImportAndUpdate", true, new[] { "R3", "Rule 3", "1" }, new[] { "R4", "Rule 4", "2" });
            using (var db = Db(tenant))
                Assert.Equal(new[] { "R3", "R4" }, db.Set<T_PF_CODE_RULE>().Where(t => !t.IS_DELETED).Select(t => t.CODE).OrderBy(t => t).ToArray());

            // DownLoadFile returns the template path built from the config code.
            var template = await Ok(tenant, "api/PF/Import/DownLoadFile", new { OrgId = Org, Keyword = "IMP_RULES" });
            Assert.Equal("files/import-templates/IMP_RULES.xlsx", (string)template["Data"]);
            // An unknown config code gives an error message that names the code.
            var unknown = await program.PostAsync(tenant, "api/PF/Import/DownLoadFile", new { OrgId = Org, Keyword = "NONE" });
            Assert.Equal("导入配置不存在：NONE", (string)unknown["ErrorMessage"]);
        }

        [Fact]
        public async Task QueryFieldsComeFromTheFormsTable()
        {
            var tenant = await program.MigratedTenantAsync();
            var form = Guid.NewGuid();
            Seed(tenant, new T_PF_FORM { ID = form, CODE = "QF", TABLE_NAME = "T_PF_APPROVE_DETAIL" });
            // Lists the fields of the named table as query fields.
            var byTable = (JArray)(await Ok(tenant, "api/PF/Query/GetQueryFieldsByTableName", new { Parameter1 = "T_PF_APPROVE_DETAIL" }))["Data"];
            Assert.Contains(byTable, t => (string)t["FIELD_NAME"] == "NODE_APPROVE_STATUS");
            // The form's TABLE_NAME supplies its own fields. Parameter5 names a navigation whose
            // entity's fields are added with that navigation as a prefix.
            var byForm = (JArray)(await Ok(tenant, "api/PF/Query/GetQueryFieldsByQueryFormId", new { Keyword = form.ToString(), Parameter5 = "Nav_Approve" }))["Data"];
            Assert.Contains(byForm, t => (string)t["QUERY_NAME"] == "Nav_Approve.APPROVE_STATUS");
            // The fields without the prefix are exactly the table's own fields, so the navigation
            // only adds to them.
            Assert.Equal(byTable.Count, byForm.Count(t => !((string)t["QUERY_NAME"]).StartsWith("Nav_Approve.")));
            // Without a Keyword (the form ID), the call is refused with a fixed message.
            Assert.Equal("请选择表单ID", (string)(await program.PostAsync(tenant, "api/PF/Query/GetQueryFieldsByQueryFormId", new { Parameter1 = "x" }))["ErrorMessage"]);
        }

        [Fact]
        public async Task MenuIconsAndAppPicturesArePagedByTheirEnum()
        {
            var tenant = await program.MigratedTenantAsync();
            // without its enum row the page fails
            Assert.False((bool)(await program.PostAsync(tenant, "api/PF/Menu/OrderPagedIcon", new { Limit = 10 }))["IsSuccessful"]);
            // Pictures are grouped by enum rows with the codes MENUICON and APPPIC.
            Guid icons = Guid.NewGuid(), pictures = Guid.NewGuid();
            Seed(tenant, new T_FM_ENUM { ID = icons, CODE = "MENUICON" }, new T_FM_ENUM { ID = pictures, CODE = "APPPIC" },
                new NORNEZA.BaseData.Domain.Entities.BD.T_BD_PICTURE { ID = Guid.NewGuid(), NAME = "home", ENUM_ID = icons },
                new NORNEZA.BaseData.Domain.Entities.BD.T_BD_PICTURE { ID = Guid.NewGuid(), NAME = "user", ENUM_ID = icons },
                new NORNEZA.BaseData.Domain.Entities.BD.T_BD_PICTURE { ID = Guid.NewGuid(), NAME = "banner", ENUM_ID = pictures });
            // Only the pictures under the icon enum are returned, sorted by NAME.
            var iconPage = await Ok(tenant, "api/PF/Menu/OrderPagedIcon", new { Limit = 10, Sort = "NAME" });
            Assert.Equal(new[] { "home", "user" }, ((JArray)iconPage["Data"]).Select(t => (string)t["NAME"]));
            // AppMenuPic returns only the pictures under the picture enum.
            var picturePage = await Ok(tenant, "api/PF/Menu/AppMenuPic", new { Limit = 10 });
            Assert.Equal(new[] { "banner" }, ((JArray)picturePage["Data"]).Select(t => (string)t["NAME"]));
        }

        [Fact]
        public async Task LastVersionUrlIsTheFileOfTheVersionForAllInTenant01()
        {
            // Tenant 01 is registered without migration, so it is migrated through the API first.
            var tenant = program.RegisterTenant("01");
            Assert.True((bool)(await program.PostAsync(tenant, "api/PF/DbMigration/Migrate", new { }))["IsSuccessful"]);
            Guid all = Guid.NewGuid(), some = Guid.NewGuid(), allImage = Guid.NewGuid(), someImage = Guid.NewGuid(), allFile = Guid.NewGuid(), someFile = Guid.NewGuid();
            // Each version reaches its file path through a version file, then an image file, then
            // a file. Only the version with UPGRADE set to UALL should be picked.
            Seed(tenant, new T_PF_FILE { ID = allFile, FILE_PATH = "app/all.apk" }, new T_PF_FILE { ID = someFile, FILE_PATH = "app/some.apk" },
                new T_PF_IMG_FILE { ID = allImage, FILE_ID = allFile }, new T_PF_IMG_FILE { ID = someImage, FILE_ID = someFile },
                new NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION { ID = all, UPGRADE = (int)NORNEZA.BaseData.Domain.Enums.APPUpgradeType.UALL }, new NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION { ID = some, UPGRADE = 1 },
                new NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE { ID = Guid.NewGuid(), APP_VERSION_ID = some, IMG_FILE_ID = someImage },
                new NORNEZA.BaseData.Domain.Entities.T4.T_PF_APP_VERSION_FILE { ID = Guid.NewGuid(), APP_VERSION_ID = all, IMG_FILE_ID = allImage });
            // read from tenant 01 whatever tenant asks
            var other = program.RegisterTenant();
            // A different tenant asks, and the path still comes from tenant 01's data.
            Assert.Equal("app/all.apk", (string)(await program.GetAsync(other, "api/PF/AppVersionInfo/LastVersionUrl"))["Data"]);
        }

        [Fact]
        public async Task SmallJobsRedisTestImportUpdateTestAndLabelList()
        {
            // A registered but never migrated tenant is enough for these three calls.
            var tenant = program.RegisterTenant();
            // RedisTest returns the Keyword it was sent.
            Assert.Equal("stored", (string)(await Ok(tenant, "api/PF/CodeRule/RedisTest", new { Keyword = "stored" }))["Data"]);
            // the upload is only kept in the temp folder
            var name = Guid.NewGuid().ToString("N") + ".xlsx";
            var request = program.Request(HttpMethod.Post, tenant, "api/PF/Import/ImportUpdateTest");
            request.Content = new MultipartFormDataContent { { new StringContent(Org.ToString()), "OrgId" }, { new ByteArrayContent(new byte[] { 1, 2 }), "file", name } };
            // ImportUpdateTest answers true once it has stored the upload. Only OrgId and the file
            // are sent.
            Assert.True((bool)JObject.Parse(await (await program.Client.SendAsync(request)).Content.ReadAsStringAsync())["Data"]);
            // The upload is stored under tempImportFiles with a prefix and an underscore before
            // the original name, so exactly one file matches.
            Assert.Single(Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "tempImportFiles"), "*_" + name));
            // The label list for the given language is empty on this tenant.
            Assert.Empty((JArray)(await program.GetAsync(tenant, "api/PF/Label/List?language=zh-cn"))["Data"]);
        }
    }
}
