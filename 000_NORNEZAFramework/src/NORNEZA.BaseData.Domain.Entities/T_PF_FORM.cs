using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM
    /// </summary>
    public class T_PF_FORM : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// TABLE_NAME
        /// </summary>
        public string TABLE_NAME { get; set; }

        /// <summary>
        /// URI
        /// </summary>
        public string URI { get; set; }

        public int FORM_TYPE { get; set; }

        public int PLATFORM_TYPE { get; set; }

        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ICON { get; set; }

        /// <summary>
        /// 平台类别（0 前台，1 后台）
        /// </summary>
        public int PLATFORM_CATEGORY { get; set; }

        /// <summary>
        /// 首页图表
        /// </summary>
        [ForeignKey(nameof(T_PF_FORM_HOME_CHART.FORM_ID))]
        public List<T_PF_FORM_HOME_CHART> Nav_HomeCharts { get; set; }

        /// <summary>
        /// 首页统计
        /// </summary>
        [ForeignKey(nameof(T_PF_FORM_HOME_STATISTIC.FORM_ID))]
        public List<T_PF_FORM_HOME_STATISTIC> Nav_HomeStatistics { get; set; }

        /// <summary>
        /// 首页排行
        /// </summary>
        [ForeignKey(nameof(T_PF_FORM_HOME_RANKING.FORM_ID))]
        public List<T_PF_FORM_HOME_RANKING> Nav_HomeRankings { get; set; }

        /// <summary>
        /// 首页人机界面
        /// </summary>
        [ForeignKey(nameof(T_PF_FORM_HOME_HMI.FORM_ID))]
        public List<T_PF_FORM_HOME_HMI> Nav_HomeHmis { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }

        /// <summary>
        /// 机构（不绑定外键：复制时只清空）
        /// </summary>
        [NotMapped]
        public NORNEZA.BaseData.Domain.Entities.FM.T_FM_ORGANIZATION Nav_Org { get; set; }
    }
}
