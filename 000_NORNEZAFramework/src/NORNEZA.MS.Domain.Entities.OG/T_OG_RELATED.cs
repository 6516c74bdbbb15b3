using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 【T_OG_RELATED】
    /// </summary>
    public class T_OG_RELATED : MesEntityBase
    {

        /// <summary>
        /// Nav_Users
        /// </summary>
        public List<T_OG_RELATED_USER> Nav_Users { get; set; }
    }
}
