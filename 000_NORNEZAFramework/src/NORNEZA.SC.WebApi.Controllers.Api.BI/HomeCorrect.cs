/*
 * Carries one department's figures for one rectification type over several months, both as
 * comma-separated label and value strings and as twelve per-month string fields.
 */
namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 隐患整改按月（一个单位、一种整改类型）
    /// </summary>
    public class HomeCorrect
    {
        public int YEAR { get; set; }
        public Guid DEPARTMENT_ID { get; set; }
        public string DEPARTMENTNAME { get; set; }
        public string SOURCENAME { get; set; }
        /// <summary>
        /// 月份标签，逗号分隔
        /// </summary>
        public string NAME { get; set; }
        /// <summary>
        /// 各月取值，逗号分隔
        /// </summary>
        public string Val { get; set; }
        /// <summary>
        /// M1 to M12 each hold one value as text, apart from the comma-joined Val.
        /// </summary>
        public string M1 { get; set; }
        public string M2 { get; set; }
        public string M3 { get; set; }
        public string M4 { get; set; }
        public string M5 { get; set; }
        public string M6 { get; set; }
        public string M7 { get; set; }
        public string M8 { get; set; }
        public string M9 { get; set; }
        public string M10 { get; set; }
        public string M11 { get; set; }
        public string M12 { get; set; }
    }
}
