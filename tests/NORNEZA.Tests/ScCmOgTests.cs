/*
 * Drives the emergency-management, agency, related-party and time-setting endpoints of the running
 * program and then checks the stored rows. Each test uses its own migrated tenant and seeds the
 * rows it needs. It posts payloads built from anonymous objects, or JSON returned by an earlier
 * call, and asserts on both the responses and the stored entity sets. Several tests first send an
 * invalid payload and expect a fixed error text, then send a valid one. Checks that use Single
 * over a whole table rely on the tenant holding only what the test itself added.
 */
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.CM;
using NORNEZA.MS.Domain.Entities.OG;

namespace NORNEZA.Tests
{
    /// <summary>
    /// 006's emergency (CM), agency and related-party (OG) and time-setting (PT) jobs through the program.
    /// </summary>
    [Collection("Program")]
    public class ScCmOgTests : ProgramTestBase
    {
        /// <summary>
        /// Id of a second user, kept as a string and parsed where a Guid is needed. In the ability
        /// evaluation it is the only recipient besides the sender, so the single notification task
        /// must belong to it.
        /// </summary>
        private const string Other = "33333333-3333-3333-3333-333333333333";

        /// <summary>
        /// Tests in the "Program" collection share one fixture instance, and xUnit runs them one
        /// after another, not in parallel.
        /// </summary>
        public ScCmOgTests(ProgramFixture program) : base(program)
        {
        }

        [Fact]
        public async Task MaterialLibraryIsCheckedSavedWithFilesAndNotAddedTwice()
        {
            // Every later call and query passes this tenant, so they all see the same tenant's
            // data.
            var tenant = await program.MigratedTenantAsync();
            var type = Guid.NewGuid();
            var department = Guid.NewGuid();
            Seed(tenant, new T_FM_USER { ID = Me, NAME = "Me" });
            // Builds the material-library payload. Both file rows point at the library's own id,
            // so a save must store two file rows under it. All other fields stay the same across
            // calls, so only the id and the name vary.
            object Material(Guid id, string name) => new
            {
                ID = id, NAME = name, MATERIAL_TYPE_ID = type, COUNT = 3, UNIT = "pcs", LOCATION = "Store 1",
                DEPARMTNET_ID = department, USER_ID = Me, ORG_ID = Org,
                Nav_Files = new[] { new { MATERIAL_LIBRARY_ID = id }, new { MATERIAL_LIBRARY_ID = id } },
            };
            // A null name must be refused with the expected validation text before anything is
            // stored.
            Assert.Equal("物资名称不能为空！", await Error(tenant, "api/CM/CMMaterialLibrary/FullUpdate", Material(Guid.NewGuid(), null)));
            var first = Guid.NewGuid();
            // A valid save keeps the submitted COUNT of 3 and both nested file rows.
            await Ok(tenant, "api/CM/CMMaterialLibrary/FullUpdate", Material(first, "Rope"));
            using (var db = Db(tenant))
            {
                Assert.Equal(3, db.Set<T_CM_MATERIAL_LIBRARY>().Single(t => t.ID == first).COUNT);
                // Two rows, not one: the two file entries are not merged even though they carry
                // the same library id.
                Assert.Equal(2, db.Set<T_CM_MATERIAL_LIBRARY_FILE>().Count(t => t.MATERIAL_LIBRARY_ID == first));
            }
            // A new id with the same name and other fields is refused as a repeat of the stored
            // library row.
            Assert.Equal("应急物资库已有该信息，不能重复添加！", await Error(tenant, "api/CM/CMMaterialLibrary/FullUpdate", Material(Guid.NewGuid(), "Rope")));
        }

        [Fact]
        public async Task DrillPlanDraftsThenGoesToApprovalAndApprovedRowsArePaged()
        {
            var tenant = await program.MigratedTenantAsync();
            // The year comes from the clock, so the plan, its trigger times and the later TIME
            // filter all fall in the current year.
            var year = DateTime.Now.Year;
            var plan = Guid.NewGuid();
            // The keys "Fire" and "Fire " differ only by a trailing space. Each detail name gets a
            // fixed id, so resubmitting the plan reuses the same detail ids.
            var ids = new Dictionary<string, Guid> { ["Fire"] = Guid.NewGuid(), ["Fire "] = Guid.NewGuid(), ["Flood"] = Guid.NewGuid() };
            object Detail(string name, string date) => new
            {
                ID = ids[name], PLAN_ID = plan, NAME = name, DRLL_DATE = date, DEPARTMENT_ID = Guid.NewGuid(),
                USER_ID = Guid.NewGuid(), TRIGGER_TIME = year + "-03-01",
            };
            // Plan payload with a fixed plan id. The steps below send STATUS 0 for a draft and
            // STATUS 1 for submitting to approval.
            object Plan(int status, params object[] details) => new { ID = plan, ORG_ID = Org, DEPARTMENT_ID = Guid.NewGuid(), YEAR = year, STATUS = status, Nav_listPlanDetail = details };
            // A draft is accepted even though its detail has no drill date.
            await Ok(tenant, "api/CM/CMDrillPlan/FullUpdate", Plan(0, Detail("Fire", null)));
            // Two names that match once the trailing space is ignored must fail, and the expected
            // text names the first row. Nothing from this call is kept, as the later count of 2
            // listed details shows.
            Assert.Equal("应急演练名称不能重复【行：1】！", await Error(tenant, "api/CM/CMDrillPlan/FullUpdate", Plan(1, Detail("Fire", year + "-03-15"), Detail("Fire ", year + "-04-15"))));
            // The valid submission creates the approval record that is checked below.
            await Ok(tenant, "api/CM/CMDrillPlan/FullUpdate", Plan(1, Detail("Fire", year + "-03-15"), Detail("Flood", year + "-04-15")));
            using (var db = Db(tenant))
            {
                var rows = db.Set<T_CM_DRILL_PLAN_DETAIL>().Where(t => t.PLAN_ID == plan).ToList();
                // The "Fire" detail, sent with a mid-month date, is expected back at the last
                // second of that month: day 15 of month 3 becomes day 31 at 23:59:59.
                Assert.Contains(rows, t => t.DRLL_DATE == new DateTime(year, 3, 31, 23, 59, 59));
                // Exactly one approval row exists for the plan, and the plan points to it through
                // APPROVE_ID.
                Assert.Single(db.Set<T_PF_APPROVE>().Where(t => t.DATA_ID == plan));
                var saved = db.Set<T_CM_DRILL_PLAN>().Single(t => t.ID == plan);
                Assert.NotNull(saved.APPROVE_ID);
                // The plan is set to Archived directly in the stored row, so the listing below
                // sees a finished plan without stepping through approval.
                saved.STATUS = NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus.Archived;
                db.SaveChanges();
            }
            // the user's department is of type 0 and not status 2: only its rows are listed
            var department = Guid.NewGuid();
            Seed(tenant, new T_FM_DEPARTMENT { ID = department, NAME = "Safety", DEPARTMENT_TYPE = 0 },
                new T_FM_USER { ID = Me, NAME = "Me", DEPARTMENT_ID = department });
            // Pages the details with a TIME value in the same year. None is listed yet, because
            // each detail was saved with a random department rather than the user's.
            var paged = await Ok(tenant, "api/CM/CMDrillPlan/DetailOrderPaged", new { Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "TIME", Value = year + "-06-01" } } } });
            Assert.Equal(0, (int)paged["TotalCount"]);
            using (var db = Db(tenant))
            {
                // Moving every detail of the plan into the user's department makes them visible to
                // the same query.
                db.Set<T_CM_DRILL_PLAN_DETAIL>().Where(t => t.PLAN_ID == plan).ToList().ForEach(t => t.DEPARTMENT_ID = department);
                db.SaveChanges();
            }
            paged = await Ok(tenant, "api/CM/CMDrillPlan/DetailOrderPaged", new { Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "TIME", Value = year + "-06-01" } } } });
            // The same query now counts 2, one for each stored detail; the refused "Fire " row
            // never existed.
            Assert.Equal(2, (int)paged["TotalCount"]);
        }

        [Fact]
        public async Task UrgentEventSavesItsListsAndThePlanReportJoinsTheirNames()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            var eventType = Guid.NewGuid();
            var areaA = Guid.NewGuid();
            var areaB = Guid.NewGuid();
            var risk = Guid.NewGuid();
            Seed(tenant, new T_CM_EVENT_TYPE { ID = eventType, NAME = "Fire", ORG_ID = Org },
                new T_CM_COVERAGE_INFLUENCE { ID = areaA, NAME = "A" }, new T_CM_COVERAGE_INFLUENCE { ID = areaB, NAME = "B" },
                new NORNEZA.MS.Domain.Entities.HM.T_HM_RISK_TYPE { ID = risk, NAME = "Burn" });
            // Builds the urgent event. With withAreas false the area list is empty. The one
            // contingency plan is sent with ENABLE_STATUS 1, while the event itself carries 0.
            object Event(bool withAreas) => new
            {
                ID = id, ORG_ID = Org, EVENT_TYPE_ID = eventType, ENABLE_STATUS = 0,
                Nav_ListArearInfluence = withAreas ? new object[] { new { COVERAGE_INFLUENCE_ID = areaA }, new { COVERAGE_INFLUENCE_ID = areaB } } : new object[0],
                Nav_ListEventRiskType = new[] { new { RISK_TYPE_ID = risk } },
                Nav_ListEventContingencyPlan = new[] { new { ID = Guid.NewGuid(), ENABLE_STATUS = 1 } },
            };
            // An event with an empty area list is refused.
            Assert.Equal("请选择预计影响范围！", await Error(tenant, "api/CM/CMUrgentEvent/FullUpdate", Event(false)));
            await Ok(tenant, "api/CM/CMUrgentEvent/FullUpdate", Event(true));
            using (var db = Db(tenant))
            {
                // Both area rows are stored under the event id.
                Assert.Equal(2, db.Set<T_CM_URGENT_AREAR_INFLUENCE>().Count(t => t.URGENT_EVENT_ID == id));
                // submitted as enabled, the plans are enabled too
                Assert.All(db.Set<T_CM_URGENT_EVENT_CONTINGENCY_PLAN>().Where(t => t.URGENT_EVENT_ID == id).ToList(), t => Assert.Equal(0, (int)t.ENABLE_STATUS));
            }
            // The report is asked to include the event navigation. Its single row comes from the
            // one contingency plan sent, and the event's area and risk-type names appear in string
            // fields.
            var report = await Ok(tenant, "api/CM/CMUrgentEvent/OrderPagedReport", new { Limit = 10, Include = new[] { "Nav_UrgentEvent" } });
            var row = ((JArray)report["Data"]).Single();
            // Area names are joined with a full-width comma. They are split and sorted so the
            // check does not depend on their order.
            Assert.Equal(new[] { "A", "B" }, ((string)row["Nav_UrgentEvent"]["AREARINFLUENCE"]).Split('，').OrderBy(t => t));
            Assert.Equal("Burn", (string)row["Nav_UrgentEvent"]["RISKTYPE"]);
            // The report row's own ID is passed as PLANID, and the print data must resolve to the
            // event that row belongs to.
            var print = await Ok(tenant, "api/CM/CMUrgentEvent/GetShowPrint", new { FilterGroup = new { Rules = new[] { new { Field = "PLANID", Value = (string)row["ID"] } } } });
            Assert.Equal(id.ToString(), (string)print["Data"]["ID"]);
        }

        [Fact]
        public async Task AbilityEvaluateIsDraftedFromTheProjectsSentToTheUsersAndConfirmed()
        {
            var tenant = await program.MigratedTenantAsync();
            // With no evaluation projects stored, asking for a new evaluation is refused with a
            // setup hint.
            Assert.Equal("请先配置评估项目表！【系统管理 => 应急管理设置 => 评估项目】", await Error(tenant, "api/CM/CMAbilityEvaluate/GetNew", new { OrgId = Org }));
            // Projects are seeded in content order B then A, so the next assertion proves the
            // draft sorts them by content.
            Seed(tenant, new T_CM_ABILITY_PROJECT { ID = Guid.NewGuid(), EVALUATE_CONTENT = "B" }, new T_CM_ABILITY_PROJECT { ID = Guid.NewGuid(), EVALUATE_CONTENT = "A" },
                new T_FM_USER { ID = Me, NAME = "Me" }, new T_FM_USER { ID = Guid.Parse(Other), NAME = "Li" });
            // The returned draft is edited in place and sent back whole, so its shape is the one
            // FullUpdate accepts.
            var draft = (JObject)(await Ok(tenant, "api/CM/CMAbilityEvaluate/GetNew", new { OrgId = Org }))["Data"];
            var projects = (JArray)draft["Nav_ListProject"];
            Assert.Equal(new[] { "A", "B" }, projects.Select(t => (string)t["Nav_EvaluateProject"]["EVALUATE_CONTENT"]));
            var id = (string)draft["ID"];
            // Every project line gets PLATFORM_TYPE 1 before saving. Both users are given the
            // draft's id as EVALUATE_ID, so the save links them to this evaluation.
            foreach (var project in projects)
                project["PLATFORM_TYPE"] = 1;
            draft["STATUS"] = 1;
            draft["Nav_Users"] = new JArray(JObject.FromObject(new { ID = Guid.NewGuid(), EVALUATE_ID = id, USER_ID = Me }), JObject.FromObject(new { ID = Guid.NewGuid(), EVALUATE_ID = id, USER_ID = Other }));
            await Ok(tenant, "api/CM/CMAbilityEvaluate/FullUpdate", draft);
            // the one who sends it gets no task of its own
            using (var db = Db(tenant))
                Assert.Equal(Guid.Parse(Other), db.Set<T_FM_NOTIFICATION_TASK>().Single(t => t.SOURCE_DATA_ID == Guid.Parse(id)).USER_ID);
            // not rejected: the check audits it
            await Ok(tenant, "api/CM/CMAbilityEvaluate/Check", new { Keyword = id });
            using (var db = Db(tenant))
                Assert.Equal(NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus.Audited, db.Set<T_CM_ABILITY_EVALUATE>().Single(t => t.ID == Guid.Parse(id)).STATUS);
        }

        [Fact]
        public async Task EquipmentSurveyIsOnlyTheFillersAndSignArchivesIt()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            var type = Guid.NewGuid();
            var library = Guid.NewGuid();
            Seed(tenant, new T_FM_USER { ID = Me, NAME = "Me" }, new T_CM_MATERIAL_TYPE { ID = type, NAME = "Mask" },
                new T_CM_MATERIAL_LIBRARY { ID = library, NAME = "Mask", MATERIAL_TYPE_ID = type, USER_ID = Me, COUNT = 1 });
            // Builds the survey payload; its USER_ID decides who may save it. The fill window
            // spans the current time, and the one detail points at the seeded type and library.
            object Survey(Guid user) => new
            {
                ID = id, ORG_ID = Org, USER_ID = user, YEAR = DateTime.Now.Year, STATUS = 0,
                START_TIME = DateTime.Now.AddDays(-1), END_TIME = DateTime.Now.AddDays(5),
                Nav_ListDetail = new[] { new { DEMAND_SURVEY_ID = id, TYPE_ID = type, LIBRARY_ID = library, MATERIAL_NAME = "Mask", NEED_COUNT = 4 } },
            };
            // A survey owned by an unknown user is refused, even though its contents are otherwise
            // the same as the accepted one.
            Assert.Equal("您没有权限操作此表单！", await Error(tenant, "api/CM/CMEquipmentDemandSurvey/FullUpdate", Survey(Guid.NewGuid())));
            await Ok(tenant, "api/CM/CMEquipmentDemandSurvey/FullUpdate", Survey(Me));
            // The ID rule is sent with Operate 1, and the include pulls the detail list into the
            // response.
            var got = await Ok(tenant, "api/CM/CMEquipmentDemandSurvey/GetOrder", new { FilterGroup = new { Rules = new[] { new { Field = "ID", Operate = 1, Value = id.ToString() } } }, Include = new[] { "Nav_ListDetail" } });
            Assert.Equal("Mask", (string)got["Data"]["Nav_ListDetail"][0]["MATERIAL_NAME"]);
            // Signing by keyword moves the survey to Archived and leaves exactly one notification
            // task for it.
            await Ok(tenant, "api/CM/CMEquipmentDemandSurvey/Sign", new { Keyword = id.ToString() });
            // The using declaration keeps the context open until the method ends, covering both
            // assertions.
            using var db = Db(tenant);
            Assert.Equal(NORNEZA.BaseData.Domain.Enums.PF.PFStandardStatus.Archived, db.Set<T_CM_EQUIPMENT_DEMAND_SURVEY>().Single(t => t.ID == id).STATUS);
            Assert.Single(db.Set<T_FM_NOTIFICATION_TASK>().Where(t => t.SOURCE_DATA_ID == id));
        }

        [Fact]
        public async Task AgencyUpdateMakesTheParentABranchAndListsOnlyItsLevels()
        {
            var tenant = await program.MigratedTenantAsync();
            var parent = Guid.NewGuid();
            // The parent is seeded as a leaf at the group level.
            Seed(tenant, new T_FM_USER { ID = Me, NAME = "Me" }, new T_OG_AGENCY { ID = parent, NAME = "Group", IS_LEAF = true, LEVEL = NORNEZA.BaseData.Domain.Enums.FMDepartmentType.Group, ORG_ID = Org });
            var child = Guid.NewGuid();
            // Saves a level-1 child under that parent. The nested user row carries no AGENCY_ID,
            // so the save must fill in the child's id.
            await Ok(tenant, "api/OG/OGAgency/Update", new { ID = child, NAME = "Shop", PARENT_ID = parent, LEVEL = 1, ORG_ID = Org, Nav_Users = new[] { new { USER_ID = Me } } });
            using (var db = Db(tenant))
            {
                // Gaining a child turns the parent's IS_LEAF off.
                Assert.False(db.Set<T_OG_AGENCY>().Single(t => t.ID == parent).IS_LEAF);
                Assert.Equal(child, db.Set<T_OG_AGENCY_USER>().Single().AGENCY_ID);
            }
            // This listing returns only the group-level agency, not the level-1 child saved above.
            var levels = (JArray)(await Ok(tenant, "api/OG/OGAgency/OrderPagedWithOutClassDep", new { }))["Data"];
            Assert.Equal("Group", (string)levels.Single()["NAME"]);
        }

        [Fact]
        public async Task RelatedPartySavesItsNestedListsAndTheEstimateIsDraftedFromItsItems()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            var user = Guid.NewGuid();
            var qualification = Guid.NewGuid();
            var detail = Guid.NewGuid();
            // An agreement whose end lies before its start, used to trip the contract-time check.
            var agreement = new { RELATED_ID = id, TIME = "2026-01-01", END_TIME = "2025-01-01" };
            // Builds a related party with three levels of nested lists. Its users carry
            // insurances, health rows and an empty sign list. It holds the given agreement, plus
            // qualifications whose details each carry a file.
            object Related(object contract) => new
            {
                ID = id, ORG_ID = Org,
                Nav_Users = new[] { new { ID = user, RELATED_ID = id, Nav_Insurances = new[] { new { RELATED_USER_ID = user } }, Nav_Healths = new[] { new { RELATED_USER_ID = user } }, Nav_Signs = new object[0] } },
                Nav_Agreements = new[] { contract },
                Nav_Qualifications = new[] { new { ID = qualification, RELATED_ID = id, Nav_Details = new[] { new { ID = detail, RELATED_QUALIFICATION_ID = qualification, Nav_Files = new[] { new { RELATED_QUALIFICATION_DETAIL_ID = detail } } } } } },
            };
            Assert.Equal("合同结束时间不能为空，且不能早于合同开始时间", await Error(tenant, "api/OG/OGRelated/FullUpdate", Related(agreement)));
            // The same structure with an end after the start is accepted.
            await Ok(tenant, "api/OG/OGRelated/FullUpdate", Related(new { RELATED_ID = id, TIME = "2026-01-01", END_TIME = "2027-01-01" }));
            using (var db = Db(tenant))
            {
                // One row from each nesting depth is checked, down to the file under a
                // qualification detail.
                Assert.Single(db.Set<T_OG_RELATED_USER_INSURANCE>().Where(t => t.RELATED_USER_ID == user));
                Assert.Single(db.Set<T_OG_RELATED_AGREEMENT>().Where(t => t.RELATED_ID == id));
                Assert.Single(db.Set<T_OG_RELATED_QUALIFICATION_DETAIL_FILE>().Where(t => t.RELATED_QUALIFICATION_DETAIL_ID == detail));
            }
            // Two estimate items are seeded under the same ORG_ID that FullGet is asked for.
            Seed(tenant, new T_OG_RELATED_ESTIMATE_ITEM { ID = Guid.NewGuid(), NAME = "Safety", ORG_ID = Org },
                new T_OG_RELATED_ESTIMATE_ITEM { ID = Guid.NewGuid(), NAME = "Quality", ORG_ID = Org });
            // FullGet returns a draft estimate with one detail line per seeded item.
            var draft = (JArray)(await Ok(tenant, "api/OG/OGRelatedEstimate/FullGet", new { OrgId = Org }))["Data"]["Nav_Details"];
            // Names are sorted before comparing because item order is not fixed, while NUM must
            // run 1, 2 in the returned order.
            Assert.Equal(new[] { "Quality", "Safety" }, draft.Select(t => (string)t["Nav_Item"]["NAME"]).OrderBy(t => t));
            Assert.Equal(new[] { 1, 2 }, draft.Select(t => (int)t["NUM"]));
        }

        [Fact]
        public async Task MonthlyTimeSetRunsOnItsDayAndOnlyHealthAndGroupSetsArePaged()
        {
            var tenant = await program.MigratedTenantAsync();
            var id = Guid.NewGuid();
            // Sends a setting with SET_TYPE 3, PLANCHECKFREQUENCY 2, DATA 1 and a RUNSETTIME in
            // the past. The stored run time keeps the 08:30 clock time but moves to day 1 of the
            // current month.
            await Ok(tenant, "api/PT/PTTimeSet/FullUpdate", new { ID = id, ORG_ID = Org, SET_TYPE = 3, PLANCHECKFREQUENCY = 2, DATA = 1, RUNSETTIME = "2020-05-20 08:30:00" });
            var other = Guid.NewGuid();
            // A second setting of type 9 is seeded directly, so the paged query has a row to leave
            // out.
            Seed(tenant, new NORNEZA.MS.Domain.Entities.SC.PT.T_PT_TIME_SET { ID = other, SET_TYPE = (NORNEZA.MS.Domain.Enums.BSTIMESETTYPEEnum)9 });
            using (var db = Db(tenant))
                Assert.Equal(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 8, 30, 0), db.Set<NORNEZA.MS.Domain.Entities.SC.PT.T_PT_TIME_SET>().Single(t => t.ID == id).RUNSETTIME);
            // Only the type-3 setting is listed.
            var paged = await Ok(tenant, "api/PT/PTTimeSet/OrderPagedNew", new { Limit = 10 });
            Assert.Equal(id.ToString(), (string)((JArray)paged["Data"]).Single()["ID"]);
        }

        [Fact]
        public async Task ConfigIsPagedByTheMonthAndDayOfItsTriggerTimes()
        {
            var tenant = await program.MigratedTenantAsync();
            // Two configs whose trigger times differ only in the month.
            Seed(tenant, new T_CM_CONFIG { ID = Guid.NewGuid(), DRILL_PLAN_TRIGGER_TIME = new DateTime(2026, 3, 5) },
                new T_CM_CONFIG { ID = Guid.NewGuid(), DRILL_PLAN_TRIGGER_TIME = new DateTime(2026, 4, 5) });
            // The filter value "3-5" is matched against month and day, so only the month-3, day-5
            // config counts and the year plays no part.
            var paged = await Ok(tenant, "api/CM/CMConfig/OrderPaged", new { Limit = 10, FilterGroup = new { Rules = new[] { new { Field = "DRILL_PLAN_TRIGGER_TIME", Value = "3-5" } } } });
            Assert.Equal(1, (int)paged["TotalCount"]);
        }
    }
}
