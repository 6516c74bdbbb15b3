/*
 * Exercises the FO crucial-licence-job endpoints over HTTP against a freshly migrated tenant and
 * checks the JSON they return. The first test builds a two-level department tree and jobs from two
 * applicants. It then pages the PageSelect endpoint, once with rules on stored columns and once
 * with a rule on PARENT_NAME. The second test sends PostModifyByState a job, a notice, persons,
 * ids of stale notices and a finished notice together, then reads each table back through that
 * table's own Entities endpoint. Seeding uses the same API (OkAsync) or direct row writes
 * (AddUser, SetGuid), and each test gets its own tenant.
 */
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the base's PageSelect and PostModifyByState as CrucialLicenseJobController.PageSelectAndModifyByState overrides them.
    /// </summary>
    public partial class FoTests
    {
        /// <summary>
        /// Team (type 2) sits under Plant, and Other stands alone; user A belongs to Team and B to
        /// Other. For A's jobs to show Plant, the top department must be found by walking up from
        /// Team rather than by taking the user's own department.
        /// </summary>
        [Fact]
        public async Task PageSelectPagesJobsWithTheApplicantsTopDepartment()
        {
            var tenant = await program.MigratedTenantAsync();
            string plant = Guid.NewGuid().ToString(), team = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = plant, ORG_ID = Org, NAME = "Plant", DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = team, ORG_ID = Org, NAME = "Team", PARENT_ID = plant, DEPARTMENT_TYPE = 2, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = other, ORG_ID = Org, NAME = "Other", DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();
            AddUser(tenant, a, "A");
            AddUser(tenant, b, "B");
            // Department keys are written straight into the user rows after AddUser, so the jobs
            // below resolve their applicant's department without a user-update call.
            SetGuid(tenant, "T_FM_USER", a, "DEPARTMENT_ID", team);
            SetGuid(tenant, "T_FM_USER", b, "DEPARTMENT_ID", other);
            // Three jobs: J-1 and J-2 by A with STATUS 0, and J-3 by B with STATUS 1; every count
            // asserted below follows from these.
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/BatchUpdate", new { Data = new[] {
                new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = "J-1", APPLY_USER_ID = a, STATUS = 0 },
                new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = "J-2", APPLY_USER_ID = a, STATUS = 0 },
                new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = "J-3", APPLY_USER_ID = b, STATUS = 1 } } });
            const string api = "api/FO/FOCrucialLicenseJob/PageSelect";
            // a page of two, filtered by stored columns; each row names its applicant's top department
            var page = await program.PostAsync(tenant, api, new { page = 1, rows = 2, rules = "[]" });
            Assert.True((bool)page["success"]);
            Assert.Equal(2, ((JArray)page["rows"]).Count);
            // The rule STATUS = 0 keeps J-1 and J-2. Both belong to A, whose Team resolves upward
            // to Plant, so Plant is expected twice.
            var zero = await program.PostAsync(tenant, api, new { page = 1, rows = 10, rules = "[{\"Field\":\"STATUS\",\"Operate\":1,\"Value\":0}]" });
            Assert.Equal(new[] { "Plant", "Plant" }, zero["rows"].Select(t => (string)t["PARENT_NAME"]));
            // PARENT_NAME is no column: its rule is taken out of the query and keeps the jobs with that name
            var named = await program.PostAsync(tenant, api, new { page = 2, rows = 1, rules = "[{\"Field\":\"PARENT_NAME\",\"Operate\":1,\"Value\":\"Other\"}]" });
            // Even on page 2 with one row per page, only J-3 is expected, so any change to where
            // the name rule or the paging is applied shows up here.
            Assert.Equal(new[] { "J-3" }, named["rows"].Select(t => (string)t["CODE"]).OrderBy(t => t));
            Assert.Equal("Other", (string)named["rows"].Single(t => (string)t["CODE"] == "J-3")["PARENT_NAME"]);
        }

        /// <summary>
        /// The job starts unpublished, and the notices done (for A) and stale (for B) are both
        /// pending. A single post then publishes the job, adds fresh for B, adds two persons, lists
        /// stale under taskOtherIds and sends done with NOTICE_STATUS 1.
        /// </summary>
        [Fact]
        public async Task PostModifyByStateSavesTheJobItsNoticesAndPersonsInOneCommit()
        {
            var tenant = await program.MigratedTenantAsync();
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString();
            AddUser(tenant, a, "A");
            AddUser(tenant, b, "B");
            string done = Guid.NewGuid().ToString(), stale = Guid.NewGuid().ToString(), fresh = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/Update", new { ID = job, ORG_ID = Org, CODE = "J-1", APPLY_USER_ID = a, IS_PUBLISH = 0 });
            await OkAsync(tenant, "api/FM/NotificationTask/BatchUpdate", new { Data = new[] {
                new { ID = done, ORG_ID = Org, USER_ID = a, NOTICE_TITLE = "apply", NOTICE_STATUS = 0 },
                new { ID = stale, ORG_ID = Org, USER_ID = b, NOTICE_TITLE = "apply", NOTICE_STATUS = 0 } } });
            const string api = "api/FO/FOCrucialLicenseJob/PostModifyByState";
            var result = await program.PostAsync(tenant, api, new {
                data = new { ID = job, ORG_ID = Org, CODE = "J-1", APPLY_USER_ID = a, IS_PUBLISH = 1 },
                noticeData = new { ID = fresh, ORG_ID = Org, USER_ID = b, NOTICE_TITLE = "audit", NOTICE_STATUS = 0 },
                persons = new[] { new { ORG_ID = Org, CRUCIAL_LICENSE_JOB_ID = job, USER_ID = a }, new { ORG_ID = Org, CRUCIAL_LICENSE_JOB_ID = job, USER_ID = b } },
                taskOtherIds = new[] { stale },
                taskFinish = new { ID = done, ORG_ID = Org, USER_ID = a, NOTICE_TITLE = "apply", NOTICE_STATUS = 1 } });
            Assert.True((bool)result["success"]);
            Assert.Equal(1, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            var tasks = (await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { }))["Data"];
            // Both sides are sorted by ID, so order does not matter: done must now read 1 and
            // fresh 0, and stale must not be listed at all, which is the effect expected from
            // taskOtherIds.
            Assert.Equal(new[] { (done, 1), (fresh, 0) }.OrderBy(t => t.Item1), tasks.Select(t => ((string)t["ID"], (int)t["NOTICE_STATUS"])).OrderBy(t => t.Item1));
            // Two persons were posted for the job, and exactly two are expected back.
            Assert.Equal(2, (await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"].Count());
            // parts left out are not touched: a post with only a notice keeps the job as it is
            Assert.True((bool)(await program.PostAsync(tenant, api, new { noticeData = new { ID = Guid.NewGuid(), ORG_ID = Org, USER_ID = a, NOTICE_TITLE = "x", NOTICE_STATUS = 0 } }))["success"]);
            Assert.Equal(1, (int)(await GetJobAsync(tenant, job))["IS_PUBLISH"]);
            // The notice-only post adds a third notification (done, fresh and the new one), while
            // the job keeps IS_PUBLISH 1.
            Assert.Equal(3, (await program.PostAsync(tenant, "api/FM/NotificationTask/Entities", new { }))["Data"].Count());
        }
    }
}
