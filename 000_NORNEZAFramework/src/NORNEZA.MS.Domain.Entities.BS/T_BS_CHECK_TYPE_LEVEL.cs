using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 检查类型层级
    /// </summary>
    public class T_BS_CHECK_TYPE_LEVEL : MesEntityBase
    {
        /// <summary>
        /// 检查层级（T_FM_ENUMS HMLevleEnum）
        /// </summary>
        public Guid? CheckLevel_ENUMS_ID { get; set; }
    }
}
