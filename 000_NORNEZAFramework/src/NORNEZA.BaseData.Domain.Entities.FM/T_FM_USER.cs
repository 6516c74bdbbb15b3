using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER】
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// 审批角色
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }
    }
}
