using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PIC_FILTER_DETAIL
    /// </summary>
    public class T_PF_PIC_FILTER_DETAIL : MesEntityBase
    {
        /// <summary>
        /// PIC_FILTER_ID
        /// </summary>
        public Guid? PIC_FILTER_ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 字段类型
        /// </summary>
        public int FIELD_TYPE { get; set; }

        /// <summary>
        /// 操作符
        /// </summary>
        public int OPERATE { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string VALUE { get; set; }
    }
}
