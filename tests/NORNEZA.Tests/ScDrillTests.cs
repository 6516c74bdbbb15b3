/*
 * Drives the CM drill record, drill estimate, response estimate and equipment demand survey
 * endpoints, plus the drill plan and ability end callbacks, the SC post listing and the OG agency
 * endpoints, through the running program. Each fact asks the fixture for its own migrated tenant,
 * writes the rows no tested controller creates with Seed, calls endpoints through Ok and Error,
 * and then opens the tenant database with Db to check what the controllers wrote. The flows are
 * stepwise: the STATUS in a posted body chooses between saving a draft and submitting, and later
 * calls (Check, Sign, the End callbacks) act on the notification tasks and approvals that earlier
 * calls created. The Collection attribute puts the class in the xUnit collection named Program, so
 * its tests do not run in parallel with other classes in that collection.
 */
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.CM;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's drill records and their effect estimates (CM/CMDrillRecord, CM/CMDrillEstimate) through the program.
    /// </summary>
    [Collection("Program")]
    public class ScDrillTests : ProgramTestBase
    {
        /// <summary>
        /// xUnit supplies the shared fixture, and the base class keeps it for the helpers.
        /// </summary>
        public ScDrillTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Covers the whole path of a drill record: saved as a draft, submitted and approved, then
        /// its effect estimate is saved, submitted to the estimators who have not signed, and
        /// confirmed.
        /// </summary>
        [Fact]
        public async Task DrillRecordGoesToApprovalAndItsEstimateIsConfirmedByTheEstimators()
        {
            // A fresh tenant per fact keeps the Single and Empty checks below free of rows left by
            // other tests.
            var tenant = await program.MigratedTenantAsync();
            // head holds the approval role through APPROVE_ROLE_ID. training and plan are the two
            // estimate item types that the estimate's rows score.
            Guid dep = Guid.NewGuid(), head = Guid.NewGuid(), role = Guid.NewGuid(), record = Guid.NewGuid(), estimate = Guid.NewGuid(), training = Guid.NewGuid(), plan = Guid.NewGuid();
            // The role row and the item types are seeded under the names the program is expected
            // to find them by. Their names are kept exactly as they appear.
            Seed(tenant,
                new T_FM_DEPARTMENT { ID = dep, NAME = "Mine", ORG_ID = Org },
                new T_PF_APPROVAL_ROLE { ID = role, NAME = "安环部负责人", ORG_ID = Org },
                new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org }, new T_FM_USER { ID = head, NAME = "Head", APPROVE_ROLE_ID = role, ORG_ID = Org },
                new T_CM_DRILL_ESTIMATE_ITEM_TYPE { ID = training, NAME = "人员培训充分", ORG_ID = Org }, new T_CM_DRILL_ESTIMATE_ITEM_TYPE { ID = plan, NAME = "预案适宜", ORG_ID = Org });

            // the record: the head estimates first (signed), Me second
            Guid e1 = Guid.NewGuid(), e2 = Guid.NewGuid(), d1 = Guid.NewGuid(), s1 = Guid.NewGuid(), f1 = Guid.NewGuid(), r1 = Guid.NewGuid(), r2 = Guid.NewGuid();
            // Every call reuses the same record and child IDs, so a resubmission is expected to
            // update those rows rather than add new ones. The Single checks on the estimator rows
            // would fail on duplicates. Only status and place vary between calls.
            object Record(int status, string place) => new
            {
                ID = record, ORG_ID = Org, NAME = "Fire drill", NAME_ID = Guid.NewGuid(), TIME = "2026-05-01T09:00:00", PLACE = place, STATUS = status,
                Nav_ListUserEstimate = new[] { new { ID = e1, ORG_ID = Org, RECORD_ID = record, USER_ID = head }, new { ID = e2, ORG_ID = Org, RECORD_ID = record, USER_ID = Me } },
                Nav_ListDepartment = new[] { new { ID = d1, ORG_ID = Org, RECORD_ID = record, DEPARTMENT_ID = dep } },
                Nav_ListSummaryRequirement = new[] { new { ID = s1, ORG_ID = Org, RECORD_ID = record } },
                Nav_FilesSummary = new[] { new { ID = f1, ORG_ID = Org, RECORD_ID = record } },
            };
            // STATUS 0 saves a draft, which must not start an approval.
            await Ok(tenant, "api/CM/CMDrillRecord/FullUpdate", Record(0, null));
            using (var db = Db(tenant))
            {
                // On save, the first-listed estimator (head) is expected to be marked signed, and
                // Me is not yet marked as agreeing.
                Assert.Equal(PFStandardStatus.Draft, db.Set<T_CM_DRILL_RECORD>().Single(t => t.ID == record).STATUS);
                var estimators = db.Set<T_CM_DRILL_RECORD_USER_ESTIMATE>().Where(t => t.RECORD_ID == record).ToList();
                Assert.True(estimators.Single(t => t.USER_ID == head).ISSIGN);
                Assert.False(estimators.Single(t => t.USER_ID == Me).ISAGREE);
                Assert.Empty(db.Set<T_PF_APPROVE>().Where(t => t.DATA_ID == record));
            }
            // Submitting (STATUS 1) with no place is refused. The place is the only thing that
            // differs from the call that follows, which succeeds.
            Assert.Equal("请填写演练地点！", await Error(tenant, "api/CM/CMDrillRecord/FullUpdate", Record(1, null)));
            // The same submission with a place goes through and creates exactly one approval for
            // the record.
            await Ok(tenant, "api/CM/CMDrillRecord/FullUpdate", Record(1, "Pit 3"));
            using (var db = Db(tenant))
            {
                // Single also proves that the earlier refused submission left no approval behind.
                var approve = db.Set<T_PF_APPROVE>().Single(t => t.DATA_ID == record);
                // no approval template: approved at once, its call-back (DrillRecordEnd) passes the record
                var sent = db.Set<T_CM_DRILL_RECORD>().Single(t => t.ID == record);
                // Three facts are compared as one tuple: the approval's code, the record's
                // APPROVE_ID pointing back at that approval, and the Archived status.
                Assert.Equal(("CM034", approve.ID, PFStandardStatus.Archived), (approve.APPROVE_CODE, sent.APPROVE_ID.Value, sent.STATUS));
            }
            // The estimator list is read back with head first, matching the order it was posted
            // in.
            var got = (await Ok(tenant, "api/CM/CMDrillRecord/GetOrder", ById(record, "Nav_ListUserEstimate")))["Data"];
            Assert.Equal(head.ToString(), (string)got["Nav_ListUserEstimate"][0]["USER_ID"]);
            // Calling the end callback directly returns true in Data, because an approval exists
            // for the record.
            Assert.True((bool)(await Ok(tenant, "api/CM/CMDrillRecord/DrillRecordEnd?id=" + record, null))["Data"]);
            // After the callback, the record's approval is expected to carry APPROVE_STATUS 1.
            Assert.Equal(1, Db(tenant).Set<T_PF_APPROVE>().Single(t => t.DATA_ID == record).APPROVE_STATUS);

            // the estimate: saved, then submitted to the estimators who haven't signed
            object Estimate(int status, int? score) => new
            {
                ID = estimate, ORG_ID = Org, RECORD_ID = record, STATUS = status,
                Nav_ListEstimateRecord = new[] { new { ID = r1, ORG_ID = Org, ESTIMEATE_ID = estimate, ITEM_ID = training, SCORE = score }, new { ID = r2, ORG_ID = Org, ESTIMEATE_ID = estimate, ITEM_ID = plan, SCORE = (int?)5 } },
            };
            // A 300-character ADVISE is refused with the length message. The body carries no
            // STATUS, so the check applies before any status-specific validation.
            Assert.Equal("【其他改进方面】不能超过300个字符！", await Error(tenant, "api/CM/CMDrillEstimate/FullUpdate", new { ID = estimate, ORG_ID = Org, RECORD_ID = record, ADVISE = new string('x', 300) }));
            // A draft estimate with a null score on the first row is accepted.
            await Ok(tenant, "api/CM/CMDrillEstimate/FullUpdate", Estimate(0, null));
            // Both score rows are stored for the estimate.
            Assert.Equal(2, Db(tenant).Set<T_CM_DRILL_ESTIMATE_RECORD>().Count(t => t.ESTIMEATE_ID == estimate));
            // Submitting with the first row's score still null is refused, and the message names
            // row 1.
            Assert.Equal("请选择评价结果【行：1】！", await Error(tenant, "api/CM/CMDrillEstimate/FullUpdate", Estimate(1, null)));
            // With a score of 15 on the training row, the submission goes through.
            await Ok(tenant, "api/CM/CMDrillEstimate/FullUpdate", Estimate(1, 15));
            // Only Me is asked to confirm, because head was already marked signed on the record.
            // Single proves that exactly one such task exists.
            var confirm = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == estimate && t.NOTICE_TITLE == "演练效果评估确认");
            Assert.Equal(Me, confirm.USER_ID);
            // The nested include reaches the record's estimators through the estimate.
            var order = (await Ok(tenant, "api/CM/CMDrillEstimate/GetOrder", ById(estimate, "Nav_Record.Nav_ListUserEstimate", "Nav_ListEstimateRecord")))["Data"];
            // Both estimators come back, head and Me.
            Assert.Equal(2, ((JArray)order["Nav_Record"]["Nav_ListUserEstimate"]).Count);

            // the last estimator's confirmation ends it; a failed "people trained" item asks for training
            await Ok(tenant, "api/CM/CMDrillEstimate/Check", new { Keyword = estimate.ToString(), Parameter1 = confirm.ID.ToString(), OrgId = Org });
            // Expected after Check: the estimate has ended, and Me, the last estimator to confirm,
            // is marked as agreeing.
            using (var db = Db(tenant))
            {
                // END is the status the last confirmation leaves.
                Assert.Equal(PFStandardStatus.END, db.Set<T_CM_DRILL_ESTIMATE>().Single(t => t.ID == estimate).STATUS);
                // Me's estimator row is flipped by the confirmation.
                Assert.True(db.Set<T_CM_DRILL_RECORD_USER_ESTIMATE>().Single(t => t.RECORD_ID == record && t.USER_ID == Me).ISAGREE);
                // Head's notices for the estimate, sorted by title so that the two-item comparison
                // below does not depend on insertion order.
                var asked = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == estimate && t.USER_ID == head).Select(t => t.NOTICE_TITLE).OrderBy(t => t).ToList();
                // Head receives exactly two follow-up notices after the check.
                Assert.Equal(new[] { "请召开应急预案内部审核会", "请组织应急知识和技能培训" }, asked);
                // The confirmation task that Parameter1 named is closed by getting a TASK_DT.
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == confirm.ID).TASK_DT);
            }
            // Once Me has confirmed, a second Check finds no pending task and fails.
            Assert.Equal("未获取到您未确认的信息！", await Error(tenant, "api/CM/CMDrillEstimate/Check", new { Keyword = estimate.ToString() }));
            // An approval row for the estimate is seeded so that the end callback has one to
            // finish.
            Seed(tenant, new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = estimate, CODE = "E1" });
            // With an approval present, DrillEstimateEnd returns true.
            Assert.True((bool)(await Ok(tenant, "api/CM/CMDrillEstimate/DrillEstimateEnd?id=" + estimate, null))["Data"]);
        }

        /// <summary>
        /// A Check ends an estimate that is Approving and has Me as its only estimator, with no
        /// user seeded in any approval role.
        /// </summary>
        [Fact]
        public async Task DrillEstimateEndsWithTheLastConfirmationThoughNobodyHoldsTheSafetyHeadRole()
        {
            // The record, its estimator and the estimate are all seeded directly, without going
            // through FullUpdate.
            var tenant = await program.MigratedTenantAsync();
            Guid record = Guid.NewGuid(), estimate = Guid.NewGuid();
            Seed(tenant, new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org },
                new T_CM_DRILL_RECORD { ID = record, ORG_ID = Org },
                new T_CM_DRILL_RECORD_USER_ESTIMATE { ID = Guid.NewGuid(), ORG_ID = Org, RECORD_ID = record, USER_ID = Me },
                new T_CM_DRILL_ESTIMATE { ID = estimate, ORG_ID = Org, RECORD_ID = record, STATUS = PFStandardStatus.Approving });
            // No Parameter1 is sent, so no notification task is named.
            await Ok(tenant, "api/CM/CMDrillEstimate/Check", new { Keyword = estimate.ToString(), OrgId = Org });
            // The check alone is expected to move the estimate to END.
            Assert.Equal(PFStandardStatus.END, Db(tenant).Set<T_CM_DRILL_ESTIMATE>().Single(t => t.ID == estimate).STATUS);
        }

        /// <summary>
        /// A response estimate whose only estimator is its sender, Me.
        /// </summary>
        [Fact]
        public async Task ResponseEstimateOfItsSenderAloneIsSignedThenAsksForApproval()
        {
            // Only the department and Me are needed.
            var tenant = await program.MigratedTenantAsync();
            Guid dep = Guid.NewGuid(), estimate = Guid.NewGuid();
            // DEPARTMENT_ID_REPORT points at this department.
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Mine", ORG_ID = Org }, new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org });
            // The status member used here is the one the body casts to int, and it is saved along
            // with the estimator list.
            await Ok(tenant, "api/CM/CMRspEstimate/FullUpdate", new
            {
                ID = estimate, ORG_ID = Org, EVENT_NAME = "Flood", STATUS = (int)PFStandardStatus.上下文发起, DEPARTMENT_ID_REPORT = dep, RSP_LEVEL = 2, RSP_TRAINING_LEVEL = 1, USER_ID = Me,
                Nav_ListEstimate = new[] { new { ID = Guid.NewGuid(), ORG_ID = Org, ESTIMATE_ID = estimate, USER_ID = Me } },
            });
            // Signing as the sole estimator is expected to submit at once.
            await Ok(tenant, "api/CM/CMRspEstimate/Sign", new { Keyword = estimate.ToString() });
            // Exactly one approval results for the estimate.
            Assert.Single(Db(tenant).Set<T_PF_APPROVE>().Where(t => t.DATA_ID == estimate));
        }

        /// <summary>
        /// A response estimate with two estimators, Me and A: the save signs the sender, and the
        /// last signature submits for approval.
        /// </summary>
        [Fact]
        public async Task ResponseEstimateIsSentToItsEstimatorsAndTheLastSignatureAsksForApproval()
        {
            // mine and theirs are the two estimator rows, for Me and A.
            var tenant = await program.MigratedTenantAsync();
            // a is the second estimator.
            Guid dep = Guid.NewGuid(), a = Guid.NewGuid(), estimate = Guid.NewGuid(), mine = Guid.NewGuid(), theirs = Guid.NewGuid();
            // Both users are seeded so that notifications can name them.
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Mine", ORG_ID = Org }, new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org }, new T_FM_USER { ID = a, NAME = "A", ORG_ID = Org });
            // The event name and the response level vary between calls. RSP_LEVEL 2 later appears
            // as the approval's PARAM.
            object Estimate(string name, int? level) => new
            {
                ID = estimate, ORG_ID = Org, EVENT_NAME = name, STATUS = (int)PFStandardStatus.上下文发起, DEPARTMENT_ID_REPORT = dep, RSP_LEVEL = level, RSP_TRAINING_LEVEL = 1, USER_ID = Me,
                Nav_ListEstimate = new[] { new { ID = mine, ORG_ID = Org, ESTIMATE_ID = estimate, USER_ID = Me }, new { ID = theirs, ORG_ID = Org, ESTIMATE_ID = estimate, USER_ID = a } },
            };
            // A null event name is refused.
            Assert.Equal("请填写事故/事件名称!", await Error(tenant, "api/CM/CMRspEstimate/FullUpdate", Estimate(null, 2)));
            // A null response level is refused.
            Assert.Equal("请选择响应级别!", await Error(tenant, "api/CM/CMRspEstimate/FullUpdate", Estimate("Flood", null)));
            // With both filled in, the save goes through.
            await Ok(tenant, "api/CM/CMRspEstimate/FullUpdate", Estimate("Flood", 2));
            using (var db = Db(tenant))
            {
                // the sender has signed; the other estimator is asked to
                Assert.True(db.Set<T_CM_RSP_ESTIMATE_ESTIMATE_USER>().Single(t => t.ID == mine).ISSIGN);
                // A is the one asked to sign. Single shows that Me received no such task.
                Assert.Equal(a, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == estimate && t.NOTICE_TITLE == "应急响应评估签到").USER_ID);
            }
            // Both estimator rows are read back.
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/CM/CMRspEstimate/GetOrder", ById(estimate, "Nav_ListEstimate")))["Data"]["Nav_ListEstimate"]).Count);
            // Well-formed but unknown GUIDs yield an empty Data array rather than an error.
            Assert.Empty((JArray)(await Ok(tenant, "api/CM/CMRspEstimate/GetEventKinds", new { FilterGroup = new { Rules = new[] { new { Field = "EventID", Value = Guid.NewGuid().ToString() }, new { Field = "ID", Value = Guid.NewGuid().ToString() } } } }))["Data"]);
            // A value that is not a GUID makes the call fail. The raw PostAsync is used because
            // only the failure matters here, not its message.
            Assert.False((bool)(await program.PostAsync(tenant, "api/CM/CMRspEstimate/GetEventKinds", new { FilterGroup = new { Rules = new[] { new { Field = "EventID", Value = "none" } } } }))["IsSuccessful"]);

            // Me already signed at save, so Sign finds nothing pending for Me.
            Assert.Equal("暂未获取到您未确认的信息！", await Error(tenant, "api/CM/CMRspEstimate/Sign", new { Keyword = estimate.ToString() }));
            // Sets both estimators' ISSIGN flags directly in the database to stage the two signing
            // cases below.
            void Signed(bool me, bool other)
            {
                using var db = Db(tenant);
                db.Set<T_CM_RSP_ESTIMATE_ESTIMATE_USER>().Single(t => t.ID == mine).ISSIGN = me;
                db.Set<T_CM_RSP_ESTIMATE_ESTIMATE_USER>().Single(t => t.ID == theirs).ISSIGN = other;
                db.SaveChanges();
            }
            // not the last one: only the signature
            Signed(false, false);
            // With both flags cleared, Me signs while A is still unsigned, so this is not the last
            // signature.
            await Ok(tenant, "api/CM/CMRspEstimate/Sign", new { Keyword = estimate.ToString() });
            using (var db = Db(tenant))
            {
                // Me's flag is set again.
                Assert.True(db.Set<T_CM_RSP_ESTIMATE_ESTIMATE_USER>().Single(t => t.ID == mine).ISSIGN);
                // No approval is created while A has not signed.
                Assert.Empty(db.Set<T_PF_APPROVE>().Where(t => t.DATA_ID == estimate));
            }
            // the last one: submitted for approval by its response level; with no approval template it is approved at once
            // and its call-back (EstimateBack) passes it
            Signed(false, true);
            // With A marked signed, Me's signature is the last one.
            await Ok(tenant, "api/CM/CMRspEstimate/Sign", new { Keyword = estimate.ToString() });
            using (var db = Db(tenant))
            {
                // The estimate is expected to be Archived after approval.
                var submitted = db.Set<T_CM_RSP_ESTIMATE>().Single(t => t.ID == estimate);
                Assert.Equal(PFStandardStatus.Archived, submitted.STATUS);
                // Exactly one approval exists for the estimate.
                var approve = db.Set<T_PF_APPROVE>().Single(t => t.DATA_ID == estimate);
                // The estimate's APPROVE_ID matches the approval, PARAM carries the RSP_LEVEL of 2
                // sent at save, and APPROVE_STATUS is 1.
                Assert.Equal((submitted.APPROVE_ID.Value, "CM023", "2", 1), (approve.ID, approve.APPROVE_CODE, approve.PARAM, approve.APPROVE_STATUS));
            }
        }

        /// <summary>
        /// A demand summary over one survey, with two detail rows on libraries of the same type,
        /// one kept by Me and one by A.
        /// </summary>
        [Fact]
        public async Task DemandSummaryArchivesTheSurveysAndTellsTheMaterialKeepers()
        {
            // Fresh tenant for this fact.
            var tenant = await program.MigratedTenantAsync();
            // mine and theirs are material libraries; survey is A's survey; master is the summary.
            Guid dep = Guid.NewGuid(), a = Guid.NewGuid(), type = Guid.NewGuid(), mine = Guid.NewGuid(), theirs = Guid.NewGuid(), survey = Guid.NewGuid(), master = Guid.NewGuid();
            // Each library has a USER_ID as its keeper. The survey belongs to A and runs for three
            // days from now.
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Mine", ORG_ID = Org }, new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org }, new T_FM_USER { ID = a, NAME = "A", ORG_ID = Org },
                new T_CM_MATERIAL_TYPE { ID = type, NAME = "Mask", ORG_ID = Org },
                new T_CM_MATERIAL_LIBRARY { ID = mine, NAME = "Masks", MATERIAL_TYPE_ID = type, USER_ID = Me, COUNT = 1, ORG_ID = Org },
                new T_CM_MATERIAL_LIBRARY { ID = theirs, NAME = "Ropes", MATERIAL_TYPE_ID = type, USER_ID = a, COUNT = 1, ORG_ID = Org },
                new T_CM_EQUIPMENT_DEMAND_SURVEY { ID = survey, ORG_ID = Org, USER_ID = a, DEPARTMENT_ID = dep, YEAR = 2026, START_TIME = DateTime.Now, END_TIME = DateTime.Now.AddDays(3) });
            // d1 and d2 are the two detail rows.
            Guid d1 = Guid.NewGuid(), d2 = Guid.NewGuid();
            // The summary's user and the first row's need vary. The second row, on A's library,
            // always asks for 2.
            object Master(Guid user, int need) => new
            {
                ID = master, ORG_ID = Org, USER_ID = user, YEAR = 2026, STATUS = (int)PFStandardStatus.Approving,
                Nav_ListDetail = new[]
                {
                    new { ID = d1, ORG_ID = Org, SURVEY_MASTER_ID = master, DEMAND_SURVEY_ID = survey, TYPE_ID = type, LIBRARY_ID = mine, NEED_COUNT = need },
                    new { ID = d2, ORG_ID = Org, SURVEY_MASTER_ID = master, DEMAND_SURVEY_ID = survey, TYPE_ID = type, LIBRARY_ID = theirs, NEED_COUNT = 2 },
                },
            };
            // A summary whose USER_ID is A, while the request is made as Me, is refused with the
            // permission message.
            Assert.Equal("您没有权限操作此表单！", await Error(tenant, "api/CM/CMEquipmentDemandSurveyMaster/FullUpdate", Master(a, 4)));
            // A need of 0 on row 1 counts as empty and is refused.
            Assert.Equal("需求数量不能为空【行：1】！", await Error(tenant, "api/CM/CMEquipmentDemandSurveyMaster/FullUpdate", Master(Me, 0)));
            // As Me, with a need of 4, the summary is saved.
            await Ok(tenant, "api/CM/CMEquipmentDemandSurveyMaster/FullUpdate", Master(Me, 4));
            using (var db = Db(tenant))
            {
                // The survey the rows point at is archived.
                Assert.Equal(PFStandardStatus.Archived, db.Set<T_CM_EQUIPMENT_DEMAND_SURVEY>().Single(t => t.ID == survey).STATUS);
                // The survey's owner, A, gets the confirmation notice.
                Assert.Equal(a, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == survey && t.NOTICE_TITLE == "应急装备需求确认").USER_ID);
                // One quantity notice goes to each keeper whose library appears in the rows.
                var keepers = db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == master && t.NOTICE_TITLE == "应急物资数量需求通知").ToList();
                // Names are sorted for an order-free comparison.
                Assert.Equal(new[] { "A", "Me" }, keepers.Select(t => t.USER_NAME).OrderBy(t => t));
                // the sender keeps masks himself: his notice is done and he is asked to update the stock
                Assert.Equal(1, keepers.Single(t => t.USER_ID == Me).NOTICE_STATUS);
                // Me, as the keeper of mine, also receives a stock update task on that library.
                Assert.Equal(Me, db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == mine && t.NOTICE_TITLE == "物资库存更新").USER_ID);
            }
            // Both detail rows come back with their surveys.
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/CM/CMEquipmentDemandSurveyMaster/GetOrder", ById(master, "Nav_ListDetail.Nav_EQDSurvey")))["Data"]["Nav_ListDetail"]).Count);
            // The managed view keeps only the rows on libraries the requesting user, Me, keeps.
            var managed = (JArray)(await Ok(tenant, "api/CM/CMEquipmentDemandSurveyMaster/GetManageOrder", ById(master)))["Data"]["Nav_ListDetail"];
            // That is d1 alone.
            Assert.Equal(d1.ToString(), (string)managed.Single()["ID"]);
            // The row carries its material type's name.
            Assert.Equal("Mask", (string)managed.Single()["Nav_MaterialType"]["NAME"]);

            // the keeper's check asks him to update the stock of his own materials only
            var notice = Db(tenant).Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == master && t.USER_ID == a).ID;
            // The check is sent as Me against A's notice. Parameter2 joins both library IDs with
            // an underscore.
            await Ok(tenant, "api/CM/CMEquipmentDemandSurveyMaster/Check", new { Parameter1 = notice.ToString(), Parameter2 = mine + "_" + theirs, OrgId = Org });
            using (var db = Db(tenant))
            {
                // A count of 2 on mine is the task from the summary plus one added by this check.
                Assert.Equal(2, db.Set<T_FM_NOTIFICATION_TASK>().Count(t => t.SOURCE_DATA_ID == mine && t.NOTICE_TITLE == "物资库存更新"));
                // Nothing is created for A's library.
                Assert.Empty(db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == theirs));
                // The named notice is closed with a TASK_DT.
                Assert.NotNull(db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.ID == notice).TASK_DT);
            }
        }

        /// <summary>
        /// The drill plan and ability end callbacks, each with a seeded approval row.
        /// </summary>
        [Fact]
        public async Task DrillPlanAndAbilityApprovalsEndThroughTheirCallbacks()
        {
            // Fresh tenant for this fact.
            var tenant = await program.MigratedTenantAsync();
            // No ability row is seeded; only an approval carries its ID.
            Guid plan = Guid.NewGuid(), ability = Guid.NewGuid();
            // The plan starts out Approving.
            Seed(tenant, new T_CM_DRILL_PLAN { ID = plan, ORG_ID = Org, YEAR = 2026, STATUS = PFStandardStatus.Approving },
                new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = plan, CODE = "P1" }, new T_PF_APPROVE { ID = Guid.NewGuid(), ORG_ID = Org, DATA_ID = ability, CODE = "A1" });
            // The plan callback finds its approval and returns true.
            Assert.True((bool)(await Ok(tenant, "api/CM/CMDrillPlan/DrillPlanEnd?id=" + plan, null))["Data"]);
            // The ability callback returns true with only the approval row present.
            Assert.True((bool)(await Ok(tenant, "api/CM/CMAbilityEvaluate/DrillPlanEnd?id=" + ability, null))["Data"]);
            using (var db = Db(tenant))
            {
                // Both seeded approvals end with APPROVE_STATUS 1.
                Assert.All(db.Set<T_PF_APPROVE>().ToList(), t => Assert.Equal(1, t.APPROVE_STATUS));
                // the approved plan is the one its drills are listed from
                Assert.Equal(PFStandardStatus.Archived, db.Set<T_CM_DRILL_PLAN>().Single().STATUS);
            }
            // nothing to approve: no
            Assert.False((bool)(await Ok(tenant, "api/CM/CMDrillPlan/DrillPlanEnd?id=" + Guid.NewGuid(), null))["Data"]);
        }

        /// <summary>
        /// Posts are listed from the people in a department, with a post shown once even when
        /// several people hold it.
        /// </summary>
        [Fact]
        public async Task PostsOfADepartmentAreListedOnceEach()
        {
            // Fresh tenant for this fact.
            var tenant = await program.MigratedTenantAsync();
            // Two people are welders and one is a driver.
            Guid dep = Guid.NewGuid(), welder = Guid.NewGuid(), driver = Guid.NewGuid(), p1 = Guid.NewGuid(), p2 = Guid.NewGuid(), p3 = Guid.NewGuid();
            // U1 and U2 are welders in dep. U3, the driver, has no department.
            Seed(tenant, new T_FM_DEPARTMENT { ID = dep, NAME = "Mine", ORG_ID = Org },
                new T_FM_USER_POST { ID = welder, CODE = "W", NAME = "Welder", ORG_ID = Org }, new T_FM_USER_POST { ID = driver, CODE = "D", NAME = "Driver", ORG_ID = Org },
                new T_FM_PERSON { ID = p1, NAME = "P1", POST_ID = welder, ORG_ID = Org }, new T_FM_PERSON { ID = p2, NAME = "P2", POST_ID = welder, ORG_ID = Org }, new T_FM_PERSON { ID = p3, NAME = "P3", POST_ID = driver, ORG_ID = Org },
                new T_FM_USER { ID = Guid.NewGuid(), NAME = "U1", PERSON_ID = p1, DEPARTMENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = Guid.NewGuid(), NAME = "U2", PERSON_ID = p2, DEPARTMENT_ID = dep, ORG_ID = Org },
                new T_FM_USER { ID = Guid.NewGuid(), NAME = "U3", PERSON_ID = p3, ORG_ID = Org });
            // Filtering by dep yields the welder post alone, although two users in dep hold it.
            var posts = (JArray)(await Ok(tenant, "api/SC/Post/GetPersonPost", new { OrgId = Org, PageIndex = 1, Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "DEPARTMENT_ID", Value = dep.ToString() } } } }))["Data"];
            // The single entry is Welder.
            Assert.Equal("Welder", (string)posts.Single()["NAME"]);
            // without a department: every post
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/SC/Post/GetPersonPost", new { OrgId = Org, PageIndex = 1, Limit = 10 }))["Data"]).Count);
            // a department with nobody in it: every post too
            Assert.Equal(2, ((JArray)(await Ok(tenant, "api/SC/Post/GetPersonPost", new { OrgId = Org, PageIndex = 1, FilterGroup = new { Rules = new[] { new { Field = "DEPARTMENT_ID", Value = Guid.NewGuid().ToString() } } } }))["Data"]).Count);
            // UpdateAll returns true in Data.
            Assert.True((bool)(await Ok(tenant, "api/SC/Post/UpdateAll", new { OrgId = Org }))["Data"]);
        }

        /// <summary>
        /// An agency is saved with its users, and the organisation's agencies are paged.
        /// </summary>
        [Fact]
        public async Task AgencyIsSavedWholeAndPagedForOthers()
        {
            // Fresh tenant for this fact.
            var tenant = await program.MigratedTenantAsync();
            // Both users are seeded so that the agency can list them.
            Guid parent = Guid.NewGuid(), child = Guid.NewGuid(), a = Guid.NewGuid();
            // The parent starts out as a leaf.
            Seed(tenant, new T_FM_USER { ID = Me, NAME = "Me", ORG_ID = Org }, new T_FM_USER { ID = a, NAME = "A", ORG_ID = Org },
                new NORNEZA.MS.Domain.Entities.OG.T_OG_AGENCY { ID = parent, NAME = "Committee", IS_LEAF = true, ORG_ID = Org });
            // The child and its two user rows are saved in one call.
            await Ok(tenant, "api/OG/OGAgency/FullUpdate", new { ID = child, NAME = "Office", PARENT_ID = parent, ORG_ID = Org, Nav_Users = new[] { new { ID = Guid.NewGuid(), USER_ID = Me }, new { ID = Guid.NewGuid(), USER_ID = a } } });
            using (var db = Db(tenant))
            {
                // Giving the parent a child clears its IS_LEAF flag.
                Assert.False(db.Set<NORNEZA.MS.Domain.Entities.OG.T_OG_AGENCY>().Single(t => t.ID == parent).IS_LEAF);
                // Both user rows are stored under the child, with the organisation set.
                Assert.Equal(2, db.Set<NORNEZA.MS.Domain.Entities.OG.T_OG_AGENCY_USER>().Count(t => t.AGENCY_ID == child && t.ORG_ID == Org));
            }
            // one with no parent stays a root
            await Ok(tenant, "api/OG/OGAgency/FullUpdate", new { ID = Guid.NewGuid(), NAME = "Lost", ORG_ID = Org });
            // Paged with Limit 2 and sorted by NAME.
            var page = await Ok(tenant, "api/OG/OGAgency/OrderPagedOther", new { OrgId = Org, Limit = 2, Sort = "NAME" });
            // the organisation's agencies and the two placeholder departments
            Assert.Equal(5, (int)page["TotalCount"]);
            // An ordinal sort puts the Latin names before the CJK ones, which have higher code
            // points, so the expected order is fixed.
            Assert.Equal(new[] { "Committee", "Lost", "Office", "上级部门", "通知部门" }, page["Data"].Select(t => (string)t["NAME"]).OrderBy(t => t, StringComparer.Ordinal));
        }
    }
}
