using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业内容岗位表
    /// </summary>
    public class T_HM_OPERATION_LINK_POST : MesEntityBase
    {

        /// <summary>
        /// POST_ID
        /// </summary>
        public Guid? POST_ID { get; set; }


        /// <summary>
        /// OPERATION_LINK_ID
        /// </summary>
        public Guid? OPERATION_LINK_ID { get; set; }

        /// <summary>
        /// Nav_OperationLink
        /// </summary>
        public T_HM_OPERATION_LINK Nav_OperationLink { get; set; }


        /// <summary>
        /// 岗位
        /// </summary>
        public T_FM_USER_POST Nav_Post { get; set; }
    }
}
