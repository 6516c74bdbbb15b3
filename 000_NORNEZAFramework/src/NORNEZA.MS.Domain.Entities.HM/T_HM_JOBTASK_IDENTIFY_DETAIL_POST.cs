using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY_DETAIL_POST
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL_POST : MesEntityBase
    {
        /// <summary>
        /// JOBTASK_IDENTIFY_DETAIL_ID
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_DETAIL_ID { get; set; }

        /// <summary>
        /// POST_ID
        /// </summary>
        public Guid? POST_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public T_FM_USER_POST Nav_Post { get; set; }
    }
}
