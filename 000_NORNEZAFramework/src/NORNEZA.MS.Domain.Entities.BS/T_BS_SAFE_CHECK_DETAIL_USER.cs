using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 【安全检查明细人员】
    /// </summary>
    public class T_BS_SAFE_CHECK_DETAIL_USER : MesEntityBase
    {
        /// <summary>
        /// 安全检查
        /// </summary>
        public Guid? SAFE_CHECK_ID { get; set; }

        /// <summary>
        /// 检查人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 检查状态
        /// </summary>
        public int? SAFECHECKSTATE { get; set; }
    }
}
