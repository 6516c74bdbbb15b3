using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【枚举项】
    /// </summary>
    public class T_FM_ENUM_ITEM : MesEntityBase
    {
        /// <summary>
        /// 枚举
        /// </summary>
        public Guid ENUM_ID { get; set; }
    }
}
