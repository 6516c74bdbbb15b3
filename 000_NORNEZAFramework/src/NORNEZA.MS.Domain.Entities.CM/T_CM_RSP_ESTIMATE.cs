using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急响应评估
    /// </summary>
    public class T_CM_RSP_ESTIMATE : MesEntityBase
    {
        /// <summary>
        /// 事故/事件名称
        /// </summary>
        public string EVENT_NAME { get; set; }

        /// <summary>
        /// 事故/事件单位
        /// </summary>
        public Guid? DEPARTMENT_ID_REPORT { get; set; }

        /// <summary>
        /// 响应级别
        /// </summary>
        public int? RSP_LEVEL { get; set; }

        /// <summary>
        /// 培训水平
        /// </summary>
        public int? RSP_TRAINING_LEVEL { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }

        /// <summary>
        /// 发起人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 评估人员
        /// </summary>
        public List<T_CM_RSP_ESTIMATE_ESTIMATE_USER> Nav_ListEstimate { get; set; }

        /// <summary>
        /// 应急响应情况
        /// </summary>
        public List<T_CM_RSP_ESTIMATE_CONDITIONS> Nav_ListRspConditions { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public List<T_CM_RSP_ESTIMATE_EVENT_KIND> Nav_ListEventKind { get; set; }

        /// <summary>
        /// 参与人员
        /// </summary>
        public List<T_CM_RSP_ESTIMATE_JOIN_USER> Nav_ListJoin { get; set; }
    }
}
