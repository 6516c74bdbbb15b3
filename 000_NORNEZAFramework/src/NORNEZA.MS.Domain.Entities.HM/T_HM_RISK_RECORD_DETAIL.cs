using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_DETAIL
    /// </summary>
    public class T_HM_RISK_RECORD_DETAIL : MesEntityBase
    {

        /// <summary>
        /// 辨识记录
        /// </summary>
        public Guid? RECORD_ID { get; set; }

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
        public Guid TYPE_ID { get; set; }

        /// <summary>
        /// 风险名称
        /// </summary>
        public string RISK_NAME { get; set; }

        /// <summary>
        /// 风险位置
        /// </summary>
        public string RISK_PLACE { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public Guid? EVALUATE_RISK_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public HMOperationStepEnum RISK_STATUS { get; set; }

        /// <summary>
        /// 修改类型
        /// </summary>
        public HMModifyEnum MODIFY_TYPE { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public Guid? DEPARTMENT_LIABLE_ID { get; set; }

        /// <summary>
        /// 责任岗位
        /// </summary>
        public Guid? POST_LIABLE_ID { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        public Guid? LIABLE_USER_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public ICollection<T_HM_RISK_RECORD_DETAIL_WORKDUTY> Nav_EvaluateRiskRecordWorkduty { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public ICollection<T_HM_RISK_RECORD_DETAIL_EQUIPMENT> Nav_EvaluateRiskRecordEquipment { get; set; }

        /// <summary>
        /// 设施
        /// </summary>
        public ICollection<T_HM_RISK_RECORD_DETAIL_FACILITIES> Nav_EvaluateRiskRecordFacilities { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// 辨识对象
        /// </summary>
        public T_HM_IDENTIFYING Nav_Identifying { get; set; }

        /// <summary>
        /// 风险类型
        /// </summary>
        public T_HM_RISK_TYPE Nav_Type { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// 责任人
        /// </summary>
        public T_FM_USER Nav_LiableUser { get; set; }

        /// <summary>
        /// 责任部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_DepartmentLiable { get; set; }

        /// <summary>
        /// 责任岗位
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_PostLiable { get; set; }
    }
}
