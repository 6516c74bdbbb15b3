using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【公告明细】
    /// </summary>
    public class T_OP_NOTICE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 公告
        /// </summary>
        public Guid? NOTICE_ID { get; set; }
    }
}
