/*
 * Builds two yearly safety-check dashboards from precomputed BI tables, both filtered by the
 * server clock's current year. Each endpoint loads the year's rows ordered by ROW_NO and appends
 * an in-memory "合计" totals row that sums every month column and COUNTTOTAL. It also loads summary
 * rows by a fixed CODE and monthly check-type rows covering a rolling window: the whole current
 * year plus the previous year's months later than the current month. The second endpoint takes its
 * mine types from the filter keyword. When several mine types are selected, it merges adjacent
 * summary and monthly rows and recomputes their percentages. No entity is written back; the
 * assembled object is what the SafeExecute lambda returns.
 */
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Utility;
using System.Linq;
using System;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Entities.BI;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    [Route("api/BI/BISafeYear")]
    public class BISafeYearController : AuthorizeApiController<T_BI_BSCHECKTYPE_YEAR>
    {
     
        /// <summary>
        /// 获取全年统计信息
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("BISafeYearShow")]
        public JsonActionResult<BISafeYear> BISafeYearShow([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                BISafeYear result = new BISafeYear();
                //获取本年的统计信息
                var yearShow = this.GetEntities<T_BI_BSSAFECHECK_YEAR>(e => e.YEAR == System.DateTime.Now.Year);
                // Only rows whose YEAR equals DateTime.Now.Year are used; when none exist,
                // listSafeCheckYear stays unset and no totals row is produced.
                if (yearShow!=null && yearShow.Any())
                {
                    // Sorting happens before ToList, so the stored rows come out in ROW_NO order
                    // and the totals row appended afterwards is always last.
                    yearShow = yearShow.OrderBy(e => e.ROW_NO);
                    result.listSafeCheckYear = yearShow.ToList();
                    if (result.listSafeCheckYear != null && result.listSafeCheckYear.Count > 0)
                    {
                        // The totals row gets a fresh Guid and is only added to the response list.
                        // Its ROW_NO equals the number of data rows, so five stored rows give a
                        // ROW_NO of 5.
                        T_BI_BSSAFECHECK_YEAR model = new T_BI_BSSAFECHECK_YEAR();
                        model.ID = Guid.NewGuid();
                        model.ROW_NO = result.listSafeCheckYear.Count;
                        model.NAME = "合计";
                        // The month fields are nullable (GetValueOrDefault is called on them).
                        // Lifted addition with a null operand gives null, so each sum must start
                        // from 0 to stay non-null.
                        model.COUNTJANUARY = 0;
                        model.COUNTFEBRUARY = 0;
                        model.COUNTMARCH = 0;
                        model.COUNTAPRIL = 0;
                        model.COUNTMAY = 0;
                        model.COUNTJUNE = 0;
                        model.COUNTJULY = 0;
                        model.COUNTAUGUST = 0;
                        model.COUNTSEPTEMBER = 0;
                        model.COUNTOCTOBER = 0;
                        model.COUNTNOVEMBER = 0;
                        model.COUNTDECEMBER = 0;
                        model.COUNTTOTAL = 0;
                        // A null month value counts as 0. For example, January values 3, null and
                        // 2 sum to 5.
                        foreach (var year in result.listSafeCheckYear)
                        {
                            model.COUNTJANUARY =model.COUNTJANUARY+ (year.COUNTJANUARY==null ? 0 : year.COUNTJANUARY.GetValueOrDefault());
                            model.COUNTFEBRUARY = model.COUNTFEBRUARY + (year.COUNTFEBRUARY == null ? 0 : year.COUNTFEBRUARY.GetValueOrDefault());
                            model.COUNTMARCH = model.COUNTMARCH + (year.COUNTMARCH == null ? 0 : year.COUNTMARCH.GetValueOrDefault());
                            model.COUNTAPRIL= model.COUNTAPRIL + (year.COUNTAPRIL == null ? 0 : year.COUNTAPRIL.GetValueOrDefault());
                            model.COUNTMAY = model.COUNTMAY + (year.COUNTMAY == null ? 0 : year.COUNTMAY.GetValueOrDefault());
                            model.COUNTJUNE = model.COUNTJUNE + (year.COUNTJUNE == null ? 0 : year.COUNTJUNE.GetValueOrDefault());
                            model.COUNTJULY = model.COUNTJULY + (year.COUNTJULY == null ? 0 : year.COUNTJULY.GetValueOrDefault());
                            model.COUNTAUGUST = model.COUNTAUGUST + (year.COUNTAUGUST == null ? 0 : year.COUNTAUGUST.GetValueOrDefault());
                            model.COUNTSEPTEMBER = model.COUNTSEPTEMBER + (year.COUNTSEPTEMBER == null ? 0 : year.COUNTSEPTEMBER.GetValueOrDefault());
                            model.COUNTOCTOBER = model.COUNTOCTOBER + (year.COUNTOCTOBER == null ? 0 : year.COUNTOCTOBER.GetValueOrDefault());
                            model.COUNTNOVEMBER = model.COUNTNOVEMBER + (year.COUNTNOVEMBER == null ? 0 : year.COUNTNOVEMBER.GetValueOrDefault());
                            model.COUNTDECEMBER = model.COUNTDECEMBER + (year.COUNTDECEMBER == null ? 0 : year.COUNTDECEMBER.GetValueOrDefault());
                            model.COUNTTOTAL = model.COUNTTOTAL + (year.COUNTTOTAL == null ? 0 : year.COUNTTOTAL.GetValueOrDefault());
                        }
                        // The totals row is added only after the loop finishes. Adding it inside
                        // the foreach would modify the list while it is being enumerated.
                        result.listSafeCheckYear.Add(model);
                    }
                }
                //获取本年各煤矿的
                var summaryShow= this.GetEntities<T_BI_SUMMARY>(e => e.CODE == "BI051_BSCOMPANYYEAR");
                // Only rows whose MineType is the enum's default value are read here.
                IEnumerable<T_BI_BSCHECKTYPE_YEAR> checkTypeYear = null;
                // In December only the current year is read. In any other month, the previous
                // year's later months are added too. In month 3, for example, that means
                // previous-year months 4 to 12 plus all of the current year.
                if (System.DateTime.Now.Month == 12)//每年的12月份，不是计划外的那些检查
                    checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => e.MineType == default(BSMineTypeEnum)  && e.YEAR == System.DateTime.Now.Year);
                else //当月不是12月份的话，只需加上去年的12月份的
                    checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => e.MineType == default(BSMineTypeEnum) && (e.YEAR == System.DateTime.Now.Year || (e.YEAR == (System.DateTime.Now.Year - 1) && e.MONTH > System.DateTime.Now.Month)));
                // Ordering by YEAR then MONTH puts the previous-year months first, so the list
                // reads chronologically.
                checkTypeYear = checkTypeYear.OrderBy(e => e.YEAR).ThenBy(e => e.MONTH);
                // Each list is assigned only when rows exist, so listSummary or listCheckTypeYear
                // can come back null from this endpoint.
                if (summaryShow != null && summaryShow.Any())
                    result.listSummary = summaryShow.ToList();
                if (checkTypeYear != null && checkTypeYear.Any())
                    result.listCheckTypeYear = checkTypeYear.ToList();

                //获取单位的名称
                T_FM_DEPARTMENT depart = this.GetEntity<T_FM_DEPARTMENT>(e => e.PARENT_ID == null && !e.IS_DELETED);
                if (depart != null)
                {
                    result.NAME = depart.NAME;
                }
                return result;
            }, 0);
        }

        /// <summary>
        /// 获取单位内的安全考核
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("BIDepartmentSafeYearShow")]
        public JsonActionResult<BIDepartmentSafeYear> BIDepartmentSafeYearShow([FromBody] KeywordFilter filter)
        {
            return this.SafeExecute(() =>
            {
                BIDepartmentSafeYear result = new BIDepartmentSafeYear();
                List<BSMineTypeEnum> listMineType = new List<BSMineTypeEnum>();
                // An empty keyword falls back to the datongqu mine type. Otherwise the mine types
                // are parsed from the keyword.
                if (!string.IsNullOrEmpty(filter.Keyword))
                {
                    try
                    {
                        // The segment after the first '=' holds the type numbers, joined by '_'
                        // when there are several. For example, "x=1_3" yields types 1 and 3.
                        string keyword = filter.Keyword.Split("=")[1];
                        if (keyword.Contains("_"))
                        {
                            string[] types = keyword.Split("_");
                            foreach (var type in types)
                            {
                                // The empty catch below keeps whatever was parsed before an error.
                                // "x=1_y" leaves only type 1, and a keyword without '=' leaves the
                                // list empty.
                                listMineType.Add((BSMineTypeEnum)int.Parse(type));
                            }
                        }
                        else
                        {
                            listMineType.Add((BSMineTypeEnum)(int.Parse(keyword)));
                        }
                    }
                    catch { }
                }
                else
                {
                    //2022年测试取大通区内容   
                    listMineType.Add( BSMineTypeEnum.datongqu);
                }
                // The filter always limits rows to the current year and is then narrowed through
                // the And helper. A single type uses equality, while any other count, including
                // zero, uses Contains. An empty list therefore matches no rows.
                Expression<Func<T_BI_BSSAFECHECKTYPE_YEAR, bool>> expression = e => e.YEAR == System.DateTime.Now.Year;
                if (listMineType.Count == 1)
                    expression = expression.And(e => e.MineType == listMineType[0]);
                else
                    expression = expression.And(e => listMineType.Contains(e.MineType));
                var typeShow = this.GetEntities<T_BI_BSSAFECHECKTYPE_YEAR>(expression); ;
                if (typeShow != null && typeShow.Any())
                {
                    // Ordering by MineType then ROW_NO groups each mine's rows together. The
                    // totals row appended below sums across every selected mine.
                    typeShow = typeShow.OrderBy(e => e.MineType).ThenBy(e => e.ROW_NO);
                    result.listSafeCheckTypeYear = typeShow.ToList();
                    if (result.listSafeCheckTypeYear != null && result.listSafeCheckTypeYear.Count > 0)
                    {
                        T_BI_BSSAFECHECKTYPE_YEAR model = new T_BI_BSSAFECHECKTYPE_YEAR();
                        model.ID = Guid.NewGuid();
                        // As in the yearly endpoint, the totals row takes ROW_NO equal to the data
                        // row count and a new Guid.
                        model.ROW_NO = result.listSafeCheckTypeYear.Count;
                        model.NAME = "合计";
                        model.COUNTJANUARY = 0;
                        model.COUNTFEBRUARY = 0;
                        model.COUNTMARCH = 0;
                        model.COUNTAPRIL = 0;
                        model.COUNTMAY = 0;
                        model.COUNTJUNE = 0;
                        model.COUNTJULY = 0;
                        model.COUNTAUGUST = 0;
                        model.COUNTSEPTEMBER = 0;
                        model.COUNTOCTOBER = 0;
                        model.COUNTNOVEMBER = 0;
                        model.COUNTDECEMBER = 0;
                        model.COUNTTOTAL = 0;
                        // Null month values count as 0, and the pre-zeroed fields keep each sum
                        // from becoming null.
                        foreach (var year in result.listSafeCheckTypeYear)
                        {
                            model.COUNTJANUARY = model.COUNTJANUARY + (year.COUNTJANUARY == null ? 0 : year.COUNTJANUARY.GetValueOrDefault());
                            model.COUNTFEBRUARY = model.COUNTFEBRUARY + (year.COUNTFEBRUARY == null ? 0 : year.COUNTFEBRUARY.GetValueOrDefault());
                            model.COUNTMARCH = model.COUNTMARCH + (year.COUNTMARCH == null ? 0 : year.COUNTMARCH.GetValueOrDefault());
                            model.COUNTAPRIL = model.COUNTAPRIL + (year.COUNTAPRIL == null ? 0 : year.COUNTAPRIL.GetValueOrDefault());
                            model.COUNTMAY = model.COUNTMAY + (year.COUNTMAY == null ? 0 : year.COUNTMAY.GetValueOrDefault());
                            model.COUNTJUNE = model.COUNTJUNE + (year.COUNTJUNE == null ? 0 : year.COUNTJUNE.GetValueOrDefault());
                            model.COUNTJULY = model.COUNTJULY + (year.COUNTJULY == null ? 0 : year.COUNTJULY.GetValueOrDefault());
                            model.COUNTAUGUST = model.COUNTAUGUST + (year.COUNTAUGUST == null ? 0 : year.COUNTAUGUST.GetValueOrDefault());
                            model.COUNTSEPTEMBER = model.COUNTSEPTEMBER + (year.COUNTSEPTEMBER == null ? 0 : year.COUNTSEPTEMBER.GetValueOrDefault());
                            model.COUNTOCTOBER = model.COUNTOCTOBER + (year.COUNTOCTOBER == null ? 0 : year.COUNTOCTOBER.GetValueOrDefault());
                            model.COUNTNOVEMBER = model.COUNTNOVEMBER + (year.COUNTNOVEMBER == null ? 0 : year.COUNTNOVEMBER.GetValueOrDefault());
                            model.COUNTDECEMBER = model.COUNTDECEMBER + (year.COUNTDECEMBER == null ? 0 : year.COUNTDECEMBER.GetValueOrDefault());
                            model.COUNTTOTAL = model.COUNTTOTAL + (year.COUNTTOTAL == null ? 0 : year.COUNTTOTAL.GetValueOrDefault());
                        }
                        // The totals row is added after enumeration ends, so it is never summed
                        // into itself.
                        result.listSafeCheckTypeYear.Add(model);
                    }
                }

                //获取本年几个统一宣布的考核情况
                var summaryShow = this.GetEntities<T_BI_SUMMARY>(e => listMineType.Contains(e.MineType) && e.CODE == "BI052_BSSafeCheckYear").OrderBy(e=>e.NUM).ThenBy(e=>e.PART);
                //获取本年几个统一宣布的月度的检查信息
                IEnumerable<T_BI_BSCHECKTYPE_YEAR> checkTypeYear = null;

                // This uses the same rolling window as the yearly endpoint, with rows filtered by
                // the selected mine types instead of the default type.
                if(listMineType.Count == 1)
                {
                    if (System.DateTime.Now.Month == 12)//每年的12月份，不是计划外的那些检查
                        checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => e.MineType == listMineType[0] && e.YEAR == System.DateTime.Now.Year);
                    else //当月不是12月份的话，只需加上去年的12月份的
                        checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => e.MineType == listMineType[0] && (e.YEAR == System.DateTime.Now.Year || (e.YEAR == (System.DateTime.Now.Year - 1) && e.MONTH > System.DateTime.Now.Month)));
                }
                else
                {
                    if (System.DateTime.Now.Month == 12)//每年的12月份，不是计划外的那些检查
                        checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => listMineType.Contains(e.MineType) && e.YEAR == System.DateTime.Now.Year);
                    else //当月不是12月份的话，只需加上去年的12月份的
                        checkTypeYear = this.GetEntities<T_BI_BSCHECKTYPE_YEAR>(e => listMineType.Contains(e.MineType) && (e.YEAR == System.DateTime.Now.Year || (e.YEAR == (System.DateTime.Now.Year - 1) && e.MONTH > System.DateTime.Now.Month)));
                }
                // Sorting by YEAR then MONTH places different mines' rows for the same month next
                // to each other. The merge loop further down relies on that adjacency.
                checkTypeYear = checkTypeYear.OrderBy(e => e.YEAR).ThenBy(e => e.MONTH);
                // The summary query is ordered by NUM then PART, which lines up matching rows from
                // different mines for the merge below. With a single mine type, rows pass through
                // unchanged.
                if (summaryShow != null && summaryShow.Any())
                {
                    //当前选择了多个煤矿的话，对其进行累加计算
                    if (listMineType.Count > 1)
                    {
                        List<T_BI_SUMMARY> listSummary = summaryShow.ToList();
                        // Each row is compared with the one before it. When both have PART 1, the
                        // later row's Count1 to Count4 are folded into the earlier row. Parameter7
                        // becomes (Count2+Count3)/Count1 and Parameter8 becomes Count2/Count1,
                        // both as percentages. Count1 8, Count2 3, Count3 1 gives "50%" and
                        // "37.5%". Math.Round drops trailing zeros, so only the zero case reads
                        // "0.00%".
                        for (int i = 1; i < listSummary.Count; i++)
                        {
                            if (listSummary[i].PART == 1 && listSummary[i - 1].PART == listSummary[i].PART)//第一行的合计数据进行相加
                            {
                                listSummary[i - 1].Count1 += listSummary[i].Count1;
                                listSummary[i - 1].Count2 += listSummary[i].Count2;
                                listSummary[i - 1].Count3 += listSummary[i].Count3;
                                listSummary[i - 1].Count4 += listSummary[i].Count4;
                                if (listSummary[i - 1].Count2 + listSummary[i - 1].Count3 == 0 || listSummary[i - 1].Count1 == 0)
                                {
                                    listSummary[i - 1].Parameter7 = "0.00%";
                                }
                                else
                                {
                                    listSummary[i - 1].Parameter7 = Math.Round(100d * (listSummary[i - 1].Count2 + listSummary[i - 1].Count3) / listSummary[i - 1].Count1, 2) + "%";
                                }
                                if (listSummary[i - 1].Count2 == 0 || listSummary[i - 1].Count1 == 0)
                                {
                                    listSummary[i - 1].Parameter8 = "0.00%";
                                }
                                else
                                {
                                    listSummary[i - 1].Parameter8 = Math.Round(100d * (listSummary[i - 1].Count2) / listSummary[i - 1].Count1, 2) + "%";
                                }
                                // After the later row is removed, i is decremented so the merged
                                // row is compared with its new neighbour. This lets three or more
                                // consecutive rows collapse into one.
                                listSummary.RemoveAt(i);
                                i--;
                            }
                            else if (listSummary[i].PART == 3 && listSummary[i - 1].PART == listSummary[i].PART)//第三行的合计数据进行相加
                            {
                                listSummary[i - 1].Count1 += listSummary[i].Count1;
                                listSummary[i - 1].Count2 += listSummary[i].Count2;
                                listSummary[i - 1].Count3 += listSummary[i].Count3;
                                if (listSummary[i - 1].Count2 + listSummary[i - 1].Count3 == 0 || listSummary[i - 1].Count1 == 0)
                                    listSummary[i - 1].Parameter7 = "0.00%";
                                else
                                    listSummary[i - 1].Parameter7 = Math.Round(100d * (listSummary[i - 1].Count2 + listSummary[i - 1].Count3) / listSummary[i - 1].Count1, 2) + "%";
                                listSummary.RemoveAt(i);
                                i--;
                            }
                        }
                        // The merged rows are the same instances the query returned, now carrying
                        // summed counts.
                        result.listSummary = listSummary;
                    }
                    else
                    {
                        result.listSummary = summaryShow.ToList();
                    }
                }
                if (checkTypeYear != null && checkTypeYear.Any())
                {
                    //当前选择了多个煤矿的话，对其进行累加计算
                    if (listMineType.Count > 0)
                    {
                        // The list is materialized so rows can be mutated and removed during the
                        // merge.
                        List<T_BI_BSCHECKTYPE_YEAR> listCheckType = checkTypeYear.ToList();
                        {
                            // Consecutive rows with the same YEAR and MONTH are collapsed into the
                            // earlier one. Their ALLCOUNT, OUTTIMECOUNT, INTTIMECOUNT and
                            // NOTFINISHCOUN are summed.
                            for (int i = 1; i < listCheckType.Count; i++)
                            {
                                //统计的时间一致，进行合并
                                if (listCheckType[i].YEAR == listCheckType[i - 1].YEAR && listCheckType[i].MONTH == listCheckType[i - 1].MONTH)
                                {
                                    listCheckType[i - 1].ALLCOUNT += listCheckType[i].ALLCOUNT;
                                    listCheckType[i - 1].OUTTIMECOUNT += listCheckType[i].OUTTIMECOUNT;
                                    listCheckType[i - 1].INTTIMECOUNT += listCheckType[i].INTTIMECOUNT;
                                    listCheckType[i - 1].NOTFINISHCOUN += listCheckType[i].NOTFINISHCOUN;
                                    // FINISHPERCENT is 100 when nothing was due and 0 when nothing
                                    // was finished. Otherwise it is
                                    // (OUTTIMECOUNT+INTTIMECOUNT)/ALLCOUNT. For example, 2 and 5
                                    // out of 10 give 70.
                                    if (listCheckType[i - 1].ALLCOUNT == 0)
                                    {
                                        listCheckType[i - 1].FINISHPERCENT = 100;
                                    }
                                    else if (listCheckType[i - 1].OUTTIMECOUNT + listCheckType[i - 1].INTTIMECOUNT == 0)
                                    {
                                        listCheckType[i - 1].FINISHPERCENT = 0;
                                    }
                                    else
                                    {
                                        // The percentage is computed in double and rounded to two
                                        // places before being cast to decimal for FINISHPERCENT.
                                        listCheckType[i - 1].FINISHPERCENT =(decimal) Math.Round((100d * (listCheckType[i - 1].OUTTIMECOUNT + listCheckType[i - 1].INTTIMECOUNT) / listCheckType[i - 1].ALLCOUNT),2);
                                    }
                                    // The merged row is removed and i is stepped back, so the
                                    // merged row is also compared with the next row of the same
                                    // month.
                                    listCheckType.RemoveAt(i);
                                    i--;
                                }
                            }
                        }
                        result.listCheckTypeYear = listCheckType;
                    }else
                    {
                        result.listCheckTypeYear = checkTypeYear.ToList();
                    }
                }
                // These two lists are replaced with empty lists so the response never carries null
                // for them, while listSummary can still be null.
                if (result.listCheckTypeYear == null)
                {
                    result.listCheckTypeYear = new List<T_BI_BSCHECKTYPE_YEAR>();
                }
                if (result.listSafeCheckTypeYear == null)
                {
                    result.listSafeCheckTypeYear = new List<T_BI_BSSAFECHECKTYPE_YEAR>();
                }
                return result;
            }, 0);
        }
    }
}
