using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【会员】
    /// </summary>
    public class T_OP_MEMBER : MesEntityBase
    {
        /// <summary>
        /// 充值卡
        /// </summary>
        public Guid? RECHARGE_CARD_ID { get; set; }
    }
}
