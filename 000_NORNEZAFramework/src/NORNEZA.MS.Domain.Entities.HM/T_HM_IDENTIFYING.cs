using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 辨识对象
    /// </summary>
    public class T_HM_IDENTIFYING : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
