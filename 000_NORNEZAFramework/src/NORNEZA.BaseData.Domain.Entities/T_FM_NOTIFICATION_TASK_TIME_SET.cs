/*
 * Settings row for notification tasks that combines enum-typed enable status, task type and time
 * type with string names for a table, key and time column.
 */
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【NOTIFICATION_TASK_TIME_SET】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK_TIME_SET : MesEntityBase
    {
        public string CODE { get; set; }

        public int? DAYDELAY { get; set; }

        public FMEnableStatusEnum ENABLE_STATUS { get; set; }

        public string LIMITDATE { get; set; }

        public string NAME { get; set; }

        public int ROW_NO { get; set; }

        public string STRTASK_TYPE { get; set; }

        public string TABLEKEY { get; set; }

        public string TABLENAME { get; set; }

        public string TABLETIME { get; set; }

        /// <summary>
        /// TASK_TYPE is an enum, while STRTASK_TYPE holds a separate string, and nothing in this
        /// class ties the two together.
        /// </summary>
        public FMTASKTYPE TASK_TYPE { get; set; }

        public FMTIMETYPE TIME_TYPE { get; set; }
    }
}
