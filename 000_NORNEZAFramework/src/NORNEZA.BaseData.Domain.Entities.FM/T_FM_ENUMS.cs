using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【枚举值】
    /// </summary>
    public class T_FM_ENUMS : MesEntityBase
    {
        /// <summary>
        /// 枚举编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public int VALUE { get; set; }
    }
}
