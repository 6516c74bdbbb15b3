using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户】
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
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }
    }
}
