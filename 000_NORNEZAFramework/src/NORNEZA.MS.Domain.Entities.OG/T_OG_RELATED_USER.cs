using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 【T_OG_RELATED_USER】
    /// </summary>
    public class T_OG_RELATED_USER : MesEntityBase
    {
        /// <summary>
        /// 相关方
        /// </summary>
        public Guid RELATED_ID { get; set; }

        /// <summary>
        /// 保险
        /// </summary>
        public List<T_OG_RELATED_USER_INSURANCE> Nav_Insurances { get; set; }

        /// <summary>
        /// 体检
        /// </summary>
        public List<T_OG_RELATED_USER_HEALTH> Nav_Healths { get; set; }

        /// <summary>
        /// 签字
        /// </summary>
        public List<T_OG_RELATED_USER_SIGN> Nav_Signs { get; set; }
    }
}
