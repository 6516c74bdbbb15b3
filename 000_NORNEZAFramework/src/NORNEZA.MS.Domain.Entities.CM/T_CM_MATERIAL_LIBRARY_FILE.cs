using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急物资库附件
    /// </summary>
    public class T_CM_MATERIAL_LIBRARY_FILE : MesEntityBase
    {
        /// <summary>
        /// 物资
        /// </summary>
        public Guid MATERIAL_LIBRARY_ID { get; set; }
    }
}
