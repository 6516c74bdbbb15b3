/*
 * Serves the BI home dashboard through four POST actions, each turning IBIHomeService rows into
 * chart-ready DTOs. Every action follows one pattern. It picks a department set and fetches
 * service rows grouped by department, and for correction series also by SOURCEVAL. It then walks
 * the rows once, opening a new DTO when the grouping key changes and closing it on a marker row.
 * Monthly series become the M1 to M12 fields plus a comma-joined Val string, and yearly series sum
 * counts per department. Check-type charts fold child check types into one parent column over
 * twelve months, oldest first, while the detail actions return a table of type-2 units linked to
 * their type-1 parents.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.SC;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// BI
    /// </summary>
    [Route("api/BI/BIHome")]
    public class BIHomeController : AuthorizeApiController<T_BI_HOME_BSRISKREASON>
    {
        /// <summary>
        /// Supplies the aggregated rows that every action reshapes: reasons, corrections, yearly
        /// corrections and monthly check counts. It is assigned only in the constructor and is read
        /// afterwards.
        /// </summary>
        private IBIHomeService _BIHomeService { get; set; }

        /// <summary>
        /// BI
        /// </summary>
        /// <param name="biHomeService"></param>
        public BIHomeController(IBIHomeService biHomeService) : base()
        {
            this._BIHomeService = biHomeService;
        }

        /// <summary>
        /// Builds the dashboard for the logged-in user. It first picks the departments from the
        /// session. It then fills ListR from reason rows, ListC from correction rows fetched with a
        /// month argument of 5, and ListCYear from yearly correction rows. When Keyword holds a
        /// mine type number, it also fills ListSafeCheckYearMonth from twelve months of check
        /// counts. Each list comes from a single pass over service rows, so the order the rows are
        /// returned in decides the grouping.
        /// </summary>
        [HttpPost]
        [Route("GetHomeInfo1")]
        public JsonActionResult<HomeResult> GetHomeInfo1([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                var homeResult = new HomeResult();

                var lisDepartmentALL = new List<T_FM_DEPARTMENT>();
                var dtNow = DateTime.Now;
                // With no department in the session there is nothing to scope by, so an empty
                // HomeResult is returned and none of its lists are assigned here.
                if (!NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID.HasValue)
                {
                    return homeResult;
                }
                var depLogin = this.GetEntity<T_FM_DEPARTMENT>(NORNEZA.Infrastructure.Api.AppContext.CurrentSession.DepartmentID.Value);
                // The login department decides the scope. A type-2 department is replaced by its
                // parent. Otherwise, a department with DEPARTMENT_STATUS 2 is replaced by a
                // non-deleted type-3 department. Any other department stands for itself.
                if (depLogin.DEPARTMENT_TYPE == 2)
                {
                    // PARENT_ID.Value throws InvalidOperationException when a type-2 login
                    // department has no parent.
                    lisDepartmentALL = GetEntities<T_FM_DEPARTMENT>(p => p.ID == depLogin.PARENT_ID.Value).ToList();
                }
                else
                {
                    if (depLogin.DEPARTMENT_STATUS == 2)//顶级单位
                    {
                        lisDepartmentALL.Add(this.GetEntity<T_FM_DEPARTMENT>(p => p.DEPARTMENT_TYPE == 3 && !p.IS_DELETED));
                    }
                    else
                    {
                        lisDepartmentALL.Add(depLogin);
                    }
                }

                // Only the type-2 branch can leave this list empty, when no department has the
                // parent's ID. The other branches always add one element, so they never return
                // here.
                if (!lisDepartmentALL.Any())
                {
                    return homeResult;
                }
                // Reason rows are read strictly in the order returned. The loop below needs each
                // department's rows to be adjacent and needs NUMS to number them within that
                // department.
                var list = _BIHomeService.GetHomeReasons(filter.OrgId, lisDepartmentALL).ToList();

                var homeRISKREASONli = new List<HomeRISKREASON>();
                // When the service returns no rows, maxnums is the default value and ListR stays
                // empty.
                var maxnums = list.Select(e => e.NUMS).DefaultIfEmpty().Max();
                // This single list instance is shared by every HomeRISKREASON built below. It
                // takes the SOURCENAME of the first maxnums rows of the whole result, whichever
                // departments those rows belong to, so every emitted entry carries the same
                // LISTNAME.
                var listName = new List<string>();
                HomeRISKREASON homeRISKREASON = null;
                List<int> listvalue = null;
                for (var i = 0; i < list.Count; i++)
                {

                    // A change of DEPARTMENT_ID starts a new entry with a fresh listvalue,
                    // labelled with the first row's DEPARTMENTNAME, YEAR and SOURCENAME. If
                    // another department's rows split one department's rows, that department
                    // yields two separate entries.
                    if (i == 0 || list[i].DEPARTMENT_ID != list[i - 1].DEPARTMENT_ID)
                    {
                        homeRISKREASON = new HomeRISKREASON();
                        homeRISKREASON.DEPARTMENTNAME = list[i].DEPARTMENTNAME;
                        homeRISKREASON.YEAR = list[i].YEAR;
                        homeRISKREASON.SOURCENAME = list[i].SOURCENAME;
                        listvalue = new List<int>();
                    }
                    // Every row's COUNT is appended to listvalue in row order. LISVALUE therefore
                    // holds the full series, including ranks above 5, which have no NAMEn/COUNTn
                    // slot.
                    listvalue.Add(list[i].COUNT);
                    if (listName.Count < maxnums)
                    {
                        listName.Add(list[i].SOURCENAME);
                    }
                    // NUMS 1 to 5 also fill the fixed NAMEn/COUNTn pairs. A department without
                    // some rank leaves that pair at its default value.
                    if (list[i].NUMS == 1)
                    {
                        homeRISKREASON.NAME1 = list[i].SOURCENAME;
                        homeRISKREASON.COUNT1 = list[i].COUNT;
                    }

                    if (list[i].NUMS == 2)
                    {
                        homeRISKREASON.NAME2 = list[i].SOURCENAME;
                        homeRISKREASON.COUNT2 = list[i].COUNT;
                    }

                    if (list[i].NUMS == 3)
                    {
                        homeRISKREASON.NAME3 = list[i].SOURCENAME;
                        homeRISKREASON.COUNT3 = list[i].COUNT;
                    }

                    if (list[i].NUMS == 4)
                    {
                        homeRISKREASON.NAME4 = list[i].SOURCENAME;
                        homeRISKREASON.COUNT4 = list[i].COUNT;
                    }

                    if (list[i].NUMS == 5)
                    {
                        homeRISKREASON.NAME5 = list[i].SOURCENAME;
                        homeRISKREASON.COUNT5 = list[i].COUNT;
                    }

                    // An entry is added when its row with NUMS equal to the overall maxnums is
                    // reached. Example: department A has NUMS 1, 2, 3 and B has NUMS 1, 2. maxnums
                    // is 3, so A is added at its third row. B never reaches 3 and does not appear
                    // in ListR.
                    if (maxnums == list[i].NUMS)
                    {
                        homeRISKREASON.LISVALUE = listvalue;
                        homeRISKREASON.LISTNAME = listName;
                        homeRISKREASONli.Add(homeRISKREASON);
                    }
                }
                homeResult.ListR = homeRISKREASONli;

                // Correction rows for the same department set, requested with 5. Grouping below is
                // by department plus SOURCEVAL, so those rows must be adjacent. Val lists values
                // in the order the rows arrive.
                var listC = _BIHomeService.GetHomeCorrect(filter.OrgId, lisDepartmentALL, 5).ToList();

                var vstr = string.Empty;
                // Six month-number labels, from five months back to the current month, each
                // followed by 月. AddMonths wraps the year: when dtNow is in month 3 the string is
                // 10月,11月,12月,1月,2月,3月. Every ListC entry gets this same NAME.
                var strDate = $@"{dtNow.AddMonths(-5).Month}月,{dtNow.AddMonths(-4).Month}月,{dtNow.AddMonths(-3).Month}月,{dtNow.AddMonths(-2).Month}月,{dtNow.AddMonths(-1).Month}月,{dtNow.Month}月";
                var listHomeCorrect = new List<HomeCorrect>();
                HomeCorrect homecorrect = null;
                for (var i = 0; i < listC.Count; i++)
                {
                    // A new HomeCorrect starts when either DEPARTMENT_ID or SOURCEVAL changes.
                    // Clearing vstr ensures Val only holds values from the current group.
                    if (i == 0 || listC[i].DEPARTMENT_ID != listC[i - 1].DEPARTMENT_ID || listC[i].SOURCEVAL != listC[i - 1].SOURCEVAL)
                    {
                        homecorrect = new HomeCorrect();
                        homecorrect.DEPARTMENTNAME = listC[i].DEPARTMENTNAME;
                        homecorrect.DEPARTMENT_ID = listC[i].DEPARTMENT_ID;
                        homecorrect.SOURCENAME = listC[i].SOURCENAME;
                        homecorrect.YEAR = listC[i].YEAR;
                        homecorrect.NAME = strDate;
                        vstr = "";
                    }
                    // MONTH picks which of M1 to M12 is filled. Rows with SOURCEVAL 20 report
                    // PERCENT with two decimals, and other rows report the integer COUNT. The same
                    // text is appended to vstr followed by a comma.
                    if (listC[i].MONTH == 1)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M1 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M1 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M1 + ",";
                    }
                    if (listC[i].MONTH == 2)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M2 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M2 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M2 + ",";
                    }
                    if (listC[i].MONTH == 3)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M3 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M3 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M3 + ",";
                    }
                    if (listC[i].MONTH == 4)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M4 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M4 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M4 + ",";
                    }
                    if (listC[i].MONTH == 5)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M5 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M5 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M5 + ",";
                    }
                    if (listC[i].MONTH == 6)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M6 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M6 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M6 + ",";
                    }
                    if (listC[i].MONTH == 7)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M7 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M7 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M7 + ",";
                    }
                    if (listC[i].MONTH == 8)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M8 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M8 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M8 + ",";
                    }
                    if (listC[i].MONTH == 9)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M9 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M9 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M9 + ",";
                    }
                    if (listC[i].MONTH == 10)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M10 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M10 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M10 + ",";
                    }
                    if (listC[i].MONTH == 11)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M11 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M11 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M11 + ",";
                    }
                    if (listC[i].MONTH == 12)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M12 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M12 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M12 + ",";
                    }
                    // A group is closed and added at its row whose MONTH equals the current month;
                    // YEAR is not compared here. Example: current month 3 and rows for months 10,
                    // 11, 12, 1, 2, 3 holding 4, 0, 2, 5, 1, 3 give Val "4,0,2,5,1,3". In this
                    // action a group with no current-month row is never added.
                    if (listC[i].MONTH == dtNow.Month)
                    {
                        // vstr cannot be empty here, because the row's MONTH matched one of the
                        // twelve slots above. Cutting the last character therefore removes only
                        // the trailing comma.
                        homecorrect.Val = vstr.Substring(0, vstr.Length - 1);
                        listHomeCorrect.Add(homecorrect);
                    }
                }
                homeResult.ListC = listHomeCorrect;

                // Yearly correction rows for the same departments. They are folded into one
                // HomeCorrectYear for each run of equal DEPARTMENT_ID.
                var listCslew = _BIHomeService.GetHomeCorrectYear(filter.OrgId, lisDepartmentALL).ToList();
                var listHomeCorrectYear = new List<HomeCorrectYear>();
                HomeCorrectYear homecorrectYear = null;
                var httpslewAllCount = listCslew.Count;
                for (var i = 0; i < httpslewAllCount; i++)
                {
                    if (i == 0 || listCslew[i].DEPARTMENT_ID != listCslew[i - 1].DEPARTMENT_ID)
                    {
                        homecorrectYear = new HomeCorrectYear();
                        homecorrectYear.DEPARTMENTNAME = listCslew[i].DEPARTMENTNAME;
                        homecorrectYear.DEPARTMENT_ID = listCslew[i].DEPARTMENT_ID;
                        homecorrectYear.YEAR = listCslew[i].YEAR;
                    }
                    // SOURCEVAL 5, 10 and 15 add COUNT to CountIn, CountOut and CountNot
                    // respectively. Rows with any other SOURCEVAL are read but add nothing.
                    if (listCslew[i].SOURCEVAL == 5)
                    {
                        homecorrectYear.CountIn += listCslew[i].COUNT;
                    }
                    else
                    {
                        if (listCslew[i].SOURCEVAL == 10)
                        {
                            homecorrectYear.CountOut += listCslew[i].COUNT;
                        }
                        else
                        {
                            if (listCslew[i].SOURCEVAL == 15)
                            {
                                homecorrectYear.CountNot += listCslew[i].COUNT;
                            }
                        }
                    }

                    // A run ends at the last row, or when the next row belongs to another
                    // department; only then are Count set and the entry added. Example: rows 5:4,
                    // 10:2, 15:1 for one department give CountIn 4, CountOut 2, CountNot 1 and
                    // Count 7. The i + 1 lookup happens only when i is not the last index, so it
                    // stays in range.
                    if (i == httpslewAllCount - 1 || listCslew[i].DEPARTMENT_ID != listCslew[i + 1].DEPARTMENT_ID)
                    {
                        homecorrectYear.Count = homecorrectYear.CountIn + homecorrectYear.CountOut + homecorrectYear.CountNot;
                        listHomeCorrectYear.Add(homecorrectYear);
                    }
                }

                homeResult.ListCYear = listHomeCorrectYear;



                // Keyword is read as an integer mine type, and int.Parse throws FormatException
                // for non-numeric text. A null or empty Keyword skips the check-count chart,
                // leaving ListSafeCheckYearMonth unassigned.
                if (!String.IsNullOrEmpty(filter.Keyword))
                {
                    var MineType = int.Parse(filter.Keyword.ToString());
                    var baseFilter = new BaseFilter(filter.OrgId);
                    baseFilter.SelectField = new List<string>
                    {
                        "ID",
                        "NAME",
                        "DEPARTMENT_TYPE",
                        "PARENT_ID"
                    };
                    // Type-0 departments whose MineType equals the parsed value. If none are
                    // found, the chart is also left unassigned.
                    var listDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.MineType.HasValue && t.MineType == MineType && t.DEPARTMENT_TYPE == 0, baseFilter);
                    if (listDepartment != null && listDepartment.Any())
                    {
                        var listHomeSafeCheckCountMonth = new List<HomeSafeCheckCountMonth>();
                        var monthCount = 12;
                        // Check-count rows for those departments over twelve months. Below,
                        // SOURCEID is matched against check type IDs and COUNT is summed.
                        var listCheckCountMonthT = _BIHomeService.GetHomeCheckCountMonth(filter.OrgId, listDepartment.ToList(), monthCount).ToList();

                        var listCheckTypeIDT = listCheckCountMonthT.Select(e => e.SOURCEID).Distinct().ToList();
                        // Looks up the enum row with CODE BSMineTypeEnum and VALUE equal to the
                        // mine type; it links to the check types mapped to that mine type. If the
                        // enum row or its mappings are missing, listCheckTypeIDT keeps every
                        // SOURCEID found in the rows.
                        var listCheckTypeEnums = GetEntity<T_FM_ENUMS>(e => e.VALUE == MineType && e.CODE == "BSMineTypeEnum");
                        if (listCheckTypeEnums != null)
                        {
                            var listCheckType = GetEntities<T_BS_CHECK_TYPE_MINETYPE>(e => e.MINETYPE_ENUMS_ID == listCheckTypeEnums.ID);
                            if (listCheckType != null && listCheckType.Any())
                            {
                                var listCheckTypeIDs = listCheckType.Where(e => e.CHECK_TYPE_ID.HasValue).Select(e => e.CHECK_TYPE_ID.Value);
                                // Drops SOURCEIDs that are not mapped to the mine type.
                                // Decrementing i after RemoveAt keeps the loop on the element that
                                // shifted into slot i. listCheckTypeIDs is a deferred query and
                                // runs again for each Contains call.
                                for (var i = 0; i < listCheckTypeIDT.Count; i++)//矿种所有的检查类型
                                {
                                    if (!listCheckTypeIDs.Contains(listCheckTypeIDT[i]))
                                    {
                                        listCheckTypeIDT.RemoveAt(i);
                                        i--;
                                    }
                                }
                            }
                        }

                        // Check types in use, ordered by PARENT_ID then NUM. LINQ ordering puts a
                        // null PARENT_ID before any value, so top-level types come first and child
                        // types follow, grouped by parent.
                        var listCheckType1 = GetEntities<T_BS_CHECK_TYPE>(e => listCheckTypeIDT.Contains(e.ID)).OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();

                        var listCheckTypeID = new List<Guid>();
                        var listCheckTypeName = new List<string>();
                        var parentCheckTypeId = Guid.Empty;
                        var listGUID = new List<Guid>();
                        // Builds the chart columns. Each top-level type becomes its own column.
                        // The first child met adds its parent as one column. Every child type,
                        // whatever its parent, goes into listGUID and is counted under that single
                        // parent column. Example: A and B top-level, C and D children of P give
                        // columns A, B, P, with listGUID holding C and D. The parent row must
                        // exist, since its NAME is read directly.
                        for (var i = 0; i < listCheckType1.Count; i++)
                        {
                            if (listCheckType1[i].PARENT_ID.HasValue)
                            {
                                if (parentCheckTypeId == Guid.Empty)
                                {
                                    parentCheckTypeId = listCheckType1[i].PARENT_ID.Value;
                                    listCheckTypeID.Add(parentCheckTypeId);
                                    var parentCheckType = GetEntity<T_BS_CHECK_TYPE>(parentCheckTypeId);
                                    listCheckTypeName.Add(parentCheckType.NAME);

                                }
                                listGUID.Add(listCheckType1[i].ID);
                            }
                            else
                            {
                                listCheckTypeID.Add(listCheckType1[i].ID);
                                listCheckTypeName.Add(listCheckType1[i].NAME);
                            }
                        }

                        var Year = DateTime.Now.Year;
                        var Month = DateTime.Now.Month;
                        var dateMonth = DateTime.Now;
                        IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth = null;
                        IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth1 = null;

                        // j runs from 0 to 11, walking back from the current month. AddMonths
                        // handles the year boundary, so one month before month 1 is month 12 of
                        // the previous year.
                        for (var j = 0; j < monthCount; j++)
                        {
                            dateMonth = dtNow.AddMonths(-1 * j);
                            Year = dateMonth.Year;
                            Month = dateMonth.Month;
                            listCheckCountMonth = listCheckCountMonthT.Where(e => e.YEAR == Year && e.MONTH == Month);
                            var homedetailSafeCheckCountMonth = new HomeSafeCheckCountMonth();
                            // Total counts the rows for the month, not the sum of their COUNT
                            // values. listSOURCENAME is the same list instance in every month
                            // entry.
                            homedetailSafeCheckCountMonth.Total = listCheckCountMonth.Count();
                            homedetailSafeCheckCountMonth.listSOURCENAME = listCheckTypeName;
                            homedetailSafeCheckCountMonth.YEAR = Year;
                            homedetailSafeCheckCountMonth.MONTH = Month;
                            var listCount = new List<int>();

                            for (var i = 0; i < listCheckTypeID.Count; i++)
                            {
                                if (listCheckTypeID[i] != parentCheckTypeId)
                                {
                                    // These lambdas capture i, Year and Month. Any and Sum below
                                    // enumerate them before those variables change, so each count
                                    // uses the current column and month. If the query stayed lazy
                                    // past this iteration, it would read later values.
                                    listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                               && e.MONTH == Month
                                               && e.SOURCEID == listCheckTypeID[i]);
                                }
                                else
                                {
                                    listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                               && e.MONTH == Month
                                               && listGUID.Contains(e.SOURCEID));
                                }
                                // A column with no rows gets 0, so listListCount always holds
                                // exactly one value per entry in listSOURCENAME.
                                if (listCheckCountMonth1 == null || !listCheckCountMonth1.Any())
                                {
                                    listCount.Add(0);
                                    continue;
                                }
                                listCount.Add(listCheckCountMonth1.Sum(e => e.COUNT));
                            }
                            homedetailSafeCheckCountMonth.listListCount = listCount.ToList();
                            listHomeSafeCheckCountMonth.Add(homedetailSafeCheckCountMonth);
                        }

                        // Entries were created newest first. Ordering by YEAR then MONTH returns
                        // the twelve months oldest first.
                        homeResult.ListSafeCheckYearMonth = listHomeSafeCheckCountMonth.OrderBy(e => e.YEAR).ThenBy(e => e.MONTH).ToList();
                    }
                }
                return homeResult;
            }, 0);
        }


        /// <summary>
        /// Company-wide variant with no session scoping. ListC comes from correction rows requested
        /// with no department list and FMDepartmentType.公司. ListCYear comes from all type-0
        /// departments. ListSafeCheckYearMonth comes from type-0 and type-2 departments, with check
        /// types filtered by all mine-type mappings returned rather than a single mine type. ListR
        /// is not set here.
        /// </summary>
        [HttpPost]
        [Route("GetHomeInfo")]
        public JsonActionResult<HomeResult> GetHomeInfo([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                var homeResult = new HomeResult();

                // Type-0 departments; copied into listDepartment for the yearly query below.
                var lisDepartmentALL = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 0);

                var listDepartment = new List<T_FM_DEPARTMENT>();

                var dtNow = DateTime.Now;
                listDepartment = lisDepartmentALL.ToList();
                var listC = _BIHomeService.GetHomeCorrect(filter.OrgId, null, 5, FMDepartmentType.公司).ToList();

                var vstr = string.Empty;
                // Six labels in yyyy-MM form, from five months back to the current month, used as
                // NAME by every ListC entry.
                var strDate = $@"{dtNow.AddMonths(-5).ToString("yyyy-MM")},{dtNow.AddMonths(-4).ToString("yyyy-MM")},{dtNow.AddMonths(-3).ToString("yyyy-MM")},{dtNow.AddMonths(-2).ToString("yyyy-MM")},{dtNow.AddMonths(-1).ToString("yyyy-MM")},{dtNow.ToString("yyyy-MM")}";
                var listHomeCorrect = new List<HomeCorrect>();
                HomeCorrect homecorrect = null;
                var isCurrentNull = true;
                var dthomeCorrect = listC.Where(e => e.YEAR == dtNow.Year && e.MONTH == dtNow.Month);
                // isCurrentNull is false when no row exists for the current year and month. A group
                // without a current-month row is closed with a trailing "0" for that month.
                if (!dthomeCorrect.Any())
                {
                    isCurrentNull = false;
                }
                // Unlike GetHomeInfo1, the close check here also compares YEAR. A group that never
                // reaches the current month is not dropped: it is flushed with a trailing 0 when
                // the next group starts, or after the loop ends.
                for (var i = 0; i < listC.Count; i++)
                {
                    if (i == 0 || listC[i].DEPARTMENT_ID != listC[i - 1].DEPARTMENT_ID || listC[i].SOURCEVAL != listC[i - 1].SOURCEVAL)
                    {
                        // Flushes the previous group if it has values and was not already added at
                        // its current-month row. The appended 0 fills the current-month position,
                        // so Val still ends at the current month. Example: vstr "3,1,4," becomes
                        // "3,1,4,0".
                        if (!string.IsNullOrEmpty(vstr) && homecorrect != null && !listHomeCorrect.Contains(homecorrect))
                        {
                            homecorrect.Val = vstr + "0";
                            listHomeCorrect.Add(homecorrect);
                        }
                        homecorrect = new HomeCorrect();
                        homecorrect.DEPARTMENTNAME = listC[i].DEPARTMENTNAME;
                        homecorrect.DEPARTMENT_ID = listC[i].DEPARTMENT_ID;
                        homecorrect.SOURCENAME = listC[i].SOURCENAME;
                        homecorrect.YEAR = listC[i].YEAR;
                        homecorrect.NAME = strDate;
                        vstr = "";
                    }
                    if (listC[i].MONTH == 1)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M1 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M1 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M1 + ",";
                    }
                    if (listC[i].MONTH == 2)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M2 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M2 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M2 + ",";
                    }
                    if (listC[i].MONTH == 3)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M3 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M3 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M3 + ",";
                    }
                    if (listC[i].MONTH == 4)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M4 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M4 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M4 + ",";
                    }
                    if (listC[i].MONTH == 5)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M5 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M5 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M5 + ",";
                    }
                    if (listC[i].MONTH == 6)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M6 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M6 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M6 + ",";
                    }
                    if (listC[i].MONTH == 7)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M7 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M7 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M7 + ",";
                    }
                    if (listC[i].MONTH == 8)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M8 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M8 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M8 + ",";
                    }
                    if (listC[i].MONTH == 9)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M9 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M9 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M9 + ",";
                    }
                    if (listC[i].MONTH == 10)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M10 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M10 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M10 + ",";
                    }
                    if (listC[i].MONTH == 11)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M11 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M11 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M11 + ",";
                    }
                    if (listC[i].MONTH == 12)
                    {
                        if (listC[i].SOURCEVAL == 20)
                        {
                            homecorrect.M12 = listC[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M12 = listC[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M12 + ",";
                    }
                    // A group is emitted when its row for the current month is reached, so the
                    // service must sort rows by department, then SOURCEVAL, then date, with the
                    // current month last in each group. A group with no current-month row is
                    // closed with a trailing "0" instead. vstr has at least one entry at this point,
                    // so trimming the trailing comma is safe.
                    if (isCurrentNull && listC[i].MONTH == dtNow.Month && listC[i].YEAR == dtNow.Year)
                    {
                        homecorrect.Val = vstr.Substring(0, vstr.Length - 1);
                        listHomeCorrect.Add(homecorrect);
                    }
                }
                // The last group has no following key change, so it is flushed here under the same
                // rule. An empty listC leaves vstr empty, and nothing is added.
                if (!string.IsNullOrEmpty(vstr) && homecorrect != null && !listHomeCorrect.Contains(homecorrect))
                {
                    homecorrect.Val = vstr + "0";
                    listHomeCorrect.Add(homecorrect);
                }
                homeResult.ListC = listHomeCorrect;

                // Same yearly folding as in GetHomeInfo1, over all type-0 departments. Rows must
                // again be contiguous per department, or a department yields several entries.
                var listCslew = _BIHomeService.GetHomeCorrectYear(filter.OrgId, listDepartment).ToList();
                var listHomeCorrectYear = new List<HomeCorrectYear>();
                HomeCorrectYear homecorrectYear = null;
                var httpslewAllCount = listCslew.Count;
                for (var i = 0; i < httpslewAllCount; i++)
                {
                    if (i == 0 || listCslew[i].DEPARTMENT_ID != listCslew[i - 1].DEPARTMENT_ID)
                    {
                        homecorrectYear = new HomeCorrectYear();
                        homecorrectYear.DEPARTMENTNAME = listCslew[i].DEPARTMENTNAME;
                        homecorrectYear.DEPARTMENT_ID = listCslew[i].DEPARTMENT_ID;
                        homecorrectYear.YEAR = listCslew[i].YEAR;
                    }
                    if (listCslew[i].SOURCEVAL == 5)
                    {
                        homecorrectYear.CountIn += listCslew[i].COUNT;
                    }
                    else
                    {
                        if (listCslew[i].SOURCEVAL == 10)
                        {
                            homecorrectYear.CountOut += listCslew[i].COUNT;
                        }
                        else
                        {
                            if (listCslew[i].SOURCEVAL == 15)
                            {
                                homecorrectYear.CountNot += listCslew[i].COUNT;
                            }
                        }
                    }

                    if (i == httpslewAllCount - 1 || listCslew[i].DEPARTMENT_ID != listCslew[i + 1].DEPARTMENT_ID)
                    {
                        homecorrectYear.Count = homecorrectYear.CountIn + homecorrectYear.CountOut + homecorrectYear.CountNot;
                        listHomeCorrectYear.Add(homecorrectYear);
                    }
                }
                homeResult.ListCYear = listHomeCorrectYear;

                // Type-0 and type-2 departments feed the twelve-month check-count chart.
                var listDepartment1 = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 0 || t.DEPARTMENT_TYPE == 2);
                if (listDepartment1 != null && listDepartment1.Any())
                {
                    var listHomeSafeCheckCountMonth = new List<HomeSafeCheckCountMonth>();
                    var monthCount = 12;
                    var listCheckCountMonthT = _BIHomeService.GetHomeCheckCountMonth(filter.OrgId, listDepartment1.ToList(), monthCount).ToList();

                    var listCheckTypeIDT = listCheckCountMonthT.Select(e => e.SOURCEID).Distinct().ToList();

                    // GetEntities is called with a null filter, and the mappings it returns decide
                    // which SOURCEIDs stay. A SOURCEID absent from every returned mapping is
                    // removed. If no mappings come back, every SOURCEID is kept.
                    var listMineTypeEnumsCheckType = GetEntities<T_BS_CHECK_TYPE_MINETYPE>(null);
                    if (listMineTypeEnumsCheckType != null && listMineTypeEnumsCheckType.Any())
                    {
                        var listCheckTypeIDs = listMineTypeEnumsCheckType.Where(e => e.CHECK_TYPE_ID.HasValue).Select(e => e.CHECK_TYPE_ID.Value);
                        for (var i = 0; i < listCheckTypeIDT.Count; i++)
                        {
                            if (!listCheckTypeIDs.Contains(listCheckTypeIDT[i]))
                            {
                                listCheckTypeIDT.RemoveAt(i);
                                i--;
                            }
                        }
                    }

                    // Same ordering and column folding as in GetHomeInfo1. Each top-level type
                    // gets a column, and every child type is summed under the first parent met.
                    var listCheckType = GetEntities<T_BS_CHECK_TYPE>(e => listCheckTypeIDT.Contains(e.ID)).OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();

                    var listCheckTypeID = new List<Guid>();
                    var listCheckTypeName = new List<string>();
                    var parentCheckTypeId = Guid.Empty;
                    var listGUID = new List<Guid>();
                    for (var i = 0; i < listCheckType.Count; i++)
                    {
                        if (listCheckType[i].PARENT_ID.HasValue)
                        {
                            if (parentCheckTypeId == Guid.Empty)
                            {
                                parentCheckTypeId = listCheckType[i].PARENT_ID.Value;
                                listCheckTypeID.Add(parentCheckTypeId);
                                var parentCheckType = GetEntity<T_BS_CHECK_TYPE>(parentCheckTypeId);
                                listCheckTypeName.Add(parentCheckType.NAME);

                            }
                            listGUID.Add(listCheckType[i].ID);
                        }
                        else
                        {
                            listCheckTypeID.Add(listCheckType[i].ID);
                            listCheckTypeName.Add(listCheckType[i].NAME);
                        }
                    }


                    var Year = DateTime.Now.Year;
                    var Month = DateTime.Now.Month;
                    var dateMonth = DateTime.Now;
                    IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth = null;
                    IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth1 = null;

                    // Twelve entries from the current month backwards, reordered oldest first at
                    // the end. The same lazy-capture rule as in GetHomeInfo1 applies to the inner
                    // queries.
                    for (var j = 0; j < monthCount; j++)
                    {
                        dateMonth = dtNow.AddMonths(-1 * j);
                        Year = dateMonth.Year;
                        Month = dateMonth.Month;
                        listCheckCountMonth = listCheckCountMonthT.Where(e => e.YEAR == Year && e.MONTH == Month);
                        var homedetailSafeCheckCountMonth = new HomeSafeCheckCountMonth();
                        homedetailSafeCheckCountMonth.Total = listCheckCountMonth.Count();
                        homedetailSafeCheckCountMonth.listSOURCENAME = listCheckTypeName;
                        homedetailSafeCheckCountMonth.YEAR = Year;
                        homedetailSafeCheckCountMonth.MONTH = Month;
                        var listCount = new List<int>();

                        for (var i = 0; i < listCheckTypeID.Count; i++)
                        {
                            if (listCheckTypeID[i] != parentCheckTypeId)
                            {
                                listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                           && e.MONTH == Month
                                           && e.SOURCEID == listCheckTypeID[i]);
                            }
                            else
                            {
                                listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                           && e.MONTH == Month
                                           && listGUID.Contains(e.SOURCEID));
                            }
                            if (listCheckCountMonth1 == null || !listCheckCountMonth1.Any())
                            {
                                listCount.Add(0);
                                continue;
                            }
                            listCount.Add(listCheckCountMonth1.Sum(e => e.COUNT));
                        }
                        homedetailSafeCheckCountMonth.listListCount = listCount.ToList();
                        listHomeSafeCheckCountMonth.Add(homedetailSafeCheckCountMonth);
                    }

                    homeResult.ListSafeCheckYearMonth = listHomeSafeCheckCountMonth.OrderBy(e => e.YEAR).ThenBy(e => e.MONTH).ToList();
                }

            
                return homeResult;
            }, 0);
        }

        /// <summary>
        /// Detail view of check counts. It returns a twelve-month chart limited to type-1 units,
        /// plus a table of type-1 units and their type-2 children with per-check-type totals over
        /// the whole window. It returns an empty result when no type-1 or type-2 unit has a
        /// MineType. It throws when the reload still lacks either kind of unit.
        /// </summary>
        [HttpPost]
        [Route("GetHomeDetailMonthCheckType")]
        public JsonActionResult<HomeDetailSafeCheckCountMonth> GetHomeDetailMonthCheckType([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                var homedetailSafeCheckCountMonth = new HomeDetailSafeCheckCountMonth();
                var baseFilter = new BaseFilter(filter.OrgId);
                baseFilter.SelectField = new List<string>
                {
                    "ID",
                    "NAME",
                    "DEPARTMENT_TYPE",
                    "PARENT_ID"
                };
                // First pass: only type-1 and type-2 units that have a MineType. An empty result
                // here returns at once, before the reload below can run.
                var listDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.MineType.HasValue && (t.DEPARTMENT_TYPE == 1 || t.DEPARTMENT_TYPE == 2), baseFilter);

                if (listDepartment == null || !listDepartment.Any())
                {
                    return homedetailSafeCheckCountMonth;
                }
                // IDs of the type-1 units. The monthly chart counts only rows belonging to these
                // departments.
                var listDepartmentCJ = listDepartment.Where(e => e.DEPARTMENT_TYPE == 1).Select(e => e.ID).ToList();

                var dtNow = DateTime.Now;
                var listDepartmentP = new List<T_FM_DEPARTMENT>();
                var listDepartmentPC = new List<T_FM_DEPARTMENT>();
                listDepartmentP = listDepartment.Where(e => e.DEPARTMENT_TYPE == 1).OrderBy(e => e.NUM).ToList();
                listDepartmentPC = listDepartment.Where(e => e.DEPARTMENT_TYPE == 2).OrderBy(e => e.NUM).ToList();
                // The empty branch keeps the MineType-filtered lists when both type-1 and type-2
                // units exist. Otherwise all type-1 and type-2 units are reloaded without the
                // MineType condition. listDepartment, listDepartmentP, listDepartmentPC and
                // listDepartmentCJ are all replaced, and the reloaded lists are not sorted by NUM.
                if (listDepartmentP != null && listDepartmentP.Count >= 1 && listDepartmentPC != null && listDepartmentPC.Count >= 1)
                {

                }
                else
                {
                    listDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 1 || t.DEPARTMENT_TYPE == 2, baseFilter);
                    if (listDepartment != null && listDepartment.Any())
                    {
                        listDepartmentP = listDepartment.Where(e => e.DEPARTMENT_TYPE == 1).ToList();
                        listDepartmentPC = listDepartment.Where(e => e.DEPARTMENT_TYPE == 2).ToList();
                        listDepartmentCJ = listDepartmentP.Select(e => e.ID).ToList();
                    }


                }
                if (listDepartmentP != null && listDepartmentP.Count >= 1 && listDepartmentPC != null && listDepartmentPC.Count >= 1)
                {
                }
                else
                {
                    // Reached when type-1 or type-2 units are still missing after the reload. The
                    // message says that loading the production-unit organisation information
                    // failed.
                    throw new Exception("获取生产单元组织信息失败！");
                }
                var listHomeSafeCheckCountMonth = new List<HomeSafeCheckCountMonth>();
                // monthCount 11 combined with the j <= monthCount loop below gives twelve months,
                // j = 0 to 11, the same span as the other actions.
                var monthCount = 11;
                var listCheckCountMonthT = _BIHomeService.GetHomeCheckCountMonth(filter.OrgId, listDepartment.ToList(), monthCount).ToList();

                var listCheckTypeIDT = listCheckCountMonthT.Select(e => e.SOURCEID).Distinct().ToList();
                // Check types are not filtered by mine type here: every SOURCEID found in the rows
                // becomes a column, after the parent folding below.
                var listCheckType1 = GetEntities<T_BS_CHECK_TYPE>(e => listCheckTypeIDT.Contains(e.ID)).OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();

                var listCheckTypeID = new List<Guid>();
                var listCheckTypeName = new List<string>();
                var parentCheckTypeId = Guid.Empty;
                var listGUID = new List<Guid>();
                for (var i = 0; i < listCheckType1.Count; i++)
                {
                    if (listCheckType1[i].PARENT_ID.HasValue)
                    {
                        if (parentCheckTypeId == Guid.Empty)
                        {
                            parentCheckTypeId = listCheckType1[i].PARENT_ID.Value;
                            listCheckTypeID.Add(parentCheckTypeId);
                            var parentCheckType = GetEntity<T_BS_CHECK_TYPE>(parentCheckTypeId);
                            listCheckTypeName.Add(parentCheckType.NAME);

                        }
                        listGUID.Add(listCheckType1[i].ID);
                    }
                    else
                    {
                        listCheckTypeID.Add(listCheckType1[i].ID);
                        listCheckTypeName.Add(listCheckType1[i].NAME);
                    }
                }

                var Year = DateTime.Now.Year;
                var Month = DateTime.Now.Month;
                var dateMonth = DateTime.Now;
                IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth = null;
                IEnumerable<T_BI_HOME_BSRISKREASON> listCheckCountMonth1 = null;

                for (var j = 0; j <= monthCount; j++)
                {
                    dateMonth = dtNow.AddMonths(-1 * j);
                    Year = dateMonth.Year;
                    Month = dateMonth.Month;
                    // Besides year and month, rows are limited to type-1 departments. Type-2 rows
                    // therefore feed the table below but not this chart.
                    listCheckCountMonth = listCheckCountMonthT.Where(e => e.YEAR == Year
                                                                       && e.MONTH == Month
                                                                       && listDepartmentCJ.Contains(e.DEPARTMENT_ID));
                    var homedetailSafeCheckCountMonth1 = new HomeSafeCheckCountMonth();
                    homedetailSafeCheckCountMonth1.Total = listCheckCountMonth.Count();
                    homedetailSafeCheckCountMonth1.listSOURCENAME = listCheckTypeName;
                    homedetailSafeCheckCountMonth1.YEAR = Year;
                    homedetailSafeCheckCountMonth1.MONTH = Month;
                    var listCount = new List<int>();

                    for (var i = 0; i < listCheckTypeID.Count; i++)
                    {
                        if (listCheckTypeID[i] != parentCheckTypeId)
                        {
                            listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                       && e.MONTH == Month
                                       && e.SOURCEID == listCheckTypeID[i]);
                        }
                        else
                        {
                            listCheckCountMonth1 = listCheckCountMonth.Where(e => e.YEAR == Year
                                       && e.MONTH == Month
                                       && listGUID.Contains(e.SOURCEID));
                        }

                        if (listCheckCountMonth1 == null || !listCheckCountMonth1.Any())
                        {
                            listCount.Add(0);
                            continue;
                        }
                        listCount.Add(listCheckCountMonth1.Sum(e => e.COUNT));
                    }
                    homedetailSafeCheckCountMonth1.listListCount = listCount.ToList();
                    listHomeSafeCheckCountMonth.Add(homedetailSafeCheckCountMonth1);
                }

                homedetailSafeCheckCountMonth.ListSafeCheckYearMonth = listHomeSafeCheckCountMonth.OrderBy(e => e.YEAR).ThenBy(e => e.MONTH).ToList();

                var listDetailSafeCheckCountDepartment = new List<DetailSafeCheckCountDepartment>();
                var listDetailSafeCheckCountDepartment1 = new List<DetailSafeCheckCountDepartment>();
                List<int> listValCount = null;
                DetailSafeCheckCountDepartment detailSafeCheckCountDepartment = null;
                // Per-unit columns follow listCheckTypeID. The collapsed parent column sums the
                // child IDs in listGUID, as in the monthly chart.
                var valCount = listCheckTypeID.Count;
                // One table row per type-1 unit, in NUM order when the first pass was kept. Its
                // counts sum COUNT over all fetched months for each column, using listGUID for the
                // folded parent column.
                foreach (var item in listDepartmentP)
                {
                    detailSafeCheckCountDepartment = new DetailSafeCheckCountDepartment();
                    detailSafeCheckCountDepartment.listName = listCheckTypeName;
                    // PARENT_ID.Value throws InvalidOperationException for a unit without a
                    // parent, so every type-1 and type-2 unit loaded here needs one.
                    detailSafeCheckCountDepartment.PARENT_ID = item.PARENT_ID.Value;
                    detailSafeCheckCountDepartment.Department_ID = item.ID;
                    detailSafeCheckCountDepartment.NUM = item.NUM;
                    // RowCount is the number of type-2 units whose PARENT_ID is this unit; a unit
                    // with no children gets 0.
                    detailSafeCheckCountDepartment.RowCount = listDepartmentPC.Where(e => e.PARENT_ID.HasValue && e.PARENT_ID.Value == item.ID).Count();
                    detailSafeCheckCountDepartment.DepartmentName = item.NAME;
                    detailSafeCheckCountDepartment.DepartmentType = item.DEPARTMENT_TYPE;
                    listValCount = new List<int>();

                    for (var i = 0; i < valCount; i++)
                    {
                        listValCount.Add(listCheckCountMonthT.Where(e => (listCheckTypeID[i] == parentCheckTypeId ? listGUID.Contains(e.SOURCEID) : e.SOURCEID == listCheckTypeID[i]) && e.DEPARTMENT_ID == item.ID).Sum(e => e.COUNT));
                    }
                    detailSafeCheckCountDepartment.listCount = listValCount;
                    listDetailSafeCheckCountDepartment.Add(detailSafeCheckCountDepartment);
                }
                // Type-2 units get RowCount 1 and the same column sums, computed from their own
                // DEPARTMENT_ID.
                foreach (var item in listDepartmentPC)
                {
                    detailSafeCheckCountDepartment = new DetailSafeCheckCountDepartment();
                    detailSafeCheckCountDepartment.listName = listCheckTypeName;
                    detailSafeCheckCountDepartment.PARENT_ID = item.PARENT_ID.Value;
                    detailSafeCheckCountDepartment.Department_ID = item.ID;
                    detailSafeCheckCountDepartment.NUM = item.NUM;
                    detailSafeCheckCountDepartment.RowCount = 1;
                    detailSafeCheckCountDepartment.DepartmentName = item.NAME;
                    detailSafeCheckCountDepartment.DepartmentType = item.DEPARTMENT_TYPE;
                    listValCount = new List<int>();

                    for (var i = 0; i < valCount; i++)
                    {
                        listValCount.Add(listCheckCountMonthT.Where(e => (listCheckTypeID[i] == parentCheckTypeId ? listGUID.Contains(e.SOURCEID) : e.SOURCEID == listCheckTypeID[i]) && e.DEPARTMENT_ID == item.ID).Sum(e => e.COUNT));
                    }
                    detailSafeCheckCountDepartment.listCount = listValCount;
                    listDetailSafeCheckCountDepartment1.Add(detailSafeCheckCountDepartment);
                }
                // Attaches type-2 rows, ordered by NUM, to the type-1 row whose ID equals their
                // PARENT_ID. A type-2 row whose parent is not among the type-1 units is attached
                // nowhere and drops out.
                foreach (var item in listDetailSafeCheckCountDepartment)
                {
                    item.listChild = listDetailSafeCheckCountDepartment1.Where(e => e.PARENT_ID == item.Department_ID).OrderBy(e => e.NUM).ToList();
                }

                var listDetailSafeCheckCountDepartment2 = new List<DetailSafeCheckCountDepartment>();
                var num = 0;
                // Flattens the tree into child rows only. Each type-2 row gets Parent set and NUM
                // renumbered from 1 across all parents in type-1 order, replacing its department
                // NUM. Example: parent X with children a, b and parent Y with child c give a=1,
                // b=2, c=3. Type-1 units without children do not appear in the output.
                foreach (var item in listDetailSafeCheckCountDepartment)
                {
                    foreach (var item1 in item.listChild)
                    {
                        num++;
                        item1.NUM = num;
                        item1.Parent = item;
                        listDetailSafeCheckCountDepartment2.Add(item1);
                    }
                }

                homedetailSafeCheckCountMonth.ListSafeCheckCountDepartment = listDetailSafeCheckCountDepartment2;

                return homedetailSafeCheckCountMonth;
            }, 0);
        }

        /// <summary>
        /// Detail view of corrections. ListC holds twelve-month series for type-0 departments.
        /// ListSafeCheckYearMonth holds a flat table of type-2 units under type-1 units, with one
        /// column per BSCorrectType enum entry. An empty department set returns an empty result.
        /// </summary>
        [HttpPost]
        [Route("GetHomeDetailMonthRisk")]
        public JsonActionResult<HomeDetailRiskCountMonth> GetHomeDetailMonthRisk([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                var homedetailRiskCountMonth = new HomeDetailRiskCountMonth();
                var baseFilter = new BaseFilter(filter.OrgId);
                baseFilter.SelectField = new List<string>
                {
                    "ID",
                    "NAME",
                    "DEPARTMENT_TYPE",
                    "PARENT_ID"
                };
                // Types 0, 1 and 2 are loaded together. Type 0 filters ListC at the end, and types
                // 1 and 2 build the table.
                var listDepartment = GetEntities<T_FM_DEPARTMENT>(t => t.DEPARTMENT_TYPE == 1
                || t.DEPARTMENT_TYPE == 2
                || t.DEPARTMENT_TYPE == 0, baseFilter);

                if (listDepartment == null || !listDepartment.Any())
                {
                    return homedetailRiskCountMonth;
                }
                var dtNow = DateTime.Now;

                var listDepartmentP = new List<T_FM_DEPARTMENT>();
                var listDepartmentPC = new List<T_FM_DEPARTMENT>();
                listDepartmentP = listDepartment.Where(e => e.DEPARTMENT_TYPE == 1).OrderBy(e => e.NUM).ToList();
                listDepartmentPC = listDepartment.Where(e => e.DEPARTMENT_TYPE == 2).OrderBy(e => e.NUM).ToList();

                var monthCount = 11;
                // Correction rows for all these departments, requested with 11. The same rows feed
                // both the series and the table sums.
                var listCheckCountMonthT = _BIHomeService.GetHomeCorrect(filter.OrgId, listDepartment.ToList(), monthCount).ToList();

                var vstr = string.Empty;
                var strDate = string.Empty;
                // Twelve labels in yy-MM form, oldest first, as i counts down from 11 to 0. The
                // Substring below cuts the trailing comma the loop leaves.
                for (var i = monthCount; i > -1; i--)
                {
                    strDate += dtNow.AddMonths(-1 * i).ToString("yy-MM") + ",";
                }
                strDate = strDate.Substring(0, strDate.Length - 1);

                var listHomeCorrect = new List<HomeCorrect>();
                HomeCorrect homecorrect = null;
                var isCurrentNull = true;
                var dthomeCorrect = listCheckCountMonthT.Where(e => e.YEAR == dtNow.Year && e.MONTH == dtNow.Month);
                // isCurrentNull is false when no row exists for the current year and month. A group
                // without a current-month row is closed with a trailing "0" for that month.
                if (!dthomeCorrect.Any())
                {
                    isCurrentNull = false;
                }
                // Same grouping and closing rules as GetHomeInfo. The key is DEPARTMENT_ID plus
                // SOURCEVAL, and a group closes at the current year and month. Otherwise it is
                // flushed with a trailing 0 at the next key change or after the loop.
                for (var i = 0; i < listCheckCountMonthT.Count; i++)
                {
                    if (i == 0 || listCheckCountMonthT[i].DEPARTMENT_ID != listCheckCountMonthT[i - 1].DEPARTMENT_ID || listCheckCountMonthT[i].SOURCEVAL != listCheckCountMonthT[i - 1].SOURCEVAL)
                    {
                        if (!string.IsNullOrEmpty(vstr) && homecorrect != null && !listHomeCorrect.Contains(homecorrect))
                        {
                            homecorrect.Val = vstr + "0";
                            listHomeCorrect.Add(homecorrect);
                        }
                        homecorrect = new HomeCorrect();
                        homecorrect.DEPARTMENTNAME = listCheckCountMonthT[i].DEPARTMENTNAME;
                        homecorrect.DEPARTMENT_ID = listCheckCountMonthT[i].DEPARTMENT_ID;
                        homecorrect.SOURCENAME = listCheckCountMonthT[i].SOURCENAME;
                        homecorrect.YEAR = listCheckCountMonthT[i].YEAR;
                        homecorrect.NAME = strDate;
                        vstr = "";
                    }
                    if (listCheckCountMonthT[i].MONTH == 1)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M1 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M1 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M1 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 2)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M2 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M2 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M2 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 3)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M3 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M3 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M3 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 4)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M4 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M4 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M4 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 5)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M5 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M5 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M5 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 6)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M6 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M6 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M6 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 7)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M7 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M7 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M7 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 8)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M8 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M8 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M8 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 9)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M9 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M9 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M9 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 10)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M10 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M10 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M10 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 11)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M11 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M11 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M11 + ",";
                    }
                    if (listCheckCountMonthT[i].MONTH == 12)
                    {
                        if (listCheckCountMonthT[i].SOURCEVAL == 20)
                        {
                            homecorrect.M12 = listCheckCountMonthT[i].PERCENT.ToString("0.00");
                        }
                        else
                        {
                            homecorrect.M12 = listCheckCountMonthT[i].COUNT.ToString();
                        }
                        vstr += homecorrect.M12 + ",";
                    }
                    if (isCurrentNull && listCheckCountMonthT[i].MONTH == dtNow.Month && listCheckCountMonthT[i].YEAR == dtNow.Year)
                    {
                        homecorrect.Val = vstr.Substring(0, vstr.Length - 1);
                        listHomeCorrect.Add(homecorrect);
                    }
                }

                if (!string.IsNullOrEmpty(vstr) && homecorrect != null && !listHomeCorrect.Contains(homecorrect))
                {
                    homecorrect.Val = vstr + "0";
                    listHomeCorrect.Add(homecorrect);
                }

                // Only series for type-0 departments are returned, and series built for type-1 and
                // type-2 departments are discarded. listDepID is a deferred query and is evaluated
                // again for each entry.
                var listDepID = listDepartment.Where(e => e.DEPARTMENT_TYPE == 0).Select(e => e.ID);
                homedetailRiskCountMonth.ListC = listHomeCorrect.Where(e => listDepID.Contains(e.DEPARTMENT_ID)).ToList();

                // Table columns follow the BSCorrectType enum entries in the order GetEnum returns
                // them. Names go to listName, and IDs go to listVal, which are matched against
                // SOURCEVAL.
                List<EnumsResult> listCorrectType = DataHelper.GetEnum("BSCorrectType");
                var listName = new List<string>();
                var listVal = new List<int>();
                foreach (var correctType in listCorrectType)
                {
                    listVal.Add(correctType.ID);
                    listName.Add(correctType.NAME);
                }

                var listDetailSafeCheckCountDepartment = new List<DetailSafeCheckCountDepartment>();
                var listDetailSafeCheckCountDepartment1 = new List<DetailSafeCheckCountDepartment>();
                List<int> listValCount = null;
                DetailSafeCheckCountDepartment detailSafeCheckCountDepartment = null;
                var valCount = listVal.Count;
                // Column index 3 is not summed from rows; it is derived from columns 0, 1 and 2,
                // which the same loop filled earlier, and listVal[3] is never used. Its value is
                // 10000 * (col0 + col1) / (col0 + col1 + col2) with integer division, or 10000
                // when all three are 0. Example: 3, 1, 4 give 10000 * 4 / 8 = 5000, and 1, 0, 2
                // give 3333.
                var CJIndex = 3;
                var countAll = 0;
                foreach (var item in listDepartmentP)
                {
                    detailSafeCheckCountDepartment = new DetailSafeCheckCountDepartment();
                    detailSafeCheckCountDepartment.listName = listName;
                    detailSafeCheckCountDepartment.PARENT_ID = item.PARENT_ID.Value;
                    detailSafeCheckCountDepartment.Department_ID = item.ID;
                    detailSafeCheckCountDepartment.NUM = item.NUM;
                    detailSafeCheckCountDepartment.RowCount = listDepartmentPC.Where(e => e.PARENT_ID.HasValue && e.PARENT_ID.Value == item.ID).Count();
                    detailSafeCheckCountDepartment.DepartmentName = item.NAME;
                    detailSafeCheckCountDepartment.DepartmentType = item.DEPARTMENT_TYPE;
                    listValCount = new List<int>();

                    for (var i = 0; i < valCount; i++)
                    {
                        if (CJIndex == i)
                        {
                            countAll = listValCount[0] + listValCount[1] + listValCount[2];
                            if (countAll == 0)
                            {
                                listValCount.Add(10000);
                            }
                            else
                            {
                                listValCount.Add(10000 * (listValCount[0] + listValCount[1]) / countAll);
                            }
                        }
                        else
                        {
                            // Every other column sums COUNT across all fetched months for this
                            // department's rows whose SOURCEVAL equals the enum ID.
                            listValCount.Add(listCheckCountMonthT.Where(e => e.SOURCEVAL == listVal[i] && e.DEPARTMENT_ID == item.ID).Sum(e => e.COUNT));
                        }

                    }
                    detailSafeCheckCountDepartment.listCount = listValCount;
                    listDetailSafeCheckCountDepartment.Add(detailSafeCheckCountDepartment);
                }
                // Type-2 units follow the same column rules, with RowCount 1, and their sums use
                // their own DEPARTMENT_ID.
                foreach (var item in listDepartmentPC)
                {
                    detailSafeCheckCountDepartment = new DetailSafeCheckCountDepartment();
                    detailSafeCheckCountDepartment.listName = listName;
                    detailSafeCheckCountDepartment.PARENT_ID = item.PARENT_ID.Value;
                    detailSafeCheckCountDepartment.Department_ID = item.ID;
                    detailSafeCheckCountDepartment.NUM = item.NUM;
                    detailSafeCheckCountDepartment.RowCount = 1;
                    detailSafeCheckCountDepartment.DepartmentName = item.NAME;
                    detailSafeCheckCountDepartment.DepartmentType = item.DEPARTMENT_TYPE;
                    listValCount = new List<int>();

                    for (var i = 0; i < valCount; i++)
                    {
                        // Same derived ratio at index 3 as for the type-1 rows, computed from this
                        // unit's first three columns.
                        if (CJIndex == i)
                        {
                            countAll = listValCount[0] + listValCount[1] + listValCount[2];
                            if (countAll == 0)
                            {
                                listValCount.Add(10000);
                            }
                            else
                            {
                                listValCount.Add(10000 * (listValCount[0] + listValCount[1]) / countAll);
                            }
                        }
                        else
                        {
                            listValCount.Add(listCheckCountMonthT.Where(e => e.SOURCEVAL == listVal[i] && e.DEPARTMENT_ID == item.ID).Sum(e => e.COUNT));
                        }
                    }
                    detailSafeCheckCountDepartment.listCount = listValCount;
                    listDetailSafeCheckCountDepartment1.Add(detailSafeCheckCountDepartment);
                }
                // Links and flattens as in GetHomeDetailMonthCheckType. Only type-2 rows reach the
                // output, renumbered from 1 in parent order, each pointing to its type-1 Parent.
                foreach (var item in listDetailSafeCheckCountDepartment)
                {
                    item.listChild = listDetailSafeCheckCountDepartment1.Where(e => e.PARENT_ID == item.Department_ID).OrderBy(e => e.NUM).ToList();
                }

                var listDetailSafeCheckCountDepartment2 = new List<DetailSafeCheckCountDepartment>();
                var num = 0;
                foreach (var item in listDetailSafeCheckCountDepartment)
                {
                    foreach (var item1 in item.listChild)
                    {
                        num++;
                        item1.NUM = num;
                        item1.Parent = item;
                        listDetailSafeCheckCountDepartment2.Add(item1);
                    }
                }

                homedetailRiskCountMonth.ListSafeCheckYearMonth = listDetailSafeCheckCountDepartment2;

                return homedetailRiskCountMonth;
            }, 0);
        }
    }
}
