/*
 * Drives the FO signing and approval endpoints over HTTP against a freshly migrated tenant per
 * test, and checks the outcome in two ways: through the API's Get and Entities replies, and
 * through notification rows read straight from the tenant's SQLite database. Each test seeds users
 * and rows, posts a form (usually with PUBLISH = "SaveAndNotify") or calls a callback, and then
 * asserts on numeric status columns such as FORM_STATUS, SHIFT_STATUS, APPROVE_STATUS and
 * DEAL_STATUS. It also checks which notification tasks exist, for whom, with what title and in
 * what state. Steps inside a test depend on order: task ids read from one snapshot of the notices
 * are passed back as TaskID in later calls.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the signing flows of technical disclosures and current class records.
    /// </summary>
    public partial class FoTests
    {
        /// <summary>
        /// Returns a fresh snapshot of the tenant's notification rows as (id, user, title, status)
        /// tuples, so tests call it again after each request instead of reusing an earlier list.
        /// </summary>
        private List<(string id, string user, string title, int status)> NoticesOf(string tenant)
        {
            // The using declaration disposes the connection when the method returns, which is safe
            // because Notices hands back a List that has already been filled.
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            return Notices(connection);
        }

        /// <summary>
        /// Covers a disclosure published to one person, then a full disclosure with two signers
        /// where the last signature creates one activity record and notifies the job's monitor.
        /// </summary>
        [Fact]
        public async Task TechDisclosureIsSignedByEachPersonAndTheLastStartsTheActivityRecord()
        {
            // Each test works in its own migrated tenant, so counts such as Single() over all
            // activity records hold only for rows made in this test.
            var tenant = await program.MigratedTenantAsync();
            string b = Guid.NewGuid().ToString(), monitor = Guid.NewGuid().ToString(), lead = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, b, "B");
            AddUser(tenant, monitor, "Monitor");
            AddUser(tenant, lead, "Lead");
            string job = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString(), draft = Guid.NewGuid().ToString();
            // The job's MONITOR_USER_ID is the user who is later expected to get the
            // activity-record notice, and its two safe-confirm rows become the activity details.
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/Update", new { ID = job, ORG_ID = Org, CODE = "J-1", MONITOR_USER_ID = monitor, JOB_DATE = "2026-12-01 08:00", JOB_END_DATE = "2026-12-01 17:00" });
            await OkAsync(tenant, "api/FO/CrucialLicensePerson/BatchUpdate", new { Data = new[] { new { CRUCIAL_LICENSE_JOB_ID = job, USER_ID = Me, JOB_DOCUMENT = "C-1" }, new { CRUCIAL_LICENSE_JOB_ID = job, USER_ID = b, JOB_DOCUMENT = "C-2" } } });
            await OkAsync(tenant, "api/FO/CrucialLicenseSafeConfirm/BatchUpdate", new { Data = new[] { new { CRUCIAL_LICENSE_JOB_ID = job, NUM = 1, NAME = "gas checked" }, new { CRUCIAL_LICENSE_JOB_ID = job, NUM = 2, NAME = "permit posted" } } });
            // a draft sent to the person it is disclosed to
            await OkAsync(tenant, "api/FO/TechDisclosureFrom/Update", new { ID = draft, ORG_ID = Org, CODE = "T-0", DISCLOSURED_PERSON_ID = lead });
            // PublishToIdentify is a GET taking the id in the query. Afterwards the draft must
            // read FORM_STATUS 1, and the disclosed-to user gets a to-do whose title embeds the
            // code T-0.
            Assert.True((bool)(await program.GetAsync(tenant, "api/FO/FOTechDisclosureFrom/PublishToIdentify?id=" + draft))["IsSuccessful"]);
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/TechDisclosureFrom/Get", ById(draft)))["Data"]["FORM_STATUS"]);
            Assert.Contains(NoticesOf(tenant), t => t.user == lead && t.title == "表单【T-0】技术交底表待签字");
            // The two listed signers produce the two Nav_Person rows, and PUBLISH =
            // "SaveAndNotify" is what sends the second signer a to-do.
            var saved = await program.PostAsync(tenant, "api/FO/FOTechDisclosureFrom/FullUpdate", new
            {
                ID = id, ORG_ID = Org, CODE = "T-1", JOB_NAME_ID = job, DisclosureContent = " open the valve ", PUBLISH = "SaveAndNotify",
                Nav_Person = new[] { new { USER_ID = Me }, new { USER_ID = b } },
            });
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var tech = (await program.PostAsync(tenant, "api/FO/TechDisclosureFrom/Get", ById(id)))["Data"];
            Assert.Equal(1, (int)tech["FORM_STATUS"]);
            // The stored content drops every space, inner ones included, so " open the valve "
            // becomes "openthevalve" rather than just being trimmed.
            Assert.Equal("openthevalve", (string)tech["DisclosureContent"]);
            // Single() requires exactly one notice for b, and its id is later passed as TaskID
            // when b agrees.
            var task = NoticesOf(tenant).Single(t => t.user == b);
            Assert.StartsWith("安全技术交底表确认", task.title);
            // Both edit endpoints must return the same Nav_Person array, in which one signer
            // already counts as dealt (1) and the other is pending (0).
            foreach (var action in new[] { "GetEdit", "GetEditOld" })
            {
                var edit = (await program.PostAsync(tenant, "api/FO/FOTechDisclosureFrom/" + action, ById(id)))["Data"];
                Assert.True(edit?["Nav_Person"] is JArray, action + edit);
                Assert.Equal(new[] { 0, 1 }, edit["Nav_Person"].Select(t => (int)t["DEAL_STATUS"]).OrderBy(t => t));
            }
            // An ID rule with an empty value must make GetEdit report failure through
            // IsSuccessful, not return an empty success.
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOTechDisclosureFrom/GetEdit", new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = "" } } } }))["IsSuccessful"]);
            // PostAsAsync sends the request as b, and the TaskID ties the agreement to b's to-do.
            var agreed = await PostAsAsync(tenant, b, "api/FO/FOTechDisclosureFrom/PersonalAgree", new { ID = id, TaskID = task.id });
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            // With no pending signer left the disclosure moves from FORM_STATUS 1 to 2.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/TechDisclosureFrom/Get", ById(id)))["Data"]["FORM_STATUS"]);
            // Exactly one activity record exists in the tenant, and it points back to this
            // disclosure.
            var record = (JObject)((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityRecord/Entities", new { }))["Data"]).Single();
            Assert.Equal(id, (string)record["TECH_DISCLOSURE_ID"]);
            // One activity person per disclosure signer, giving two here.
            Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityPerson/Entities", new { }))["Data"]).Count);
            // One activity detail per job safe-confirm row, with each row's NAME carried into
            // SafeConfirmsStr.
            Assert.Equal(new[] { "gas checked", "permit posted" }, ((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityDetail/Entities", new { }))["Data"]).Select(t => (string)t["SafeConfirmsStr"]).OrderBy(t => t));
            Assert.Contains(NoticesOf(tenant), t => t.user == monitor && t.title == "作业活动记录表单(关键/许可作业)");
            // b's to-do must have left status 0 once b agreed.
            Assert.NotEqual(0, NoticesOf(tenant).Single(t => t.id == task.id).status);
        }

        /// <summary>
        /// Two disclosures of a job with no dates: one with only a single signer, and one with
        /// three signers where repeated signatures must not count twice.
        /// </summary>
        [Fact]
        public async Task TechDisclosureOfAJobWithoutDatesEndsWithTheLastSignature()
        {
            var tenant = await program.MigratedTenantAsync();
            string b = Guid.NewGuid().ToString(), c = Guid.NewGuid().ToString(), monitor = Guid.NewGuid().ToString();
            string job = Guid.NewGuid().ToString(), alone = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, b, "B");
            AddUser(tenant, c, "C");
            AddUser(tenant, monitor, "Monitor");
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/Update", new { ID = job, ORG_ID = Org, CODE = "J-1", MONITOR_USER_ID = monitor });
            // Local builder for the FullUpdate body, so that only the disclosure id and the signer
            // list vary between the two calls.
            object Tech(string tech, params string[] users) => new { ID = tech, ORG_ID = Org, CODE = "T-1", JOB_NAME_ID = job, DisclosureContent = "open the valve", PUBLISH = "SaveAndNotify", Nav_Person = users.Select(u => new { USER_ID = u }).ToArray() };
            // Both disclosures are first stored with a plain Update, and FullUpdate then fills in
            // their signers.
            foreach (var tech in new[] { alone, id })
                await OkAsync(tenant, "api/FO/TechDisclosureFrom/Update", new { ID = tech, ORG_ID = Org, CODE = "T-1", JOB_NAME_ID = job });
            // with no one else to sign the activity record is made at once
            await OkAsync(tenant, "api/FO/FOTechDisclosureFrom/FullUpdate", Tech(alone, Me));
            // The second disclosure has three signers, so it stays at FORM_STATUS 1 until both b
            // and c have agreed.
            await OkAsync(tenant, "api/FO/FOTechDisclosureFrom/FullUpdate", Tech(id, Me, b, c));
            // B signing twice leaves it waiting for C, whose signature ends it
            foreach (var (user, status) in new[] { (b, 1), (b, 1), (c, 2) })
            {
                var agreed = await PostAsAsync(tenant, user, "api/FO/FOTechDisclosureFrom/PersonalAgree", new { ID = id });
                Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
                Assert.Equal(status, (int)(await program.PostAsync(tenant, "api/FO/TechDisclosureFrom/Get", ById(id)))["Data"]["FORM_STATUS"]);
            }
            var records = (JArray)(await program.PostAsync(tenant, "api/FO/JobActivityRecord/Entities", new { }))["Data"];
            // Returned ids are lower-cased so they compare with Guid.ToString() output, which is
            // lowercase. One record per disclosure means two records in total.
            Assert.Equal(new[] { alone, id }.OrderBy(t => t), records.Select(t => ((string)t["TECH_DISCLOSURE_ID"]).ToLowerInvariant()).OrderBy(t => t));
            // The monitor gets one notice per activity record, giving two.
            Assert.Equal(2, NoticesOf(tenant).Count(t => t.user == monitor));
        }
    }
}
namespace NORNEZA.Tests
{
    public partial class FoTests
    {
        /// <summary>
        /// Runs each approval callback, in both its GET and POST forms, and checks that only the
        /// newest approval of a record is finished, that the record and its people move to their
        /// done states, and that a record with no approval yields false.
        /// </summary>
        [Fact]
        public async Task ApprovalCallBacksFinishTheRecordsLatestApproval()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            // Seeds a related-user row keyed by the same id as the test user.
            AddRow(tenant, "T_OG_RELATED_USER", Me, "Me");
            // each record moves on as its approval ends: a job is under way with its workers on duty, a job event record done
            foreach (var (records, action, post, status, value, persons) in new[] {
                ("CrucialLicenseJob", "FOCrucialLicenseJob/BackUpdate", false, "IS_PUBLISH", 6, "CrucialLicensePerson"), ("CrucialLicenseJob", "FOCrucialLicenseJob/BackUpdateNew", true, "IS_PUBLISH", 6, "CrucialLicensePerson"),
                ("CrucialLicenseJobOutsource", "FOCrucialLicenseJobOutsource/BackUpdate", false, "IS_PUBLISH", 6, "CrucialLicenseOutsourcePerson"),
                ("CrucialLicenseJobOutsource", "FOCrucialLicenseJobOutsource/BackUpdateNew", true, "IS_PUBLISH", 6, "CrucialLicenseOutsourcePerson"),
                ("JobEventRecord", "FOJobEventRecord/BackUpdate", false, "FORM_STATUS", 2, null), ("JobEventRecord", "FOJobEventRecord/BackUpdateNew", true, "FORM_STATUS", 2, null) })
            {
                // Each loop case names the record entity, the callback path, whether it is POSTed,
                // the status column with its expected value, and the person entity (null when the
                // record has none).
                string id = Guid.NewGuid().ToString(), bare = Guid.NewGuid().ToString(), old = Guid.NewGuid().ToString(), latest = Guid.NewGuid().ToString();
                // id is the record under approval, and bare gets no approval rows so that it can
                // check the false result.
                await OkAsync(tenant, "api/FO/" + records + "/BatchUpdate", new { Data = new[] { new { ID = id }, new { ID = bare } } });
                // Filters person rows to this record, and is used only when the case has a person
                // entity.
                object OfJob() => new { FilterGroup = new { Rules = new[] { new { Field = "CRUCIAL_LICENSE_JOB_ID", Operate = 1, Value = id } } } };
                if (persons != null)
                    await OkAsync(tenant, "api/FO/" + persons + "/Update", new { CRUCIAL_LICENSE_JOB_ID = id, USER_ID = Me });
                // Two approvals share DATA_ID: old is already at 2 and a day older, latest is at
                // 0. Only latest may change, so the callback has to choose by CREATE_TIME.
                await OkAsync(tenant, "api/PF/Approve/Update", new { ID = old, ORG_ID = Org, DATA_ID = id, APPROVE_STATUS = 2, CREATE_TIME = DateTime.Now.AddDays(-1) });
                await OkAsync(tenant, "api/PF/Approve/Update", new { ID = latest, ORG_ID = Org, DATA_ID = id, APPROVE_STATUS = 0, CREATE_TIME = DateTime.Now });
                // The POST form sends the approval id and DATA_ID, while the GET form sends only
                // the record id, leaving the server to find the approval itself.
                Task<JObject> Call(string data, string approve) => post
                    ? program.PostAsync(tenant, "api/FO/" + action, new { ID = approve, DATA_ID = data })
                    : program.GetAsync(tenant, "api/FO/" + action + "?id=" + data);
                Assert.True((bool)(await Call(id, latest))["Data"], action);
                // latest goes from 0 to 1, and old must still read 2 below.
                Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/PF/Approve/Get", ById(latest)))["Data"]["APPROVE_STATUS"]);
                Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/PF/Approve/Get", ById(old)))["Data"]["APPROVE_STATUS"]);
                // Job kinds end with IS_PUBLISH 6, and the event record ends with FORM_STATUS 2.
                Assert.Equal(value, (int)(await program.PostAsync(tenant, "api/FO/" + records + "/Get", ById(id)))["Data"][status]);
                // The single person row of a job goes to DEAL_STATUS 2.
                if (persons != null)
                    Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/" + persons + "/Entities", OfJob()))["Data"].Single()["DEAL_STATUS"]);
                // a record that was never sent for approval has nothing to finish
                Assert.False((bool)(await Call(bare, Guid.NewGuid().ToString()))["Data"], action);
            }
        }

        /// <summary>
        /// RejectUpdate resets STATUS to 0 only on the job named by DATA_ID. An unknown DATA_ID
        /// fails through IsSuccessful rather than through Data.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobRejectedByItsApprovalIsUnapproved()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            string id = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            // Both jobs start at STATUS 1, so the other job can show that it is left alone.
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/BatchUpdate", new { Data = new[] { new { ID = id, STATUS = 1 }, new { ID = other, STATUS = 1 } } });
            Assert.True((bool)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/RejectUpdate", new { DATA_ID = id }))["Data"]);
            Assert.Equal(0, (int)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(id)))["Data"]["STATUS"]);
            Assert.Equal(1, (int)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Get", ById(other)))["Data"]["STATUS"]);
            // A new random Guid matches no job.
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/RejectUpdate", new { DATA_ID = Guid.NewGuid() }))["IsSuccessful"]);
        }
    }
}
namespace NORNEZA.Tests
{
    public partial class FoTests
    {
        /// <summary>
        /// Follows one shift record from its first fill, through a refused second fill, the last
        /// sign-in, a rejected audit that needs an opinion, and a final agreement that creates the
        /// hand-over record.
        /// </summary>
        [Fact]
        public async Task CurrentClassRecordIsSignedAuditedRejectedAndHandedOver()
        {
            var tenant = await program.MigratedTenantAsync();
            string b = Guid.NewGuid().ToString(), chief = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, b, "B");
            AddUser(tenant, chief, "Chief");
            const string api = "api/FO/FOCurrentClassRecord/";
            // Local builder for the FullUpdate body: status is the SHIFT_STATUS sent, task the
            // TaskID, and it carries two users at USER_SHIFT_STATUS 0 and two labour supplies.
            object Record(int status, string task = null) => new
            {
                ID = id, TaskID = task, ORG_ID = Org, NAME = "当班 7", CHARGE_USER_ID = chief, DEPARTMENT_ID = Guid.NewGuid(), DEPARTMENT_POST_ID = Guid.NewGuid(),
                RECORD_DATE = DateTime.Now, DEVICE_STATUS = 1, SHIFT_STATUS = status, PUBLISH = "SaveAndNotify",
                Nav_Users = new[] { new { CURRENT_CLASS_RECORD_ID = id, USER_ID = Me, USER_SHIFT_STATUS = 0 }, new { CURRENT_CLASS_RECORD_ID = id, USER_ID = b, USER_SHIFT_STATUS = 0 } },
                Nav_LabourSupplies = new[] { new { CURRENT_CLASS_RECORD_ID = id, NAME = "gloves" }, new { CURRENT_CLASS_RECORD_ID = id, NAME = "masks" } },
            };
            // Although SHIFT_STATUS 0 is sent, the saved record must read 1, with the caller
            // recorded as EDITOR_ID.
            var saved = await program.PostAsync(tenant, api + "FullUpdate", Record(0));
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var record = (await program.PostAsync(tenant, "api/FO/CurrentClassRecord/Get", ById(id)))["Data"];
            Assert.Equal(1, (int)record["SHIFT_STATUS"]);
            Assert.Equal(Me, ((string)record["EDITOR_ID"]).ToLowerInvariant());
            // Both Nav_LabourSupplies entries are stored as separate rows.
            Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, "api/FO/CurrentClassRecordLabourSupply/Entities", new { }))["Data"]).Count);
            // once filled in it is not filled in again: the to-do becomes a sign-in
            var fill = Guid.NewGuid().ToString();
            // The to-do carries SOURCE_FORMCODE FO005 and a title equal to the record's NAME,
            // which is what the refused second fill rewrites.
            await OkAsync(tenant, "api/FM/NotificationTask/Update", new { ID = fill, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = id, SOURCE_FORMCODE = "FO005", NOTICE_TITLE = "当班 7", NOTICE_STATUS = 0 });
            // A second FullUpdate with that TaskID is refused with an error message, and the
            // to-do's title becomes NAME with a suffix appended.
            Assert.Equal("对应岗位人员已填写，请刷新确认!", (string)(await program.PostAsync(tenant, api + "FullUpdate", Record(1, fill)))["ErrorMessage"]);
            Assert.Equal("当班 7签到", NoticesOf(tenant).Single(t => t.id == fill).title);
            // Gives b a fresh user row still at USER_SHIFT_STATUS 0, so b has something left to
            // sign.
            await OkAsync(tenant, "api/FO/CurrentClassRecordUser/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, CURRENT_CLASS_RECORD_ID = id, USER_ID = b, USER_SHIFT_STATUS = 0 });
            // The same query answers false for the default caller and true for b.
            Assert.False((bool)(await program.PostAsync(tenant, api + "GetCurrentClassRecord", new { ID = id }))["Data"]);
            Assert.True((bool)(await PostAsAsync(tenant, b, api + "GetCurrentClassRecord", new { ID = id }))["Data"]);
            string taskB = Guid.NewGuid().ToString(), taskMe = Guid.NewGuid().ToString();
            // taskB is b's pending sign-in. taskMe is a finished (status 1) task titled with the
            // plain NAME, and it is the one reopened by the rejection.
            await OkAsync(tenant, "api/FM/NotificationTask/BatchUpdate", new { Data = new[] {
                new { ID = taskB, ORG_ID = Org, USER_ID = b, SOURCE_DATA_ID = id, NOTICE_TITLE = "当班 7签到", NOTICE_STATUS = 0 },
                new { ID = taskMe, ORG_ID = Org, USER_ID = Me, SOURCE_DATA_ID = id, NOTICE_TITLE = "当班 7", NOTICE_STATUS = 1 } } });
            // the last signature sends the record (device trouble noted) to the chief for audit
            Assert.True((bool)(await PostAsAsync(tenant, b, api + "UserSignin", new { ID = id, TaskID = taskB }))["IsSuccessful"]);
            // b's sign-in is the last one, so SHIFT_STATUS goes from 1 to 2.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/CurrentClassRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
            // Single() requires the chief to hold exactly one notice, titled NAME plus an audit
            // suffix, and its id is reused for both audit calls.
            var audit = NoticesOf(tenant).Single(t => t.user == chief);
            Assert.Equal("当班 7审核", audit.title);
            // b's sign-in task is closed to status 1.
            Assert.Equal(1, NoticesOf(tenant).Single(t => t.id == taskB).status);
            // CODE "0" rejects, and a rejection without AUDIT_OPINION returns this error message.
            Assert.Equal("驳回时,请填写审核意见!", (string)(await PostAsAsync(tenant, chief, api + "ChargeUserAgree", new { ID = id, TaskID = audit.id, CODE = "0" }))["ErrorMessage"]);
            Assert.True((bool)(await PostAsAsync(tenant, chief, api + "ChargeUserAgree", new { ID = id, TaskID = audit.id, CODE = "0", AUDIT_OPINION = "fix the pump" }))["IsSuccessful"]);
            record = (await program.PostAsync(tenant, "api/FO/CurrentClassRecord/Get", ById(id)))["Data"];
            // After rejection SHIFT_STATUS is 9, and AUDIT_OPINION only has to start with the text
            // given.
            Assert.Equal(9, (int)record["SHIFT_STATUS"]);
            Assert.StartsWith("fix the pump", (string)record["AUDIT_OPINION"]);
            // Rejection puts every user row back to USER_SHIFT_STATUS 0, so all of them must sign
            // in again.
            Assert.All((JArray)(await program.PostAsync(tenant, "api/FO/CurrentClassRecordUser/Entities", new { }))["Data"], t => Assert.Equal(0, (int)t["USER_SHIFT_STATUS"]));
            var reopened = NoticesOf(tenant).Single(t => t.id == taskMe);
            // taskMe is reopened to status 0 and its title gains a prefix.
            Assert.Equal((0, "(驳回)当班 7"), (reopened.status, reopened.title));
            // agreed: done, and the hand-over record is made for the next shift
            Assert.True((bool)(await PostAsAsync(tenant, chief, api + "ChargeUserAgree", new { ID = id, TaskID = audit.id, CODE = "1" }))["IsSuccessful"]);
            record = (await program.PostAsync(tenant, "api/FO/CurrentClassRecord/Get", ById(id)))["Data"];
            // Agreement sets SHIFT_STATUS 3 and fills REMARK.
            Assert.Equal((3, "手动创建"), ((int)record["SHIFT_STATUS"], (string)record["REMARK"]));
            // Exactly one hand-over record exists. Its NAME keeps the record's number 7 under a
            // different prefix, and it links back through CURRENT_CLASS_RECORD_ID.
            var handOver = ((JArray)(await program.PostAsync(tenant, "api/FO/ChangeShiftRecord/Entities", new { }))["Data"]).Single();
            Assert.Equal(("交接班 7", id), ((string)handOver["NAME"], (string)handOver["CURRENT_CLASS_RECORD_ID"]));
        }

        /// <summary>
        /// Two records whose team has a calendar config with IS_HANDOVER false must still reach
        /// SHIFT_STATUS 3, one by the last sign-in and one by the chief's agreement.
        /// </summary>
        [Fact]
        public async Task CurrentClassRecordOfAClassWithoutACalendarEntryEnds()
        {
            var tenant = await program.MigratedTenantAsync();
            string b = Guid.NewGuid().ToString(), chief = Guid.NewGuid().ToString(), team = Guid.NewGuid().ToString(), cls = Guid.NewGuid().ToString();
            string config = Guid.NewGuid().ToString(), signed = Guid.NewGuid().ToString(), audited = Guid.NewGuid().ToString(), task = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, b, "B");
            AddUser(tenant, chief, "Chief");
            AddRow(tenant, "T_FM_TEAM", team, "Team 1");
            AddRow(tenant, "T_FM_CLASS", cls, "Day");
            // The config is linked to the team on the next line, which is the team the records use
            // as CLASS_TEAM_ID.
            await OkAsync(tenant, "api/FM/DepartmentCalendarConfig/Update", new { ID = config, ORG_ID = Org, IS_HANDOVER = false });
            await OkAsync(tenant, "api/FM/DepartmentCalendarConfigTeam/Update", new { ORG_ID = Org, DEPARTMENT_CALENDAR_CONFIG_ID = config, TEAM_ID = team });
            // Both records start at SHIFT_STATUS 1 with the same class, team and chief.
            await OkAsync(tenant, "api/FO/CurrentClassRecord/BatchUpdate", new { Data = new[] { signed, audited }.Select(id => new { ID = id, ORG_ID = Org, NAME = "当班 8", CLASS_ID = cls, CLASS_TEAM_ID = team, CHARGE_USER_ID = chief, SHIFT_STATUS = 1 }).ToArray() });
            // signed has a single pending user, b, so b's sign-in is the last one.
            await OkAsync(tenant, "api/FO/CurrentClassRecordUser/Update", new { ORG_ID = Org, CURRENT_CLASS_RECORD_ID = signed, USER_ID = b, USER_SHIFT_STATUS = 0 });
            await OkAsync(tenant, "api/FM/NotificationTask/Update", new { ID = task, ORG_ID = Org, USER_ID = chief, SOURCE_DATA_ID = audited, NOTICE_TITLE = "当班 8审核", NOTICE_STATUS = 0 });
            // the last sign-in ends one, the chief's agreement the other
            const string api = "api/FO/FOCurrentClassRecord/";
            // No TaskID is sent here, unlike the sign-in in the earlier test.
            var signin = await PostAsAsync(tenant, b, api + "UserSignin", new { ID = signed });
            Assert.True((bool)signin["IsSuccessful"], signin.ToString());
            // CLASS_ID is passed along with the agreement.
            var agreed = await PostAsAsync(tenant, chief, api + "ChargeUserAgree", new { ID = audited, TaskID = task, CODE = "1", CLASS_ID = cls });
            Assert.True((bool)agreed["IsSuccessful"], agreed.ToString());
            // Both reach 3, the same done state the earlier test saw after agreement.
            foreach (var id in new[] { signed, audited })
                Assert.Equal(3, (int)(await program.PostAsync(tenant, "api/FO/CurrentClassRecord/Get", ById(id)))["Data"]["SHIFT_STATUS"]);
        }

        /// <summary>
        /// A person's user is the one whose PERSON_ID names it; a shift record's team is its CLASS_TEAM_ID.
        /// </summary>
        [Fact]
        public async Task ThePersonsUserAndTheRecordsTeamFollowTheKeysTheCodeWrites()
        {
            // Seeds two scheduled people who are also users, whose PERSON_ID is their own id.
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), team = Guid.NewGuid().ToString(), schedule = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddRow(tenant, "T_FM_TEAM", team, "Team 1");
            await OkAsync(tenant, "api/FM/DepartmentScheduling/Update", new { ID = schedule, ORG_ID = Org });
            // Each id serves as a person row, a user row whose PERSON_ID is that same id, and a
            // scheduling detail.
            foreach (var user in new[] { a, b })
            {
                AddRow(tenant, "T_FM_PERSON", user, "P");
                AddUser(tenant, user, "U");
                SetColumn(tenant, "T_FM_USER", user, "PERSON_ID", user);
                await OkAsync(tenant, "api/FM/DepartmentSchedulingDetail/Update", new { ORG_ID = Org, DEPARTMENT_SCHEDULING_ID = schedule, PERSON_ID = user });
            }
            // B dropped from the meeting leaves the schedule
            await OkAsync(tenant, "api/FO/FOPreShiftMeetingRecord/FullUpdate", new
            {
                ID = id, ORG_ID = Org, TEAM_ID = team, RATE = "Save", DEPARTMENT_SCHEDULING_ID = schedule,
                Nav_Users = new[] { new { USER_ID = a, IS_DELETED = false }, new { USER_ID = b, IS_DELETED = true } },
            });
            // Only the detail of the user left undeleted in Nav_Users remains.
            var left = (JArray)(await program.PostAsync(tenant, "api/FM/DepartmentSchedulingDetail/Entities", new { }))["Data"];
            Assert.Equal(a, ((string)left.Single()["PERSON_ID"]).ToLowerInvariant());

            // the records of a team are listed to a member of the team's department
            string department = Guid.NewGuid().ToString(), role = Guid.NewGuid().ToString(), safety = Guid.NewGuid().ToString();
            // The default user's department becomes the one the team is later assigned to.
            AddRow(tenant, "T_FM_DEPARTMENT", department, "Shop");
            SetColumn(tenant, "T_FM_USER", Me, "DEPARTMENT_ID", department);
            // while no one holds the safety head's role, the class records and team activities are still listed
            foreach (var api in new[] { "api/FO/FOCurrentClassRecord/OrderPaged", "api/FO/FOTeamActivity/OrderPaged" })
                Assert.True((bool)(await PostAsAsync(tenant, Me, api, new { OrgId = Org, Limit = 10 }, department))["IsSuccessful"]);
            // A role row with that name plus a user holding it sets up the holder case for the
            // second listing.
            AddRow(tenant, "T_PF_APPROVAL_ROLE", role, "安环部负责人");
            AddUser(tenant, safety, "Safety");
            SetColumn(tenant, "T_FM_USER", safety, "APPROVE_ROLE_ID", role);
            // The team joins the caller's department, which is what makes the record visible in
            // the listing.
            SetColumn(tenant, "T_FM_TEAM", team, "DEPARTMENT_ID", department);
            // The record points at the team only through CLASS_TEAM_ID.
            await OkAsync(tenant, "api/FO/CurrentClassRecord/Update", new { ID = id, ORG_ID = Org, CLASS_TEAM_ID = team });
            // PostAsAsync takes the department as an extra argument for this listing.
            var page = await PostAsAsync(tenant, Me, "api/FO/FOCurrentClassRecord/OrderPaged", new { OrgId = Org, Limit = 10 }, department);
            // Exactly one record is listed, and it is this one.
            Assert.Equal(id, ((string)((JArray)page["Data"]).Single()["ID"]).ToLowerInvariant());
        }

        /// <summary>
        /// The outsourced job's GetEdit must include its operation step and monitor user as
        /// navigation objects.
        /// </summary>
        [Fact]
        public async Task OutsourcedJobIsShownWithItsStepAndMonitor()
        {
            var tenant = await program.MigratedTenantAsync();
            string step = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddRow(tenant, "T_HM_OPERATION_STEP", step, "Cutting");
            // The step and the monitor are stored only as ids, and GetEdit must resolve them to
            // their NAME values.
            await OkAsync(tenant, "api/FO/CrucialLicenseJobOutsource/Update", new { ID = id, ORG_ID = Org, OPERATION_STEP_ID = step, MONITOR_USER_ID = Me });
            var job = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJobOutsource/GetEdit", ById(id)))["Data"];
            Assert.Equal(("Cutting", "Me"), ((string)job["Nav_OperationStep"]["NAME"], (string)job["Nav_MonitorUser"]["NAME"]));
        }
    }
}
