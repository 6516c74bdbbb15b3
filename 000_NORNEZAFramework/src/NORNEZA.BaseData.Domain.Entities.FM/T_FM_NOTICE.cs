using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【通知】
    /// </summary>
    public class T_FM_NOTICE : MesEntityBase
    {
        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
