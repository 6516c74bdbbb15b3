using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 检查类型适用的生产单元
    /// </summary>
    public class T_BS_CHECK_TYPE_MINETYPE : MesEntityBase
    {
        /// <summary>
        /// 检查类型
        /// </summary>
        public Guid? CHECK_TYPE_ID { get; set; }

        /// <summary>
        /// 生产单元（枚举 BSMineTypeEnum 的 T_FM_ENUMS 行）
        /// </summary>
        public Guid? MINETYPE_ENUMS_ID { get; set; }
    }
}
