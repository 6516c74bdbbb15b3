using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_REQUEST
    /// </summary>
    public class T_HM_REQUEST : MesEntityBase
    {

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
