using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急装备需求明细
    /// </summary>
    public class T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 调查
        /// </summary>
        public Guid DEMAND_SURVEY_ID { get; set; }

        /// <summary>
        /// 汇总
        /// </summary>
        public Guid? SURVEY_MASTER_ID { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public Guid TYPE_ID { get; set; }

        /// <summary>
        /// 物资
        /// </summary>
        public Guid LIBRARY_ID { get; set; }

        /// <summary>
        /// 装备名称
        /// </summary>
        public string MATERIAL_NAME { get; set; }

        /// <summary>
        /// 库内现有数量
        /// </summary>
        public int? AVAILABLE_COUNT { get; set; }

        /// <summary>
        /// 需求数量
        /// </summary>
        public int NEED_COUNT { get; set; }

        /// <summary>
        /// 调查
        /// </summary>
        [ForeignKey(nameof(DEMAND_SURVEY_ID))]
        public T_CM_EQUIPMENT_DEMAND_SURVEY Nav_EQDSurvey { get; set; }

        /// <summary>
        /// 汇总
        /// </summary>
        public T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER Nav_SurveyMaster { get; set; }

        /// <summary>
        /// 物资
        /// </summary>
        [ForeignKey(nameof(LIBRARY_ID))]
        public T_CM_MATERIAL_LIBRARY Nav_MaterialLibrary { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [ForeignKey(nameof(TYPE_ID))]
        public T_CM_MATERIAL_TYPE Nav_MaterialType { get; set; }
    }
}
