using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_HOME_BSRISKREASON】首页统计行：单位、年月、来源（问题类别/整改类型/检查类型）及其数量
    /// </summary>
    public class T_BI_HOME_BSRISKREASON : MesEntityBase
    {
        /// <summary>
        /// 年
        /// </summary>
        public int YEAR { get; set; }

        /// <summary>
        /// 月
        /// </summary>
        public int MONTH { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public Guid DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DEPARTMENTNAME { get; set; }

        /// <summary>
        /// 来源名称
        /// </summary>
        public string SOURCENAME { get; set; }

        /// <summary>
        /// 来源值（整改类型 BSCorrectType）
        /// </summary>
        public int SOURCEVAL { get; set; }

        /// <summary>
        /// 来源ID（检查类型）
        /// </summary>
        public Guid SOURCEID { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int COUNT { get; set; }

        /// <summary>
        /// 排名
        /// </summary>
        public int NUMS { get; set; }

        /// <summary>
        /// 百分比
        /// </summary>
        public decimal PERCENT { get; set; }
    }
}
