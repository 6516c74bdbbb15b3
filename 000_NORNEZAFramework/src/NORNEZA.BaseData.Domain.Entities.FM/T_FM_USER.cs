using NORNEZA.MS.Domain.Entities.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户】
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 启用状态（0 启用）
        /// </summary>
        public int ENABLE_STATUS { get; set; }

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
        /// 审批角色
        /// </summary>
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// 签名文件
        /// </summary>
        public List<T_FM_USER_SIGN_FILE> Nav_UserSignFiles { get; set; }
    }
}
