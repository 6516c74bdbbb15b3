/*
 * Scheduled sync task record holding a run window, a repeat period and its unit, the next start
 * time, a run count, a syncing flag and the last successful update time.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【SYNC_TASK】
    /// </summary>
    public class T_FM_SYNC_TASK : MesEntityBase
    {
        /// <summary>
        /// Nullable, as is UPDATE_SUCCES_TIME, while the other time fields are required.
        /// </summary>
        public DateTime? CURR_TASK_START_TIME { get; set; }

        public int ENABLE_STATUS { get; set; }

        public int EXECUTE_NUM { get; set; }

        public bool IS_SYNCING { get; set; }

        public string NAME { get; set; }

        public DateTime NEXT_START_TIME { get; set; }

        /// <summary>
        /// Period length, read together with SYNC_UNIT.
        /// </summary>
        public int PERIODIC_TIME { get; set; }

        public int SYNC_UNIT { get; set; }

        public DateTime TASK_END_TIME { get; set; }

        public DateTime TASK_START_TIME { get; set; }

        /// <summary>
        /// Nullable, so it has no value until one is written.
        /// </summary>
        public DateTime? UPDATE_SUCCES_TIME { get; set; }
    }
}
