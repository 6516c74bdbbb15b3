using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_CHECK_TYPE_ENUM
    /// </summary>
    public class T_SE_TRAIN_CHECK_TYPE_ENUM : MesEntityBase
    {
    

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
