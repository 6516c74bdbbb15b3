/*
 * Job record for equipment integration that holds a task start time, a period, a sync unit and the
 * time of the next run.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【EQUIPMENT_INTEGRATION_TASK】
    /// </summary>
    public class T_FM_EQUIPMENT_INTEGRATION_TASK : MesEntityBase
    {
        public DateTime NEXT_START_TIME { get; set; }

        public int PERIODIC_TIME { get; set; }

        public int SYNC_UNIT { get; set; }

        public DateTime TASK_START_TIME { get; set; }
    }
}
