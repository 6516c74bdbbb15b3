using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 演练标准附件
    /// </summary>
    public class T_CM_DRILL_RECORD_STANDER_FILE : MesEntityBase
    {
        /// <summary>
        /// 记录
        /// </summary>
        public Guid RECORD_ID { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        public T_CM_DRILL_RECORD Nav_Record { get; set; }
    }
}
