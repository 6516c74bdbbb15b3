/*
 * Tests the lookups a crucial licence job draws on: job-name lists filtered by enabled links,
 * importance and an optional "minetype" header, an analysis detail, people drawn from users or
 * related units, and certificates drawn from renewals or related users. Each test seeds HM, OG or
 * SE rows through the API, then reads the FOCrucialLicenseJob lookup endpoints and compares sorted
 * name or code lists. The helper sends the same paged body with an extra header, so that header
 * filtering can be checked against the unfiltered call.
 */
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the pick lists a crucial licence job is filled from (job names, analysis, people, certificates).
    /// </summary>
    public partial class FoTests
    {
        /// <summary>
        /// Builds the request through program.Request, adds the minetype header, sends it on
        /// program.Client and parses the body as JSON without checking the status code.
        /// </summary>
        private async Task<JObject> PostWithMineTypeAsync(string tenant, string path, object body, string mineType)
        {
            var request = program.Request(HttpMethod.Post, tenant, path, body);
            // The values used, "10" and "20", match the MineType of the seeded links.
            request.Headers.Add("minetype", mineType);
            var response = await program.Client.SendAsync(request);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task JobNameListsOfferTheEnabledStepsWithAnAnalysis()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            string hot = Guid.NewGuid().ToString(), climb = Guid.NewGuid().ToString(), idle = Guid.NewGuid().ToString(), link = Guid.NewGuid().ToString();
            // All three steps are enabled. Idle drops out only because its single link has STATUS
            // 1.
            await OkAsync(tenant, "api/HM/OperationStep/BatchUpdate", new { Data = new[] { new { ID = hot, NAME = "Hot work", STATUS = 0 }, new { ID = climb, NAME = "Climbing", STATUS = 0 }, new { ID = idle, NAME = "Idle", STATUS = 0 } } });
            // Hot's link is important, MineType 10 and AUDIT_LEVEL 2. Climb's link is not
            // important and has MineType 20. Idle's link is disabled.
            await OkAsync(tenant, "api/HM/OperationLink/BatchUpdate", new { Data = new[] {
                new { ID = link, OPERATION_STEP_ID = hot, STATUS = 0, IS_IMPORTANT = 1, MineType = 10, AUDIT_LEVEL = 2 },
                new { ID = Guid.NewGuid().ToString(), OPERATION_STEP_ID = climb, STATUS = 0, IS_IMPORTANT = 0, MineType = 20, AUDIT_LEVEL = 1 },
                new { ID = Guid.NewGuid().ToString(), OPERATION_STEP_ID = idle, STATUS = 1, IS_IMPORTANT = 1, MineType = 10, AUDIT_LEVEL = 1 } } });
            // Both safe confirms hang off hot's link, so they form the Nav_SafeConfirms of hot's
            // analysis.
            await OkAsync(tenant, "api/HM/OperationTaskSafeConfirm/BatchUpdate", new { Data = new[] { new { OPERATION_LINK_ID = link, CODE = "1", NAME = "gas checked", NUM = 1 }, new { OPERATION_LINK_ID = link, CODE = "2", NAME = "fire watch", NUM = 2 } } });
            var page = new { OrgId = Org, Limit = 10 };
            var all = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetNameList", page);
            // With no header, both steps that have an enabled link are listed.
            Assert.Equal(new[] { "Climbing", "Hot work" }, all["Data"].Select(t => (string)t["NAME"]).OrderBy(t => t));
            Assert.Equal(new[] { "Climbing", "Hot work" }, (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetNameListMobile", page))["Data"].Select(t => (string)t["NAME"]).OrderBy(t => t));
            // the caller's mine types narrow the list
            Assert.Equal("Hot work", (string)(await PostWithMineTypeAsync(tenant, "api/FO/FOCrucialLicenseJob/GetNameList", page, "10"))["Data"].Single()["NAME"]);
            // Header "20" keeps only climb, whose link has MineType 20.
            Assert.Equal("Climbing", (string)(await PostWithMineTypeAsync(tenant, "api/FO/FOCrucialLicenseJob/GetNameListMobile", page, "20"))["Data"].Single()["NAME"]);
            // only important steps (or ones with a work permit type) need a licence
            Assert.Equal("Hot work", (string)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetNameListYL", page))["Data"].Single()["NAME"]);
            // Keyword is the step id, and the detail carries the link's AUDIT_LEVEL 2 and its safe
            // confirms.
            var detail = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzeDetail", new { Keyword = hot }))["Data"];
            Assert.Equal(2, (int)detail["AUDIT_LEVEL"]);
            Assert.Equal(new[] { "fire watch", "gas checked" }, detail["Nav_SafeConfirms"].Select(t => (string)t["NAME"]).OrderBy(t => t));
            // no step named: an empty analysis
            var empty = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzeDetail", new { Keyword = "" }))["Data"];
            // An empty keyword still returns a Data object, with AUDIT_LEVEL 0.
            Assert.Equal(0, (int)empty["AUDIT_LEVEL"]);
        }

        [Fact]
        public async Task AnalysisPeopleAndCertificatesComeFromUsersRelatedUnitsAndRenewals()
        {
            var tenant = await program.MigratedTenantAsync();
            string b = Guid.NewGuid().ToString(), related = Guid.NewGuid().ToString(), outsider = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, b, "B");
            // One related unit with two related users, whose certificate fields feed the
            // outsourced lookups.
            await OkAsync(tenant, "api/OG/Related/Update", new { ID = related, ORG_ID = Org, NAME = "Contractor" });
            await OkAsync(tenant, "api/OG/RelatedUser/BatchUpdate", new { Data = new[] {
                new { ID = outsider, RELATED_ID = related, NAME = "Outsider", CERTIFICATE_NAME = "Welder", CERTIFICATE_NUMBER = "W-7" },
                new { ID = Guid.NewGuid().ToString(), RELATED_ID = related, NAME = "Helper", CERTIFICATE_NAME = "None", CERTIFICATE_NUMBER = "-" } } });
            // Renewal rows: b has two certificates and the default user has one, which makes three
            // in total.
            await OkAsync(tenant, "api/SE/RenewalTrain/BatchUpdate", new { Data = new[] {
                new { USER_ID = b, CERTIFICATE_NAME = "Electrician", CERTIFICATE_CODE = "E-1" },
                new { USER_ID = b, CERTIFICATE_NAME = "Crane", CERTIFICATE_CODE = "C-1" },
                new { USER_ID = Me, CERTIFICATE_NAME = "Driver", CERTIFICATE_CODE = "D-1" } } });
            // Builds a paged body where each (field, value) pair becomes an equality rule (Operate
            // 1). Called with no pairs, it applies no filter.
            object Rules(params (string field, string value)[] rules) => new { OrgId = Org, Limit = 10, FilterGroup = new { Rules = rules.Select(r => new { Field = r.field, Operate = 1, Value = r.value }).ToArray() } };
            // Unfiltered, the people are the two users added above.
            Assert.Equal(2, (int)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePerson", Rules()))["TotalCount"]);
            // IS_OUTSOURCE "true" plus RELATED_ID switches the source to that unit's related
            // users.
            var outsiders = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePerson", Rules(("IS_OUTSOURCE", "true"), ("RELATED_ID", related)));
            Assert.Equal(new[] { "Helper", "Outsider" }, outsiders["Data"].Select(t => (string)t["NAME"]).OrderBy(t => t));
            // not outsourced: the users again
            Assert.Equal(2, ((JArray)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePerson", Rules(("IS_OUTSOURCE", "false"), ("RELATED_ID", related))))["Data"]).Count);
            // Filtering by a user id returns that user's renewal certificates.
            var own = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePersonCertificate", Rules(("USER_ID", b)));
            Assert.Equal(new[] { "Crane", "Electrician" }, own["Data"].Select(t => (string)t["CERTIFICATE_NAME"]).OrderBy(t => t));
            var theirs = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePersonCertificate", Rules(("USER_ID", outsider)));
            // For a related user, CERTIFICATE_NUMBER comes back as CERTIFICATE_CODE.
            Assert.Equal("W-7", (string)theirs["Data"].Single()["CERTIFICATE_CODE"]);
            // Unfiltered, the count equals the three renewal rows.
            Assert.Equal(3, ((JArray)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetAnalyzePersonCertificate", Rules()))["Data"]).Count);
            // Keyword is b's id, and only b's two renewal codes come back.
            Assert.Equal(new[] { "C-1", "E-1" }, (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetRenewal", new { OrgId = Org, Keyword = b }))["Data"].Select(t => (string)t["CERTIFICATE_CODE"]).OrderBy(t => t));
            // a keyword that is not a user id is refused
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/GetRenewal", new { OrgId = Org, Keyword = "B" }))["IsSuccessful"]);
        }
    }
}
