/*
 * Serves dashboard statistics over HTTP POST. Each action reads one organization's entities
 * through the base controller's GetEntities and GetCount helpers, aggregates them with LINQ
 * counts, and returns chart-shaped objects declared as nested classes here. Most actions take the
 * organization from KeywordFilter.GetOrgId(); PreShiftMeetingCount instead maps the Tenant request
 * header through getOrgIdByTenant. In the risk actions, LEVEL1..LEVEL4 hold the Major, Large,
 * General and Lower counts of EvaluateLevelEnum, and several lists pass through SortByTotal, which
 * reorders and trims a PerformanceModel in place. savesouceDepartment writes data: it fills
 * SOURCE_DEPARTMENT_ID, and getRiskData and getRiskPerformanceData only count rows where that
 * field is set.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using System.Collections.Generic;
using System;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Migrations;
using System.Runtime.InteropServices;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Security.Policy;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SE;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// All routes below are relative to api/BI/BIController. The entity type given as the base
    /// controller's generic argument is not queried by any action here.
    /// </summary>
    [Route("api/BI/BIController")]
    public class BIController : NORNEZAApiController<NORNEZA.BaseData.Domain.Entities.FM.T_FM_WORK_TICKET_COMPLETION>
    {


        /// <summary>
        /// Builds a dimensions/source dataset with one row per team, taken from
        /// department-completion records whose FORM_NAME equals the fixed form-name literal. The
        /// organization comes from the Tenant header.
        /// </summary>
        [HttpPost]
        [Route("PreShiftMeetingCount")]
        public GoViewDataReturn PreShiftMeetingCount(string param)
        {
            // The Tenant header value goes through a fixed lookup table. A code outside that table
            // leaves the organization at the default that getOrgIdByTenant starts with.
            var orgId = this.getOrgIdByTenant(Request.Headers["Tenant"]);
            // Code 200 and an empty msg are set up front and nothing below changes them, so an
            // empty result comes back in the same envelope.
            GoViewDataReturn goViewData = new GoViewDataReturn
            {
                msg = "",
                code = 200
            };

            // Filters on the form name and the tenant's organization. No ordering is applied here,
            // so rows keep the order GetEntities yields.
            var query = this.GetEntities<NORNEZA.BaseData.Domain.Entities.FM.T_FM_DEPARTMENT_COMPLETION>(t => t.FORM_NAME== "班前会议",new BaseFilter(orgId));

            EchartsDataset echartsDataset = new EchartsDataset();
            // These column headers are the same strings as addItem's property names, so each
            // serialized row's keys line up with the dimensions. Renaming one side without the
            // other breaks that pairing.
            echartsDataset.dimensions =new string[]{ "班组名称", "待办", "总数" };
            echartsDataset.source = new List<Object>();
            // Each completion record becomes one row. With no matching records, source stays an
            // empty list rather than null.
            foreach (var item in query)
            {
                addItem additem = new addItem
                {
                    班组名称 = item.TEAM_NAME,
                    待办 = item.WAITTING_COUNT,
                    总数 = item.TOTAL_COUNT,
                };
                echartsDataset.source.Add(additem);
            }
            goViewData.data = echartsDataset;
            return goViewData;
        }
        /// <summary>
        /// Maps a tenant code to a fixed organization id by exact, case-sensitive string
        /// comparison. The first match wins, and codes not listed fall through to the value set
        /// before the chain. Tenant is dereferenced by Equals, so it must be non-null.
        /// </summary>
        private Guid getOrgIdByTenant(String Tenant)
        {
            Guid orgId = Guid.Empty;
            if (Tenant.Equals("0001"))
            {
                orgId = Guid.Parse("b043b28b-bbc3-c452-6052-4fba1457abfa");
            }
            else if (Tenant.Equals("A0000024"))
            {
                orgId = Guid.Parse("d9871ba8-0eec-9e4a-bb87-7d5a540d8913");
            }
            else if (Tenant.Equals("A0000025"))
            {
                orgId = Guid.Parse("8b3c41aa-51b1-7ce9-1879-248a038c1b5c");
            }
            else if (Tenant.Equals("0002"))
            {
                orgId = Guid.Parse("8f1cf418-8bf3-ea3f-7a6d-fc5d61247008");
            }
            return orgId;
        }
        /// <summary>
        /// Envelope returned to the chart front end: code and msg carry the status and data carries
        /// the payload, here an EchartsDataset.
        /// </summary>
        public class GoViewDataReturn
        {
            public int code { get; set; }
            public int count { get; set; }
            public string msg { get; set; }
            public object data { get; set; }
        }
        /// <summary>
        /// Dataset in the dimensions/source layout: dimensions names the columns, and each source
        /// entry is one row object whose keys are those names.
        /// </summary>
        public class EchartsDataset
        {
            public string[] dimensions { get; set; }
            public List<Object> source { get; set; }
        }
        /// <summary>
        /// One row of the pre-shift meeting dataset. Its property names double as the JSON keys
        /// matched against EchartsDataset.dimensions.
        /// </summary>
        public class addItem
        {
            public string 班组名称 { get; set; }
            public int 待办 { get; set; }
            public int 总数 { get; set; }
        }
        /// <summary>
        /// Counts users of the filter's organization whose ENABLE_STATUS is 0. SafeExecute turns
        /// the returned int into the JsonActionResult.
        /// </summary>
        [HttpPost]
        [Route("userCount")]
        public JsonActionResult<int> userCount([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var count = GetCount<NORNEZA.BaseData.Domain.Entities.FM.T_FM_USER>(t => t.ENABLE_STATUS == 0, new BaseFilter(filter.GetOrgId()));
                return count;
            });
        }

        /// <summary>
        /// Back-fills SOURCE_DEPARTMENT_ID on active risk evaluations that have a liable department
        /// but no source department yet, by walking up the liable department's parent chain
        /// according to its DEPARTMENT_TYPE. Only rows whose source department is still null are
        /// selected, so a rerun picks up only rows still lacking it. Returns true after the batch
        /// update call.
        /// </summary>
        [HttpPost]
        [Route("savesouceDepartment")]
        public JsonActionResult<bool> savesouceDepartment([FromBody] KeywordFilter filter)
        {
            
            return SafeExecute(() =>
            {
                var search = new BaseFilter(filter.GetOrgId());
                // Loads the liable department together with two parent levels, which the type-2
                // branch below dereferences.
                search.Include = new string[] { "Nav_DepartmentLiable.Nav_Parent.Nav_Parent" };
                var all = GetEntities<T_HM_EVALUATE_RISK>(t=>t.STATUS==0&&t.DEPARTMENT_LIABLE_ID!=null&&t.SOURCE_DEPARTMENT_ID==null,search);

                foreach (var item in all)
                {
                    // Type 2 maps to the grandparent, type 1 to the parent and type 0 to the
                    // department itself. For example, a type-2 liable department whose parent's
                    // parent has ID X gets SOURCE_DEPARTMENT_ID = X. Any other type leaves the
                    // field null.
                    if (item.Nav_DepartmentLiable.DEPARTMENT_TYPE == 2)
                    {
                        item.SOURCE_DEPARTMENT_ID = item.Nav_DepartmentLiable.Nav_Parent.Nav_Parent.ID;
                    }
                    if (item.Nav_DepartmentLiable.DEPARTMENT_TYPE == 1)
                    {
                        item.SOURCE_DEPARTMENT_ID = item.Nav_DepartmentLiable.Nav_Parent.ID;
                    }
                    if (item.Nav_DepartmentLiable.DEPARTMENT_TYPE == 0)
                    {
                        item.SOURCE_DEPARTMENT_ID = item.DEPARTMENT_LIABLE_ID;
                    }

                    // Drops the loaded department graph from the entity, so only the risk row
                    // itself is handed to the batch update.
                    item.Nav_DepartmentLiable = null;
                }
                // The whole modified list goes to BantchUpdateEntityNoCommit in one call, made
                // inside the UnifiedCommit delegate.
                UnifiedCommit(()=>{
                    BantchUpdateEntityNoCommit(all);   
                });
                
                return true;
            });
        }
        /// <summary>
        /// Builds the risk overview: counts by evaluation level for each top-level department,
        /// counts per area, month-end running totals for risks and hazards, and overall totals.
        /// Every risk figure is counted over the same filtered sequence, query.
        /// </summary>
        [HttpPost]
        [Route("getRiskData")]
        public JsonActionResult<riskData> getRiskData([FromBody] KeywordFilter filter)
        {

            return SafeExecute(() =>
            {
                var search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "AREA_ID", "Nav_Area.NAME", "EVALUATE_LEVEL", "Nav_SourceDepartment.NAME", "CREATE_TIME" };

                IEnumerable<T_HM_EVALUATE_RISK> query = null;

                // Only active risks (STATUS 0) that already have a source department are counted.
                // Rows that savesouceDepartment has not filled are therefore left out of every
                // figure below.
                query = GetEntities<T_HM_EVALUATE_RISK>(t => t.STATUS == 0&&t.SOURCE_DEPARTMENT_ID!=null, search);
                // A fresh BaseFilter is built for each entity because SelectField differs. The
                // five measure queries below share one filter because each selects only NAME.
                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "CREATE_TIME" };
                // Hazards feed only the time series and the hazard total, so CREATE_TIME is the
                // only field selected.
                var hazardQuery = GetEntities<T_HM_EVALUATE_HAZARD>(t => t.STATUS == 0, search);

                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "NAME" };
                // Each measure table contributes its number of distinct NAME values. Distinctness
                // is per table, so a name that appears in two tables is counted twice in
                // MEASURESTOTALCOUNT.
                var managementcount = GetEntities<T_HM_MANAGEMENT_MEASURES>(t => t.IS_DELETED == false, search).Select(t => t.NAME).Distinct().Count();
                var individualcount = GetEntities<T_HM_INDIVIDUAL_MEASURES>(t => t.IS_DELETED == false, search).Select(t => t.NAME).Distinct().Count();
                var educationcount = GetEntities<T_HM_EDUCATION_MEASURES>(t => t.IS_DELETED == false, search).Select(t => t.NAME).Distinct().Count();
                var emergencycount = GetEntities<T_HM_EMERGENCY_MEASURES>(t => t.IS_DELETED == false, search).Select(t => t.NAME).Distinct().Count();
                var engineeringcount = GetEntities<T_HM_ENGINEERING_MEASURES>(t => t.IS_DELETED == false, search).Select(t => t.NAME).Distinct().Count();

                // Only DEPARTMENT_TYPE 0 departments get a row, and each one is included even when
                // all four of its counts are zero.
                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 0, new BaseFilter(filter.GetOrgId()));

                riskData riskData = new riskData();
                List<riskLevelCountModel> riskLevelCounts = new List<riskLevelCountModel>();
                List<areaCountModel> areaCounts = new List<areaCountModel>();
                List<dateCountModel> dateCounts = new List<dateCountModel>();
                foreach (var department in departments)
                {
                    riskLevelCountModel riskLevelCountModel = new riskLevelCountModel();
                    riskLevelCountModel.NAME = department.NAME;
                    // LEVEL1..LEVEL4 count the Major, Large, General and Lower risks whose source
                    // department is this department.
                    riskLevelCountModel.LEVEL1 = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    riskLevelCountModel.LEVEL2 = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    riskLevelCountModel.LEVEL3 = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    riskLevelCountModel.LEVEL4 = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                    riskLevelCounts.Add(riskLevelCountModel);
                }

                // DistinctBy on AREA_ID keeps the first row seen for each area and takes the area
                // name from that row.
                var Areas = query.Select(t => new { AreaId = t.AREA_ID, AreaName = t.Nav_Area.NAME, DepartmentLiableName = t.Nav_SourceDepartment.NAME }).DistinctBy(t => t.AreaId);
                foreach (var area in Areas)
                {
                    areaCountModel areaCountModel = new areaCountModel();
                    areaCountModel.AREANAME = area.AreaName;
                    // Counts every risk in the area, regardless of level or department.
                    areaCountModel.AREACOUNT = query.Count(t => t.AREA_ID == area.AreaId);
                    areaCounts.Add(areaCountModel);
                }

                // Produces two entries per month from January to the current month: TYPE 0 counts
                // risks and TYPE 1 counts hazards created on or before the month's last second.
                // The counts are cumulative, not per month. For example, in March i runs 1..3,
                // giving six entries dated at the ends of January, February and March.
                var now = DateTime.Now;
                var currMonth = now.Month;
                var nowDate = DateTime.Today;
                for (int i = 1; i < currMonth + 1; i++)
                {
                    // The first day of the following month minus one second gives the month end.
                    // For i = 12, AddMonths rolls into January of the next year, so the end is 31
                    // December 23:59:59.
                    var nextMonth = new DateTime(nowDate.Year, i, 1).AddMonths(1);
                    var endOfMonth = nextMonth.AddSeconds(-1);
                    dateCountModel dateCountModel = new dateCountModel();
                    dateCountModel.DATE = endOfMonth;
                    dateCountModel.COUNT = query.Count(t => t.CREATE_TIME <= endOfMonth);
                    dateCountModel.TYPE = 0;
                    dateCounts.Add(dateCountModel);

                    dateCountModel dateCountModel1 = new dateCountModel();
                    dateCountModel1.DATE = endOfMonth;
                    dateCountModel1.COUNT = hazardQuery.Count(t => t.CREATE_TIME <= endOfMonth);
                    dateCountModel1.TYPE = 1;
                    dateCounts.Add(dateCountModel1);
                }
                // Departments are ordered by their Lower-level count, highest first; areas are
                // ordered by count ascending.
                riskData.RISKLEVELCOUNTS = riskLevelCounts.OrderByDescending(t => t.LEVEL4).ToList();
                riskData.AREACOUNTS = areaCounts.OrderBy(t => t.AREACOUNT).ToList();
                // OrderBy is stable, so for each month end the risk entry (TYPE 0) stays ahead of
                // the hazard entry (TYPE 1), in the order they were added.
                riskData.DATECOUNTS = dateCounts.OrderBy(t => t.DATE).ToList();
                riskData.RISKTOTALCOUNT = query.Count();
                riskData.HAZARDTOTALCOUNT = hazardQuery.Count();
                // Sum of the five per-table distinct name counts.
                riskData.MEASURESTOTALCOUNT = managementcount + individualcount + educationcount + engineeringcount + emergencycount;
                return riskData;

            });
        }
        /// <summary>
        /// Response of getRiskData. The lists are built by that action, and the totals are plain
        /// counts over the filtered risks and hazards.
        /// </summary>
        public class riskData
        {
            public List<riskLevelCountModel> RISKLEVELCOUNTS { get; set; }
            public List<areaCountModel> AREACOUNTS { get; set; }
            public List<dateCountModel> DATECOUNTS { get; set; }
            public int RISKTOTALCOUNT { get; set; }
            public int HAZARDTOTALCOUNT { get; set; }
            public int MEASURESTOTALCOUNT { get; set; }
        }
        /// <summary>
        /// One area bar: the area name and the number of risks in that area.
        /// </summary>
        public class areaCountModel
        {
            public string AREANAME { get; set; }
            public int AREACOUNT { get; set; }

            public int AREATYPE { get; set; }
            

        }
        /// <summary>
        /// Per-department counts, with LEVEL1..LEVEL4 in Major, Large, General, Lower order.
        /// </summary>
        public class riskLevelCountModel
        {
            public string NAME { get; set; }
            public int LEVEL1 { get; set; }
            public int LEVEL2 { get; set; }
            public int LEVEL3 { get; set; }
            public int LEVEL4 { get; set; }
        }
        /// <summary>
        /// One time-series point. getRiskData and getRiskPerformanceData use TYPE 0 for risks and 1
        /// for hazards with cumulative counts. getSafeTrainData leaves TYPE at 0 and stores one
        /// month's count dated at the month's first day.
        /// </summary>
        public class dateCountModel
        {
            public DateTime DATE { get; set; }
            public int COUNT { get; set; }
            public int TYPE { get; set; }
        }

        /// <summary>
        /// Builds the risk dashboard charts: the overall level split, five breakdowns in CHARTLIST,
        /// per-MineType breakdowns (SCDYLIST, TEAMLIST, AREALIST, RISKTYPELIST), task-level counts
        /// and month-end totals. All risk figures come from one sequence of active risks that have
        /// a source department, counted again and again with different predicates. Entries are
        /// appended to each list in a fixed order, so a list index identifies which breakdown it
        /// holds.
        /// </summary>
        [HttpPost]
        [Route("getRiskPerformanceData")]
        public JsonActionResult<riskPerformanceData> getRiskPerformanceData([FromBody] KeywordFilter filter)
        {

            return SafeExecute(() =>
            {
                var search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "EVALUATE_LEVEL", "CREATE_TIME", "MineType", "SOURCE_DEPARTMENT_ID", "TYPE_ID", "LEVEL", "AREA_ID", "DEPARTMENT_LIABLE_ID" };

                IEnumerable<T_HM_EVALUATE_RISK> query = null;

                query = GetEntities<T_HM_EVALUATE_RISK>(t => t.STATUS == 0&& t.SOURCE_DEPARTMENT_ID != null, search);
                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "CREATE_TIME" };
                var hazardQuery = GetEntities<T_HM_EVALUATE_HAZARD>(t => t.STATUS == 0, search);
                riskPerformanceData riskData = new riskPerformanceData();
                List<dateCountModel> dateCounts = new List<dateCountModel>();

                // Reference lists for the breakdowns: non-deleted risk types, type-0 departments,
                // non-deleted areas and type-2 departments. The type-2 departments are matched
                // against DEPARTMENT_LIABLE_ID in TEAMLIST.
                var types = GetEntities<T_HM_RISK_TYPE>(t => t.IS_DELETED == false, new BaseFilter(filter.GetOrgId()));


                var departments = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 0, new BaseFilter(filter.GetOrgId()));

                var areas = GetEntities<T_HM_RISK_AREA>(t => t.IS_DELETED == false, new BaseFilter(filter.GetOrgId()));


                var scengineercheckdepartments = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 2, new BaseFilter(filter.GetOrgId()));

                // The same four level counts are emitted twice, both in Major, Large, General,
                // Lower order under the four label literals: CHARTFXDJ1 as parallel NAME and
                // LEVEL1 lists, and CHARTFXDJ2 as name/value pairs.
                PerformanceModel CHARTFXDJ1 = new PerformanceModel();
                CHARTFXDJ1.NAME = new List<string> { "重大风险", "较大风险", "一般风险", "低风险" };
                int LEVEL1 = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                int LEVEL2 = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                int LEVEL3 = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                int LEVEL4 = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                CHARTFXDJ1.LEVEL1 = new List<int> { LEVEL1, LEVEL2, LEVEL3, LEVEL4 };
                riskData.CHARTFXDJ1 = CHARTFXDJ1;
                List<PerformanceModel1> CHARTFXDJ2 = new List<PerformanceModel1>();
                PerformanceModel1 ss1 = new PerformanceModel1();
                PerformanceModel1 ss2 = new PerformanceModel1();
                PerformanceModel1 ss3 = new PerformanceModel1();
                PerformanceModel1 ss4 = new PerformanceModel1();
                ss1.name = "重大风险";
                ss1.value = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                CHARTFXDJ2.Add(ss1);
                ss2.name = "较大风险";
                ss2.value = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                CHARTFXDJ2.Add(ss2);
                ss3.name = "一般风险";
                ss3.value = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                CHARTFXDJ2.Add(ss3);
                ss4.name = "低风险";
                ss4.value = query.Count(t => t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                CHARTFXDJ2.Add(ss4);
                riskData.CHARTFXDJ2 = CHARTFXDJ2;
                #region CHARTLIST
                PerformanceModel CHARTLIST0 = new PerformanceModel();
                // CHARTLIST[0] has one column per FMProductionUnit member, labelled with its
                // description and matched to MineType through the member's integer value. Members
                // with no risks still get a column of zeros.
                foreach (FMProductionUnit level in Enum.GetValues(typeof(FMProductionUnit)))
                {
                    var lev = level.GetDescription();
                    var lev1 = level.GetInt();
                    CHARTLIST0.NAME.Add(lev);
                    CHARTLIST0.LEVEL1.Add(query.Count(t => t.MineType == lev1 && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major));
                    CHARTLIST0.LEVEL2.Add(query.Count(t => t.MineType == lev1 && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large));
                    CHARTLIST0.LEVEL3.Add(query.Count(t => t.MineType == lev1 && t.EVALUATE_LEVEL == EvaluateLevelEnum.General));
                    CHARTLIST0.LEVEL4.Add(query.Count(t => t.MineType == lev1 && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower));
                }
                riskData.CHARTLIST.Add(CHARTLIST0);
                // CHARTLIST[1] has one column per risk type with at least one risk. TOTAL is
                // filled so that SortByTotal can rank the columns.
                PerformanceModel model = new PerformanceModel();
                foreach (var type in types)
                {
                    var LEVEL1h = query.Count(t => t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    var LEVEL2h = query.Count(t => t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    var LEVEL3h = query.Count(t => t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    var LEVEL4h = query.Count(t => t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                    var total = LEVEL1h + LEVEL2h + LEVEL3h + LEVEL4h;
                    if (total == 0)
                    {
                        continue;
                    }
                    model.NAME.Add(type.NAME);
                    model.LEVEL1.Add(LEVEL1h);
                    model.LEVEL2.Add(LEVEL2h);
                    model.LEVEL3.Add(LEVEL3h);
                    model.LEVEL4.Add(LEVEL4h);
                    model.TOTAL.Add(total);

                }
                // SortByTotal reorders and trims model in place and returns the same instance.
                // Adding model below therefore adds the sorted version with at most eight columns.
                var sortModel = SortByTotal(model);

                riskData.CHARTLIST.Add(model);

                // CHARTLIST[2] lists the type-0 departments with at least one risk, in department
                // order. No TOTAL is filled, and no sorting or trimming is applied.
                PerformanceModel PerformanceModel2 = new PerformanceModel();
                foreach (var department in departments)
                {
                    var LEVEL1d = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    var LEVEL2d = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    var LEVEL3d = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    var LEVEL4d = query.Count(t => t.SOURCE_DEPARTMENT_ID == department.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                    var total = LEVEL1d + LEVEL2d + LEVEL3d + LEVEL4d;
                    if (total == 0)
                    {
                        continue;
                    }
                    PerformanceModel2.NAME.Add(department.NAME);
                    PerformanceModel2.LEVEL1.Add(LEVEL1d);
                    PerformanceModel2.LEVEL2.Add(LEVEL2d);
                    PerformanceModel2.LEVEL3.Add(LEVEL3d);
                    PerformanceModel2.LEVEL4.Add(LEVEL4d);
                }
                riskData.CHARTLIST.Add(PerformanceModel2);
                PerformanceModel PerformanceModel6 = new PerformanceModel();
                // CHARTLIST[3] has one column per FMDepartmentType member, matched on the risk's
                // LEVEL, except the member whose description equals the skipped literal. Columns
                // of zeros are kept.
                foreach (FMDepartmentType level in Enum.GetValues(typeof(FMDepartmentType)))
                {
                    var lev = level.GetDescription();
                    if (lev == "车间")
                    {
                        continue;
                    }

                    PerformanceModel6.NAME.Add(lev);
                    PerformanceModel6.LEVEL1.Add(query.Count(t => t.LEVEL == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major));
                    PerformanceModel6.LEVEL2.Add(query.Count(t => t.LEVEL == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large));
                    PerformanceModel6.LEVEL3.Add(query.Count(t => t.LEVEL == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.General));
                    PerformanceModel6.LEVEL4.Add(query.Count(t => t.LEVEL == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower));
                }
                riskData.CHARTLIST.Add(PerformanceModel6);
                //工作场所分布
                PerformanceModel PerformanceModel3 = new PerformanceModel();
                // CHARTLIST[4] lists the areas with at least one risk, ranked by total and cut to
                // the top eight.
                foreach (var area in areas)
                {
                    var LEVEL1a = query.Count(t => t.AREA_ID == area.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    var LEVEL2a = query.Count(t => t.AREA_ID == area.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    var LEVEL3a = query.Count(t => t.AREA_ID == area.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    var LEVEL4a = query.Count(t => t.AREA_ID == area.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                    var total = LEVEL1a + LEVEL2a + LEVEL3a + LEVEL4a;
                    if (total == 0)
                    {
                        continue;
                    }
                    PerformanceModel3.NAME.Add(area.NAME);
                    PerformanceModel3.LEVEL1.Add(LEVEL1a);
                    PerformanceModel3.LEVEL2.Add(LEVEL2a);
                    PerformanceModel3.LEVEL3.Add(LEVEL3a);
                    PerformanceModel3.LEVEL4.Add(LEVEL4a);
                    PerformanceModel3.TOTAL.Add(total);

                }
                var sortModel3 = SortByTotal(PerformanceModel3);

                riskData.CHARTLIST.Add(sortModel3);
                #endregion
                // levelArr lists the MineType codes used by every per-MineType list below, so
                // SCDYLIST, TEAMLIST, AREALIST and RISKTYPELIST each get four entries in this
                // order. levelArr1 gives, position by position, the LEVEL integer counted under
                // each of the four NAME labels in SCDYLIST.
                int[] levelArr = { 30, 10, 20, 00 };
                int[] levelArr1 = { 3,0, 1,2 };
                foreach (int level in levelArr)
                {
                    // These Where calls are deferred filters over query. Each Count below
                    // enumerates them again with an extra LEVEL test.
                    var LEVEL1n = query.Where(t => t.MineType == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                    var LEVEL2n = query.Where(t => t.MineType == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                    var LEVEL3n = query.Where(t => t.MineType == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                    var LEVEL4n = query.Where(t => t.MineType == level && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                    PerformanceModel PerformanceModels = new PerformanceModel();
                    PerformanceModels.NAME = new List<string> { "公司", "部门", "车间", "班组" };
                    // Column j counts rows whose integer LEVEL equals levelArr1[j]: the first
                    // column uses levelArr1[0] = 3 and the second uses levelArr1[1] = 0. Rows
                    // whose LEVEL is not in levelArr1 are not counted.
                    PerformanceModels.LEVEL1 = new List<int> { LEVEL1n.Count(t => (int)t.LEVEL == levelArr1[0]), LEVEL1n.Count(t => (int)t.LEVEL == levelArr1[1]), LEVEL1n.Count(t => (int)t.LEVEL == levelArr1[2]), LEVEL1n.Count(t => (int)t.LEVEL == levelArr1[3]) };
                    PerformanceModels.LEVEL2 = new List<int> { LEVEL2n.Count(t => (int)t.LEVEL == levelArr1[0]), LEVEL2n.Count(t => (int)t.LEVEL == levelArr1[1]), LEVEL2n.Count(t => (int)t.LEVEL == levelArr1[2]), LEVEL2n.Count(t => (int)t.LEVEL == levelArr1[3]) };
                    PerformanceModels.LEVEL3 = new List<int> { LEVEL3n.Count(t => (int)t.LEVEL == levelArr1[0]), LEVEL3n.Count(t => (int)t.LEVEL == levelArr1[1]), LEVEL3n.Count(t => (int)t.LEVEL == levelArr1[2]), LEVEL3n.Count(t => (int)t.LEVEL == levelArr1[3]) };
                    PerformanceModels.LEVEL4 = new List<int> { LEVEL4n.Count(t => (int)t.LEVEL == levelArr1[0]), LEVEL4n.Count(t => (int)t.LEVEL == levelArr1[1]), LEVEL4n.Count(t => (int)t.LEVEL == levelArr1[2]), LEVEL4n.Count(t => (int)t.LEVEL == levelArr1[3]) };

                    riskData.SCDYLIST.Add(PerformanceModels);

                }
              
                #region TEAMLIST按班组分列表
                // TEAMLIST holds, for each MineType code, the type-2 departments ranked by their
                // risk total (matched on DEPARTMENT_LIABLE_ID) and cut to eight. Departments with
                // no risks for that code are skipped, so an entry can be empty.
                List<PerformanceModel> listModel = new List<PerformanceModel>();
                foreach (int level in levelArr)
                {
                    PerformanceModel model1 = new PerformanceModel();
                    foreach (var team in scengineercheckdepartments)
                    {
                        var model1LEVEL1 = query.Count(t => t.MineType == level && t.DEPARTMENT_LIABLE_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                        var model1LEVEL2 = query.Count(t => t.MineType == level && t.DEPARTMENT_LIABLE_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                        var model1LEVEL3 = query.Count(t => t.MineType == level && t.DEPARTMENT_LIABLE_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                        var model1LEVEL4 = query.Count(t => t.MineType == level && t.DEPARTMENT_LIABLE_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                        var total = model1LEVEL1 + model1LEVEL2 + model1LEVEL3 + model1LEVEL4;
                        if (total == 0)
                        {
                            continue;
                        }
                        model1.NAME.Add(team.NAME);
                        model1.LEVEL1.Add(model1LEVEL1);
                        model1.LEVEL2.Add(model1LEVEL2);
                        model1.LEVEL3.Add(model1LEVEL3);
                        model1.LEVEL4.Add(model1LEVEL4);
                        model1.TOTAL.Add(total);

                    }
                    var sortModel1 = SortByTotal(model1);
                    listModel.Add(sortModel1);
                }
                riskData.TEAMLIST = listModel;
                #endregion
              
                #region AREALIST按区域分列表
                // AREALIST uses the same per-MineType ranking, grouped by AREA_ID; the loop
                // variable named team holds an area here.
                List<PerformanceModel> listModel3 = new List<PerformanceModel>();
                foreach (int level in levelArr)
                {
                    PerformanceModel areaModel = new PerformanceModel();
                    foreach (var team in areas)
                    {
                        var model1LEVEL1 = query.Count(t => t.MineType == level && t.AREA_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                        var model1LEVEL2 = query.Count(t => t.MineType == level && t.AREA_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                        var model1LEVEL3 = query.Count(t => t.MineType == level && t.AREA_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                        var model1LEVEL4 = query.Count(t => t.MineType == level && t.AREA_ID == team.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                        var total = model1LEVEL1 + model1LEVEL2 + model1LEVEL3 + model1LEVEL4;
                        if (total == 0)
                        {
                            continue;
                        }
                        areaModel.NAME.Add(team.NAME);
                        areaModel.LEVEL1.Add(model1LEVEL1);
                        areaModel.LEVEL2.Add(model1LEVEL2);
                        areaModel.LEVEL3.Add(model1LEVEL3);
                        areaModel.LEVEL4.Add(model1LEVEL4);
                        areaModel.TOTAL.Add(total);

                    }
                    var sortModel1 = SortByTotal(areaModel);
                    listModel3.Add(sortModel1);
                }
                riskData.AREALIST = listModel3;
                #endregion
               
                #region RISKTYPELIST按危害因素分列表
                // RISKTYPELIST uses the same per-MineType ranking, grouped by the risk's TYPE_ID.
                List<PerformanceModel> listModel4 = new List<PerformanceModel>();
                foreach (int level in levelArr)
                {
                    PerformanceModel typeModel = new PerformanceModel();

                    foreach (var type in types)
                    {
                        var LEVEL1h = query.Count(t => t.MineType == level && t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Major);
                        var LEVEL2h = query.Count(t => t.MineType == level && t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Large);
                        var LEVEL3h = query.Count(t => t.MineType == level && t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.General);
                        var LEVEL4h = query.Count(t => t.MineType == level && t.TYPE_ID == type.ID && t.EVALUATE_LEVEL == EvaluateLevelEnum.Lower);
                        var total = LEVEL1h + LEVEL2h + LEVEL3h + LEVEL4h;
                        if (total == 0)
                        {
                            continue;
                        }
                        typeModel.NAME.Add(type.NAME);
                        typeModel.LEVEL1.Add(LEVEL1h);
                        typeModel.LEVEL2.Add(LEVEL2h);
                        typeModel.LEVEL3.Add(LEVEL3h);
                        typeModel.LEVEL4.Add(LEVEL4h);
                        typeModel.TOTAL.Add(total);

                    }
                    var typeSortModel = SortByTotal(typeModel);
                    listModel4.Add(typeSortModel);
                }
                riskData.RISKTYPELIST = listModel4;
                #endregion
               
                #region ZYRWLIST
                // Task-level counts come from non-deleted operation links. TASK_LEVEL 1, 2 and 3
                // map to the three label literals in that order, and links with any other level
                // are not counted. As with the risk levels, the figures are emitted both as
                // parallel lists (CHARTZYRW1) and as name/value pairs (CHARTZYRW2).
                var RISKTASKLIST = GetEntities<T_HM_OPERATION_LINK>(t => t.IS_DELETED == false, new BaseFilter(filter.GetOrgId()));
                PerformanceModel risktask1 = new PerformanceModel();
                risktask1.NAME = new List<string> { "许可作业", "关键任务", "一般任务" };
                int level11 = RISKTASKLIST.Count(t => t.TASK_LEVEL == 1);
                int level12 = RISKTASKLIST.Count(t => t.TASK_LEVEL == 2);
                int level13 = RISKTASKLIST.Count(t => t.TASK_LEVEL == 3);
                risktask1.LEVEL1 = new List<int> { level11, level12, level13 };
                riskData.CHARTZYRW1 = risktask1;
                List<PerformanceModel1> risktask2 = new List<PerformanceModel1>();
                PerformanceModel1 risktask11 = new PerformanceModel1();
                PerformanceModel1 risktask22 = new PerformanceModel1();
                PerformanceModel1 risktask33 = new PerformanceModel1();
                risktask11.name = "许可作业";
                risktask11.value = RISKTASKLIST.Count(t => t.TASK_LEVEL == 1);
                risktask2.Add(risktask11);
                risktask22.name = "关键任务";
                risktask22.value = RISKTASKLIST.Count(t => t.TASK_LEVEL == 2);
                risktask2.Add(risktask22);
                risktask33.name = "一般任务";
                risktask33.value = RISKTASKLIST.Count(t => t.TASK_LEVEL == 3);
                risktask2.Add(risktask33);
                riskData.CHARTZYRW2 = risktask2;

                #endregion

                // Same month-end running totals as in getRiskData: two entries per month from
                // January to now, TYPE 0 for risks and TYPE 1 for hazards.
                var now = DateTime.Now;
                var currMonth = now.Month;
                var nowDate = DateTime.Today;
                for (int i = 1; i < currMonth + 1; i++)
                {
                    var nextMonth = new DateTime(nowDate.Year, i, 1).AddMonths(1);
                    var endOfMonth = nextMonth.AddSeconds(-1);
                    dateCountModel dateCountModel = new dateCountModel();
                    dateCountModel.DATE = endOfMonth;
                    dateCountModel.COUNT = query.Count(t => t.CREATE_TIME <= endOfMonth);
                    dateCountModel.TYPE = 0;
                    dateCounts.Add(dateCountModel);

                    dateCountModel dateCountModel1 = new dateCountModel();
                    dateCountModel1.DATE = endOfMonth;
                    dateCountModel1.COUNT = hazardQuery.Count(t => t.CREATE_TIME <= endOfMonth);
                    dateCountModel1.TYPE = 1;
                    dateCounts.Add(dateCountModel1);
                }

                // Sorting by DATE is stable, so each month's risk entry stays ahead of its hazard
                // entry.
                riskData.DATECOUNTS = dateCounts.OrderBy(t => t.DATE).ToList();
                return riskData;

            });
        }
        /// <summary>
        /// Ranks the columns of a PerformanceModel by TOTAL, highest first, keeps the first eight,
        /// and returns the same mutated item. It builds a list of indices ordered by TOTAL, then
        /// rebuilds NAME and LEVEL1..LEVEL4 through that order. For example, TOTAL [3, 9, 5] gives
        /// the order [1, 2, 0], so NAME [a, b, c] becomes [b, c, a]. Ties keep their original order
        /// because OrderByDescending is stable. NAME and the LEVEL lists need at least as many
        /// entries as TOTAL.
        /// </summary>
        public PerformanceModel SortByTotal(PerformanceModel item ) {
            List<int> sortRes = Enumerable.Range(0, item.TOTAL.Count).OrderByDescending(index => item.TOTAL[index]).ToList();
            List<string>sortName = new List<string>();
            List<int> sortLevel1 = new List<int>();
            List<int> sortLevel2 = new List<int>();
            List<int> sortLevel3 = new List<int>();
            List<int> sortLevel4 = new List<int>();
            for(int j = 0; j < sortRes.Count; j++)
            {
                sortName.Add(item.NAME[sortRes[j]]);
                sortLevel1.Add(item.LEVEL1[sortRes[j]]);
                sortLevel2.Add(item.LEVEL2[sortRes[j]]);
                sortLevel3.Add(item.LEVEL3[sortRes[j]]);
                sortLevel4.Add(item.LEVEL4[sortRes[j]]);
            }
            // NAME is replaced first, so item.NAME.Count in the following lines is already the
            // trimmed length of at most 8. All five lists end up the same length.
            item.NAME =sortName.GetRange(0,Math.Min(8,item.NAME.Count));
            item.LEVEL1 = sortLevel1.GetRange(0, Math.Min(8, item.NAME.Count));
            item.LEVEL2 = sortLevel2.GetRange(0, Math.Min(8, item.NAME.Count));
            item.LEVEL3 = sortLevel3.GetRange(0, Math.Min(8, item.NAME.Count));
            item.LEVEL4 = sortLevel4.GetRange(0, Math.Min(8, item.NAME.Count));
            return item;
        }

        /// <summary>
        /// Response of getRiskPerformanceData. The constructor creates the list properties the
        /// action appends to, so those Add calls start from empty lists.
        /// </summary>
        public class riskPerformanceData
        {
            public List<dateCountModel> DATECOUNTS { get; set; }
            public PerformanceModel CHARTFXDJ1 { get; set; }
            public List<PerformanceModel1> CHARTFXDJ2 { get; set; }
            public List<PerformanceModel> CHARTLIST { get; set; }
            public List<PerformanceModel> TEAMLIST { get; set; }
            public List<PerformanceModel> AREALIST { get; set; }
            public List<PerformanceModel> RISKTYPELIST { get; set; }
            public List<PerformanceModel> SCDYLIST { get; set; }
            public List<PerformanceModel> CJLIST { get; set; }

            public PerformanceModel CHARTZYRW1 { get; set; }
            public List<PerformanceModel1> CHARTZYRW2 { get; set; }

            public riskPerformanceData()
            {
                CHARTLIST = new List<PerformanceModel>();
                TEAMLIST = new List<PerformanceModel>();
                AREALIST = new List<PerformanceModel>();
                RISKTYPELIST = new List<PerformanceModel>();
                SCDYLIST = new List<PerformanceModel>();
                CJLIST = new List<PerformanceModel>();
            }
        }

        /// <summary>
        /// A single labelled count.
        /// </summary>
        public class PerformanceModel1
        {
            public string name { get; set; }
            public int value { get; set; }
        }
        /// <summary>
        /// Column-oriented chart data: index i across NAME and LEVEL1..LEVEL4, plus TOTAL when
        /// filled, describes one column. All lists start empty so callers can append to them.
        /// </summary>
        public class PerformanceModel
        {
            public List<string> NAME { get; set; }
            public List<int> LEVEL1 { get; set; }
            public List<int> LEVEL2 { get; set; }
            public List<int> LEVEL3 { get; set; }
            public List<int> LEVEL4 { get; set; }
            public List<int> TOTAL { get; set; }
            public PerformanceModel()
            {
                NAME = new List<string>();
                LEVEL1 = new List<int>();
                LEVEL2 = new List<int>();
                LEVEL3 = new List<int>();
                LEVEL4 = new List<int>();
                TOTAL = new List<int>();
            }
        }

        /// <summary>
        /// Builds training statistics: a row per training record in the month containing
        /// Parameter1, monthly record counts and summary numbers. Records from the start of the
        /// parameter's year are loaded once with their notification, user and check-type
        /// navigations. The month's subset of those records drives the paper, survey and per-row
        /// work.
        /// </summary>
        [HttpPost]
        [Route("getSafeTrainData")]
        public JsonActionResult<safeTrainData> getSafeTrainData([FromBody] KeywordFilter filter)
        {

            return SafeExecute(() =>
            {
                var search = new BaseFilter(filter.GetOrgId());
                search.Include = new string[] { "Nav_Notify.Nav_TrainUserList", "Nav_Users", "Nav_Notify.Nav_TrainCheckType" };
                // Parameter1 must be a date string that DateTime.Parse accepts; otherwise the
                // parse throws inside the SafeExecute delegate.
                var now = DateTime.Parse(filter.Parameter1);

                var currYear = DateTime.Parse( now.Year.ToString() + " 01-01");
                // Moves back to the first day of the month but keeps the time of day: for the 15th
                // at 10:00, AddDays(1 - 15) gives the 1st at 10:00, and endTime is one month after
                // that.
                DateTime startTime= now.AddDays(1 - now.Day);
                DateTime endTime = startTime.AddMonths(1);
                var entities = GetEntities<T_SE_TRAIN_RECORD>(t =>  t.CREATE_TIME > currYear, search);//當年數據的記錄
                //統計題庫
                var numcount=this.GetCount<T_SE_TEST>(t => t.IS_DELETED == false, new BaseFilter(filter.GetOrgId()));
                var numcount2 = this.GetCount<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(t => t.IS_DELETED == false, new BaseFilter(filter.GetOrgId()));

                // Both bounds are exclusive and startTime keeps Parameter1's time of day, so
                // records created on the first before that time fall outside this month's list.
                var BYList =entities.Where(t => t.CREATE_TIME > startTime && t.CREATE_TIME < endTime).OrderBy(t => t.Nav_Notify.TRAIN_START_TIME);
                var recordids= BYList.Select(t=>t.ID);
                //這些記錄的參訓人數
                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "USER_ID", "RECORD_ID", "SCORE" };
                // DistinctBy on (USER_ID, RECORD_ID) keeps the first paper seen per user per
                // record, so several papers by one user on a record count once.
                var TrainerRecordList =GetEntities<T_SE_TRAIN_RECORD_PAPER>(t=> recordids.Contains(t.RECORD_ID), search).DistinctBy(t=>new { t.USER_ID, t.RECORD_ID });

                var notifyIds = BYList.Select(t => t.NOTIFY_ID);

                //获取培训效果评估			
                search = new BaseFilter(filter.GetOrgId());
                search.Include = new string[] { "Nav_ResultList" };
                // Surveys are matched by SURVEY_ID against the notification ids of this month's
                // records.
                var surveyList = GetEntities<T_SE_TRAINING_EFFECT_EVALUATION>(t => notifyIds.Contains((Guid)t.SURVEY_ID), search);

                List <trainRecords> trainRecordsData=new List<trainRecords>();
                foreach (var item in BYList)
                {
                    var trainRecords = new trainRecords();

                    trainRecords.NAME = item.Nav_Notify.NAME;
                    // TIMERANGE joins the default ToString output of the start and end times with
                    // a hyphen.
                    trainRecords.TIMERANGE = item.Nav_Notify.TRAIN_START_TIME.ToString()+ '-'+ item.Nav_Notify.TRAIN_END_TIME.ToString();
                    trainRecords.SHOULD_TRAINER = item.Nav_Notify.Nav_TrainUserList.Count();
                    trainRecords.ACTUAL_TRAINER = item.Nav_Users.Count();
                    trainRecords.METHOD=item.Nav_Notify.Nav_TrainCheckType.NAME;

                    // The pass rate is computed only when the check type name equals the fixed
                    // literal. It is the share of distinct papers scoring 80 or more: 4 of 5 gives
                    // "0.8". A record with no papers gives "0", and any other check type gives
                    // "1".
                    if (item.Nav_Notify.Nav_TrainCheckType.NAME == "笔试")
                    {
                        var passcount =TrainerRecordList.Where(t => t.RECORD_ID == item.ID);
                        var passcount2 =passcount.Count();
                        if (passcount2 > 0)
                        {
                            var passcount3 = passcount.Where(t => t.SCORE >= 80).Count();
                            var passrate=passcount3 * 1.0 / passcount2;
                            trainRecords.PASS_RATE = passrate.ToString();
                        }
                        else
                        {
                            trainRecords.PASS_RATE ="0";
                        }
                        
                    }
                    else
                    {
                        trainRecords.PASS_RATE = "1";
                    }
                    
                    // When an evaluation is required and a survey exists, the rate is the average
                    // of GOOD_RATION plus BETTER_RATION over the survey's result rows, with
                    // percent signs removed. Rows of 40%/50% and 30%/60% give (90 + 90) / 2 = 90.
                    // Otherwise the rate is "100".
                    if (item.Nav_Notify.NEED_EVALUATION == SETrainNeedSuvey.Yes)
                    {
                        var sList = surveyList.FirstOrDefault(t => t.SURVEY_ID == item.NOTIFY_ID);
                        if (sList != null)
                        {
                            var nav_ResultList = sList.Nav_ResultList;
                            double pjrate = 0;
                            foreach (var subitem in nav_ResultList)
                            {
                                var good = Convert.ToDouble(subitem.GOOD_RATION.Replace("%",""));
                                var better = Convert.ToDouble(subitem.BETTER_RATION.Replace("%",""));
                                pjrate += good;
                                pjrate += better;

                            }
                            // With an empty result list this is 0.0 / 0, which in double
                            // arithmetic gives NaN rather than throwing.
                            var effortrate = pjrate / nav_ResultList.Count();
                            trainRecords.EFFORT_RATE = effortrate.ToString();
                        }
                        else
                        {
                            trainRecords.EFFORT_RATE = "100";
                        }
                    }
                    else
                    {
                        trainRecords.EFFORT_RATE = "100";
                    }


                    trainRecordsData.Add(trainRecords);
                }
                // Counts records per month from January to the current month of the server clock,
                // each dated at the month's first day. Each count covers one month only, not a
                // running total. The counts are drawn from entities, which already starts at
                // Parameter1's year.
                List<dateCountModel> dateCounts = new List<dateCountModel>();
              var nowDate1 = DateTime.Today;
                for (int i = 1; i < DateTime.Now.Month + 1; i++)
                {
                    DateTime startTime1 = new DateTime(nowDate1.Year, i, 1);
                    endTime = new DateTime(nowDate1.Year, i, 1).AddMonths(1);
                    var endTime1 = endTime.AddSeconds(-1);

                    dateCountModel dateCountModel = new dateCountModel();
                    dateCountModel.DATE = startTime1;
                    var s = entities.Where(t => t.CREATE_TIME > startTime1 && t.CREATE_TIME < endTime1);
                    dateCountModel.COUNT = s.Count();
                    dateCounts.Add(dateCountModel);
                }

                safeTrainData safeTrainData = new safeTrainData();
                // NUM1, NUM4, NUM5 and NUM6 are fixed literals. NUM2 is the number of records
                // since the start of Parameter1's year, NUM3 the number of non-deleted three-level
                // education cards, and NUM7 the number of non-deleted tests.
                safeTrainData.NUM1 = 1;
                safeTrainData.NUM2 =entities.Count();
                safeTrainData.NUM3 =numcount2;
                safeTrainData.NUM4 = 13;
                safeTrainData.NUM5 = 14;
                safeTrainData.NUM6 = 15;
                safeTrainData.NUM7 =numcount;
                safeTrainData.trainRecords = trainRecordsData;
                safeTrainData.dateCountModel = dateCounts;

                return safeTrainData;

            });
        }
        /// <summary>
        /// Response of getSafeTrainData: seven summary numbers, the month's record rows and the
        /// monthly counts.
        /// </summary>
        public class safeTrainData
        {
            public int NUM1 { get; set; }
            public int NUM2 { get; set; }
            public int NUM3 { get; set; }
            public int NUM4 { get; set; }
            public int NUM5 { get; set; }
            public int NUM6 { get; set; }
            public int NUM7 { get; set; }
            public List<trainRecords> trainRecords { get; set; }
            public List<dateCountModel> dateCountModel { get; set; }
        }
        /// <summary>
        /// One training record row. The rates are preformatted strings: the pass rate as a fraction
        /// and the evaluation rate as a percentage.
        /// </summary>
        public class trainRecords
        {
            public string NAME { get; set; }
            public string TIMERANGE { get; set; }
            public int  SHOULD_TRAINER { get; set; }

            public int  ACTUAL_TRAINER { get; set; }
            
            public string TRAINER_RATE { get; set; }

            public string METHOD { get; set; }

            public string PASS_RATE { get; set; }

            public string EFFORT_RATE { get; set; }

        }
        /// <summary>
        /// Returns the VERSION_NO of a non-deleted version row, read through a MigrationContext on
        /// the "default" connection string. If no row is found, the result stays an empty
        /// ExpandoObject.
        /// </summary>
        [HttpPost]
        [Route("getVersion")]
        public JsonActionResult<object> getVersion([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                dynamic model = new ExpandoObject();

                // The using block disposes the migration context once the lookup finishes, even if
                // the lookup throws.
                using (MigrationContext migration = new MigrationContext(ConfigurationManager.ConnectionStrings["default"]))
                {
                    var version = migration.GetEntity<NORNEZA.BaseData.Domain.Entities.OP.T_OP_VERSION>(i => i.IS_DELETED == false, new string[] { "VERSION_NO" });

                    if(version!= null)
                    {
                        model = version.VERSION_NO;
                    }
                }

                return model;
            });
        }

        /// <summary>
        /// Summarizes notification tasks created after Parameter1, per form code: unprocessed
        /// count, processed count, their percentages and the total. Forms with no tasks in the
        /// period are left out.
        /// </summary>
        [HttpPost]
        [Route("getNotificationTask")]
        public JsonActionResult<List<notificationData>> getNotificationTask([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                dynamic model = new ExpandoObject();
                var search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "NOTICE_STATUS","SOURCE_FORMCODE" };
                // Parameter1 must parse as a date. Only tasks created strictly after it are
                // loaded.
                DateTime currYear = DateTime.Parse(filter.Parameter1); 
                var entities = GetEntities<T_FM_NOTIFICATION_TASK>(t=> t.CREATE_TIME > currYear, search);
                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "CODE", "NAME" };
                // Distinct on the anonymous CODE/NAME pair compares by value, so one code listed
                // under two names gives two rows that count the same tasks.
                var forms = GetEntities<T_PF_FORM>(t => t.IS_DELETED == false, search).Select(t=> new{
                    CODE = t.CODE,
                    NAME = t.NAME
                }).Distinct();
                List<notificationData> data = new List<notificationData>();
                foreach(var item in forms)
                {
                    notificationData notificationData = new notificationData();
                    notificationData.NAME1 = item.CODE;
                    notificationData.NAME2 = item.NAME;
                    var query = entities.Where(t=>t.SOURCE_FORMCODE == item.CODE);
                    var total = (double)query.Count();
                    if (total > 0)
                    {
                        // NAME3 counts status 0 and NAME4 any status above 0. NAME5 is NAME4 as a
                        // percentage of the total, and NAME6 is the percentage with status exactly
                        // 1. For 8 tasks with 2 at status 0, 6 above 0 and 3 at 1, NAME5 is
                        // "75.00" and NAME6 is "37.50". total is a double, so these are not
                        // integer divisions.
                        notificationData.NAME3 = query.Count(t => t.NOTICE_STATUS == 0);
                        notificationData.NAME4 = query.Count(t => t.NOTICE_STATUS > 0);
                        notificationData.NAME5 = (notificationData.NAME4 / total * 100).ToString("0.00");
                        var sendCount = query.Count(t => t.NOTICE_STATUS == 1);
                        notificationData.NAME6 = (sendCount / total * 100).ToString("0.00");
                        notificationData.NAME7 = total;
                        data.Add(notificationData);
                    }
                }
                return data;
            });
        }


        /// <summary>
        /// Shows each enabled team's schedule from yesterday through three days ahead. Schedules
        /// from three days ago (at the current time) up to midnight four days ahead are loaded
        /// once, ordered by START_TIME. Each team's rows are then grouped by day of month.
        /// </summary>
        [HttpPost]
        [Route("getScheduling")]
        public JsonActionResult<List<schedulingData>> getScheduling([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                dynamic model = new ExpandoObject();
                var search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "ID", "NAME" };

                // Only teams with ENABLE_STATUS 0 are listed.
                var entities = GetEntities<T_FM_TEAM>(t => t.ENABLE_STATUS == 0, search);
                search = new BaseFilter(filter.GetOrgId());
                search.SelectField = new string[] { "TEAM_ID", "DATE_TIME", "START_TIME", "END_TIME", "RUN_STATUS", "SHIFT_CLASS_RUN_STATUS" };
                DateTime today = DateTime.Now.AddDays(-3);
                DateTime lastDay = DateTime.Now.Date.AddDays(4);
                // The window covers at most eight consecutive calendar days, so comparing
                // DATE_TIME.Day alone cannot mix up two dates inside it, even across a month
                // boundary.
                var scheduling = GetEntities<T_FM_DEPARTMENT_SCHEDULING>(t => t.DATE_TIME > today && t.DATE_TIME < lastDay,search).OrderBy(t=>t.START_TIME);               

                List<schedulingData> data = new List<schedulingData>();
                foreach (var item in entities)
                {
                    var query = scheduling.Where(t => t.TEAM_ID == item.ID);
                    var total = (double)query.Count();
                    // Teams with no schedules in the window are omitted.
                    if (total > 0)
                    {
                        schedulingData schedulingData = new schedulingData();
                        schedulingData.NAME1 = item.NAME;
                        schedulingData.NAME2 = query.Count(t => t.DATE_TIME.Day == DateTime.Now.AddDays(-1).Day).ToString();
                        schedulingData.NAME3 = query.Count(t => t.DATE_TIME.Day == DateTime.Now.AddDays(0).Day).ToString();
                        schedulingData.NAME4 = query.Count(t => t.DATE_TIME.Day == DateTime.Now.AddDays(1).Day).ToString();
                        schedulingData.NAME5 = query.Count(t => t.DATE_TIME.Day == DateTime.Now.AddDays(2).Day).ToString();
                        schedulingData.NAME6 = query.Count(t => t.DATE_TIME.Day == DateTime.Now.AddDays(3).Day).ToString();
                        var q1 = query.FirstOrDefault(t => t.DATE_TIME.Day == DateTime.Now.AddDays(-1).Day);
                        var q2 = query.FirstOrDefault(t => t.DATE_TIME.Day == DateTime.Now.AddDays(0).Day);
                        var q3 = query.FirstOrDefault(t => t.DATE_TIME.Day == DateTime.Now.AddDays(1).Day);
                        var q4 = query.FirstOrDefault(t => t.DATE_TIME.Day == DateTime.Now.AddDays(2).Day);
                        var q5 = query.FirstOrDefault(t => t.DATE_TIME.Day == DateTime.Now.AddDays(3).Day);
                        // Each day cell reads count|run mark|shift mark|start~end, taken from that
                        // day's first schedule by START_TIME. A day with no schedule becomes an
                        // empty string, which replaces the count set above.
                        schedulingData.NAME2 = q1 != null ? $"{schedulingData.NAME2}|{(q1.RUN_STATUS ? "✔" : "❌")}|{(q1.SHIFT_CLASS_RUN_STATUS ? "✔" : "❌")}|{q1.START_TIME.ToShortTimeString()}~{q1.END_TIME.ToShortTimeString()}" : "";
                        schedulingData.NAME3 = q2 != null ? $"{schedulingData.NAME3}|{(q2.RUN_STATUS ? "✔" : "❌")}|{(q2.SHIFT_CLASS_RUN_STATUS ? "✔" : "❌")}|{q2.START_TIME.ToShortTimeString()}~{q2.END_TIME.ToShortTimeString()}" : "";
                        schedulingData.NAME4 = q3 != null ? $"{schedulingData.NAME4}|{(q3.RUN_STATUS ? "✔" : "❌")}|{(q3.SHIFT_CLASS_RUN_STATUS ? "✔" : "❌")}|{q3.START_TIME.ToShortTimeString()}~{q3.END_TIME.ToShortTimeString()}" : "";
                        schedulingData.NAME5 = q4 != null ? $"{schedulingData.NAME5}|{(q4.RUN_STATUS ? "✔" : "❌")}|{(q4.SHIFT_CLASS_RUN_STATUS ? "✔" : "❌")}|{q4.START_TIME.ToShortTimeString()}~{q4.END_TIME.ToShortTimeString()}" : "";
                        schedulingData.NAME6 = q5 != null ? $"{schedulingData.NAME6}|{(q5.RUN_STATUS ? "✔" : "❌")}|{(q5.SHIFT_CLASS_RUN_STATUS ? "✔" : "❌")}|{q5.START_TIME.ToShortTimeString()}~{q5.END_TIME.ToShortTimeString()}" : "";
                        // NAME7 is the start hour of today's first schedule, or 0 if there is
                        // none, and serves as the secondary sort key.
                        schedulingData.NAME7 = q2!= null ? q2.START_TIME.Hour:0;
                        data.Add(schedulingData);
                    }
                }
                // Rows are ordered by team name, then by today's start hour.
                var data1 = data.OrderBy(t => t.NAME1).ThenBy(t => t.NAME7).ToList();
                return data1;
            });
        }
        /// <summary>
        /// Row of getNotificationTask: NAME1 is the form code, NAME2 the form name, and NAME3 to
        /// NAME7 the counts and percentages filled there.
        /// </summary>
        public class notificationData
        {
            public string NAME1 { get; set; }
            public string NAME2 { get; set; }
            public double NAME3 { get; set; }
            public double NAME4 { get; set; }
            public string NAME5 { get; set; }
            public string NAME6 { get; set; }
            public double NAME7 { get; set; }
        }
        /// <summary>
        /// Row of getScheduling: the team name, five day cells from yesterday to three days ahead,
        /// and today's start hour.
        /// </summary>
        public class schedulingData
        {
            public string NAME1 { get; set; }
            public string NAME2 { get; set; }
            public string NAME3 { get; set; }
            public string NAME4 { get; set; }
            public string NAME5 { get; set; }
            public string NAME6 { get; set; }
            public int NAME7 { get; set; }
        }
    }
}
