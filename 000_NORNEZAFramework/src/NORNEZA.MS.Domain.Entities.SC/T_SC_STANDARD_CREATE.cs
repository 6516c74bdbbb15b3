using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_STANDARD_CREATE
    /// </summary>
    public class T_SC_STANDARD_CREATE : MesEntityBase
    {

        /// <summary>
        /// 状态
        /// </summary>
        public SCSystemEditStatus STATUS { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public SCType TYPE { get; set; }

        /// <summary>
        /// 编制人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 编制人
        /// </summary>
        [ForeignKey("USER_ID")]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}
