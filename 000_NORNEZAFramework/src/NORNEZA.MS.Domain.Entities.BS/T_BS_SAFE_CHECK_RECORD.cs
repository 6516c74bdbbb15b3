using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 【安全检查记录】
    /// </summary>
    public class T_BS_SAFE_CHECK_RECORD : MesEntityBase
    {
        /// <summary>
        /// 安全检查
        /// </summary>
        public Guid? SAFE_CHECK_ID { get; set; }

        /// <summary>
        /// 记录人
        /// </summary>
        public Guid? USER_ID { get; set; }
    }
}
