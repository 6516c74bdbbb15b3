/*
 * Walks a fixed list of record controllers through update, paging, read, batch update and delete
 * against one migrated tenant, then checks three refusals. Parent rows that detail records point
 * at are first written straight into the tenant's SQLite database. A route-to-keys map then adds
 * those foreign keys to every payload for its route. Each posting step asserts at once through
 * OkAsync, so the first failing route stops the test, with the path and the response in the
 * message.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.MS.Domain.Entities.OG;
using NORNEZA.MS.Domain.Entities.SE;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 006 root files N to Z: the records controllers through the program's start.
    /// </summary>
    [Collection("Program")]
    public class ScRootNZTests : ProgramTestBase
    {

        /// <summary>
        /// The fixture is handed to the base class; the "Program" collection gives all these tests
        /// one shared fixture.
        /// </summary>
        public ScRootNZTests(ProgramFixture program) : base(program)
        {
        }

        /// <summary>
        /// Posts body and fails the test unless IsSuccessful is true, naming the path and the whole
        /// response. The response is returned for further checks.
        /// </summary>
        private async Task<JObject> OkAsync(string tenant, string path, object body)
        {
            var result = await program.PostAsync(tenant, path, body);
            Assert.True((bool)result["IsSuccessful"], path + ": " + result);
            return result;
        }

        /// <summary>
        /// Posts an empty body to the route's Entities action and returns its Data array.
        /// </summary>
        private async Task<JArray> EntitiesAsync(string tenant, string route)
            => (JArray)(await OkAsync(tenant, route + "/Entities", new { }))["Data"];

        [Fact]
        public async Task RecordsOfEveryControllerAreStoredAndRead()
        {
            var tenant = await program.MigratedTenantAsync();
            // Routes under api/ that get the full cycle; those with an entry in the map below need
            // stored parent rows.
            var routes = new[]
            {
                "BI/NotificationTask", "BI/NotificationTaskNew", "SC/Post", "SC/PostDepost", "OG/RelatedAgreement", "OG/RelatedAgreementFile",
                "OG/Related", "OG/RelatedEstimate", "OG/RelatedEstimateDetail", "OG/RelatedEstimateItem", "OG/RelatedQualification",
                "OG/RelatedQualificationDetail", "OG/RelatedQualificationDetailFile", "OG/RelatedQualificationDetailItem",
                "OG/RelatedQualificationLevel", "OG/RelatedUser", "OG/RelatedUserHealth", "OG/RelatedUserInsurance", "OG/RelatedUserSign",
                "OG/RelatedUserType", "SE/RenewalTrain", "SE/RenewalTrainFile", "BI/RiskLevel1", "BI/RiskLevel2", "CM/RspEstimateCondition",
                "CM/RspEstimateConditions", "CM/RspEstimate", "BI/Runlog", "SE/Seconfig", "SE/SafeSurvey", "SE/SafeSurveyListDepartment",
                "SE/SafeSurveyListFile", "SE/SafeSurveyListPaper", "SE/SafeSurveyListPoint", "SC/StandardCreate", "SC/StandardCreateFile",
                "BI/Summary", "BI/SystemRunSummary", "SE/Test", "SE/TestEnumPoint", "SE/TestListPoint", "SE/TestListPost",
                "SE/ThreeLevelSafeContent", "SE/ThreeLevelSafeEduCard", "SE/ThreeLevelSafeTrainRecord", "SE/ThreeLevelSafeTrainRecordFile",
                "SE/ThreeLevelSafeTrainRecordSignatureFile", "PT/TimeSet", "SE/TrainCheckTypeEnum", "SE/TrainDemandEnum",
                "SE/TrainNotifyContentRel", "SE/TrainNotifyPersons", "BI/TrainPlanCount", "SE/TrainRecord", "SE/TrainRecordFile",
                "SE/TrainRecordPaper", "SE/TrainRecordReport", "SE/TrainTypeEnum", "SE/TrainingEffectEvaluationSurveyResults",
                "SE/TrainingSurveySubject", "CM/UrgentEventContingencyPlan", "CM/UrgentEventRiskType",
            };
            // Detail records need their parent rows (the database checks the keys).
            Guid estimate = Guid.NewGuid(), item = Guid.NewGuid(), rsp = Guid.NewGuid(), urgent = Guid.NewGuid(), related = Guid.NewGuid(),
                agreement = Guid.NewGuid(), qualification = Guid.NewGuid(), detail = Guid.NewGuid(), user = Guid.NewGuid(), train = Guid.NewGuid(), card = Guid.NewGuid(),
                person = Guid.NewGuid(), notify = Guid.NewGuid(), record = Guid.NewGuid(), survey = Guid.NewGuid(),
                dep = Guid.NewGuid(), safe = Guid.NewGuid(), point = Guid.NewGuid();
            // MesEntityBase as the array type lets rows of different tables go into one AddRange
            // and one SaveChanges.
            using (var db = new EfDbContext(new DbContextOptionsBuilder<EfDbContext>().UseSqlite(program.TenantConn(tenant)).Options))
            {
                db.AddRange(new MesEntityBase[]
                {
                    new T_OG_RELATED_ESTIMATE { ID = estimate }, new T_OG_RELATED_ESTIMATE_ITEM { ID = item },
                    new T_CM_RSP_ESTIMATE { ID = rsp }, new T_CM_URGENT_EVENT { ID = urgent }, new T_OG_RELATED { ID = related },
                    new T_OG_RELATED_AGREEMENT { ID = agreement, RELATED_ID = related }, new T_OG_RELATED_QUALIFICATION { ID = qualification, RELATED_ID = related },
                    new T_OG_RELATED_QUALIFICATION_DETAIL { ID = detail, RELATED_QUALIFICATION_ID = qualification }, new T_OG_RELATED_USER { ID = user, RELATED_ID = related },
                    new T_SE_THREE_LEVEL_SAFE_EDU_CARD { ID = card }, new T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD { ID = train, EDU_CARD_ID = card },
                    new NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER { ID = person, NAME = "Li" }, new T_SE_TRAIN_NOTIFY { ID = notify },
                    new T_SE_TRAIN_RECORD { ID = record, NOTIFY_ID = notify }, new T_SE_TRAINING_EFFECT_EVALUATION_SURVEY { ID = survey },
                    new NORNEZA.BaseData.Domain.Entities.FM.T_FM_DEPARTMENT { ID = dep, NAME = "Shop" }, new T_SE_SAFE_SURVEY { ID = safe, LAUNCH_USER_ID = person },
                    new T_SE_TEST_ENUM_POINT { ID = point, NAME = "Fire" },
                });
                db.SaveChanges();
            }
            // Foreign-key fields for each route, pointing at the rows just stored; routes not
            // listed are sent with only an ID.
            var parents = new Dictionary<string, object>
            {
                ["OG/RelatedEstimateDetail"] = new { ESTIMATE_ID = estimate, ITEM_ID = item },
                ["CM/RspEstimateConditions"] = new { ESTIMATE_ID = rsp },
                ["CM/UrgentEventContingencyPlan"] = new { URGENT_EVENT_ID = urgent },
                ["CM/UrgentEventRiskType"] = new { URGENT_EVENT_ID = urgent },
                ["OG/RelatedAgreement"] = new { RELATED_ID = related },
                ["OG/RelatedQualification"] = new { RELATED_ID = related },
                ["OG/RelatedUser"] = new { RELATED_ID = related },
                ["OG/RelatedAgreementFile"] = new { RELATED_AGREEMENT_ID = agreement },
                ["OG/RelatedQualificationDetail"] = new { RELATED_QUALIFICATION_ID = qualification },
                ["OG/RelatedQualificationDetailFile"] = new { RELATED_QUALIFICATION_DETAIL_ID = detail },
                ["OG/RelatedUserHealth"] = new { RELATED_USER_ID = user },
                ["OG/RelatedUserInsurance"] = new { RELATED_USER_ID = user },
                ["OG/RelatedUserSign"] = new { RELATED_USER_ID = user },
                ["SE/ThreeLevelSafeTrainRecordFile"] = new { TRAIN_RECORD_ID = train },
                ["SE/ThreeLevelSafeTrainRecordSignatureFile"] = new { TRAIN_RECORD_ID = train },
                ["SE/ThreeLevelSafeTrainRecord"] = new { EDU_CARD_ID = card },
                ["SE/RenewalTrain"] = new { USER_ID = person },
                ["SE/TrainNotifyContentRel"] = new { NOTIFY_ID = notify, POINT_ID = point },
                ["SE/SafeSurvey"] = new { LAUNCH_USER_ID = person },
                ["SE/SafeSurveyListDepartment"] = new { DEPARTMENT_ID = dep },
                ["SE/SafeSurveyListPaper"] = new { SAFE_ID = safe },
                ["SE/TrainNotifyPersons"] = new { NOTIFY_ID = notify, USER_ID = person },
                ["SE/TrainRecord"] = new { NOTIFY_ID = notify },
                ["SE/TrainRecordFile"] = new { RECORD_ID = record },
                ["SE/TrainRecordPaper"] = new { RECORD_ID = record },
                ["SE/TrainingEffectEvaluationSurveyResults"] = new { TRAINING_EFFECT_EVALUATION_SURVEY_ID = survey },
            };
            // Each route gets three fresh ids, and the steps below return its table to the count
            // it started with.
            foreach (var name in routes)
            {
                var route = "api/" + name;
                var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
                // Copies the route's keys into a new JObject if it has any, then sets ID, so each
                // call gets its own object.
                JObject Record(Guid id)
                {
                    var record = parents.TryGetValue(name, out var keys) ? JObject.FromObject(keys) : new JObject();
                    record["ID"] = id;
                    return record;
                }
                // The seeded parents may already have rows in this table, so counts are relative:
                // for OG/RelatedEstimate the seeded estimate makes this 1.
                var before = (await EntitiesAsync(tenant, route)).Count;
                await OkAsync(tenant, route + "/Update", Record(ids[0]));
                await OkAsync(tenant, route + "/Update", Record(ids[1]));
                // TotalCount counts all stored rows, while Limit 10 only caps the page.
                Assert.Equal(before + 2, (int)(await OkAsync(tenant, route + "/Paged", new { Limit = 10 }))["TotalCount"]);
                // Limit 1 must cap the page at one row, although at least two exist.
                Assert.Single((JArray)(await OkAsync(tenant, route + "/OrderPaged", new { Limit = 1 }))["Data"]);
                Assert.Equal(before + 2, ((JArray)(await OkAsync(tenant, route + "/OrderEntities", new { }))["Data"]).Count);
                Assert.Equal(ids[1].ToString(), (string)(await OkAsync(tenant, route + "/Get", ById(ids[1])))["Data"]["ID"]);
                // A third record through BatchUpdate brings the count to before plus 3.
                await OkAsync(tenant, route + "/BatchUpdate", new { Data = new[] { Record(ids[2]) } });
                Assert.Equal(before + 3, (await EntitiesAsync(tenant, route)).Count);
                // Delete and BatchDelete are GET calls with ids in the query string. They go
                // through GetAsync, so their success is asserted here rather than by OkAsync.
                Assert.True((bool)(await program.GetAsync(tenant, route + "/Delete?id=" + ids[0]))["IsSuccessful"], route);
                Assert.True((bool)(await program.GetAsync(tenant, route + "/BatchDelete?ids=" + ids[1] + "," + ids[2]))["IsSuccessful"], route);
                // Deleting one id, then two in a batch, brings the table back to its starting
                // count.
                Assert.Equal(before, (await EntitiesAsync(tenant, route)).Count);
            }
            // A record that isn't there can't be deleted, nor one named by no id at all.
            Assert.False((bool)(await program.GetAsync(tenant, "api/SE/TrainRecord/Delete?id=" + Guid.NewGuid()))["IsSuccessful"]);
            Assert.False((bool)(await program.GetAsync(tenant, "api/OG/RelatedUser/BatchDelete?ids=not-an-id"))["IsSuccessful"]);
            // A detail whose parent isn't stored is refused.
            var orphan = await program.PostAsync(tenant, "api/OG/RelatedEstimateDetail/Update", new { ID = Guid.NewGuid(), ESTIMATE_ID = Guid.NewGuid(), ITEM_ID = item });
            Assert.False((bool)orphan["IsSuccessful"]);
        }
    }
}
