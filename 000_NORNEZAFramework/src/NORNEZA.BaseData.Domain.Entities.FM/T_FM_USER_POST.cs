using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_POST
    /// </summary>
    public class T_FM_USER_POST : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }
    }
}
