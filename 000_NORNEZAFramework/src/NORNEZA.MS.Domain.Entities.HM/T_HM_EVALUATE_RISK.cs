using NORNEZA.MS.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 风险评估表管理
    /// </summary>
    public class T_HM_EVALUATE_RISK : MesEntityBase
    {
        /// <summary>
        /// 风险名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public Guid? IDENTIFYING_ID { get; set; }

        /// <summary>
        /// 风险类型
        /// </summary>
        public Guid? TYPE_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public Guid? DEPARTMENT_LIABLE_ID { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_DepartmentLiable { get; set; }

        /// <summary>
        /// 责任岗位
        /// </summary>
        public Guid? POST_LIABLE_ID { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

        /// <summary>
        /// 状态（0 启用）
        /// </summary>
        public int STATUS { get; set; }

        /// <summary>
        /// 风险位置
        /// </summary>
        public string RISK_PLACE { get; set; }

        /// <summary>
        /// 责任岗位
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_PostLiable { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public List<T_HM_EVALUATE_RISK_WORKDUTY> Nav_EvaluateRiskWorkduty { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public List<T_HM_EVALUATE_RISK_EQUIPMENT> Nav_EvaluateRiskEquipment { get; set; }
    }
}
