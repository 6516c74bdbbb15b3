using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_BELONG_ROLE】
    /// </summary>
    public class T_FM_USER_BELONG_ROLE : MesEntityBase
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 角色ID
        /// </summary>
        public Guid BELONG_ROLE_ID { get; set; }
    }
}
