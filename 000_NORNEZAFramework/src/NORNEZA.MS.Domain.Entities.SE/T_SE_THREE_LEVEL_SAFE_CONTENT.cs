using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_THREE_LEVEL_SAFE_CONTENT
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_CONTENT : MesEntityBase
    {
    

        /// <summary>
        /// 培训级别
        /// </summary>
        public SEThreeLevelSafeTrainStatus THREE_LEVEL_SAFE_TRAIN_TYPE { get; set; }

        /// <summary>
        /// 培训内容
        /// </summary>
        public string NAME { get; set; }
    }
}
