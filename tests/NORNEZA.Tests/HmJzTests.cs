/*
 * Drives the HM controllers over HTTP against freshly migrated tenants, then checks the results in
 * the JSON replies and in the database itself. One test runs every record controller in Records
 * through its generic endpoints. The flow tests start from PeopleAndStepsAsync, which sets up a
 * department, two users, two posts, code serials and two operation steps. They then push a form
 * through save-and-notify, confirmation, publishing, approval call-backs or rejection. Direct
 * reads use Read, Rows and Count, each of which opens and disposes its own context after the API
 * call. AsUser replays a call as another user or department, and statuses are compared as raw
 * numbers.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 004 (HM), files J to Z: records of every controller, and the jobs of the flow controllers.
    /// </summary>
    [Collection("Program")]
    public class HmJzTests : ProgramTestBase
    {
        /// <summary>
        /// Fixed key of the first seeded user. The assertions treat plain program calls as made by
        /// this user: its own identifier row is marked dealt, and notices go to the others.
        /// </summary>
        private const string User = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// Each name is appended to api/HM/ by the round-trip test. A new entry whose rows need a
        /// filled foreign key must also get a case in that test's Row function, or its Update call
        /// will be the first to fail.
        /// </summary>
        private static readonly string[] Records =
        {
            "JobtaskIdentify", "JobtaskIdentifyDetail", "JobtaskIdentifyDetailPost", "JobtaskIdentifyDetailRisk", "JobtaskIdentifyFile", "JobtaskIdentifyUser",
            "LicenseAnalysis", "LicenseAnalysisDetail", "LicenseAnalysisDetailRisk", "LicenseAnalysisFile", "ManagementMeasures", "MonitorMeasures",
            "HMNoticeRelease", "NoticeReleaseDepartment", "NoticeReleaseFile", "OccupationalRisk", "OperationInstructionFile", "OperationLinkArea",
            "OperationLink", "OperationLinkEvaluateRisk", "OperationLinkPost", "OperationStep", "OperationStepDealMeasure", "OperationStepSafeConfirm",
            "OperationStepSafeMeasure", "OperationTaskAnalyzeDealMeasure", "OperationTaskAnalyzeSafeConfirm", "OperationTaskAnalyzeSafeMeasure",
            "OperationTaskDealMeasure", "OperationTaskDistinguishAnalyze", "OperationTaskDistinguishAnalyzeDetail", "OperationTaskDistinguishAnalyzeE",
            "OperationTaskDistinguishAnalyzeFile", "OperationTaskDistinguishAnalyzeUser", "OperationTaskDistinguish", "OperationTaskDistinguishDetail",
            "OperationTaskDistinguishFile", "OperationTaskDistinguishUser", "OperationTaskSafeConfirm", "OrdinaryTaskAnalysis", "OtherApproveLog",
            "Request", "RiskArea", "RiskRecord", "RiskRecordDetail", "RiskRecordDetailEquipment", "RiskRecordDetailFacilities", "RiskRecordDetailWorkduty",
            "RiskRecordFile", "RiskRecordIdentifying", "RiskRecordUser", "RiskTask", "RiskType", "Risksource", "TaskAnalyze", "TaskAnalyzeDetail",
            "TaskAnalyzeDetailFile", "TaskAnalyzeUser", "WorkPermitType", "WorkType",
        };

        public HmJzTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Records bound to a user: they carry the user's key.
        /// </summary>
        private static readonly string[] UserRecords = { "OperationTaskDistinguishAnalyzeUser", "RiskRecordUser", "RiskTaskUser" };

        /// <summary>
        /// Body for Get and GetEdit: one rule matching ID against the given text. Passing an empty
        /// string is how the tests reach the not-found error codes.
        /// </summary>
        private static object ById(string id) => new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id } } } };

        /// <summary>
        /// Puts the record name and the whole reply into the failure message, so a failure in the
        /// long loop below names the controller that failed.
        /// </summary>
        private static void Ok(JObject result, string name = null) => Assert.True((bool)result["IsSuccessful"], name + " " + result);

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredReadAndDeleted()
        {
            var tenant = await program.MigratedTenantAsync();
            var user = Guid.Parse(User);
            // The user rows for UserRecords point at this user through USER_ID.
            Seed(tenant, new T_FM_USER { ID = user, NAME = "U", ORG_ID = Org });
            var request = Guid.NewGuid();
            // RiskRecord rows need a REQUEST_ID and RiskRecordDetail rows a TYPE_ID, so both
            // parents are made before the loop. For that reason Request and RiskType already hold
            // one row when their own turn comes.
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = request, NAME = "Yearly" }));
            var type = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskType/Update", new { ID = type }));
            foreach (var name in Records)
            {
                var api = "api/HM/" + name + "/";
                var a = Guid.NewGuid().ToString();
                var b = Guid.NewGuid().ToString();
                var withUser = UserRecords.Contains(name);
                // Picks a body per record: user-bound records carry USER_ID, RiskRecord the
                // request and RiskRecordDetail the type, while all others carry just an ID. The
                // (object) cast gives the chained conditional of different anonymous types one
                // type.
                object Row(string id) => withUser ? new { ID = id, USER_ID = user } : name == "RiskRecord" ? new { ID = id, REQUEST_ID = request }
                    : name == "RiskRecordDetail" ? new { ID = id, TYPE_ID = type } : (object)new { ID = id };
                Ok(await program.PostAsync(tenant, api + "Update", Row(a)), name);
                Ok(await program.PostAsync(tenant, api + "BatchUpdate", new { Data = new[] { Row(b) } }), name);
                // For Request and RiskType, the preseeded row plus a and b gives 3; for every
                // other record, a and b give 2.
                var count = name == "Request" || name == "RiskType" ? 3 : 2;
                Assert.True(count == ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count, name);
                Assert.True(count == ((JArray)(await program.PostAsync(tenant, api + "OrderEntities", new { }))["Data"]).Count, name);
                foreach (var paged in new[] { "Paged", "OrderPaged" })
                {
                    // Limit 1 checks that TotalCount counts every row while Data holds only one;
                    // for Request it must read 3 with one row returned.
                    var page = await program.PostAsync(tenant, api + paged, new { Limit = 1 });
                    Ok(page);
                    Assert.True(count == (int)page["TotalCount"] && ((JArray)page["Data"]).Count == 1, name + " " + paged);
                }
                // b was written through BatchUpdate, so reading it back by ID confirms that the
                // batch path stored it.
                Assert.Equal(b, (string)(await program.PostAsync(tenant, api + "Get", ById(b)))["Data"]["ID"]);
                // An id that is not a Guid must come back as a failed reply, not as a success.
                Assert.False((bool)(await program.GetAsync(tenant, api + "Delete?id=not-a-key"))["IsSuccessful"]);
                Ok(await program.GetAsync(tenant, api + "Delete?id=" + a));
                Ok(await program.GetAsync(tenant, api + "BatchDelete?ids=" + b));
                // After a and b are deleted, only the preseeded row is left for Request and
                // RiskType (1) and none for the others.
                Assert.True((name == "Request" || name == "RiskType" ? 1 : 0) == ((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]).Count, name);
            }
        }
        /// <summary>
        /// The context is disposed when this method returns, so read must materialise its result
        /// (Single, First) inside the delegate instead of returning a deferred query.
        /// </summary>
        private T Read<T>(string tenant, Func<IQueryable<T>, T> read) where T : class
        {
            using var db = Db(tenant);
            return read(db.Set<T>());
        }

        /// <summary>
        /// Loads every row of the set into memory. Where a test must leave out soft-deleted rows,
        /// it uses Count instead.
        /// </summary>
        private List<T> Rows<T>(string tenant) where T : class
        {
            using var db = Db(tenant);
            return db.Set<T>().ToList();
        }

        /// <summary>
        /// Two users of one department (the fixture's user heads it), two posts and two operation steps.
        /// </summary>
        private async Task<(string tenant, Guid other, Guid department, Guid[] posts, Guid[] steps)> PeopleAndStepsAsync()
        {
            // Ann (the User key) and Bob (returned as other) both belong to the Safety department.
            // Welder and Fitter are posts[0] and posts[1], and the steps Cutting and Assembling
            // are steps[0] and steps[1].
            var tenant = await program.MigratedTenantAsync();
            var org = Org;
            var department = Guid.NewGuid();
            var other = Guid.NewGuid();
            var posts = new[] { Guid.NewGuid(), Guid.NewGuid() };
            Seed(tenant, new T_FM_DEPARTMENT { ID = department, NAME = "Safety", DEPARTMENT_TYPE = 0, ORG_ID = org });
            Seed(tenant,
                new T_FM_USER { ID = Guid.Parse(User), CODE = "u1", NAME = "Ann", DEPARTMENT_ID = department, ORG_ID = org },
                new T_FM_USER { ID = other, CODE = "u2", NAME = "Bob", DEPARTMENT_ID = department, ORG_ID = org },
                new T_FM_USER_POST { ID = posts[0], NAME = "Welder", ORG_ID = org },
                new T_FM_USER_POST { ID = posts[1], NAME = "Fitter", ORG_ID = org });
            using (var db = Db(tenant))
            {
                // Single() requires the tenant to hold just this one department at this point;
                // seeding another department before this line would make it throw. Ann becomes the
                // head here, which the publish tests rely on.
                db.Set<T_FM_DEPARTMENT>().Single().USER_ID = Guid.Parse(User);
                db.SaveChanges();
            }
            // Serial numbers the code rule hands out (approvals 1, tasks 502, identifications 504, records 510)
            Seed(tenant, new[] { 1, 502, 504, 510 }.SelectMany(type => Enumerable.Range(1, 9).Select(i => (object)new T_PF_CODE_RULE_SERIAL
            {
                ID = Guid.NewGuid(), ORG_ID = org, CODE_TYPE = type, SERIAL = $"{DateTime.Now:yyyyMMdd}{type:000}{i:0000}",
            })).ToArray());
            var steps = new[] { Guid.NewGuid(), Guid.NewGuid() };
            // The steps go through the API rather than Seed. Their names are chosen so that
            // Assembling sorts before Cutting, which several order assertions depend on.
            Ok(await program.PostAsync(tenant, "api/HM/OperationStep/Update", new { ID = steps[0], NAME = "Cutting" }));
            Ok(await program.PostAsync(tenant, "api/HM/OperationStep/Update", new { ID = steps[1], NAME = "Assembling" }));
            return (tenant, other, department, posts, steps);
        }

        /// <summary>
        /// Each call gets a new row ID, so one post can be linked to several details or links
        /// without a key clash.
        /// </summary>
        private static object Post(Guid post) => new { ID = Guid.NewGuid(), POST_ID = post };

        [Fact]
        public async Task OperationStepFullUpdateSavesItsMeasuresAndRefusesASecondStepOfOneName()
        {
            var tenant = await program.MigratedTenantAsync();
            var step = Guid.NewGuid();
            // The measure rows are posted without OPERATION_STEP_ID, and the asserts below expect
            // the step's key to be filled in on each of them.
            Ok(await program.PostAsync(tenant, "api/HM/OperationStep/FullUpdate", new
            {
                ID = step, NAME = "Hot work",
                Nav_SafeConfirms = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } },
                Nav_SafeMeasures = new[] { new { ID = Guid.NewGuid() } },
                Nav_DealMeasures = new[] { new { ID = Guid.NewGuid() } },
            }));
            var confirms = Rows<T_HM_OPERATION_STEP_SAFE_CONFIRM>(tenant);
            Assert.Equal(2, confirms.Count);
            Assert.All(confirms, t => Assert.Equal(step, t.OPERATION_STEP_ID));
            Assert.Equal(step, Rows<T_HM_OPERATION_STEP_SAFE_MEASURE>(tenant).Single().OPERATION_STEP_ID);
            Assert.Equal(step, Rows<T_HM_OPERATION_STEP_DEAL_MEASURE>(tenant).Single().OPERATION_STEP_ID);
            // Saving the same ID under the same name again must succeed, so the duplicate-name
            // check has to ignore the record being edited.
            Ok(await program.PostAsync(tenant, "api/HM/OperationStep/FullUpdate", new { ID = step, NAME = "Hot work", ORG_ID = Org }));
            // A different ID under an existing name is refused with the code 030019.
            var refused = await program.PostAsync(tenant, "api/HM/OperationStep/FullUpdate", new { ID = Guid.NewGuid(), NAME = "Hot work", ORG_ID = Org });
            Assert.False((bool)refused["IsSuccessful"]);
            Assert.Equal("030019", (string)refused["ErrorMessage"]);
        }

        [Fact]
        public async Task OperationLinkSavesPostsAndMeasuresShowsThemAndRefusesASecondLinkOfAStep()
        {
            var (tenant, _, _, posts, steps) = await PeopleAndStepsAsync();
            var link = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new
            {
                ID = link, OPERATION_STEP_ID = steps[0], CYCLE_TYPE = 2,
                Nav_LinkPost = new[] { Post(posts[0]), Post(posts[1]) },
                Nav_SafeConfirms = new[] { new { ID = Guid.NewGuid() } },
                Nav_SafeMeasures = new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } },
            }));
            // A second link, on the other step, with Fitter only. Because of it, the post filter
            // below has something to exclude.
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[1], Nav_LinkPost = new[] { Post(posts[1]) } }));
            var edit = (JObject)(await program.PostAsync(tenant, "api/HM/OperationLink/GetEdit", ById(link.ToString())))["Data"];
            Assert.Equal("Cutting", (string)edit["Nav_OperationStep"]["NAME"]);
            // POST is one comma-joined text whose order is not fixed, so it is split and sorted
            // before comparing.
            Assert.Equal(new[] { "Fitter", "Welder" }, ((string)edit["POST"]).Split(',').OrderBy(t => t));
            Assert.Equal(2, ((JArray)edit["Nav_SafeMeasures"]).Count);
            Assert.Single((JArray)edit["Nav_SafeConfirms"]);
            // POST is a derived text rather than a column, and Nav_LinkPost.Nav_Post is included
            // for the rule on it. Only the first link carries Welder.
            var page = await program.PostAsync(tenant, "api/HM/OperationLink/FullOrderPaged", new
            {
                Limit = 10, Include = new[] { "Nav_LinkPost.Nav_Post" },
                FilterGroup = new { Rules = new[] { new { Field = "POST", Operate = 7, Value = "Welder" } } },
            });
            Assert.Equal(link.ToString(), (string)((JArray)page["Data"]).Single()["ID"]);
            // A second link on steps[0] must be refused, with an error message that names the step
            // (Cutting).
            var twice = await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[0] });
            Assert.False((bool)twice["IsSuccessful"]);
            Assert.Contains("Cutting", (string)twice["ErrorMessage"]);
            // An empty ID must give the error code 030017 rather than an empty Data.
            var missing = await program.PostAsync(tenant, "api/HM/OperationLink/GetEdit", ById(""));
            Assert.Equal("030017", (string)missing["ErrorMessage"]);
        }

        [Fact]
        public async Task OperationLinksPagedByPostCountOnlyTheLinksOfThatPost()
        {
            var (tenant, _, _, posts, steps) = await PeopleAndStepsAsync();
            var welding = Guid.NewGuid();
            // Two links exist, but only welding carries Welder. With Limit 1, TotalCount 1 shows
            // that the total counts matching links only, not all links.
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[0], Nav_LinkPost = new[] { Post(posts[1]) } }));
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = welding, OPERATION_STEP_ID = steps[1], Nav_LinkPost = new[] { Post(posts[0]) } }));
            var page = await program.PostAsync(tenant, "api/HM/OperationLink/FullOrderPaged", new
            {
                Limit = 1, Include = new[] { "Nav_LinkPost.Nav_Post" },
                FilterGroup = new { Rules = new[] { new { Field = "POST", Operate = 7, Value = "Welder" } } },
            });
            Assert.Equal(1, (int)page["TotalCount"]);
            Assert.Equal(welding.ToString(), (string)((JArray)page["Data"]).Single()["ID"]);
        }

        /// <summary>
        /// Two details: steps[0] (Cutting) with Welder, and steps[1] (Assembling) with Welder and
        /// Fitter. publish is either "SaveAndNotify" or null, and users become the identifier rows.
        /// </summary>
        private static object Identify(Guid id, Guid[] posts, Guid[] steps, string publish, params Guid[] users) => new
        {
            ID = id, ORG_ID = Org, PUBLISH = publish,
            Nav_Details = new object[]
            {
                new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[0], Nav_DetailPost = new[] { Post(posts[0]) } },
                new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[1], Nav_DetailPost = new[] { Post(posts[0]), Post(posts[1]) } },
            },
            Nav_IdentifyUser = users.Select(u => new { ID = Guid.NewGuid(), USER_ID = u }).ToArray(),
        };

        [Fact]
        public async Task JobtaskIdentifySaveNotifiesTheOtherIdentifiersAndShowsItsDetails()
        {
            var (tenant, other, _, posts, steps) = await PeopleAndStepsAsync();
            var id = Guid.NewGuid();
            // Ann saves with both Ann and Bob as identifiers, so only Bob should still have a
            // notice to act on.
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(id, posts, steps, "SaveAndNotify", Guid.Parse(User), other)));
            var saved = Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single());
            // After save-and-notify, IS_PUBLISH is expected to read 2, and CODE is taken from the
            // serials seeded for the day.
            Assert.Equal(2, (int)saved.IS_PUBLISH);
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), saved.CODE);
            var notice = Rows<T_FM_NOTIFICATION_TASK>(tenant).Single();
            Assert.Equal(other, notice.USER_ID);
            Assert.Equal(id, notice.SOURCE_DATA_ID);
            var users = Rows<T_HM_JOBTASK_IDENTIFY_USER>(tenant);
            // The saver's own identifier row is marked dealt (1) and flagged as the first
            // identifier.
            Assert.Equal(1, (int)users.Single(t => t.USER_ID == Guid.Parse(User)).DEAL_STATUS);
            Assert.True(users.Single(t => t.USER_ID == Guid.Parse(User)).IS_FIRST);

            var edit = (JObject)(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/GetEdit", ById(id.ToString())))["Data"];
            var details = (JArray)edit["Nav_Details"];
            // The details come back in name order, the reverse of the order posted, so details[0]
            // is Assembling, the step with both posts.
            Assert.Equal(new[] { "Assembling", "Cutting" }, details.Select(t => (string)t["OperationStepName"]));
            Assert.Equal(new[] { "Fitter", "Welder" }, ((string)details[0]["DetailPost"]).Split(',').OrderBy(t => t));
            Assert.Equal(2, ((JArray)edit["Nav_IdentifyUser"]).Count);

            // A save-and-notify without any identifier is refused with 030018.
            var refused = await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(Guid.NewGuid(), posts, steps, "SaveAndNotify"));
            Assert.Equal("030018", (string)refused["ErrorMessage"]);
        }

        [Fact]
        public async Task JobtaskIdentifyIsApprovedWhenTheLastIdentifierConfirmsThenArchived()
        {
            var (tenant, other, _, posts, steps) = await PeopleAndStepsAsync();
            var id = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(id, posts, steps, "SaveAndNotify", Guid.Parse(User), other)));
            // Bob is the last identifier still pending, so his confirmation is expected to finish
            // the identification and mark every identifier row dealt.
            Ok(await AsUser(tenant, HttpMethod.Post, "api/HM/JobtaskIdentify/IdentityUpdate", new { ID = id }, other));
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single()).IS_PUBLISH);
            Assert.All(Rows<T_HM_JOBTASK_IDENTIFY_USER>(tenant), t => Assert.Equal(1, (int)t.DEAL_STATUS));
            // Archiving after Finish moves IS_PUBLISH to 6.
            Ok(await program.GetAsync(tenant, "api/HM/JobtaskIdentify/ArchiveUpdate?id=" + id));
            Assert.Equal(6, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single()).IS_PUBLISH);
        }

        [Fact]
        public async Task JobtaskIdentifyPublishedByTheDepartmentHeadIsApprovedAtOnce()
        {
            var (tenant, other, _, posts, steps) = await PeopleAndStepsAsync();
            var id = Guid.NewGuid();
            // Saving with publish null leaves IS_PUBLISH at 0, and no notices are sent yet.
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(id, posts, steps, null, Guid.Parse(User), other)));
            Assert.Equal(0, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single()).IS_PUBLISH);
            // Ann, who heads the department, publishes, and the record goes straight to Finish
            // without waiting for Bob.
            Ok(await program.GetAsync(tenant, "api/HM/JobtaskIdentify/PublishToIdentify?id=" + id));
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single()).IS_PUBLISH);
        }

        [Fact]
        public async Task JobtaskIdentifyPublishedBySomeoneElseWaitsForItsIdentifiers()
        {
            var (tenant, other, department, posts, steps) = await PeopleAndStepsAsync();
            var id = Guid.NewGuid();
            // Bob saves and publishes as a member who does not head the department, so the record
            // waits at 2.
            Ok(await AsUser(tenant, HttpMethod.Post, "api/HM/JobtaskIdentify/FullUpdate", Identify(id, posts, steps, null, Guid.Parse(User), other), other, department));
            Ok(await AsUser(tenant, HttpMethod.Get, "api/HM/JobtaskIdentify/PublishToIdentify?id=" + id, null, other));
            Assert.Equal(2, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single()).IS_PUBLISH);
            // Unlike save-and-notify, publishing notifies every identifier, the publisher
            // included: both Ann and Bob get a notice.
            Assert.Equal(new[] { Guid.Parse(User), other }.OrderBy(t => t), Rows<T_FM_NOTIFICATION_TASK>(tenant).Select(t => t.USER_ID).OrderBy(t => t));
        }

        [Fact]
        public async Task JobtaskIdentifyOffersTheStepsOfTheUsersDepartmentAndThePostsOfAStep()
        {
            var (tenant, other, department, posts, steps) = await PeopleAndStepsAsync();
            // The two links give steps[0] cycle type 3 with both posts, and steps[1] cycle type 1
            // with Fitter only.
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[0], CYCLE_TYPE = 3, Nav_LinkPost = new[] { Post(posts[0]), Post(posts[1]) } }));
            Ok(await program.PostAsync(tenant, "api/HM/OperationLink/FullUpdate", new { ID = Guid.NewGuid(), OPERATION_STEP_ID = steps[1], CYCLE_TYPE = 1, Nav_LinkPost = new[] { Post(posts[1]) } }));
            // Both steps have an evaluated risk of Bob's department, but the one on steps[1] has
            // STATUS 1; FullGet is expected to offer only steps[0] (Cutting).
            Seed(tenant,
                new T_HM_EVALUATE_RISK { ID = Guid.NewGuid(), ORG_ID = Org, DEPARTMENT_LIABLE_ID = department, OPERATION_STEP_ID = steps[0] },
                new T_HM_EVALUATE_RISK { ID = Guid.NewGuid(), ORG_ID = Org, DEPARTMENT_LIABLE_ID = department, OPERATION_STEP_ID = steps[1], STATUS = 1 });
            // The Keyword carries a user key: the department's steps are looked up from that user,
            // and each offered detail takes its cycle type and posts from the step's link.
            var full = (JObject)(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullGet", new { Keyword = other.ToString() }))["Data"];
            var detail = ((JArray)full["Nav_Details"]).Single();
            Assert.Equal("Cutting", (string)detail["OperationStepName"]);
            Assert.Equal(3, (int)detail["CYCLE_TYPE"]);
            Assert.Equal(2, ((JArray)detail["Nav_DetailPost"]).Count);

            // Here the Keyword is a step key, and the answer must be that step's link data: cycle
            // 1 and the single Fitter post.
            var post = (JObject)(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/GetRiskPost", new { Keyword = steps[1].ToString() }))["Data"];
            Assert.Equal(1, (int)post["CYCLE_TYPE"]);
            Assert.Equal(posts[1].ToString(), (string)((JArray)post["Nav_DetailPost"]).Single()["POST_ID"]);
        }

        [Fact]
        public async Task JobtaskIdentifyListsTheDepartmentsRecordsAndDeletesOneWithItsRows()
        {
            var (tenant, other, department, posts, steps) = await PeopleAndStepsAsync();
            var mine = Guid.NewGuid();
            Ok(await AsUser(tenant, HttpMethod.Post, "api/HM/JobtaskIdentify/FullUpdate", Identify(mine, posts, steps, null, Guid.Parse(User), other), Guid.Parse(User), department));
            // The second record is saved by Bob under an unknown department, so Ann's listing
            // below must leave it out.
            Ok(await AsUser(tenant, HttpMethod.Post, "api/HM/JobtaskIdentify/FullUpdate", Identify(Guid.NewGuid(), posts, steps, null, other), other, Guid.NewGuid()));
            var page = await AsUser(tenant, HttpMethod.Post, "api/HM/JobtaskIdentify/FullOrderPaged", new { OrgId = Org, Limit = 10, Include = new[] { "Nav_CreateUser" } }, Guid.Parse(User), department);
            var row = ((JArray)page["Data"]).Single();
            Assert.Equal(mine.ToString(), (string)row["ID"]);
            // PUBLISH comes back as the text "true" for Ann's own record in this listing.
            Assert.Equal("true", (string)row["PUBLISH"]);
            Ok(await program.GetAsync(tenant, "api/HM/JobtaskIdentify/FullDelete?id=" + mine));
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/Entities", new { }))["Data"]);
            // The counts left equal the other record's own rows: 2 details, 1 + 2 detail posts and
            // its single identifier. FullDelete of mine therefore removed all of that record's
            // child rows.
            Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, "api/HM/JobtaskIdentifyDetail/Entities", new { }))["Data"]).Count);
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, "api/HM/JobtaskIdentifyDetailPost/Entities", new { }))["Data"]).Count);
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/HM/JobtaskIdentifyUser/Entities", new { }))["Data"]);
        }

        [Fact]
        public async Task RiskAreasArePagedWithoutTheDeletedAndGivenAsATree()
        {
            var tenant = await program.MigratedTenantAsync();
            var root = Guid.NewGuid();
            var child = Guid.NewGuid();
            // Furnace is the child of Plant; Yard and Dock are further roots, so the tree has 3
            // top nodes.
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = root, NAME = "Plant" }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = child, NAME = "Furnace", PARENT_ID = root }));
            var yard = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = yard, NAME = "Yard" }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = Guid.NewGuid(), NAME = "Dock" }));
            var tree = (JArray)(await program.PostAsync(tenant, "api/HM/RiskArea/TreeData", new { }))["Data"];
            Assert.Equal(3, tree.Count);
            Assert.Equal(child.ToString(), (string)tree.Single(t => (string)t["Node"]["NAME"] == "Plant")["Children"].Single()["Node"]["ID"]);
            // Deleting Furnace leaves 3 of the 4 areas for the paged count below.
            Ok(await program.GetAsync(tenant, "api/HM/RiskArea/Delete?id=" + child));
            var page = await program.PostAsync(tenant, "api/HM/RiskArea/OrderPagedArea", new { Limit = 1 });
            Assert.Equal(3, (int)page["TotalCount"]);
            Assert.Single((JArray)page["Data"]);
            // the listed areas only (ids in Keyword), the deleted one left out
            var listed = await program.PostAsync(tenant, "api/HM/RiskArea/OrderPagedArea", new { Keyword = $"{root},{child},{yard}", Limit = 10 });
            Assert.Equal(new[] { root, yard }.OrderBy(t => t), ((JArray)listed["Data"]).Select(a => (Guid)a["ID"]).OrderBy(t => t));
            // A trailing comma leaves an empty id piece, and the test expects the call to fail
            // with a server error rather than a reply.
            var bad = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, "api/HM/RiskArea/OrderPagedArea", new { Keyword = root + ",", Limit = 10 }));
            Assert.Equal(System.Net.HttpStatusCode.InternalServerError, bad.StatusCode);
        }
        /// <summary>
        /// The three analysis forms share one flow: save and notify, confirm by each analyst, publish to the first analyst.
        /// Statuses: the number each step leaves in IS_PUBLISH (no approval template: the approval ends at once and its call-back finishes).
        /// </summary>
        public static IEnumerable<object[]> Analyses => new[]
        {
            new object[] { "LicenseAnalysis", "FullUpdate", "Nav_Details", "Nav_AnalysisPerson", (int)FOPreMeetingStatusEnum.审批中, (int)FOPreMeetingStatusEnum.Finish, 1 },
            new object[] { "OrdinaryTaskAnalysis", "FullUpdate", "Nav_Details", "Nav_OrdinaryAnalysisPerson", 2, (int)FOPreMeetingStatusEnum.Finish, 1 },
            new object[] { "OperationTaskDistinguishAnalyze", "AllUpdate", "Nav_AnalyzeDetails", "Nav_Users", (int)FOPreMeetingStatusEnum.审批中, (int)FOPreMeetingStatusEnum.Finish, (int)FOPreMeetingStatusEnum.审批中 },
        };

        /// <summary>
        /// A JObject is built because the detail and person navigation names differ between forms.
        /// The method adds one detail per step and one person per user.
        /// </summary>
        private static JObject Analysis(Guid id, string detailNav, string personNav, Guid[] steps, string publish, params Guid[] users)
        {
            var body = JObject.FromObject(new { ID = id, ORG_ID = Org, PUBLISH = publish });
            body[detailNav] = JArray.FromObject(steps.Select(s => new { ID = Guid.NewGuid(), OPERATION_STEP_ID = s }));
            body[personNav] = JArray.FromObject(users.Select(u => new { ID = Guid.NewGuid(), USER_ID = u }));
            return body;
        }

        [Theory]
        [MemberData(nameof(Analyses))]
        public async Task AnalysisIsSavedWithNoticesAndApprovedWhenTheLastAnalystConfirms(string route, string save, string detailNav, string personNav, int notified, int confirmed, int published)
        {
            var (tenant, other, _, _, steps) = await PeopleAndStepsAsync();
            var api = "api/HM/" + route + "/";
            var id = Guid.NewGuid();
            // Ann saves with Ann and Bob as analysts, so the single notice goes to Bob, and
            // IS_PUBLISH takes the form's "notified" value.
            Ok(await program.PostAsync(tenant, api + save, Analysis(id, detailNav, personNav, steps, "SaveAndNotify", Guid.Parse(User), other)));
            var saved = (JObject)(await program.PostAsync(tenant, api + "Get", ById(id.ToString())))["Data"];
            Assert.Equal(notified, (int)saved["IS_PUBLISH"]);
            Assert.Equal(other, Rows<T_FM_NOTIFICATION_TASK>(tenant).Single().USER_ID);
            var edit = await program.PostAsync(tenant, api + "GetEdit", ById(id.ToString()));
            Ok(edit, route);
            Assert.Equal(2, ((JArray)edit["Data"][detailNav]).Count);

            // Bob's confirmation as the last analyst moves IS_PUBLISH to the form's "confirmed"
            // value.
            Ok(await AsUser(tenant, HttpMethod.Post, api + "IdentityUpdate", new { ID = id }, other));
            Assert.Equal(confirmed, (int)(await program.PostAsync(tenant, api + "Get", ById(id.ToString())))["Data"]["IS_PUBLISH"]);

            var second = Guid.NewGuid();
            // Bob is listed first this time and the form is only published, not
            // saved-and-notified. The notice goes to one analyst, and Contains accepts either of
            // them.
            Ok(await program.PostAsync(tenant, api + save, Analysis(second, detailNav, personNav, steps, null, other, Guid.Parse(User))));
            Ok(await program.GetAsync(tenant, api + "PublishToIdentify?id=" + second));
            Assert.Equal(published, (int)(await program.PostAsync(tenant, api + "Get", ById(second.ToString())))["Data"]["IS_PUBLISH"]);
            Assert.Contains(Rows<T_FM_NOTIFICATION_TASK>(tenant).Single(t => t.SOURCE_DATA_ID == second).USER_ID, new[] { other, Guid.Parse(User) });

            // A form without any steps is refused with 030015.
            var refused = await program.PostAsync(tenant, api + save, Analysis(Guid.NewGuid(), detailNav, personNav, new Guid[0], null, other));
            Assert.Equal("030015", (string)refused["ErrorMessage"]);
        }
        [Fact]
        public async Task OrdinaryAnalysisShowsAndDeletesTheFilesOfItsDetails()
        {
            var (tenant, other, _, _, steps) = await PeopleAndStepsAsync();
            var id = Guid.NewGuid();
            var body = Analysis(id, "Nav_Details", "Nav_OrdinaryAnalysisPerson", steps.Take(1).ToArray(), null, other);
            // Two file rows are attached to the single detail, so GetEdit must load files under
            // details, not only the details themselves.
            body["Nav_Details"][0]["Nav_Files"] = JArray.FromObject(new[] { new { ID = Guid.NewGuid() }, new { ID = Guid.NewGuid() } });
            Ok(await program.PostAsync(tenant, "api/HM/OrdinaryTaskAnalysis/FullUpdate", body));
            var edit = await program.PostAsync(tenant, "api/HM/OrdinaryTaskAnalysis/GetEdit", ById(id.ToString()));
            Assert.Equal(2, ((JArray)edit["Data"]["Nav_Details"].Single()["Nav_Files"]).Count);
            Ok(await program.GetAsync(tenant, "api/HM/OrdinaryTaskAnalysis/FullDelete?id=" + id));
            // Count leaves out soft-deleted rows, so 0 here means FullDelete reached the detail
            // files too.
            Assert.Equal(0, Count(tenant, "T_HM_ORDINARY_ANALYSIS_FILE"));
        }

        /// <summary>
        /// The three analysis forms: save action, detail and person lists, approval form code, detail and person tables.
        /// </summary>
        public static IEnumerable<object[]> AnalysisForms => new[]
        {
            new object[] { "LicenseAnalysis", "FullUpdate", "Nav_Details", "Nav_AnalysisPerson", "HM107", "T_HM_LICENSE_ANALYSIS_DETAIL", "T_HM_ANALYSIS_PERSON" },
            new object[] { "OrdinaryTaskAnalysis", "FullUpdate", "Nav_Details", "Nav_OrdinaryAnalysisPerson", "HM111", "T_HM_ORDINARY_TASK_DETAIL", "T_HM_ORDINARY_ANALYSIS_PERSON" },
            new object[] { "OperationTaskDistinguishAnalyze", "AllUpdate", "Nav_AnalyzeDetails", "Nav_Users", "HM087", "T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL", "T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER" },
        };

        /// <summary>
        /// Rows of a table not deleted.
        /// </summary>
        private long Count(string tenant, string table)
        {
            // The raw query bypasses the model so that the IS_DELETED check is explicit. The
            // (long) unboxing needs the provider to return a 64-bit integer for COUNT(*); any
            // other type throws InvalidCastException.
            using var db = Db(tenant);
            var connection = db.Database.GetDbConnection();
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT COUNT(*) FROM " + table + " WHERE IS_DELETED = 0";
            return (long)command.ExecuteScalar();
        }

        [Theory]
        [MemberData(nameof(AnalysisForms))]
        public async Task AnalysisApprovalIsFinishedByTheCallBackOrRejectedToTheFirstAnalyst(string route, string save, string detailNav, string personNav, string form, string detailTable, string personTable)
        {
            var (tenant, other, _, _, steps) = await PeopleAndStepsAsync();
            var org = Org;
            var temp = Guid.NewGuid();
            var callback = $"HM/HM{route}/BackUpdate";
            // An approval template with this form code and call-back, plus one node approved by
            // Bob, makes saving go to approval instead of finishing at once.
            Seed(tenant, new T_PF_APPROVE_TEMP { ID = temp, CODE = form, CALLBACK_INTERFACE = callback, ORG_ID = org });
            Seed(tenant, new T_PF_APPROVE_TEMP_DETAIL { ID = Guid.NewGuid(), APPROVE_TEMP_ID = temp, NUM = 1, DEFAULT_APPROVE_USER_ID = other, ORG_ID = org });
            var api = "api/HM/" + route + "/";
            var approved = Guid.NewGuid();
            var rejected = Guid.NewGuid();
            foreach (var id in new[] { approved, rejected })
                Ok(await program.PostAsync(tenant, api + save, Analysis(id, detailNav, personNav, steps, "SaveAndNotify", Guid.Parse(User))));
            var approvals = Rows<T_PF_APPROVE>(tenant);
            Assert.Equal(new[] { approved, rejected }.OrderBy(t => t), approvals.Select(t => t.DATA_ID).OrderBy(t => t));
            Assert.All(approvals, t => Assert.Equal(callback, t.CALLBACK_INTERFACE));

            // The call-back route has the HM prefix (HMLicenseAnalysis and so on), which differs
            // from the form's own route. Calling it directly stands for the approval ending, and
            // the test expects 7 with APPROVE_STATUS 1.
            Ok(await program.GetAsync(tenant, $"api/HM/HM{route}/BackUpdate?id=" + approved));
            Assert.Equal(7, (int)(await program.PostAsync(tenant, api + "Get", ById(approved.ToString())))["Data"]["IS_PUBLISH"]);
            Assert.Equal(1, Rows<T_PF_APPROVE>(tenant).Single(t => t.DATA_ID == approved).APPROVE_STATUS);

            // The approval of the second form comes from the list read before the call-back, and
            // its single node carries the reject reason.
            var approval = approvals.Single(t => t.DATA_ID == rejected);
            var node = Rows<T_PF_APPROVE_DETAIL>(tenant).Single(t => t.APPROVE_ID == approval.ID);
            Ok(await program.PostAsync(tenant, api + "RejectUpdate", new { ID = approval.ID, DATA_ID = rejected, Nav_ApproveDetails = new[] { new { ID = node.ID, CONTEXT = "Redo" } } }));
            // Rejection is expected to set IS_PUBLISH to 5 and APPROVE_STATUS to 2, and to send
            // one notice back to Ann.
            Assert.Equal(5, (int)(await program.PostAsync(tenant, api + "Get", ById(rejected.ToString())))["Data"]["IS_PUBLISH"]);
            Assert.Equal(2, Rows<T_PF_APPROVE>(tenant).Single(t => t.ID == approval.ID).APPROVE_STATUS);
            Assert.Single(Rows<T_FM_NOTIFICATION_TASK>(tenant), t => t.SOURCE_DATA_ID == rejected && t.USER_ID == Guid.Parse(User));
            // An unknown approval id must give a failed reply.
            Assert.False((bool)(await program.PostAsync(tenant, api + "RejectUpdate", new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid() }))["IsSuccessful"]);
        }

        [Theory]
        [MemberData(nameof(AnalysisForms))]
        public async Task AnalysisListsTheDepartmentsRecordsAndDeletesOneWithItsRows(string route, string save, string detailNav, string personNav, string form, string detailTable, string personTable)
        {
            var (tenant, other, department, _, steps) = await PeopleAndStepsAsync();
            var yard = Guid.NewGuid();
            Seed(tenant, new T_FM_DEPARTMENT { ID = yard, NAME = "Yard", DEPARTMENT_TYPE = 0, ORG_ID = Org });
            var api = "api/HM/" + route + "/";
            var mine = Guid.NewGuid();
            var body = Analysis(mine, detailNav, personNav, steps, null, Guid.Parse(User), other);
            // DEPARTMENT_ID is set on the body, and the caller's department is passed to AsUser as
            // well. The second record goes to Yard under Bob, and Ann's listing must leave it out.
            body["DEPARTMENT_ID"] = department;
            Ok(await AsUser(tenant, HttpMethod.Post, api + save, body, Guid.Parse(User), department));
            body = Analysis(Guid.NewGuid(), detailNav, personNav, steps, null, other);
            body["DEPARTMENT_ID"] = yard;
            Ok(await AsUser(tenant, HttpMethod.Post, api + save, body, other, yard));

            var page = await AsUser(tenant, HttpMethod.Post, api + "FullOrderPaged", new { OrgId = Org, Limit = 10, Include = new[] { "Nav_User" } }, Guid.Parse(User), department);
            var row = ((JArray)page["Data"]).Single();
            Assert.Equal(mine.ToString(), (string)row["ID"]);
            Assert.Equal("true", (string)row["PUBLISH"]);

            Ok(await program.GetAsync(tenant, api + "FullDelete?id=" + mine));
            Assert.Single((JArray)(await program.PostAsync(tenant, api + "Entities", new { }))["Data"]);
            // The rows left belong to the other record: 2 steps give 2 details and 1 analyst gives
            // 1 person.
            Assert.Equal(2, Count(tenant, detailTable));
            Assert.Equal(1, Count(tenant, personTable));
            // Deleting an id that does not exist must give a failed reply.
            Assert.False((bool)(await program.GetAsync(tenant, api + "FullDelete?id=" + Guid.NewGuid()))["IsSuccessful"]);
        }

        [Fact]
        public async Task AnalysesTakeTheirStepsFromTheIdentificationOrTheDistinguishAnalysis()
        {
            var (tenant, _, _, _, steps) = await PeopleAndStepsAsync();
            var org = Org;
            var (hot, none, identify, analyze) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            // J1 is an identification and A1 a distinguish analysis; GetAnalyzeDetail takes their
            // CODE as Keyword, not their ID.
            Seed(tenant, new T_HM_WORK_PERMIT_TYPE { ID = hot, NAME = "Hot work", ORG_ID = org }, new T_HM_WORK_PERMIT_TYPE { ID = none, NAME = "无", ORG_ID = org },
                new T_HM_JOBTASK_IDENTIFY { ID = identify, CODE = "J1", ORG_ID = org }, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE { ID = analyze, CODE = "A1", ORG_ID = org });
            Seed(tenant, steps.Select(s => (object)new T_HM_JOBTASK_IDENTIFY_DETAIL { ID = Guid.NewGuid(), JOBTASK_IDENTIFY_ID = identify, OPERATION_STEP_ID = s, ORG_ID = org }).ToArray());
            T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL Detail(Guid step, Guid permit, WFDisableStatusEnum main) => new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_DETAIL
            { ID = Guid.NewGuid(), OPERATION_TASK_DISTINGUISH_ANALYZE_ID = analyze, OPERATION_STEP_ID = step, WORK_PERMIT_TYPE_ID = permit, IS_MAINTASK = main, CYCLE_TYPE = (OperationCycleTypeEnum)2, ORG_ID = org };
            // steps[1] appears in two seeded rows (permit types none and hot) and steps[0] in one,
            // yet the licence list below names each step once.
            Seed(tenant, Detail(steps[0], hot, WFDisableStatusEnum.脱机), Detail(steps[1], none, WFDisableStatusEnum.脱机), Detail(steps[1], hot, WFDisableStatusEnum.Normal));

            async Task<string[]> StepsAsync(string route, string detailNav, string code)
            {
                var result = await program.PostAsync(tenant, $"api/HM/{route}/GetAnalyzeDetail", new { Keyword = code });
                Ok(result, route);
                return ((JArray)result["Data"][detailNav]).Select(d => (string)d["Nav_OperationStep"]["NAME"]).OrderBy(n => n).ToArray();
            }
            // the identification's steps; the distinguish analysis' steps of a work permit (licences), of main tasks too (ordinary tasks)
            Assert.Equal(new[] { "Assembling", "Cutting" }, await StepsAsync("OperationTaskDistinguishAnalyze", "Nav_AnalyzeDetails", "J1"));
            // The licence analysis is expected to take both steps from A1, and the ordinary task
            // analysis only Cutting.
            Assert.Equal(new[] { "Assembling", "Cutting" }, await StepsAsync("LicenseAnalysis", "Nav_Details", "A1"));
            Assert.Equal(new[] { "Cutting" }, await StepsAsync("OrdinaryTaskAnalysis", "Nav_Details", "A1"));
            // A code that matches nothing still gives a successful reply, with an empty detail
            // list.
            Assert.Empty(await StepsAsync("LicenseAnalysis", "Nav_Details", "A2"));
        }

        [Fact]
        public async Task DistinguishFullUpdateSavesTheIdentificationWithItsUsersAndDetails()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            // This local Rows hides the generic Rows<T> helper inside this test. It builds child
            // rows that point at the record being saved.
            object Rows(params Guid[] ids) => ids.Select(i => new { ID = i, ORG_ID = Org, OPERATION_TASK_DISTINGUISH_ID = id }).ToArray();
            var (users, details) = (new[] { Guid.NewGuid(), Guid.NewGuid() }, new[] { Guid.NewGuid(), Guid.NewGuid() });
            // FullUpdate on the analyze controller is expected to save a distinguish record, read
            // back with its users and details through the OperationTaskDistinguish endpoint.
            Ok(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyze/FullUpdate", new { ID = id, ORG_ID = Org, Nav_Users = Rows(users), Nav_DistinguishDetails = Rows(details) }));
            var saved = (JObject)(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguish/Get", new
            {
                FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } },
                Include = new[] { "Nav_Users", "Nav_DistinguishDetails" },
            }))["Data"];
            Assert.Equal(users.OrderBy(t => t), saved["Nav_Users"].Select(t => (Guid)t["ID"]).OrderBy(t => t));
            Assert.Equal(details.OrderBy(t => t), saved["Nav_DistinguishDetails"].Select(t => (Guid)t["ID"]).OrderBy(t => t));
        }

        [Fact]
        public async Task DistinguishAnalyzeEditGivesEachStepsResultsAndRisksInStepOrder()
        {
            var (tenant, other, _, _, steps) = await PeopleAndStepsAsync();
            var org = Org;
            // r holds the result ids in pairs: H at 0–1, L at 2–3, E at 4–5, P at 6–7, R at 8–9.
            // Detail i takes r[k + i].
            var r = Enumerable.Range(0, 10).Select(_ => Guid.NewGuid()).ToArray();
            var risk = Guid.NewGuid();
            Seed(tenant, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_H { ID = r[0], ORG_ID = org }, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_H { ID = r[1], ORG_ID = org },
                new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_L { ID = r[2], ORG_ID = org }, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_L { ID = r[3], ORG_ID = org },
                new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_P { ID = r[6], ORG_ID = org }, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_P { ID = r[7], ORG_ID = org },
                new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_R { ID = r[8], ORG_ID = org }, new T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_R { ID = r[9], ORG_ID = org },
                new T_HM_EVALUATE_RISK { ID = risk, NAME = "Burns", ORG_ID = org });
            // The E rows are written through their own Update endpoint, while the other result
            // rows are seeded directly.
            Ok(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyzeE/Update", new { ID = r[4], ORG_ID = Org }));
            Ok(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyzeE/Update", new { ID = r[5], ORG_ID = Org }));
            var id = Guid.NewGuid();
            var body = Analysis(id, "Nav_AnalyzeDetails", "Nav_Users", steps, null, Guid.Parse(User), other);
            for (var i = 0; i < 2; i++)
            {
                var detail = (JObject)body["Nav_AnalyzeDetails"][i];
                foreach (var (x, k) in new[] { ("H", 0), ("L", 2), ("E", 4), ("P", 6), ("R", 8) })
                    detail["DISTINGUISH_ANALYZE_" + x + "_ID"] = r[k + i];
                detail["SCORE"] = 10 + i;
                detail["Nav_DetailRisk"] = JArray.FromObject(new[] { new { ID = Guid.NewGuid(), EVALUATE_RISK_ID = risk } });
            }
            Ok(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyze/AllUpdate", body));

            var edit = await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyze/GetEdit", ById(id.ToString()));
            Ok(edit);
            var details = (JArray)edit["Data"]["Nav_AnalyzeDetails"];
            // Steps by name: "Assembling" (the second step, its results at index 1) before "Cutting"
            Assert.Equal(new[] { "Assembling", "Cutting" }, details.Select(d => (string)d["Nav_OperationStep"]["NAME"]));
            foreach (var (x, k) in new[] { ("H", 0), ("L", 2), ("E", 4), ("P", 6), ("R", 8) })
                Assert.Equal(new[] { r[k + 1], r[k] }, details.Select(d => (Guid)d["Nav_DistinguishAnalyze" + x]["ID"]));
            Assert.Equal(new[] { 11m, 10m }, details.Select(d => (decimal)d["SCORE"]));
            Assert.All(details, d => Assert.Equal("Burns", (string)d["Nav_DetailRisk"].Single()["Nav_EvaluateRisk"]["NAME"]));
            Assert.Equal(2, ((JArray)edit["Data"]["Nav_Users"]).Count);
            // An empty ID on this controller must give the error code 060010.
            Assert.Equal("060010", (string)(await program.PostAsync(tenant, "api/HM/OperationTaskDistinguishAnalyze/GetEdit", ById("")))["ErrorMessage"]);
        }

        [Fact]
        public async Task NoticeReleaseNotifiesItsRangeMakesTheIdentificationTasksOfThePlanAndIsAgreed()
        {
            var (tenant, other, department, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            using (var db = Db(tenant))
            {
                var head = db.Set<T_FM_DEPARTMENT>().Single();
                // Bob becomes the department head. The asserts then expect Bob as the risk task's
                // recorder and task user, while Ann stays the charge user.
                head.USER_ID = other;
                db.SaveChanges();
            }
            var area = Guid.NewGuid();
            var identifying = Guid.NewGuid();
            var plan = Guid.NewGuid();
            var riskDetail = Guid.NewGuid();
            var hazardDetail = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = area, NAME = "Furnace" }));
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = Guid.NewGuid(), NAME = "Yearly" }));
            // The plan has a risk-evaluation detail charged to Ann (level 0_1, with the area and
            // the identifying) and a hazard-evaluation detail charged to Bob (with the area). One
            // evaluated risk ties the area to the department.
            Seed(tenant,
                new T_HM_IDENTIFYING { ID = identifying, NAME = "Burns", ORG_ID = org },
                new T_HM_EVALUATION_PLAN { ID = plan, ORG_ID = org },
                new T_HM_EVALUATION_DETAIL { ID = riskDetail, PLAN_ID = plan, ORG_ID = org, RISK_TYPE = MS.Domain.Enums.HMRiskTypeEnmu.RISK_EVALUATION, CHARGE_USER_ID = Guid.Parse(User), LEVEL = "0_1", START_TIME = DateTime.Today, END_TIME = DateTime.Today.AddDays(7) },
                new T_HM_EVALUATION_DETAIL { ID = hazardDetail, PLAN_ID = plan, ORG_ID = org, RISK_TYPE = MS.Domain.Enums.HMRiskTypeEnmu.HAZARD_EVALUATION, CHARGE_USER_ID = other, START_TIME = DateTime.Today, END_TIME = DateTime.Today.AddDays(7) },
                new T_HM_EVALUATION_DETAIL_AREA { ID = Guid.NewGuid(), EVALUATION_DETAIL_ID = riskDetail, AREA_ID = area, ORG_ID = org },
                new T_HM_EVALUATION_DETAIL_AREA { ID = Guid.NewGuid(), EVALUATION_DETAIL_ID = hazardDetail, AREA_ID = area, ORG_ID = org },
                new T_HM_EVALUATION_DETAIL_IDENTIFYING { ID = Guid.NewGuid(), EVALUATION_DETAIL_ID = riskDetail, IDENTIFYING_ID = identifying, ORG_ID = org },
                new T_HM_EVALUATE_RISK { ID = Guid.NewGuid(), ORG_ID = org, AREA_ID = area, DEPARTMENT_LIABLE_ID = department });
            var release = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/HMNoticeRelease/FullUpdate", new
            {
                ID = release, ORG_ID = Org, PLAN_ID = plan, PUBLISH = "SaveAndNotify",
                Nav_ReleaseRange = new[] { new { ID = Guid.NewGuid(), DEPARTMENT_ID = department } },
            }));
            // Publishing to the department is expected to set RELEASE_STATUS to 1 and to send one
            // notice to each of its two users.
            Assert.Equal(1, (int)Read<T_HM_NOTICE_RELEASE>(tenant, q => q.Single()).RELEASE_STATUS);
            var notices = Rows<T_FM_NOTIFICATION_TASK>(tenant);
            Assert.Equal(2, notices.Count(t => t.SOURCE_DATA_ID == release));
            // The risk task copies the detail's level and department, and its notice goes to the
            // charge user, Ann.
            var task = Read<T_HM_RISK_TASK>(tenant, q => q.Single());
            Assert.Equal("0_1", task.LEVEL);
            Assert.Equal(department, task.INITIATING_DEPARTMENT);
            Assert.Equal(Guid.Parse(User), notices.Single(t => t.SOURCE_DATA_ID == task.ID).USER_ID);
            var detail = Read<T_HM_RISK_TASK_DETAIL>(tenant, q => q.Single());
            Assert.Equal(other, detail.RECORD_USER_ID);
            Assert.Equal(other, Read<T_HM_RISK_TASK_USER>(tenant, q => q.Single()).USER_ID);
            Assert.Equal(identifying, Read<T_HM_RISK_TASK_IDENTIFYING>(tenant, q => q.Single()).IDENTIFYING_ID);
            // The hazard task's notice goes to its charge user, Bob, and its detail carries the
            // plan's area.
            var hazard = Read<T_HM_HAZARD_TASK>(tenant, q => q.Single());
            Assert.Equal(other, notices.Single(t => t.SOURCE_DATA_ID == hazard.ID).USER_ID);
            Assert.Equal(area, Read<T_HM_HAZARD_TASK_DETAIL>(tenant, q => q.Single()).AREA_ID);

            var mine = notices.Single(t => t.SOURCE_DATA_ID == release && t.USER_ID == Guid.Parse(User));
            // Agreeing through Ann's notice is expected to change that notice's status and stamp
            // TASK_DT.
            Ok(await program.PostAsync(tenant, "api/HM/HMNoticeRelease/PersonalAgree", new { ID = release, TaskID = mine.ID }));
            var agreed = Rows<T_FM_NOTIFICATION_TASK>(tenant).Single(t => t.ID == mine.ID);
            Assert.NotEqual(mine.NOTICE_STATUS, agreed.NOTICE_STATUS);
            Assert.NotNull(agreed.TASK_DT);
        }

        [Fact]
        public async Task NoticeReleaseMakesTheTaskOfADeletedChargeUser()
        {
            var (tenant, _, department, _, _) = await PeopleAndStepsAsync();
            var (plan, detail, chargeUser) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            // The charge user is soft-deleted, yet the hazard task and its notice are still
            // expected to go to that user.
            Seed(tenant,
                new T_FM_USER { ID = chargeUser, CODE = "u3", NAME = "Cid", DEPARTMENT_ID = department, ORG_ID = Org, IS_DELETED = true },
                new T_HM_EVALUATION_PLAN { ID = plan, ORG_ID = Org },
                new T_HM_EVALUATION_DETAIL { ID = detail, PLAN_ID = plan, ORG_ID = Org, RISK_TYPE = MS.Domain.Enums.HMRiskTypeEnmu.HAZARD_EVALUATION, CHARGE_USER_ID = chargeUser, START_TIME = DateTime.Today, END_TIME = DateTime.Today.AddDays(7) });
            Ok(await program.PostAsync(tenant, "api/HM/HMNoticeRelease/FullUpdate", new
            {
                ID = Guid.NewGuid(), ORG_ID = Org, PLAN_ID = plan, PUBLISH = "SaveAndNotify",
                Nav_ReleaseRange = new[] { new { ID = Guid.NewGuid(), DEPARTMENT_ID = department } },
            }));
            var hazard = Read<T_HM_HAZARD_TASK>(tenant, q => q.Single());
            Assert.Equal(chargeUser, Rows<T_FM_NOTIFICATION_TASK>(tenant).Single(t => t.SOURCE_DATA_ID == hazard.ID).USER_ID);
        }

        [Fact]
        public async Task NoticeReleaseGivesTheUsersOfADepartmentAndItsChildrenOrOfTheWholeCompany()
        {
            var (tenant, other, department, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            var child = Guid.NewGuid();
            var company = Guid.NewGuid();
            var third = Guid.NewGuid();
            // Shift (type 2) is a child of Safety and holds Cy; Works (type 3) holds nobody. Di
            // has no department and ENABLE_STATUS 1.
            Seed(tenant, new T_FM_DEPARTMENT { ID = child, PARENT_ID = department, NAME = "Shift", DEPARTMENT_TYPE = 2, ORG_ID = org },
                new T_FM_DEPARTMENT { ID = company, NAME = "Works", DEPARTMENT_TYPE = 3, ORG_ID = org });
            Seed(tenant, new T_FM_USER { ID = third, CODE = "u3", NAME = "Cy", DEPARTMENT_ID = child, ORG_ID = org },
                new T_FM_USER { ID = Guid.NewGuid(), CODE = "u4", NAME = "Di", ORG_ID = org, ENABLE_STATUS = 1 });
            async Task<List<Guid>> Users(Guid dep)
            {
                // This endpoint takes its arguments in the query string and returns a bare JSON
                // array of user keys, so the array is parsed directly rather than read from Data.
                var response = await program.Client.SendAsync(program.Request(HttpMethod.Post, tenant, $"api/HM/HMNoticeRelease/GetDepartmentUsers?departmentIDs={dep}&orgId={Org}"));
                return JArray.Parse(await response.Content.ReadAsStringAsync()).Select(t => Guid.Parse((string)t)).OrderBy(t => t).ToList();
            }
            // Safety's users include those of its child Shift, for 3 users in all.
            Assert.Equal(new[] { Guid.Parse(User), other, third }.OrderBy(t => t), await Users(department));
            Assert.Equal(new[] { third }, await Users(child));
            // Asking for Works (type 3) yields the same three users, and Di, the user with
            // ENABLE_STATUS 1, is not among them.
            Assert.Equal(new[] { Guid.Parse(User), other, third }.OrderBy(t => t), await Users(company));
        }
        /// <summary>
        /// One area and one detail. Guid.Empty for identifying drops the identifying rows and
        /// Guid.Empty for recorder sends a null RECORD_USER_ID, which is how the two refusals are
        /// reached.
        /// </summary>
        private static object RiskTask(Guid id, Guid request, Guid area, Guid identifying, Guid detail, Guid recorder, string publish, params Guid[] users) => new
        {
            ID = id, ORG_ID = Org, LEVEL = "0", REQUEST_ID = request, PUBLISH = publish,
            Nav_Identifyings = identifying == Guid.Empty ? new object[0] : new object[] { new { ID = Guid.NewGuid(), TASK_ID = id, IDENTIFYING_ID = identifying } },
            Nav_Areas = new[] { new { ID = Guid.NewGuid(), TASK_ID = id, AREA_ID = area } },
            Nav_Detail = new[]
            {
                new
                {
                    ID = detail, TASK_ID = id, AREA_ID = area, RECORD_USER_ID = recorder == Guid.Empty ? (Guid?)null : recorder, LEVEL = 0,
                    Nav_Users = users.Select(u => new { ID = Guid.NewGuid(), TASK_DETAIL_ID = detail, USER_ID = u }).ToArray(),
                },
            },
        };

        [Fact]
        public async Task RiskTaskIsSubmittedSignedInAndMakesTheRecordOfItsRisks()
        {
            var (tenant, other, department, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            var area = Guid.NewGuid();
            var identifying = Guid.NewGuid();
            var request = Guid.NewGuid();
            var type = Guid.NewGuid();
            var role = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = area, NAME = "Furnace" }));
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = request, NAME = "Yearly" }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskType/Update", new { ID = type }));
            Seed(tenant, new T_HM_IDENTIFYING { ID = identifying, NAME = "Burns", ORG_ID = org },
                new T_PF_APPROVAL_ROLE { ID = role, NAME = "Furnace keeper", ORG_ID = org });
            using (var db = Db(tenant))
            {
                // Bob holds the approval role that is the liable post of the evaluated risk Hot
                // slag, so the record detail's liable user is expected to be Bob.
                db.Set<T_FM_USER>().Single(t => t.ID == other).APPROVE_ROLE_ID = role;
                db.Add(new T_HM_EVALUATE_RISK { ID = Guid.NewGuid(), ORG_ID = org, NAME = "Hot slag", AREA_ID = area, IDENTIFYING_ID = identifying, TYPE_ID = type, DEPARTMENT_LIABLE_ID = department, POST_LIABLE_ID = role });
                db.SaveChanges();
            }
            var id = Guid.NewGuid();
            var detail = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(id, request, area, identifying, detail, Guid.Parse(User), "SaveAndNotify", Guid.Parse(User), other)));
            var task = Read<T_HM_RISK_TASK>(tenant, q => q.Single());
            // No approval template is seeded here, so saving with notify is expected to reach
            // Finish at once, with an approval code set.
            Assert.Equal((int)FOPreMeetingStatusEnum.Finish, (int)task.STATUS);
            Assert.NotNull(task.APPROVECODE);
            // Ann saves and records, and Bob, the other user, gets ROW_NO 999.
            Assert.Equal(999, Rows<T_HM_RISK_TASK_USER>(tenant).Single(t => t.USER_ID == other).ROW_NO);
            // Before sign-in, GetUserDealStatus reports true for the caller; after it, false.
            Assert.True((bool)(await program.PostAsync(tenant, "api/HM/RiskTask/GetUserDealStatus", new { ID = id }))["Data"]);

            // Ann's sign-in is expected to create the risk record: it copies the task, its
            // identifying and the evaluated risk of the area, and stamps a code from the day's
            // serials.
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/UserSignin", new { ID = id }));
            Assert.False((bool)(await program.PostAsync(tenant, "api/HM/RiskTask/GetUserDealStatus", new { ID = id }))["Data"]);
            var record = Read<T_HM_RISK_RECORD>(tenant, q => q.Single());
            Assert.Equal(id, record.TASK_ID);
            Assert.Equal(Guid.Parse(User), record.NOTE_TAKER_ID);
            Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd"), record.CODE);
            var risk = Read<T_HM_RISK_RECORD_DETAIL>(tenant, q => q.Single());
            Assert.Equal("Hot slag", risk.RISK_NAME);
            Assert.Equal(other, risk.LIABLE_USER_ID);
            var recordUsers = Rows<T_HM_RISK_RECORD_USER>(tenant);
            // Ann, the note taker, starts dealt (1), and Bob starts pending (0).
            Assert.Equal(1, (int)recordUsers.Single(t => t.USER_ID == Guid.Parse(User)).DEAL_STATUS);
            Assert.Equal(0, (int)recordUsers.Single(t => t.USER_ID == other).DEAL_STATUS);
            Assert.Equal(identifying, Read<T_HM_RISK_RECORD_IDENTIFYING>(tenant, q => q.Single()).IDENTIFYING_ID);
            // The record's notice is found by its form code HM064 and must point at the new
            // record.
            Assert.Equal(record.ID, Rows<T_FM_NOTIFICATION_TASK>(tenant).Single(t => t.SOURCE_FORMCODE == "HM064").SOURCE_DATA_ID);

            // The two refusals differ only in the missing identifying or the missing recorder, and
            // each must come back with its own message.
            var noObject = await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(Guid.NewGuid(), request, area, Guid.Empty, Guid.NewGuid(), Guid.Parse(User), null));
            Assert.Equal("请选择辨识对象!", (string)noObject["ErrorMessage"]);
            var noRecorder = await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(Guid.NewGuid(), request, area, identifying, Guid.NewGuid(), Guid.Empty, null));
            Assert.Equal("请选择记录人员!", (string)noRecorder["ErrorMessage"]);
        }

        [Fact]
        public async Task ApprovalCallBacksMoveTheirRecordsOn()
        {
            var tenant = await program.MigratedTenantAsync();
            var org = Org;
            Guid analysis = Guid.NewGuid(), task = Guid.NewGuid(), record = Guid.NewGuid(), plan = Guid.NewGuid(), result = Guid.NewGuid(), area = Guid.NewGuid(), known = Guid.NewGuid();
            // Each record starts in a status the call-back must move on from. The result holds
            // three hazards: an added one with an area, a qualified one, and one already linked to
            // the library hazard known.
            Seed(tenant, new T_HM_RISK_AREA { ID = area, NAME = "Kiln", ORG_ID = org }, new T_HM_EVALUATE_HAZARD { ID = known, HAZARD_POSITION = "Kiln door", ORG_ID = org },
                new T_HM_CRUCIAL_TASK_ANALYSIS { ID = analysis, IS_PUBLISH = FOPreMeetingStatusEnum.已驳回, ORG_ID = org },
                new T_HM_HAZARD_TASK { ID = task, STATUS = FOPreMeetingStatusEnum.审批中, ORG_ID = org },
                new T_HM_HAZARD_RECORD { ID = record, STATUS = FOPreMeetingStatusEnum.已驳回, ORG_ID = org },
                new T_HM_EVALUATION_PLAN { ID = plan, STATUS = FOPreMeetingStatusEnum.STATUS_9, ORG_ID = org },
                new T_HM_EVALUATE_RESULT { ID = result, STATUS = FOPreMeetingStatusEnum.审批中, ORG_ID = org, Nav_Hazards = new List<T_HM_EVALUATE_RESULT_HAZARD> {
                    new T_HM_EVALUATE_RESULT_HAZARD { NAME = "new", AREA_ID = area, MODIFY_TYPE = HMModifyEnum.ADD, ORG_ID = org },
                    new T_HM_EVALUATE_RESULT_HAZARD { NAME = "kept", MODIFY_TYPE = HMModifyEnum.QUALIFIED, ORG_ID = org },
                    new T_HM_EVALUATE_RESULT_HAZARD { NAME = "known", AREA_ID = area, EVALUATE_HAZARD_ID = known, ORG_ID = org } } });
            // Each route gets its own approval row for its record, then the route is called with
            // that record's id.
            foreach (var (route, id) in new[] { ("HMCrucialTaskAnalysis/BackUpdate", analysis), ("HMHazardTask/PersonalApprove", task), ("HMHazardRecord/PersonalApprove", record),
                ("HMEvaluationPlan/PersonalApprove", plan), ("HMEvaluateResult/PersonalApprove2", result) })
            {
                Seed(tenant, new T_PF_APPROVE { ID = Guid.NewGuid(), DATA_ID = id, ORG_ID = org });
                Ok(await program.GetAsync(tenant, "api/HM/" + route + "?id=" + id), route);
            }
            Assert.All(Rows<T_PF_APPROVE>(tenant), t => Assert.Equal(1, t.APPROVE_STATUS));
            Assert.Equal(FOPreMeetingStatusEnum.Finish, Read<T_HM_CRUCIAL_TASK_ANALYSIS>(tenant, q => q.Single()).IS_PUBLISH);
            // The expected statuses for hazard task, hazard record, plan and result are compared
            // together in one array.
            Assert.Equal(new[] { FOPreMeetingStatusEnum.已审批, FOPreMeetingStatusEnum.Finish, FOPreMeetingStatusEnum.Finish, FOPreMeetingStatusEnum.ENABLED },
                new[] { Read<T_HM_HAZARD_TASK>(tenant, q => q.Single()).STATUS, Read<T_HM_HAZARD_RECORD>(tenant, q => q.Single()).STATUS,
                    Read<T_HM_EVALUATION_PLAN>(tenant, q => q.Single()).STATUS, Read<T_HM_EVALUATE_RESULT>(tenant, q => q.Single()).STATUS });
            // the result's hazards but the qualified one are in the hazard library, a known one updated in place
            var hazards = Rows<T_HM_EVALUATE_RESULT_HAZARD>(tenant).ToDictionary(t => t.NAME);
            // The qualified hazard gets no library link; the added one gets a new library row; the
            // known one keeps its link.
            Assert.Null(hazards["kept"].EVALUATE_HAZARD_ID);
            Assert.Equal(known, hazards["known"].EVALUATE_HAZARD_ID);
            var library = Rows<T_HM_EVALUATE_HAZARD>(tenant);
            // The library must hold exactly two rows, both moved to the Kiln area, while the known
            // row keeps its HAZARD_POSITION.
            Assert.Equal(new[] { hazards["new"].EVALUATE_HAZARD_ID.Value, known }.OrderBy(t => t), library.Select(t => t.ID).OrderBy(t => t));
            Assert.All(library, t => Assert.Equal(area, t.AREA_ID));
            Assert.Equal("Kiln door", library.Single(t => t.ID == known).HAZARD_POSITION);
        }

        [Fact]
        public async Task RiskTaskSignInOfTheRecorderMarksItsDetailDone()
        {
            var (tenant, other, _, _, _) = await PeopleAndStepsAsync();
            var (area, identifying, request, id) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = area, NAME = "Furnace" }));
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = request, NAME = "Yearly" }));
            Seed(tenant, new T_HM_IDENTIFYING { ID = identifying, NAME = "Burns", ORG_ID = Org });
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(id, request, area, identifying, Guid.NewGuid(), Guid.Parse(User), "SaveAndNotify", Guid.Parse(User), other)));
            // Ann is both the recorder and a task user, so her sign-in is expected to mark the
            // single detail dealt (1).
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/UserSignin", new { ID = id }));
            Assert.Equal(1, (int)Read<T_HM_RISK_TASK_DETAIL>(tenant, q => q.Single()).DEAL_STATUS);
        }

        [Fact]
        public async Task RiskTaskApprovalIsFinishedByTheCallBackOrRejectedToItsResponsibleUser()
        {
            var (tenant, other, _, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            var (area, identifying, request, temp) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = area, NAME = "Furnace" }));
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = request, NAME = "Yearly" }));
            Seed(tenant, new T_HM_IDENTIFYING { ID = identifying, NAME = "Burns", ORG_ID = org },
                new T_PF_APPROVE_TEMP { ID = temp, CODE = "HM062", CALLBACK_INTERFACE = "HM/HMRiskTask/PersonalApprove", ORG_ID = org });
            Seed(tenant, new T_PF_APPROVE_TEMP_DETAIL { ID = Guid.NewGuid(), APPROVE_TEMP_ID = temp, NUM = 1, DEFAULT_APPROVE_USER_ID = other, ORG_ID = org });
            var (approved, rejected) = (Guid.NewGuid(), Guid.NewGuid());
            foreach (var id in new[] { approved, rejected })
                Ok(await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(id, request, area, identifying, Guid.NewGuid(), Guid.Parse(User), "SaveAndNotify", other)));
            var approvals = Rows<T_PF_APPROVE>(tenant);
            Assert.Equal(2, approvals.Count);

            Ok(await program.GetAsync(tenant, "api/HM/RiskTask/PersonalApprove?id=" + approved));
            // The call-back moves the approved task to 7, and its approval to status 1.
            Assert.Equal(7, (int)Read<T_HM_RISK_TASK>(tenant, q => q.Single(t => t.ID == approved)).STATUS);
            Assert.Equal(1, Rows<T_PF_APPROVE>(tenant).Single(t => t.DATA_ID == approved).APPROVE_STATUS);

            var approval = approvals.Single(t => t.DATA_ID == rejected);
            var node = Rows<T_PF_APPROVE_DETAIL>(tenant).Single(t => t.APPROVE_ID == approval.ID);
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/RejectUpdate", new { ID = approval.ID, DATA_ID = rejected, Nav_ApproveDetails = new[] { new { ID = node.ID, CONTEXT = "Add the pit" } } }));
            // Rejection sets the task to 5 and sends one HM062 notice back to Ann, the recorder.
            Assert.Equal(5, (int)Read<T_HM_RISK_TASK>(tenant, q => q.Single(t => t.ID == rejected)).STATUS);
            Assert.Single(Rows<T_FM_NOTIFICATION_TASK>(tenant), t => t.SOURCE_DATA_ID == rejected && t.SOURCE_FORMCODE == "HM062" && t.USER_ID == Guid.Parse(User));
            // An unknown approval id must give a failed reply.
            Assert.False((bool)(await program.PostAsync(tenant, "api/HM/RiskTask/RejectUpdate", new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid() }))["IsSuccessful"]);
        }

        [Fact]
        public async Task RiskTaskPagesTheAreasOfTheDepartmentsOfAMineType()
        {
            var (tenant, _, department, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            var mine = Guid.NewGuid();
            var otherDepartment = Guid.NewGuid();
            // The enum holds value 5, and the production unit ties Safety to it. Shaft has
            // MineType 7 and no such link.
            Seed(tenant, new T_FM_ENUMS { ID = mine, NAME = "Open pit", VALUE = 5, ORG_ID = org },
                new T_FM_DEPARTMENT { ID = otherDepartment, NAME = "Shaft", MineType = 7, ORG_ID = org });
            Seed(tenant, new T_FM_DEPARTMENT_PRODUCTION_UNIT { ID = Guid.NewGuid(), DEPARTMENT_ID = department, ENUMS_ID = mine, ORG_ID = org });
            // Pit is in Safety, Shaft top in Shaft, and Road has no department.
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = Guid.NewGuid(), NAME = "Pit", DEPARTMENT_ID = department }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = Guid.NewGuid(), NAME = "Shaft top", DEPARTMENT_ID = otherDepartment }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = Guid.NewGuid(), NAME = "Road" }));
            // The CHECKOBJECT rule sits in a nested group, not in the top rules.
            var page = await program.PostAsync(tenant, "api/HM/RiskTask/OrderPagedAreaMineType", new
            {
                Limit = 10,
                FilterGroup = new { Groups = new[] { new { Rules = new[] { new { Field = "CHECKOBJECT", Operate = 1, Value = "5" } } } } },
            });
            // Filtering on 5 keeps Pit (Safety is linked to value 5) and Road (no department), and
            // drops Shaft top.
            Assert.Equal(new[] { "Pit", "Road" }, ((JArray)page["Data"]).Select(t => (string)t["NAME"]).OrderBy(t => t));
            var all = await program.PostAsync(tenant, "api/HM/RiskTask/OrderPagedAreaMineType", new { Limit = 10 });
            // Without the rule, all three areas are counted.
            Assert.Equal(3, (int)all["TotalCount"]);
        }
        [Fact]
        public async Task JobtaskIdentifyGoesToApprovalIsFinishedByTheCallBackOrRejectedWithItsReason()
        {
            var (tenant, other, _, posts, steps) = await PeopleAndStepsAsync();
            var org = Org;
            var temp = Guid.NewGuid();
            // The HM104 template sends both identifications to approval, with Bob as the one
            // approver.
            Seed(tenant, new T_PF_APPROVE_TEMP { ID = temp, CODE = "HM104", NAME = "Job task identification", CALLBACK_INTERFACE = "HM/HMJobtaskIdentify/BackUpdate", ORG_ID = org });
            Seed(tenant, new T_PF_APPROVE_TEMP_DETAIL { ID = Guid.NewGuid(), APPROVE_TEMP_ID = temp, NUM = 1, DEFAULT_APPROVE_USER_ID = other, ORG_ID = org });
            var approved = Guid.NewGuid();
            var rejected = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(approved, posts, steps, "SaveAndNotify", Guid.Parse(User))));
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/FullUpdate", Identify(rejected, posts, steps, "SaveAndNotify", Guid.Parse(User))));
            var approvals = Rows<T_PF_APPROVE>(tenant);
            Assert.Equal(2, approvals.Count);
            Assert.All(approvals, t => Assert.Equal("HM/HMJobtaskIdentify/BackUpdate", t.CALLBACK_INTERFACE));
            // Ann is the only identifier, so both notices go to Bob, the approver.
            Assert.Equal(2, Rows<T_FM_NOTIFICATION_TASK>(tenant).Count(t => t.USER_ID == other));

            // The call-back is reached through the HM-prefixed controller and moves the record to
            // 7.
            Ok(await program.GetAsync(tenant, "api/HM/HMJobtaskIdentify/BackUpdate?id=" + approved));
            Assert.Equal(7, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single(t => t.ID == approved)).IS_PUBLISH);
            Assert.Equal(1, Rows<T_PF_APPROVE>(tenant).Single(t => t.DATA_ID == approved).APPROVE_STATUS);

            var approval = approvals.Single(t => t.DATA_ID == rejected);
            var node = Rows<T_PF_APPROVE_DETAIL>(tenant).Single(t => t.APPROVE_ID == approval.ID);
            // The node's CONTEXT is the reject reason, and GetEdit must show it on the rejected
            // record.
            Ok(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/RejectUpdate", new
            {
                ID = approval.ID, DATA_ID = rejected,
                Nav_ApproveDetails = new[] { new { ID = node.ID, CONTEXT = "Name the posts" } },
            }));
            // Rejection sets IS_PUBLISH to 5 and APPROVE_STATUS to 2, and sends one notice to Ann.
            Assert.Equal(5, (int)Read<T_HM_JOBTASK_IDENTIFY>(tenant, q => q.Single(t => t.ID == rejected)).IS_PUBLISH);
            Assert.Equal(2, Rows<T_PF_APPROVE>(tenant).Single(t => t.ID == approval.ID).APPROVE_STATUS);
            Assert.Single(Rows<T_FM_NOTIFICATION_TASK>(tenant), t => t.SOURCE_DATA_ID == rejected && t.USER_ID == Guid.Parse(User));
            var edit = (JObject)(await program.PostAsync(tenant, "api/HM/JobtaskIdentify/GetEdit", ById(rejected.ToString())))["Data"];
            Assert.Equal("Name the posts", (string)edit["CONTEXT"]);

            // An unknown approval id must give a failed reply.
            var unknown = await program.PostAsync(tenant, "api/HM/JobtaskIdentify/RejectUpdate", new { ID = Guid.NewGuid(), DATA_ID = Guid.NewGuid() });
            Assert.False((bool)unknown["IsSuccessful"]);
        }
        [Fact]
        public async Task RiskRecordIsConfirmedApprovedRejectedAndSavedWithTheResponsibleUsers()
        {
            var (tenant, other, department, _, _) = await PeopleAndStepsAsync();
            var org = Org;
            var area = Guid.NewGuid();
            var identifying = Guid.NewGuid();
            var request = Guid.NewGuid();
            var type = Guid.NewGuid();
            var role = Guid.NewGuid();
            var temp = Guid.NewGuid();
            Ok(await program.PostAsync(tenant, "api/HM/RiskArea/Update", new { ID = area, NAME = "Furnace" }));
            Ok(await program.PostAsync(tenant, "api/HM/Request/Update", new { ID = request, NAME = "Yearly" }));
            Ok(await program.PostAsync(tenant, "api/HM/RiskType/Update", new { ID = type }));
            Seed(tenant, new T_HM_IDENTIFYING { ID = identifying, NAME = "Burns", ORG_ID = org },
                new T_PF_APPROVAL_ROLE { ID = role, NAME = "Furnace keeper", ORG_ID = org },
                new T_PF_APPROVE_TEMP { ID = temp, CODE = "HM064", CALLBACK_INTERFACE = "HM/HMRiskRecord/PersonalApprove", ORG_ID = org });
            using (var db = Db(tenant))
            {
                db.Set<T_FM_USER>().Single(t => t.ID == other).APPROVE_ROLE_ID = role;
                // The HM064 template has one node approved by Ann, so the record goes to approval
                // once Bob agrees.
                db.Add(new T_PF_APPROVE_TEMP_DETAIL { ID = Guid.NewGuid(), APPROVE_TEMP_ID = temp, NUM = 1, DEFAULT_APPROVE_USER_ID = Guid.Parse(User), ORG_ID = org });
                db.Add(new T_HM_EVALUATE_RISK { ID = Guid.NewGuid(), ORG_ID = org, NAME = "Hot slag", AREA_ID = area, IDENTIFYING_ID = identifying, TYPE_ID = type, DEPARTMENT_LIABLE_ID = department, POST_LIABLE_ID = role });
                db.SaveChanges();
            }
            var task = Guid.NewGuid();
            // The task is saved with publish null, and the sign-in still creates the record.
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/FullUpdate", RiskTask(task, request, area, identifying, Guid.NewGuid(), Guid.Parse(User), null, Guid.Parse(User), other)));
            Ok(await program.PostAsync(tenant, "api/HM/RiskTask/UserSignin", new { ID = task }));
            var record = Read<T_HM_RISK_RECORD>(tenant, q => q.Single()).ID;

            // GetRiskRecord answers true for Bob, who has not dealt yet, and false for Ann, whose
            // row was marked dealt at creation.
            Assert.True((bool)(await AsUser(tenant, HttpMethod.Post, "api/HM/RiskRecord/GetRiskRecord", new { ID = record }, other))["Data"]);
            Assert.False((bool)(await program.PostAsync(tenant, "api/HM/RiskRecord/GetRiskRecord", new { ID = record }))["Data"]);
            var full = (JObject)(await program.PostAsync(tenant, "api/HM/RiskRecord/FullGet", ById(record.ToString())))["Data"];
            Assert.Equal("Hot slag", (string)((JArray)full["Nav_Details"]).Single()["RISK_NAME"]);
            Assert.Equal("Furnace", (string)((JArray)full["Nav_Users"]).Single()["Nav_Area"]["NAME"]);

            // Bob's agreement is expected to move the record into approval and create one approval
            // row for it.
            Ok(await AsUser(tenant, HttpMethod.Post, "api/HM/RiskRecord/PersonalAgree", new { ID = record }, other));
            Assert.Equal((int)FOPreMeetingStatusEnum.审批中, (int)Read<T_HM_RISK_RECORD>(tenant, q => q.Single()).STATUS);
            var approval = Rows<T_PF_APPROVE>(tenant).Single(t => t.DATA_ID == record);
            Ok(await program.GetAsync(tenant, "api/HM/RiskRecord/PersonalApprove?id=" + record));
            Assert.Equal(7, (int)Read<T_HM_RISK_RECORD>(tenant, q => q.Single()).STATUS);

            // The reject carries no approval details, yet it must set the record to 5, reset Bob's
            // row to 0 and notify Ann with a rejection title.
            Ok(await program.PostAsync(tenant, "api/HM/RiskRecord/RejectUpdate", new { ID = approval.ID, DATA_ID = record }));
            Assert.Equal(5, (int)Read<T_HM_RISK_RECORD>(tenant, q => q.Single()).STATUS);
            Assert.Equal(0, (int)Rows<T_HM_RISK_RECORD_USER>(tenant).Single(t => t.USER_ID == other).DEAL_STATUS);
            Assert.Single(Rows<T_FM_NOTIFICATION_TASK>(tenant), t => t.SOURCE_DATA_ID == record && t.SOURCE_FORMCODE == "HM064" && t.USER_ID == Guid.Parse(User) && t.NOTICE_TITLE.Contains("驳回"));

            var detail = Read<T_HM_RISK_RECORD_DETAIL>(tenant, q => q.Single());
            // Builds a resave of the record with one detail; post sets POST_LIABLE_ID, from which
            // the liable user is looked up.
            object Save(Guid? post) => new
            {
                ID = record, ORG_ID = Org, REQUEST_ID = request, NOTE_TAKER_ID = User, TASK_ID = task, PUBLISH = "SaveAndNotify",
                Nav_Details = new[] { new { ID = detail.ID, RECORD_ID = record, AREA_ID = area, TYPE_ID = type, RISK_NAME = "Hot slag", DEPARTMENT_LIABLE_ID = department, POST_LIABLE_ID = post } },
            };
            // With Bob's role as the post, the save is expected to end at 7 and to send Bob an
            // HM063_SHOWPRINT notice.
            Ok(await program.PostAsync(tenant, "api/HM/RiskRecord/FullUpdate", Save(role)));
            Assert.Equal(7, (int)Read<T_HM_RISK_RECORD>(tenant, q => q.Single()).STATUS);
            Assert.Single(Rows<T_FM_NOTIFICATION_TASK>(tenant), t => t.SOURCE_DATA_ID == record && t.USER_ID == other && t.SOURCE_FORMCODE == "HM063_SHOWPRINT");
            // A post that no user holds must be refused with the error message on no responsible
            // user found.
            var missing = await program.PostAsync(tenant, "api/HM/RiskRecord/FullUpdate", Save(Guid.NewGuid()));
            Assert.Equal("未能找到对应责任人！", (string)missing["ErrorMessage"]);
        }
    }
}
