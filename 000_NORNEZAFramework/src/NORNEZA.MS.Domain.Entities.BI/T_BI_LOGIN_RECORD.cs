using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_LOGIN_RECORD】
    /// </summary>
    public class T_BI_LOGIN_RECORD : MesEntityBase
    {
        /// <summary>
        /// 用户
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 登录来源
        /// </summary>
        public string FROM { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string VERSION { get; set; }
    }
}
