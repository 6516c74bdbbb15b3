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


        /// <summary>
        /// 合同
        /// </summary>
        public List<T_OG_RELATED_AGREEMENT> Nav_Agreements { get; set; }


        /// <summary>
        /// 资质
        /// </summary>
        public List<T_OG_RELATED_QUALIFICATION> Nav_Qualifications { get; set; }
    }
}
