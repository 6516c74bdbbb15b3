using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT】
    /// </summary>
    public class T_FM_DEPARTMENT : TreeEntityBase<T_FM_DEPARTMENT>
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
        /// 部门类型
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public int? MineType { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 分管领导
        /// </summary>
        public Guid? CHARGE_USER_ID { get; set; }

        /// <summary>
        /// 分管领导
        /// </summary>
        public T_FM_USER Nav_ChargeUser { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int NUM { get; set; }
    }
}
