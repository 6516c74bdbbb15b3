/*
 * Dated range under a holiday rule set, running from START_TIME to END_TIME, with a WORK flag.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【HOLIDAY_DETAIL】
    /// </summary>
    public class T_FM_HOLIDAY_DETAIL : MesEntityBase
    {
        public DateTime END_TIME { get; set; }

        public Guid? HOLIDAY_ID { get; set; }

        public DateTime START_TIME { get; set; }

        public bool WORK { get; set; }
    }
}
