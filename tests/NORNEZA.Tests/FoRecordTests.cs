/*
 * Tests the FO controllers' department-scoped full pages, their full reads and cascading full
 * deletes, and the draft save of a crucial license job. Every test starts from a freshly migrated
 * tenant of its own. Setup goes in through the FM and FO update endpoints, or straight into the
 * tenant's SQLite database through SetColumn and the AddUser helper in the other part of this
 * class. Results are read back only through the HTTP API. Calls that must come from a given user
 * and department go through PostAsAsync, which replaces the userid header and adds a departmentId
 * header.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace NORNEZA.Tests
{
    /// <summary>
    /// Part 003 FO: the full reads, deletes and department-scoped pages of its controllers.
    /// </summary>
    public partial class FoTests
    {
        /// <summary>
        /// Posts as the fixture's default caller and fails the test, naming the path, unless the
        /// response's IsSuccessful flag is true. It is used for setup calls whose own result the
        /// test does not inspect further.
        /// </summary>
        private async Task OkAsync(string tenant, string path, object body)
            => Assert.True((bool)(await program.PostAsync(tenant, path, body))["IsSuccessful"], path);

        /// <summary>
        /// Writes one column of one row straight into the tenant database, bypassing the
        /// controllers. Table and column are spliced into the SQL text, so only literal identifiers
        /// from the test may be passed; value and id go as parameters. The id is lower-cased, as
        /// AddRow lower-cases the ids it inserts; a row under another case would not match, and the
        /// update would change nothing without any error.
        /// </summary>
        private void SetColumn(string tenant, string table, string id, string column, object value)
        {
            using var connection = new SqliteConnection(program.TenantConn(tenant));
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "UPDATE " + table + " SET " + column + " = $value WHERE ID = $id";
            // String values are lower-cased so GUID strings such as department ids match the
            // stored form; numbers and other values are passed unchanged.
            command.Parameters.AddWithValue("$value", value is string text ? text.ToLowerInvariant() : value);
            command.Parameters.AddWithValue("$id", id.ToLowerInvariant());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds a tree of Plant over Team plus an unrelated Other, puts one user under Team and
        /// one under Other, and gives each checked record type one row tied to each side. The
        /// caller Me, sending Plant as its department, must see only the Team-side row in every
        /// FullOrderPaged, with Plant as the top department name where it is checked.
        /// </summary>
        [Fact]
        public async Task FullOrderPagedShowsTheRecordsOfTheCallersDepartmentTree()
        {
            var tenant = await program.MigratedTenantAsync();
            // top is Plant, team its child, other a separate root; inside and outside are the
            // users whose records should and should not be visible from Plant.
            string top = Guid.NewGuid().ToString(), team = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            string inside = Guid.NewGuid().ToString(), outside = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = top, ORG_ID = Org, NAME = "Plant", DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = team, ORG_ID = Org, NAME = "Team", PARENT_ID = top, DEPARTMENT_TYPE = 2, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = other, ORG_ID = Org, NAME = "Other", DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            // Me gets a user row but no department is set for it; the scope comes from the
            // departmentId header sent with each page request.
            AddUser(tenant, Me, "Me");
            AddUser(tenant, inside, "Inside");
            AddUser(tenant, outside, "Outside");
            // AddUser inserts only ID, NAME, ORG_ID and zeros for required columns, so the
            // department link is written directly afterwards.
            SetColumn(tenant, "T_FM_USER", inside, "DEPARTMENT_ID", team);
            SetColumn(tenant, "T_FM_USER", outside, "DEPARTMENT_ID", other);
            // The record types reach a department in different ways: CrucialLicenseJob through its
            // applying user, PreOperSch through its own DEPARTMENT_ID, TechDisclosureFrom through
            // the disclosing person.
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/BatchUpdate", new { Data = new[] { new { CODE = "in", APPLY_USER_ID = inside }, new { CODE = "out", APPLY_USER_ID = outside } } });
            await OkAsync(tenant, "api/FO/PreOperSch/BatchUpdate", new { Data = new[] { new { FILE_NAME = "in", DEPARTMENT_ID = team }, new { FILE_NAME = "out", DEPARTMENT_ID = other } } });
            await OkAsync(tenant, "api/FO/TechDisclosureFrom/BatchUpdate", new { Data = new[] { new { CODE = "in", DISCLOSURE_PERSON_ID = inside }, new { CODE = "out", DISCLOSURE_PERSON_ID = outside } } });
            // JobActivityRecord and JobEventRecord carry no user field in the body; each is posted
            // as its user, and the page later reaches the department through the Nav_CreateUser
            // include.
            foreach (var (user, code) in new[] { (inside, "in"), (outside, "out") })
            {
                Assert.True((bool)(await PostAsAsync(tenant, user, "api/FO/JobActivityRecord/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = code }))["IsSuccessful"]);
                Assert.True((bool)(await PostAsAsync(tenant, user, "api/FO/JobEventRecord/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = code }))["IsSuccessful"]);
            }
            // Each pair is a controller name and the single navigation sent as the page's Include;
            // PreOperSch gets an empty Include, since its rows carry DEPARTMENT_ID themselves.
            foreach (var (name, include) in new[] { ("FOCrucialLicenseJob", "Nav_ApplyUser"), ("FOJobActivityRecord", "Nav_CreateUser"), ("FOJobEventRecord", "Nav_CreateUser"), ("FOPreOperSch", null), ("FOTechDisclosureFrom", "Nav_DisclosurePerson") })
            {
                // the user's department, named by the page's include, is what the top department's name is found from
                var page = await PostAsAsync(tenant, Me, "api/FO/" + name + "/FullOrderPaged", new { OrgId = Org, Limit = 10, Include = include == null ? new string[0] : new[] { include } }, top);
                // Exactly one row must come back, because the out row belongs to Other, which lies
                // outside Plant's tree.
                var row = Assert.Single((JArray)page["Data"]);
                // PreOperSch rows have FILE_NAME instead of CODE, hence the fallback between the
                // two fields.
                Assert.True("in" == (string)(row["CODE"] ?? row["FILE_NAME"]), name + row);
                // PARENT_NAME is asserted only for the three types named by this check; for
                // PreOperSch and TechDisclosureFrom the test looks only at which row came back.
                if (name != "FOPreOperSch" && name != "FOTechDisclosureFrom")
                    Assert.True("Plant" == (string)row["PARENT_NAME"], name + row);
            }
            // a department name that no row is under leaves the page empty
            var none = await PostAsAsync(tenant, Me, "api/FO/FOCrucialLicenseJob/FullOrderPaged",
                new { OrgId = Org, Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "PARENT_NAME", Operate = 1, Value = "Other" } } } }, top);
            // The same caller and scope as above, so the empty page comes from the PARENT_NAME
            // rule alone.
            Assert.Empty((JArray)none["Data"]);
        }

        /// <summary>
        /// Company is the parent of Plant and Other, one user sits under each, and each user posts
        /// one JobActivityRecord and one JobEventRecord. With the caller scoped to Company,
        /// filtering by PARENT_NAME must narrow the set before the one-row page is cut. PARENT_NAME
        /// here resolves to Plant or Other, not to Company, the department the caller is scoped to.
        /// </summary>
        [Fact]
        public async Task FullOrderPagedFiltersByTopDepartmentNameBeforePaging()
        {
            var tenant = await program.MigratedTenantAsync();
            string company = Guid.NewGuid().ToString(), plant = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            string inside = Guid.NewGuid().ToString(), outside = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = company, ORG_ID = Org, NAME = "Company", DEPARTMENT_TYPE = 3, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = plant, ORG_ID = Org, NAME = "Plant", PARENT_ID = company, DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            await OkAsync(tenant, "api/FM/Department/Update", new { ID = other, ORG_ID = Org, NAME = "Other", PARENT_ID = company, DEPARTMENT_TYPE = 0, ENABLE_STATUS = 0 });
            AddUser(tenant, inside, "Inside");
            AddUser(tenant, outside, "Outside");
            SetColumn(tenant, "T_FM_USER", inside, "DEPARTMENT_ID", plant);
            SetColumn(tenant, "T_FM_USER", outside, "DEPARTMENT_ID", other);
            // Each record's CODE is set to its user's department name, so the assertion can tell
            // which record a filter found.
            foreach (var (user, code) in new[] { (inside, "Plant"), (outside, "Other") })
            {
                Assert.True((bool)(await PostAsAsync(tenant, user, "api/FO/JobActivityRecord/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = code }))["IsSuccessful"]);
                Assert.True((bool)(await PostAsAsync(tenant, user, "api/FO/JobEventRecord/Update", new { ID = Guid.NewGuid(), ORG_ID = Org, CODE = code }))["IsSuccessful"]);
            }
            // pages of one: whichever record comes first, each name still finds its own record and counts only it
            foreach (var name in new[] { "FOJobActivityRecord", "FOJobEventRecord" })
                foreach (var parent in new[] { "Plant", "Other" })
                {
                    // With Limit 1, a filter applied after paging would leave one of the two names
                    // with the other department's record or with nothing.
                    var page = await PostAsAsync(tenant, Me, "api/FO/" + name + "/FullOrderPaged", new { OrgId = Org, Limit = 1, Include = new[] { "Nav_CreateUser" },
                        FilterGroup = new { Rules = new[] { new { Field = "PARENT_NAME", Operate = 1, Value = parent } } } }, company);
                    Assert.True(parent == (string)Assert.Single((JArray)page["Data"])["CODE"], name + page);
                    // TotalCount counts the filtered set: one row, not both rows of the type.
                    Assert.Equal(1, (int)page["TotalCount"]);
                }
        }

        /// <summary>
        /// Two records, id and kept, get people and details. GetEdit, GetEditOld and FullGet must
        /// all return id's two people and its details sorted by NUM ascending. FullDelete of id
        /// must remove its people and details together with it, while kept and kept's one person
        /// stay.
        /// </summary>
        [Fact]
        public async Task JobActivityRecordIsReadWithItsDetailsInOrderAndDeletedWithThem()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            string id = Guid.NewGuid().ToString(), kept = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FO/JobActivityRecord/BatchUpdate", new { Data = new[] { new { ID = id, CODE = "A-1" }, new { ID = kept, CODE = "A-2" } } });
            // id gets two person rows for the same user; both are stored and both come back from
            // the reads.
            await OkAsync(tenant, "api/FO/JobActivityPerson/BatchUpdate", new { Data = new[] { new { JOB_ACTIVITY_RECORD_ID = id, USER_ID = Me }, new { JOB_ACTIVITY_RECORD_ID = id, USER_ID = Me }, new { JOB_ACTIVITY_RECORD_ID = kept, USER_ID = Me } } });
            // Details are inserted with NUM 2 first, so reading first then second shows the reads
            // sort by NUM and not by insertion order.
            await OkAsync(tenant, "api/FO/JobActivityDetail/BatchUpdate", new { Data = new[] { new { JOB_ACTIVITY_RECORD_ID = id, NUM = 2, SafeConfirmsStr = "second" }, new { JOB_ACTIVITY_RECORD_ID = id, NUM = 1, SafeConfirmsStr = "first" } } });
            foreach (var action in new[] { "GetEdit", "GetEditOld", "FullGet" })
            {
                var record = (await program.PostAsync(tenant, "api/FO/FOJobActivityRecord/" + action, ById(id)))["Data"];
                // On failure the message posts the same read again and prints the whole response
                // next to the action name.
                Assert.True(record?["Nav_JobActivityPerson"] is JArray, action + (await program.PostAsync(tenant, "api/FO/FOJobActivityRecord/" + action, ById(id))));
                Assert.Equal(2, ((JArray)record["Nav_JobActivityPerson"]).Count);
                Assert.Equal(new[] { "first", "second" }, record["Nav_Details"].Select(t => (string)t["SafeConfirmsStr"]));
            }
            // without an id the edit read is refused and the full read finds nothing
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOJobActivityRecord/GetEdit", new { FilterGroup = new { Rules = new object[0] } }))["IsSuccessful"]);
            // With no rules FullGet is not checked for success, only that its Data is absent or a
            // JSON null.
            var nothing = (await program.PostAsync(tenant, "api/FO/FOJobActivityRecord/FullGet", new { FilterGroup = new { Rules = new object[0] } }))["Data"];
            Assert.True(nothing == null || nothing.Type == JTokenType.Null);
            // FullDelete is a GET taking the record id in the query string.
            Assert.True((bool)(await program.GetAsync(tenant, "api/FO/FOJobActivityRecord/FullDelete?id=" + id))["IsSuccessful"]);
            // After the delete only kept remains, together with its single person, and no details
            // at all, since every detail belonged to id.
            Assert.Equal(kept, (string)((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityRecord/Entities", new { }))["Data"]).Single()["ID"]);
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityPerson/Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FO/JobActivityDetail/Entities", new { }))["Data"]);
        }

        /// <summary>
        /// The same pattern for job event records: the old edit read returns id's one person and
        /// its details ordered by NUM, an id-less read is refused, and FullDelete takes the people
        /// and details of id with it.
        /// </summary>
        [Fact]
        public async Task JobEventRecordIsReadWithItsDetailsAndDeletedWithThem()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            string id = Guid.NewGuid().ToString(), kept = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FO/JobEventRecord/BatchUpdate", new { Data = new[] { new { ID = id, CODE = "E-1" }, new { ID = kept, CODE = "E-2" } } });
            await OkAsync(tenant, "api/FO/JobEventPerson/BatchUpdate", new { Data = new[] { new { JOB_EVENT_RECORD_ID = id, USER_ID = Me }, new { JOB_EVENT_RECORD_ID = kept, USER_ID = Me } } });
            await OkAsync(tenant, "api/FO/JobEventDetail/BatchUpdate", new { Data = new[] { new { JOB_EVENT_RECORD_ID = id, NUM = 2, SafeConfirmsStr = "second" }, new { JOB_EVENT_RECORD_ID = id, NUM = 1, SafeConfirmsStr = "first" } } });
            var record = (await program.PostAsync(tenant, "api/FO/FOJobEventRecord/GetEditOld", ById(id)))["Data"];
            // Each record has one person, so a read that also picked up kept's person would fail
            // here.
            Assert.Single((JArray)record["Nav_JobEventPerson"]);
            Assert.Equal(new[] { "first", "second" }, record["Nav_Details"].Select(t => (string)t["SafeConfirmsStr"]));
            // Without an id rule the old edit read fails instead of returning an empty record.
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOJobEventRecord/GetEditOld", new { FilterGroup = new { Rules = new object[0] } }))["IsSuccessful"]);
            Assert.True((bool)(await program.GetAsync(tenant, "api/FO/FOJobEventRecord/FullDelete?id=" + id))["IsSuccessful"]);
            Assert.Equal(kept, (string)((JArray)(await program.PostAsync(tenant, "api/FO/JobEventRecord/Entities", new { }))["Data"]).Single()["ID"]);
            Assert.Single((JArray)(await program.PostAsync(tenant, "api/FO/JobEventPerson/Entities", new { }))["Data"]);
            Assert.Empty((JArray)(await program.PostAsync(tenant, "api/FO/JobEventDetail/Entities", new { }))["Data"]);
        }

        /// <summary>
        /// The old full read of a crucial license job returns its persons and safe confirms; a read
        /// whose ID rule has an empty value is refused; FullDelete removes the job and its persons
        /// and leaves kept with its own person.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobOldReadAndFullDelete()
        {
            var tenant = await program.MigratedTenantAsync();
            AddUser(tenant, Me, "Me");
            string id = Guid.NewGuid().ToString(), kept = Guid.NewGuid().ToString();
            await OkAsync(tenant, "api/FO/CrucialLicenseJob/BatchUpdate", new { Data = new[] { new { ID = id, CODE = "J-1", IS_PUBLISH = 0 }, new { ID = kept, CODE = "J-2", IS_PUBLISH = 0 } } });
            await OkAsync(tenant, "api/FO/CrucialLicensePerson/BatchUpdate", new { Data = new[] { new { CRUCIAL_LICENSE_JOB_ID = id, USER_ID = Me, JOB_DOCUMENT = "C-1" }, new { CRUCIAL_LICENSE_JOB_ID = id, USER_ID = Me, JOB_DOCUMENT = "C-2" }, new { CRUCIAL_LICENSE_JOB_ID = kept, USER_ID = Me, JOB_DOCUMENT = "C-3" } } });
            await OkAsync(tenant, "api/FO/CrucialLicenseSafeConfirm/BatchUpdate", new { Data = new[] { new { CRUCIAL_LICENSE_JOB_ID = id, NUM = 1, NAME = "gas checked" } } });
            var job = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullGetOld", ById(id)))["Data"];
            // The persons' order is not fixed by the read, so the documents are sorted before
            // comparing.
            Assert.Equal(new[] { "C-1", "C-2" }, job["Nav_CrucialLicensePerson"].Select(t => (string)t["JOB_DOCUMENT"]).OrderBy(t => t));
            Assert.Equal("gas checked", (string)job["Nav_SafeConfirms"].Single()["NAME"]);
            Assert.False((bool)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullGetOld", new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = "" } } } }))["IsSuccessful"]);
            Assert.True((bool)(await program.GetAsync(tenant, "api/FO/FOCrucialLicenseJob/FullDelete?id=" + id))["IsSuccessful"]);
            Assert.Equal(kept, (string)((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicenseJob/Entities", new { }))["Data"]).Single()["ID"]);
            // Of the three person rows only C-3, the one on kept, survives the delete.
            Assert.Equal("C-3", (string)((JArray)(await program.PostAsync(tenant, "api/FO/CrucialLicensePerson/Entities", new { }))["Data"]).Single()["JOB_DOCUMENT"]);
        }
        /// <summary>
        /// The new full update saves a draft job with its lists after refusing an end time earlier
        /// than the start; the stored job is unpublished, has the caller as applicant, and returns
        /// its safe confirms ordered by NUM.
        /// </summary>
        [Fact]
        public async Task CrucialLicenseJobFullUpdateNewSavesADraftWithItsLists()
        {
            var tenant = await program.MigratedTenantAsync();
            string worker = Guid.NewGuid().ToString(), monitor = Guid.NewGuid().ToString(), id = Guid.NewGuid().ToString();
            AddUser(tenant, Me, "Me");
            AddUser(tenant, worker, "Worker");
            AddUser(tenant, monitor, "Monitor");
            // a draft's workers come with their job's id
            var job = JObject.FromObject(Job(id, monitor, new { USER_ID = Me, JOB_DOCUMENT = "C-1", CRUCIAL_LICENSE_JOB_ID = id }, new { USER_ID = worker, JOB_DOCUMENT = "C-2", CRUCIAL_LICENSE_JOB_ID = id }));
            // An end an hour before the 08:00 start that Job sets is refused with the expected
            // message.
            job["JOB_END_DATE"] = "2026-12-01 07:00";
            Assert.Equal("作业结束时间必须大于作业开始时间", (string)(await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdateNew", job))["ErrorMessage"]);
            job["JOB_END_DATE"] = "2026-12-01 17:00";
            // The end is now after the start, so the same body is accepted.
            var saved = await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullUpdateNew", job);
            Assert.True((bool)saved["IsSuccessful"], saved.ToString());
            var stored = (await program.PostAsync(tenant, "api/FO/FOCrucialLicenseJob/FullGet", ById(id)))["Data"];
            // IS_PUBLISH 0 marks the stored draft; Me is already lower-case, so lower-casing the
            // stored applicant is enough for the comparison.
            Assert.Equal((0, Me), ((int)stored["IS_PUBLISH"], ((string)stored["APPLY_USER_ID"]).ToLowerInvariant()));
            Assert.Equal(2, ((JArray)stored["Nav_CrucialLicensePerson"]).Count);
            // Job lists the confirms as NUM 2 then NUM 1; they come back as NUM 1 then NUM 2.
            Assert.Equal(new[] { "permit posted", "gas checked" }, stored["Nav_SafeConfirms"].Select(t => (string)t["NAME"]));
        }
    }
}
