using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ENUMS】
    /// </summary>
    public class T_FM_ENUMS : MesEntityBase
    {
        public string CODE { get; set; }

        public int VALUE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int NUM { get; set; }
    }
}
