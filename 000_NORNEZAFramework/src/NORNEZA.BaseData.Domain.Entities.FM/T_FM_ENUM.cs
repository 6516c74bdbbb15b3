using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【枚举】
    /// </summary>
    public class T_FM_ENUM : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 枚举项
        /// </summary>
        public List<T_FM_ENUM_ITEM> Nav_EnumItems { get; set; }
    }
}
