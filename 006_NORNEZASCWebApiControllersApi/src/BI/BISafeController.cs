/*
 * Builds dashboard statistics about safety checks and risk submissions and returns them as
 * nested-list models. Each POST endpoint runs inside SafeExecute, loads entity rows through the
 * base controller's GetEntities or GetEntity, counts them in memory with LINQ, and fills a fresh
 * model for that request. GetShow returns stored check, check-type and summary rows filtered by
 * organization, time type and mine type. The GetBI056 endpoints instead count this year's safety
 * checks or risk submission contents. Their rows and columns follow enum rows sorted by NUM, so
 * name lists are returned alongside the counts to label each axis. Check types that have a parent
 * are folded into a total column keyed by a parent ID, which counts the children and the parent
 * itself.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.MS.Domain.Enums.BI;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.OG;
using static NORNEZA.MS.Domain.Enums.BI.BIEnums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// BI-矿井月评价
    /// </summary>
    [Route("api/BI/BISafe")]
    public class BISafeController : AuthorizeApiController<T_BI_BSSAFECHECK>
    {
        #region 安全检查
        /// <summary>
        /// 获取安全检查
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetShow")]
        [HttpPost]
        public JsonActionResult<BISafe> GetShow([FromBody] KeywordFilter filter)
        {
            // SafeExecute turns the BISafe returned by the lambda into the JsonActionResult, and
            // the exceptions thrown below leave the lambda through it.
            return SafeExecute(() => {

                // Starts empty, and its lists and summary stay unset unless both parameters parse,
                // so callers get an empty BISafe for missing or unparsable input.
                var result = new BISafe();
                var minetype = string.Empty;
                var timetype = string.Empty;
                // Parameters are read only when there are exactly two rules. With one or three
                // rules both texts stay empty and the empty result is returned. Rule order does
                // not matter, since each rule is matched by its Field name.
                if (filter.FilterGroup.Rules.Count == 2)
                {
                    foreach (var item in filter.FilterGroup.Rules)
                    {
                        // Fields other than Parameter1 and Parameter2 are ignored, and a later
                        // rule with the same Field overwrites an earlier one.
                        if (item.Field == "Parameter1")
                        {
                            timetype = item.Value.ToString();
                        }
                        else if (item.Field == "Parameter2")
                        {
                            //专业
                            if (item.Value == null)
                            {
                                // A null Parameter2 aborts the whole request with this exception
                                // rather than falling back to an empty result.
                                throw new Exception("参数2为空！");
                            }
                            minetype = item.Value.ToString();
                        }
                    }
                }

                // Entered when either text is present, but the queries run only if both texts
                // parse below; with just one set, the result stays empty.
                if (!string.IsNullOrEmpty(timetype) || !string.IsNullOrEmpty(minetype))
                {
                    FilterTimeType? dsTimeType = null;
                    BSMineTypeEnum? dsMineType = null;

                    // Besides org, time type and mine type, the summary row is also matched by
                    // this CODE.
                    var code = "BI002_BSSAFECHECK";
                    try
                    {
                        // A non-numeric text makes int.Parse throw, and the empty catch leaves
                        // dsTimeType null instead. Any integer casts to the enum, even one with no
                        // named member; for example "3" becomes (FilterTimeType)3.
                        dsTimeType = (FilterTimeType)int.Parse(timetype);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Failures are swallowed here as well: "abc" or an empty string leaves
                        // dsMineType null, which skips every query.
                        dsMineType = (BSMineTypeEnum)int.Parse(minetype);
                    }
                    catch
                    {

                    }

                    // Both enums must have parsed; otherwise no entity is loaded and the empty
                    // result is returned.
                    if (dsTimeType != null && dsMineType != null)
                    {
                        // filter.OrgId.Value throws if the filter carries no OrgId. Check rows are
                        // sorted by TEAMNAME so the client receives them in a fixed order.
                        var listSafeCheck = GetEntities<T_BI_BSSAFECHECK>(e => e.ORG_ID == filter.OrgId.Value && e.TimeType == dsTimeType && e.MineType == dsMineType).OrderBy(e => e.TEAMNAME).ToList();

                        // Check-type rows use the same org, time type and mine type keys and are
                        // sorted by name.
                        var listCheckType = GetEntities<T_BI_BSCHECKTYPE>(e => e.ORG_ID == filter.OrgId.Value && e.TimeType == dsTimeType && e.MineType == dsMineType).OrderBy(e=>e.name).ToList();
                        // Whatever GetEntity returns for the matching summary is passed through to
                        // the result unchanged.
                        var summary1 = GetEntity<T_BI_SUMMARY>(e => e.ORG_ID == filter.OrgId.Value && e.TimeType == dsTimeType && e.MineType == dsMineType&& e.CODE == code);
                        result.listSafeCheck = listSafeCheck;
                        result.listCheckType = listCheckType;
                        result.summary = summary1;
                    }

                }

                return result;
            });
        }

        /// <summary>
        /// 获取基础框架主图
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056Main")]
        [HttpPost]
        public JsonActionResult<ModelBI056Main> GetBI056Main([FromBody] KeywordFilter filter)
        {
            // Fills every chart of the main dashboard from two loads: safety checks and risk
            // submission contents created on or after January 1 of the current year. All later
            // counts filter these two lists in memory.
            return SafeExecute(() => {

                var result = new ModelBI056Main();

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                // All non-deleted enum rows are loaded once and split by CODE below, so one query
                // serves both the level axis and the mine-type axis.
                var listEnums = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false).ToList();
                if (listEnums == null || !listEnums.Any())
                    throw new Exception("获取生成单元、组织层级等枚举信息失败！");

                var listMineTypeOrder = new List<string>();
                var lisLevelOrder = new List<string>();
                // Ordering by NUM fixes the row and column order of every matrix. The name lists
                // built from these rows are returned so the client can label the axes in that same
                // order.
                var enmusLevle = listEnums.Where(e => e.CODE == "HMLevleEnum").OrderBy(e => e.NUM).ToList();
                var enmusMineType = listEnums.Where(e => e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                // An empty level list or mine-type list aborts the request, because the matrices
                // need both axes.
                if (enmusLevle == null || !enmusLevle.Any())
                    throw new Exception("获取组织层级枚举信息失败！");

                foreach (var item in enmusLevle)
                {
                    lisLevelOrder.Add(item.NAME);
                }


                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");
                foreach (var item in enmusMineType)
                {
                    listMineTypeOrder.Add(item.NAME);
                }

                // Only checks that have an object, a level and a check time are counted.
                // CHECK_TYPE_LEVEL_ID is required so that every check has a level to be counted
                // under.
                Expression<Func<T_BS_SAFE_CHECK, bool>> func = e => e.IS_DELETED == false && e.CHECKOBJECT != null && e.CHECK_TYPE_LEVEL_ID != null && e.CHECKTIME != null && dtStart <= e.CHECKTIME;

                if (dtEnd != null)
                    func = func.And(e => e.CHECKTIME != null && dtEnd >= e.CHECKTIME);
                // The counts below read CHECKOBJECT, CHECK_TYPE_ID, CHECKTIME and the level's
                // CheckLevel_ENUMS_ID, all of which are named in SelectField. Keep that list in
                // step with any field a new count reads.
                var filter1 = new BaseFilter(filter.OrgId);
                filter1.IgnoreDataRule = true;
                filter1.Include.Add("Nav_CheckTypeLevel");
                filter1.SelectField = new List<string>() { "ID", "CHECKOBJECT", "CHECK_TYPE_ID", "IS_DELETED", "CHECKTIME","Nav_CheckTypeLevel.CheckLevel_ENUMS_ID" };
                var listAllSafeCheck = GetEntities<T_BS_SAFE_CHECK>(func,filter1, "Nav_CheckTypeLevel");


                // Count1_1 holds one inner list per level, with one entry per mine type. For
                // example, 3 levels and 4 mine types give 3 lists of 4 counts.
                var count1_1 = new List<List<int>>();
                List<int> listCount = null;

                //组织层级
                foreach (var item in enmusLevle)
                {
                    listCount = new List<int>();
                    //生产单元
                    foreach (var itemMine in enmusMineType)
                    {
                        // A check lands in a cell when its CHECKOBJECT equals the mine-type row's
                        // VALUE and its level's enum ID equals the level row's ID. The two axes
                        // therefore match on different fields of the enum rows.
                        var cout = listAllSafeCheck.Where(e => e.CHECKOBJECT == itemMine.VALUE
                        && e.Nav_CheckTypeLevel.CheckLevel_ENUMS_ID == item.ID).Count();
                        listCount.Add(cout);
                    }

                    count1_1.Add(listCount);
                }

                result.Count1_1 = count1_1;
                result.lisMineTypeOrder = listMineTypeOrder;
                result.lisLevelOrder = lisLevelOrder;

                #region 检查总数

                var count3_1 = new List<List<int>>();

                // Sorting by PARENT_ID and then NUM keeps rows with the same parent together in
                // NUM order. This sets the column order of Count3_1 and Count3_2.
                var listCheckTypeAll = GetEntities<T_BS_CHECK_TYPE>(e => e.IS_DELETED == false).OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();

                var listTypeName = new List<string>();
                var lisTypeID = new List<Guid>();

                //获取明细主键Key,合计主键合集Value
                var listChkTypeID = new Dictionary<Guid, List<Guid>>();
                List<Guid> listSum1 = new List<Guid>();
                Guid keyTotal = Guid.Empty;

                // Builds the columns. Each top-level type gets a column, and each child gets one
                // only the first time its NAME appears. Every child ID goes into listSum1, and
                // keyTotal ends as the parent of the last child that added a column. Example:
                // top-level P and Q with children A and B under P give columns P, Q, A and B, with
                // keyTotal P and listSum1 holding A, B and then P.
                foreach (var item in listCheckTypeAll)
                {
                    //说明为明细
                    if (item.PARENT_ID != null)
                    {
                        // A child whose NAME was already seen adds no column, but its ID still
                        // joins listSum1 and so still counts toward the total column.
                        if (!listTypeName.Contains(item.NAME))
                        {
                            listTypeName.Add(item.NAME);
                            lisTypeID.Add(item.ID);
                            keyTotal = item.PARENT_ID.Value;
                        }

                        listSum1.Add(item.ID);
                    }
                    else
                    {
                        listTypeName.Add(item.NAME);
                        lisTypeID.Add(item.ID);
                    }
                }

                // The parent itself is added so the total column also counts checks filed directly
                // against it.
                listSum1.Add(keyTotal);
                listChkTypeID.Add(keyTotal, listSum1);

                foreach (var item in enmusMineType)
                {
                    listCount = new List<int>();

                    //检查类型
                    foreach (var itemCheckType in lisTypeID)
                    {
                        // The total column counts checks whose type is any ID in listSum1. In the
                        // example, the P column counts checks of types A, B and P, while the A
                        // column counts only A.
                        if (itemCheckType == keyTotal)
                        {
                            //明细检查次数
                            var cout = listAllSafeCheck.Where(e => e.CHECKOBJECT == item.VALUE && listSum1.Contains(e.CHECK_TYPE_ID.Value)).Count();
                            listCount.Add(cout);
                        }
                        else
                        {
                            //明细检查次数
                            var cout = listAllSafeCheck.Where(e => e.CHECKOBJECT == item.VALUE && e.CHECK_TYPE_ID == itemCheckType).Count();
                            listCount.Add(cout);
                        }
                    }
                    // Count3_1 rows follow mine types, and its columns follow lisTypeID, matching
                    // the names in lisCheckTypeName.
                    count3_1.Add(listCount);
                }

                result.Count3_1 = count3_1;
                result.lisCheckTypeName = listTypeName;

                #endregion

                #region 对应隐患提交记录

                // Contents without a state are excluded here, so the finished and unfinished
                // counts below can read RiskContentState.Value. Nav_Submit is named in the load
                // because the per-mine and per-type counts read it.
                Expression<Func<T_BS_RISK_SUBMIT_CONTENT, bool>> funcRisk = e => e.IS_DELETED == false && e.CREATE_TIME != null && e.CREATE_TIME.Value >= dtStart && e.RiskContentState != null && e.IS_DELETED == false;

                if (dtEnd != null)
                    funcRisk = funcRisk.And(e => e.CREATE_TIME != null && dtEnd >= e.CREATE_TIME);

                var listSubmitContens = GetEntities<T_BS_RISK_SUBMIT_CONTENT>(funcRisk, null, "Nav_Submit");


                var listRiskMineCount1_2 = new List<int>();
                foreach (var item in enmusMineType)
                {
                    // The submission's CHECKOBJECT is cast to int to compare it with the enum
                    // row's VALUE. A content without a submission or an object is not counted for
                    // any mine type.
                    listRiskMineCount1_2.Add(listSubmitContens.Where(e => e.Nav_Submit != null && e.Nav_Submit.CHECKOBJECT != null && (int)e.Nav_Submit.CHECKOBJECT.Value == item.VALUE).Count());
                }

                result.listRiskMineCount1_2 = listRiskMineCount1_2;


                #region 已整改未整改数目
                // Months 1 to 12 are cut to those up to the current month. For example, in May the
                // list becomes 1 to 5, so later months produce no entries at all.
                var lisMonthCur = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

                if (dtStart.Year > DateTime.Now.Year)
                {
                    lisMonthCur.Clear();
                }
                else if (dtStart.Year == DateTime.Now.Year)
                {
                    lisMonthCur = lisMonthCur.Where(e => e <= DateTime.Now.Month).OrderBy(e => e).ToList();
                }

                var listFinish2_1 = new List<int>();
                var listNotFinish2_1 = new List<int>();

                //完成率
                var listFinish2_1Percent = new List<decimal>();
                // For each month, a content counts as finished when RiskContentState is
                // AUDIT_FINISH or AUDIT_FINISH_NEW and as unfinished for any other state. The
                // month is taken from CREATE_TIME.
                foreach (var month in lisMonthCur)
                {
                    listFinish2_1.Add(listSubmitContens.Where(e => e.CREATE_TIME != null && (e.CREATE_TIME.Value.Month == month && (e.RiskContentState.Value == (int)RiskSubmitContentStatusEnum.AUDIT_FINISH || e.RiskContentState.Value == (int)RiskSubmitContentStatusEnum.AUDIT_FINISH_NEW))).Count());
                    listNotFinish2_1.Add(listSubmitContens.Where(e => e.CREATE_TIME != null && (e.CREATE_TIME.Value.Month == month && e.RiskContentState.Value != (int)RiskSubmitContentStatusEnum.AUDIT_FINISH && e.RiskContentState.Value != (int)RiskSubmitContentStatusEnum.AUDIT_FINISH_NEW)).Count());
                }

                // Percent per month: no unfinished items gives 100, which also covers a month with
                // no items at all. No finished items gives 0. Otherwise the value is finished *
                // 100 / total rounded to 2 places; for example, 3 finished and 1 unfinished give
                // 75, and 1 and 2 give 33.33.
                for (int i = 0; i < lisMonthCur.Count; i++)
                {
                    if (listNotFinish2_1[i] == 0)
                    {
                        listFinish2_1Percent.Add(100);
                    }
                    else if (listFinish2_1[i] == 0)
                    {
                        listFinish2_1Percent.Add(0M);
                    }
                    else
                    {
                        // Math.Round on a double rounds midpoints to even before the decimal cast.
                        listFinish2_1Percent.Add((decimal)Math.Round(listFinish2_1[i] * 100.00 / (listNotFinish2_1[i] + listFinish2_1[i]), 2));
                    }
                }

                // The three lists share the month index, so entry i belongs to month i + 1.
                result.listFinish2_1 = listFinish2_1;
                result.listNotFinish2_1 = listNotFinish2_1;
                result.listFinish2_1Percent = listFinish2_1Percent;

                #endregion

                #endregion

                #region 最多问题
                // Groups all loaded contents by DESCREPTION and keeps the six largest groups.
                // Contents with identical text count as one problem, and a null description forms
                // its own group.
                var listDescreptionMost = listSubmitContens.GroupBy(e => e.DESCREPTION).
                     Select(e => new { DESCREPTION = e.Key, Count = e.Count() }).OrderByDescending(e => e.Count).Take(6).ToList();

                if (listDescreptionMost != null && listDescreptionMost.Any())
                {
                    var listCount2_2 = new List<int>();
                    var listDescreption = new List<string>();

                    // Counts and texts are filled in step, so Count2_2[k] is the number of
                    // contents whose text is ListDescreption2_2[k].
                    foreach (var item in listDescreptionMost)
                    {
                        listCount2_2.Add(item.Count);
                        listDescreption.Add(item.DESCREPTION);

                    }

                    result.Count2_2 = listCount2_2;
                    result.ListDescreption2_2 = listDescreption;
                }
                else
                {
                    // Empty lists, not null, are returned when no content was loaded.
                    result.Count2_2 = new List<int>();
                    result.ListDescreption2_2 = new List<string>();
                }
                #endregion

                #region 按照隐患检查级别和隐患类型统计

                // Uses the same columns and the same total rule as Count3_1, but counts risk
                // contents by their submission's mine type and check type instead of counting
                // safety checks.
                var count3_2 = new List<List<int>>();
                //生产单元
                foreach (var item in enmusMineType)
                {
                    listCount = new List<int>();

                    //检查类型
                    foreach (var itemCheckType in lisTypeID)
                    {
                        // The total column counts contents whose submission type is in listSum1,
                        // so a content under child A shows both in A's column and in the parent's
                        // column.
                        if (itemCheckType == keyTotal)
                        {
                            //明细检查次数
                            var cout = listSubmitContens.Where(e => e.Nav_Submit != null && e.Nav_Submit.CHECK_TYPE_ID != null 
                            && e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == (BSMineTypeEnum)item.VALUE
                            &&  listSum1.Contains(e.Nav_Submit.CHECK_TYPE_ID.Value)).Count();
                            listCount.Add(cout);
                        }
                        else
                        {
                            //明细检查次数
                            var cout = listSubmitContens.Where(e => e.Nav_Submit != null && e.Nav_Submit.CHECK_TYPE_ID != null && e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == (BSMineTypeEnum)item.VALUE
                            && e.Nav_Submit.CHECK_TYPE_ID == itemCheckType).Count();
                            listCount.Add(cout);
                        }
                    }
                    count3_2.Add(listCount);
                }

                result.Count3_2 = count3_2;
                #endregion


                return result;
            });
        }

        /// <summary>
        /// 获取1-1
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_1_1")]
        [HttpPost]
        public JsonActionResult<ModelBI056_1_1> GetBI056_1_1([FromBody] KeywordFilter filter)
        {
            // Counts safety checks per level, month and mine type, either for the current year or
            // for one quarter of it.
            return SafeExecute(() => {

                var result = new ModelBI056_1_1();

                // The current year and month decide how far the month loop below may go.
                var yearCur = DateTime.Now.Year;
                var monthCur = DateTime.Now.Month;

                List<int> monthOrder = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;
                // Keyword picks a quarter. For example, 2 moves dtStart to April 1 of this year,
                // sets dtEnd to June 30 at 23:59:59, and keeps months 4 to 6.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    // A non-numeric keyword throws here. An empty keyword keeps the whole-year
                    // month list.
                    var quarter = int.Parse(filter.Keyword);
                    switch (quarter)
                    {
                        case 1:
                            // Any quarter outside 1-4 keeps the whole-year month list but still
                            // shifts the dates.
                            monthOrder = new List<int>() { 1, 2, 3 };
                            break;
                        case 2:
                            monthOrder = new List<int>() { 4, 5, 6 };
                            break;
                        case 3:
                            monthOrder = new List<int>() { 7, 8, 9 };
                            break;
                        case 4:
                            monthOrder = new List<int>() { 10, 11, 12 };
                            break;
                    }

                    // Shifts the start forward by whole quarters from January; quarter 3 moves it
                    // forward 6 months.
                    dtStart = dtStart.AddMonths(3 * (quarter - 1));

                    // The end is one second before the next quarter starts, so the inclusive end
                    // check does not catch the next quarter's first instant.
                    dtEnd = dtStart.AddMonths(3).AddSeconds(-1);
                }

                var listEnums = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false).ToList();
                if (listEnums == null || !listEnums.Any())
                    throw new Exception("获取生成单元、组织层级等枚举信息失败！");

                var listMineTypeOrder = new List<string>();
                var lisLevelOrder = new List<string>();
                var enmusLevle = listEnums.Where(e => e.CODE == "HMLevleEnum").OrderBy(e => e.NUM).ToList();
                var enmusMineType = listEnums.Where(e => e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                if (enmusLevle == null || !enmusLevle.Any())
                    throw new Exception("获取组织层级枚举信息失败！");

                foreach (var item in enmusLevle)
                {
                    lisLevelOrder.Add(item.NAME);
                }


                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");
                foreach (var item in enmusMineType)
                {
                    listMineTypeOrder.Add(item.NAME);
                }
                var count1_1 = new List<List<int>>();
                //检查总数

                //主数据
                Expression<Func<T_BS_SAFE_CHECK, bool>> func = e => e.IS_DELETED == false && e.CHECKOBJECT != null && e.CHECK_TYPE_LEVEL_ID != null && e.CHECKTIME != null && dtStart <= e.CHECKTIME;

                // When a quarter is given, the upper bound is added to the base condition so only
                // that quarter's checks load.
                if (dtEnd != null)
                    func = func.And(e => e.CHECKTIME != null && dtEnd >= e.CHECKTIME);
                var filter1 = new BaseFilter(filter.OrgId);
                filter1.IgnoreDataRule = true;
                filter1.Include.Add("Nav_CheckTypeLevel");
                filter1.SelectField = new List<string>() { "ID", "CHECKOBJECT", "CHECK_TYPE_ID", "IS_DELETED", "CHECKTIME", "Nav_CheckTypeLevel.CheckLevel_ENUMS_ID" };
                var listAllSafeCheck = GetEntities<T_BS_SAFE_CHECK>(func, filter1, "Nav_CheckTypeLevel");


                // Each level's list is flat, with months outer and mine types inner. For example,
                // in May with quarter 2 and mine types M1 and M2, a level's list is April-M1,
                // April-M2, May-M1, May-M2.
                List<int> listCount = null;
                foreach (var item in enmusLevle)
                {
                    listCount = new List<int>();
                    foreach (var itemMonth in monthOrder)
                    {
                        // Stops at the first month after the current one within the current year.
                        // Because monthOrder ascends, no later month follows; for example, quarter
                        // 3 asked in May leaves every level's list empty.
                        if (itemMonth > monthCur && dtStart.Year == yearCur)
                        {
                            break;
                        }

                        foreach (var itemMine in enmusMineType)
                        {
                            // CHECKTIME.Value cannot be null here because the query required
                            // CHECKTIME.
                            var cout = listAllSafeCheck.Where(e => e.CHECKOBJECT == itemMine.VALUE
                         && e.Nav_CheckTypeLevel.CheckLevel_ENUMS_ID == item.ID && e.CHECKTIME.Value.Month == itemMonth).Count();
                            listCount.Add(cout);
                        }
                    }

                    count1_1.Add(listCount);
                }

                // Count holds one flat list per level, in lisLevelOrder order, and the client has
                // to split it by the number of mine types.
                result.Count = count1_1;
                result.lisMineTypeOrder = listMineTypeOrder;
                result.lisLevelOrder = lisLevelOrder;
                return result;
            });
        }


        /// <summary>
        /// 获取1-2
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_1_2")]
        [HttpPost]
        public JsonActionResult<ModelBI056_1_2> GetBI056_1_2([FromBody] KeywordFilter filter)
        {
            // Counts risk contents per mine type and month for the current year, including
            // contents in every state.
            return SafeExecute(() => {

                var result = new ModelBI056_1_2();
                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                var listMineTypeOrder = new List<string>();
                // Only mine-type enum rows are needed here, so they are queried directly by CODE.
                var enmusMineType = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false && e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");
                foreach (var item in enmusMineType)
                {
                    listMineTypeOrder.Add(item.NAME);
                }


                // Unlike the main chart, contents without a state are kept.
                Expression<Func<T_BS_RISK_SUBMIT_CONTENT, bool>> func = e => e.IS_DELETED == false && e.CREATE_TIME != null && e.CREATE_TIME.Value >= dtStart;
                if (dtEnd != null)
                    func = func.And(e => e.CREATE_TIME != null && dtEnd >= e.CREATE_TIME);

                var listSubmitContens = GetEntities<T_BS_RISK_SUBMIT_CONTENT>(func, null, "Nav_Submit");

                var lisMonthCur = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

                if (dtStart.Year > DateTime.Now.Year)
                {
                    lisMonthCur.Clear();
                }
                else if (dtStart.Year == DateTime.Now.Year)
                {
                    lisMonthCur = lisMonthCur.Where(e => e <= DateTime.Now.Month).OrderBy(e => e).ToList();
                }

                var listCount = new List<List<int>>();

                //生产单元
                BSMineTypeEnum? mineType = null;
                List<int> listCount1 = null;
                foreach (var item in enmusMineType)
                {
                    // mineType is a single variable for the whole loop and is captured by the
                    // lambda below. The counts match the current mine type only because Count()
                    // runs the query at once, so the query has to stay eager.
                    mineType = (BSMineTypeEnum)item.VALUE;
                    listCount1 = new List<int>();

                    // Each mine type's list has one count per month in lisMonthCur; for example,
                    // in March it holds three entries, for January through March.
                    foreach (var itemMonth in lisMonthCur)
                    {
                        listCount1.Add(listSubmitContens.Where(e => e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == (BSMineTypeEnum)mineType
                        && e.CREATE_TIME != null && e.CREATE_TIME.Value.Month == itemMonth).Count());
                    }

                    listCount.Add(listCount1);

                }




                result.lisMineTypeOrder = listMineTypeOrder;
                // ListCount[i][m] is the count for mine type lisMineTypeOrder[i] in month m + 1.
                result.ListCount = listCount;

                return result;
            });
        }


        /// <summary>
        /// 获取2-1
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_2_1")]
        [HttpPost]
        public JsonActionResult<ModelBI056_2_1> GetBI056_2_1([FromBody] KeywordFilter filter)
        {
            // Applies the same finished, unfinished and percent rules as the main chart's
            // completion section, split by mine type.
            return SafeExecute(() => {

                var result = new ModelBI056_2_1();

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                var listMineTypeOrder = new List<string>();
                var enmusMineType = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false && e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");
                foreach (var item in enmusMineType)
                {
                    listMineTypeOrder.Add(item.NAME);
                }

                #region 完成隐患占比

                // RiskContentState.HasValue is required so that RiskContentState.Value can be read
                // in both counts.
                Expression<Func<T_BS_RISK_SUBMIT_CONTENT, bool>> func = e => e.IS_DELETED == false 
                && e.CREATE_TIME != null && e.CREATE_TIME.Value >= dtStart
                && e.RiskContentState.HasValue && e.IS_DELETED == false;

                if (dtEnd != null)
                    func = func.And(e => e.CREATE_TIME != null && dtEnd >= e.CREATE_TIME);

                var listSubmitContens = GetEntities<T_BS_RISK_SUBMIT_CONTENT>(func, null, "Nav_Submit");

                var lisMonthCur = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };


                if (dtStart.Year > DateTime.Now.Year)
                {
                    lisMonthCur.Clear();
                }
                else if (dtStart.Year == DateTime.Now.Year)
                {
                    lisMonthCur = lisMonthCur.Where(e => e <= DateTime.Now.Month).OrderBy(e => e).ToList();
                }

                var listFinish2_1 = new List<List<int>>();
                var listNotFinish2_1 = new List<List<int>>();

                //完成率

                var listFinish2_1Percent = new List<List<decimal>>();

                List<int> listFinish2_1_1 = null;
                List<int> listNotFinish2_1_1 = null;
                List<decimal> listPercent = null;
                BSMineTypeEnum? mineType = null;

                //生产单元
                foreach (var item in enmusMineType)
                {
                    // This is the same captured loop variable as in GetBI056_1_2, and it gives
                    // correct counts only while Count() runs each query at once.
                    mineType = (BSMineTypeEnum)item.VALUE;
                    listFinish2_1_1 = new List<int>();
                    listNotFinish2_1_1 = new List<int>();
                    listPercent = new List<decimal>();
                    foreach (var itemMonth in lisMonthCur)
                    {
                        listFinish2_1_1.Add(listSubmitContens.Where(e => e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == mineType
                        && e.CREATE_TIME != null && e.CREATE_TIME.Value.Month == itemMonth && (e.RiskContentState.Value == (int)RiskSubmitContentStatusEnum.AUDIT_FINISH || e.RiskContentState.Value == (int)RiskSubmitContentStatusEnum.AUDIT_FINISH_NEW)).Count());

                        listNotFinish2_1_1.Add(listSubmitContens.Where(e => e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == mineType
                        && e.CREATE_TIME != null && e.CREATE_TIME.Value.Month == itemMonth && e.RiskContentState.Value != (int)RiskSubmitContentStatusEnum.AUDIT_FINISH && e.RiskContentState.Value != (int)RiskSubmitContentStatusEnum.AUDIT_FINISH_NEW).Count());
                    }


                    // Percent rules: no unfinished gives 100, no finished gives 0, and otherwise
                    // the finished share is rounded to 2 places. For example, 2 finished and 2
                    // unfinished give 50.
                    for (int i = 0; i < lisMonthCur.Count; i++)
                    {
                        if (listNotFinish2_1_1[i] == 0)
                        {
                            listPercent.Add(100);
                        }
                        else if (listFinish2_1_1[i] == 0)
                        {
                            listPercent.Add(0);
                        }
                        else
                        {
                            listPercent.Add((decimal)Math.Round(listFinish2_1_1[i] * 100.00 / (listNotFinish2_1_1[i] + listFinish2_1_1[i]), 2));
                        }
                    }
                    // All three outer lists gain one entry per mine type together, so index i in
                    // each list refers to the same mine type.
                    listFinish2_1.Add(listFinish2_1_1);
                    listNotFinish2_1.Add(listNotFinish2_1_1);

                    listFinish2_1Percent.Add(listPercent);
                }

                result.lisMineTypeOrder = listMineTypeOrder;

                result.listFinish2_1 = listFinish2_1;
                result.listNotFinish2_1 = listNotFinish2_1;
                result.listFinish2_1Percent = listFinish2_1Percent;
                #endregion

                return result;
            });
        }


        /// <summary>
        /// 获取2-2
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_2_2")]
        [HttpPost]
        public JsonActionResult<ModelBI056_2_2> GetBI056_2_2([FromBody] KeywordFilter filter)
        {
            // Lists the six most frequent problem descriptions for each mine type in the current
            // year.
            return SafeExecute(() => {

                var result = new ModelBI056_2_2();

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                var listMineTypeOrder = new List<string>();


                var enmusMineType = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false && e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");
                foreach (var item in enmusMineType)
                {
                    listMineTypeOrder.Add(item.NAME);
                }

                var listCount = new List<List<int>>();
                var listDescreption = new List<List<string>>();

                Expression<Func<T_BS_RISK_SUBMIT_CONTENT, bool>> func = e => e.IS_DELETED == false 
                && e.CREATE_TIME != null && e.CREATE_TIME.Value >= dtStart;
                if (dtEnd != null)
                    func = func.And(e => e.CREATE_TIME != null && dtEnd >= e.CREATE_TIME);

                var listSubmitContens = GetEntities<T_BS_RISK_SUBMIT_CONTENT>(func, null, "Nav_Submit");

                BSMineTypeEnum? mineType = null;
                List<int> listCount1 = null;
                List<string> listDescreptionMount = null;
                //生产单元
                foreach (var item in enmusMineType)
                {
                    // mineType is captured by the Where below, and ToList runs the query before
                    // the next iteration changes the variable.
                    mineType = (BSMineTypeEnum)item.VALUE;
                    listCount1 = new List<int>();
                    listDescreptionMount = new List<string>();

                    //Take(6)
                    var listDescreptionMost = listSubmitContens.Where(e => e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == mineType)
                        .GroupBy(e => e.DESCREPTION).
                    Select(e => new { DESCREPTION = e.Key, Count = e.Count() }).OrderByDescending(e => e.Count).Take(6).ToList();

                    // A mine type with no contents keeps empty lists, so both outer lists still
                    // gain one entry per mine type and stay aligned with lisMineTypeOrder.
                    if (listDescreptionMost != null && listDescreptionMost.Any())
                    {
                        foreach (var itemAfter in listDescreptionMost)
                        {
                            listCount1.Add(itemAfter.Count);
                            listDescreptionMount.Add(itemAfter.DESCREPTION);
                        }
                    }

                    listCount.Add(listCount1);
                    listDescreption.Add(listDescreptionMount);

                }

                result.lisMineTypeOrder = listMineTypeOrder;

                result.ListCount = listCount;
                // ListCount[i][k] is how often ListDescreption[i][k] occurs for mine type i, and
                // each inner list holds at most six entries.
                result.ListDescreption = listDescreption;
                return result;
            });
        }


        /// <summary>
        /// 获取3-1
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_3_1")]
        [HttpPost]
        public JsonActionResult<ModelBI056_3_1> GetBI056_3_1([FromBody] KeywordFilter filter)
        {
            // Counts safety checks per mine type, per check type linked to that mine type, and per
            // month of the current year.
            return SafeExecute(() => {

                var result = new ModelBI056_3_1();

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                //生产单元
                var enmusMineType = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false && e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();

                var listMineType = new List<string>();

                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");

                foreach (var item in enmusMineType)
                {
                    listMineType.Add(item.NAME);
                }


                //检查类型
                var listCheckTypeAll = GetEntities<T_BS_CHECK_TYPE>(e => e.IS_DELETED == false, null, "Nav_ListMineType").OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();

                //Key父主键，明细主键值
                var listCheckTypeIDDic = new Dictionary<Guid, List<Guid>>();
                var listSum = new List<Guid>();
                var keyTotal = Guid.Empty;
                // keyTotal is fixed by the first child met in sort order. Every child ID goes into
                // listSum, and top-level types add nothing here.
                foreach (var item in listCheckTypeAll)
                {
                    if (item.PARENT_ID != null)
                    {
                        if (keyTotal == Guid.Empty)
                        {
                            keyTotal = item.PARENT_ID.Value;
                        }

                        listSum.Add(item.ID);
                    }
                }
                // The parent joins listSum so its total also counts checks typed with the parent
                // itself.
                listSum.Add(keyTotal);

                listCheckTypeIDDic.Add(keyTotal, listSum);

                List<List<T_BS_CHECK_TYPE>> listCheckTypes = new List<List<T_BS_CHECK_TYPE>>();

                //按照生产单元类型分组
                foreach (var item in enmusMineType)
                {
                    // A check type appears under every mine type its Nav_ListMineType links to by
                    // enum row ID. One type can therefore appear for several mine types, and a
                    // type with no link appears for none.
                    listCheckTypes.Add(listCheckTypeAll.Where(e => e.Nav_ListMineType.Any(d => d.MINETYPE_ENUMS_ID == item.ID)).ToList());
                }

                var lisMineCheckType = new List<List<string>>();
                List<string> listMineCheckType = null;


                // Column names per mine type are built in the same order as listCheckTypes, so
                // names and counts line up.
                foreach (var item in listCheckTypes)
                {
                    listMineCheckType = new List<string>();
                    foreach (var itemType in item)
                    {
                        listMineCheckType.Add(itemType.NAME);
                    }

                    lisMineCheckType.Add(listMineCheckType);
                }


                Expression<Func<T_BS_SAFE_CHECK, bool>> func = e => e.IS_DELETED == false && e.CHECKOBJECT != null && e.CHECK_TYPE_LEVEL_ID != null && e.CHECKTIME != null && dtStart <= e.CHECKTIME;

                if (dtEnd != null)
                    func = func.And(e => e.CHECKTIME != null && dtEnd >= e.CHECKTIME);

                var filter1 = new BaseFilter(filter.OrgId);
                filter1.IgnoreDataRule = true;
                filter1.Include.Add("Nav_CheckTypeLevel");
                filter1.SelectField = new List<string>() { "ID", "CHECKOBJECT", "CHECK_TYPE_ID", "IS_DELETED", "CHECKTIME", "Nav_CheckTypeLevel.CheckLevel_ENUMS_ID" };
                var listAllSafeCheck = GetEntities<T_BS_SAFE_CHECK>(func, filter1, "Nav_CheckTypeLevel");

                // Count3_1[i][j][m] is mine type i, its j-th linked check type, and month m + 1.
                var count3_1 = new List<List<List<int>>>();

                List<List<int>> listCountByMonth = null;

                List<int> allCountList = null;

                var lisMonthCur = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                if (dtStart.Year > DateTime.Now.Year)
                {
                    lisMonthCur.Clear();
                }
                else if (dtStart.Year == DateTime.Now.Year)
                {
                    lisMonthCur = lisMonthCur.Where(e => e <= DateTime.Now.Month).OrderBy(e => e).ToList();
                }

                // Index i walks enmusMineType and listCheckTypes together. Both were filled from
                // the same ordered list, so row i of each refers to the same mine type.
                for (int i = 0; i < enmusMineType.Count; i++)
                {
                    listCountByMonth = new List<List<int>>();

                    for (int j = 0; j < listCheckTypes[i].Count; j++)
                    {
                        allCountList = new List<int>(); //每个月的检查类型 用此变量存储

                        foreach (var itemMonth in lisMonthCur)  //每月的数据
                        {
                            // The total type counts checks with any ID in listSum. For example,
                            // with children A and B under P, P's March cell counts March checks
                            // typed A, B or P.
                            if (listCheckTypes[i][j].ID == keyTotal)
                            {
                                var count = listAllSafeCheck.Where(e => e.CHECKOBJECT == enmusMineType[i].VALUE && e.CHECKTIME.Value.Month == itemMonth && listSum.Contains(e.CHECK_TYPE_ID.Value)).Count();
                                allCountList.Add(count);
                            }
                            else
                            {
                                // Every other type counts only checks of exactly that type for
                                // this mine type and month.
                                var count = listAllSafeCheck.Where(e => e.CHECKOBJECT == enmusMineType[i].VALUE && e.CHECKTIME.Value.Month == itemMonth && e.CHECK_TYPE_ID == listCheckTypes[i][j].ID).Count();
                                allCountList.Add(count);
                            }

                        }
                        listCountByMonth.Add(allCountList);
                    }

                    count3_1.Add(listCountByMonth);
                }
                // lisMineCheckTypeOrder[i][j] names the month list at Count3_1[i][j].
                result.lisMineTypeOrder = listMineType;
                result.lisMineCheckTypeOrder = lisMineCheckType;
                result.Count3_1 = count3_1;
                return result;
            });
        }


        /// <summary>
        /// 获取3-2
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [Route("GetBI056_3_2")]
        [HttpPost]
        public JsonActionResult<ModelBI056_3_2> GetBI056_3_2([FromBody] KeywordFilter filter)
        {
            // Has the same three-level shape as GetBI056_3_1, but counts risk contents by their
            // submission's check type and mine type.
            return SafeExecute(() => {

                var result = new ModelBI056_3_2();

                //本年度数据
                var dtStart = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01 00:00:00");

                DateTime? dtEnd = null;

                // Months run from January to the current month of this year.
                var lisMonthCur = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                if (dtStart.Year > DateTime.Now.Year)
                {
                    lisMonthCur.Clear();
                }
                else if (dtStart.Year == DateTime.Now.Year)
                {
                    lisMonthCur = lisMonthCur.Where(e => e <= DateTime.Now.Month).OrderBy(e => e).ToList();
                }

                //生产单元
                var enmusMineType = GetEntities<T_FM_ENUMS>(e => e.IS_DELETED == false && e.CODE == "BSMineTypeEnum").OrderBy(e => e.NUM).ToList();
                var listMineType = new List<string>();

                if (enmusMineType == null || !enmusMineType.Any())
                    throw new Exception("获取生成单元枚举信息失败！");


                foreach (var item in enmusMineType)
                {
                    listMineType.Add(item.NAME);
                }



                //检查类型
                var listCheckTypeAll = GetEntities<T_BS_CHECK_TYPE>(e => e.IS_DELETED == false, null, "Nav_ListMineType").OrderBy(e => e.PARENT_ID).ThenBy(e => e.NUM).ToList();
                var listCheckTypeNames = new List<string>();
                var listCheckTypeID = new List<Guid>();

                //Key父主键，明细主键值
                var listCheckTypeIDDic = new Dictionary<Guid, List<Guid>>();
                var listSum = new List<Guid>();
                var key = Guid.Empty;
                // key becomes the parent of the last child whose NAME had not been seen before,
                // and every child ID joins listSum.
                foreach (var item in listCheckTypeAll)
                {
                    if (item.PARENT_ID != null)
                    {
                        if (!listCheckTypeNames.Contains(item.NAME))
                        {
                            listCheckTypeNames.Add(item.NAME);
                            listCheckTypeID.Add(item.ID);
                            key = item.PARENT_ID.Value;
                        }
                        listSum.Add(item.ID);
                    }
                    else
                    {
                        listCheckTypeNames.Add(item.NAME);
                        listCheckTypeID.Add(item.ID);
                    }
                }

                // The parent is added so its total also counts contents filed against it.
                listSum.Add(key);
                listCheckTypeIDDic.Add(key, listSum);



                //按照生产单元类型分组
                List<List<T_BS_CHECK_TYPE>> listCheckTypes = new List<List<T_BS_CHECK_TYPE>>();
                foreach (var item in enmusMineType)
                {
                    // Groups check types by linked mine type in the same way as GetBI056_3_1,
                    // producing each mine type's columns.
                    listCheckTypes.Add(listCheckTypeAll.Where(e => e.Nav_ListMineType.Any(d => d.MINETYPE_ENUMS_ID == item.ID)).ToList());
                }

                var lisMineCheckType = new List<List<string>>();
                List<string> listMineCheckType = null;


                foreach (var item in listCheckTypes)
                {
                    listMineCheckType = new List<string>();
                    foreach (var itemType in item)
                    {
                        listMineCheckType.Add(itemType.NAME);
                    }

                    lisMineCheckType.Add(listMineCheckType);
                }

                #region 按照隐患检查级别和隐患类型统计

                // Contents without a state are excluded, as in the main chart.
                Expression<Func<T_BS_RISK_SUBMIT_CONTENT, bool>> func = e => e.IS_DELETED == false && e.CREATE_TIME != null && e.CREATE_TIME.Value >= dtStart && e.RiskContentState != null && e.IS_DELETED == false;

                if (dtEnd != null)
                    func = func.And(e => e.CREATE_TIME != null && dtEnd >= e.CREATE_TIME);

                var listSubmitContens = GetEntities<T_BS_RISK_SUBMIT_CONTENT>(func, null, "Nav_Submit").ToList();

                var count3_1 = new List<List<List<int>>>();

                List<List<int>> listCountByMonth = null;
                List<int> allCountList = null;

                //生产单元
                var index = -1;
                foreach (var item in enmusMineType)
                {
                    // index starts at -1 and is raised first, so it is 0 for the first mine type
                    // and picks the matching group in listCheckTypes.
                    index++;
                    listCountByMonth = new List<List<int>>();
                    foreach (var itemCheckType in listCheckTypes[index])
                    {
                        allCountList = new List<int>();
                        foreach (var itemMonth in lisMonthCur)
                        {
                            // The total type counts contents whose submission type is in listSum
                            // for this month and mine type. Every other type needs an exact type
                            // match.
                            if (itemCheckType.ID == key)
                            {
                                //明细检查次数
                                var cout = listSubmitContens.Where(e => e.Nav_Submit != null && e.Nav_Submit.CHECK_TYPE_ID != null 
                                 && listSum.Contains(e.Nav_Submit.CHECK_TYPE_ID.Value)
                                && e.CREATE_TIME != null && e.CREATE_TIME.Value.Month == itemMonth
                                && e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == (BSMineTypeEnum)item.VALUE
                                && listSum.Contains(e.Nav_Submit.CHECK_TYPE_ID.Value)).Count();

                                allCountList.Add(cout);
                            }
                            else
                            {
                                //明细检查次数
                                var cout = listSubmitContens.Where(e => e.Nav_Submit != null && e.Nav_Submit.CHECK_TYPE_ID != null && e.Nav_Submit.CHECK_TYPE_ID == itemCheckType.ID
                                && e.CREATE_TIME != null && e.CREATE_TIME.Value.Month == itemMonth && e.Nav_Submit.CHECKOBJECT != null && e.Nav_Submit.CHECKOBJECT.Value == (BSMineTypeEnum)item.VALUE
                                && e.Nav_Submit.CHECK_TYPE_ID == itemCheckType.ID).Count();
                          
                                allCountList.Add(cout);
                            }
                        }
                        listCountByMonth.Add(allCountList);
                    }
                    count3_1.Add(listCountByMonth);
                }

                // lisMineCheckType[i][j] labels Count3_1[i][j], whose entries follow the months in
                // lisMonthCur.
                result.lisMineTypeOrder = listMineType;
                result.lisMineCheckType = lisMineCheckType;
                result.Count3_1 = count3_1;

                #endregion


                return result;
            });
        }

        /// <summary>
        /// Result of GetBI056Main. Every list indexed by mine type follows lisMineTypeOrder, and
        /// every month-indexed list starts at January.
        /// </summary>
        public class ModelBI056Main
        {
            /// <summary>
            /// 生产单元排序
            /// </summary>
            public List<string> lisMineTypeOrder
            {
                // Names of the mine-type enum rows in NUM order. They label the columns of
                // Count1_1 and the rows of Count3_1 and Count3_2.
                get; set;
            }


            /// <summary>
            /// 隐患级别
            /// </summary>
            public List<string> lisLevelOrder
            {
                // Level names in NUM order, labelling the rows of Count1_1.
                get; set;
            }



            //1.1按照生产单元和隐患级别进行统计
            public List<List<int>> Count1_1
            {
                // Count1_1[l][m] is the number of safety checks this year at level l for mine type
                // m.
                get; set;
            }


            /// <summary>
            /// 对应重大隐患数据
            /// </summary>
            public List<int> listRiskMineCount1_2
            {
                // One count per mine type, in lisMineTypeOrder order.
                get; set;
            }


            /// <summary>
            /// 一线已完成隐患
            /// </summary>
            public List<int> listFinish2_1
            {
                // One count per month, from January to the current month.
                get;
                set;
            }

            /// <summary>
            /// 月排序
            /// </summary>
            public List<int> listMonth
            {
                get;
                set;
            }


            /// <summary>
            /// 一线未完成隐患
            /// </summary>
            public List<int> listNotFinish2_1
            {
                // Uses the same month index as listFinish2_1.
                get;
                set;
            }

            /// <summary>
            /// 已整改未整改占比
            /// </summary>
            public List<decimal> listFinish2_1Percent
            {
                // Values run from 0 to 100 with two decimals, one per month.
                get;
                set;
            }


            /// <summary>
            /// 隐患最多问题
            /// </summary>
            public List<string> ListDescreption2_2
            {
                // Up to six texts, most frequent first; index k matches Count2_2[k].
                get;
                set;
            }


            /// <summary>
            ///隐患最多问题
            /// </summary>
            public List<int> Count2_2
            {
                get;
                set;
            }

            // 3.1按照隐患检查级别和隐患类型,隐患等级统计
            public List<List<int>> Count3_1
            {
                // Count3_1[m][t] counts safety checks for mine type m and check type t. Here t
                // follows lisCheckTypeName, and the total column includes its children.
                get;
                set;
            }

            // 3.1按照隐患检查级别和隐患类型,隐患等级统计
            public List<string> lisCheckTypeName
            {
                // Column names shared by Count3_1 and Count3_2.
                get;
                set;

            }



            // 3.2隐患类型
            public List<List<int>> Count3_2
            {
                // Uses the same axes as Count3_1, but counts risk contents.
                get;
                set;
            }


        }


        /// <summary>
        /// 1-1
        /// </summary>
        public class ModelBI056_1_1
        {
            /// <summary>
            /// Labels the mine-type groups inside each flat list of Count.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }

            /// <summary>
            /// Labels the outer lists of Count.
            /// </summary>
            public List<string> lisLevelOrder { get; set; }

            /// <summary>
            /// One flat list per level, with months outer and mine types inner, as GetBI056_1_1
            /// builds it.
            /// </summary>
            public List<List<int>> Count { get; set; }
        }

        /// <summary>
        /// 1-2
        /// </summary>
        public class ModelBI056_1_2
        {
            /// <summary>
            /// Labels the outer index of ListCount.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }

            /// <summary>
            /// ListCount[i][m] covers mine type i in month m + 1.
            /// </summary>
            public List<List<int>> ListCount { get; set; }
        }

        /// <summary>
        /// 2-1
        /// </summary>
        public class ModelBI056_2_1
        {
            /// <summary>
            /// Labels the outer index of the three lists below.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }

            /// <summary>
            /// Entry [i][m] is the number of finished contents of mine type i in month m + 1.
            /// </summary>
            public List<List<int>> listFinish2_1 { get; set; }
            /// <summary>
            /// Unfinished counts, with the same indexes as listFinish2_1.
            /// </summary>
            public List<List<int>> listNotFinish2_1 { get; set; }

            /// <summary>
            /// 已整改未整改占比
            /// </summary>
            public List<List<decimal>> listFinish2_1Percent { get; set; }
        }


        /// <summary>
        /// 2-2
        /// </summary>
        public class ModelBI056_2_2
        {
            /// <summary>
            /// Labels the outer index of ListCount and ListDescreption.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }

            /// <summary>
            /// ListCount[i][k] counts ListDescreption[i][k], with at most six entries per mine
            /// type.
            /// </summary>
            public List<List<int>> ListCount { get; set; }

            public List<List<string>> ListDescreption { get; set; }
        }


        /// <summary>
        /// 3-1
        /// </summary>
        public class ModelBI056_3_1
        {
            /// <summary>
            /// Labels the outer index of Count3_1.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }
            /// <summary>
            /// Entry [i][j] names the check type whose month counts are at Count3_1[i][j].
            /// </summary>
            public List<List<string>> lisMineCheckTypeOrder { get; set; }

            /// <summary>
            /// Indexed by mine type, then linked check type, then month from January on.
            /// </summary>
            public List<List<List<int>>> Count3_1 { get; set; }
        }

        /// <summary>
        /// 3-2
        /// </summary>
        public class ModelBI056_3_2
        {
            /// <summary>
            /// Labels the outer index of Count3_1.
            /// </summary>
            public List<string> lisMineTypeOrder { get; set; }

            /// <summary>
            /// Entry [i][j] names the check type whose month counts are at Count3_1[i][j].
            /// </summary>
            public List<List<string>> lisMineCheckType { get; set; }

            /// <summary>
            /// Risk-content counts, indexed by mine type, then linked check type, then month from
            /// January on.
            /// </summary>
            public List<List<List<int>>> Count3_1 { get; set; }
        }



        #endregion





    }


}
