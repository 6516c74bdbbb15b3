using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT】
    /// 部门
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 上级部门
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// 部门类型（0 部门 1 车间 2 班组 3 公司）
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public int? MineType { get; set; }
    }
}
