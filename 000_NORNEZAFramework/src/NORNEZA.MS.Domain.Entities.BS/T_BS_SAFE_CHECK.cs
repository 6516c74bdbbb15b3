using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BS
{
    /// <summary>
    /// 【安全检查】
    /// </summary>
    public class T_BS_SAFE_CHECK : MesEntityBase
    {
        /// <summary>
        /// 检查计划执行人
        /// </summary>
        public Guid? USERID_DOPLAN { get; set; }

        /// <summary>
        /// 检查状态
        /// </summary>
        public STATECHECK STATECHECK { get; set; }

        /// <summary>
        /// 检查人员
        /// </summary>
        public string CheckUsers { get; set; }
    }
}
