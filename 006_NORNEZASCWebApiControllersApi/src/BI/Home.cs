/*
 * Plain data classes with auto-properties and no behaviour, holding figures for a home dashboard:
 * per-year department counts, per-month check totals, and department rows that can be linked into
 * a tree. HomeResult, HomeDetailSafeCheckCountMonth and HomeDetailRiskCountMonth only group lists
 * of the row classes into single objects. None of the classes validates or fills its own values.
 */
using log4net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 不同问题类别
    /// </summary>
    public class HomeRISKREASON
    {
        public int YEAR { get; set; }
        public Guid DEPARTMENT_ID { get; set; }
        public string DEPARTMENTNAME { get; set; }
        public string SOURCENAME { get; set; }
        /// <summary>
        /// Nothing in this class keeps LISTNAME and LISVALUE the same length or in step with each
        /// other.
        /// </summary>
        public List<string> LISTNAME { get; set; }
        public List<int> LISVALUE { get; set; }
        public int NUMS { get; set; }
        /// <summary>
        /// There are five fixed count and name pairs, so a sixth category has no slot in this
        /// class.
        /// </summary>
        public int COUNT1 { get; set; }
        public string NAME1 { get; set; }
        public int COUNT2 { get; set; }
        public string NAME2 { get; set; }
        public int COUNT3 { get; set; }
        public string NAME3 { get; set; }
        public int COUNT4 { get; set; }
        public string NAME4 { get; set; }
        public int COUNT5 { get; set; }
        public string NAME5 { get; set; }
    }

    /// <summary>
    /// 风险整改年
    /// </summary>
    public class HomeCorrectYear
    {
        public int YEAR { get; set; }
        public Guid DEPARTMENT_ID { get; set; }
        public string DEPARTMENTNAME { get; set; }
        public int CountIn { get; set; }
        public int CountOut { get; set; }
        public int CountNot { get; set; }
        /// <summary>
        /// Count is stored separately, and nothing here ties it to the sum of CountIn, CountOut and
        /// CountNot.
        /// </summary>
        public int Count { get; set; }

    }
    /// <summary>
    /// 检查按月统计
    /// </summary>
    public class HomeSafeCheckCountMonth
    {
        public int YEAR { get; set; }
        public int MONTH { get; set; }
        public int Total { get; set; }
        /// <summary>
        /// listListCount and listSOURCENAME are independent lists, and nothing checks that their
        /// lengths match.
        /// </summary>
        public List<int> listListCount { get; set; }
        public List<string> listSOURCENAME { get; set; }
    }
    public class HomeResult
    {
        public List<HomeRISKREASON> ListR { get; set; }
        public List<HomeCorrect> ListC { get; set; }
        public List<HomeCorrectYear> ListCYear { get; set; }
        public List<HomeSafeCheckCountMonth> ListSafeCheckYearMonth { get; set; }
    }
    public class DetailSafeCheckCountDepartment
    {
        public string DepartmentName { get; set; }
        public Guid PARENT_ID { get; set; }
        public Guid Department_ID { get; set; }
        public int NUM { get; set; }
        public int DepartmentType { get; set; }
        public List<int> listCount { get; set; }
        /// <summary>
        /// Percent is a plain decimal with no range enforced.
        /// </summary>
        public decimal Percent { get; set; }
        public List<string> listName { get; set; }
        public List<DetailSafeCheckCountDepartment> listChild { get; set; }
        /// <summary>
        /// RowCount defaults to 1 rather than 0, so a new row counts as one until it is set
        /// otherwise.
        /// </summary>
        public int RowCount { get; set; } = 1;
        /// <summary>
        /// Parent points up while listChild points down, so the two links form cycles once both are
        /// set.
        /// </summary>
        public DetailSafeCheckCountDepartment Parent { get; set; }
    }
    /// <summary>
    /// "当月检查统计表格"
    /// </summary>
    public class HomeDetailSafeCheckCountMonth
    {
        public List<HomeSafeCheckCountMonth> ListSafeCheckYearMonth { get; set; }
        public List<DetailSafeCheckCountDepartment> ListSafeCheckCountDepartment { get; set; }
    }
    /// <summary>
    /// "风险分布统计表格"
    /// </summary>
    public class HomeDetailRiskCountMonth
    {
        public List<HomeCorrect> ListC { get; set; }
        /// <summary>
        /// Unlike the same-named property in HomeDetailSafeCheckCountMonth, this list holds
        /// department rows rather than monthly rows.
        /// </summary>
        public List<DetailSafeCheckCountDepartment> ListSafeCheckYearMonth { get; set; }
    }
}
