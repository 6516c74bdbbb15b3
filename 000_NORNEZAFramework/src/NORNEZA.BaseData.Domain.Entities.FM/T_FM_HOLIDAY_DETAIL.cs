using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【节假日明细】
    /// </summary>
    public class T_FM_HOLIDAY_DETAIL : MesEntityBase
    {
        /// <summary>
        /// 节假日
        /// </summary>
        public Guid HOLIDAY_ID { get; set; }
    }
}
