using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_COLUMN_FILTER
    /// </summary>
    public class T_PF_COLUMN_FILTER : MesEntityBase
    {
        /// <summary>
        /// 列
        /// </summary>
        public Guid COLUMN_ID { get; set; }

        /// <summary>
        /// 表格列
        /// </summary>
        public T_PF_COLUMN Nav_Column { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
