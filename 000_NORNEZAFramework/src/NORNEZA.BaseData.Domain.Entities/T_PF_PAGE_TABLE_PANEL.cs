using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TABLE_PANEL
    /// </summary>
    [RedisKey(nameof(PAGE_TABLE_ID))]
    public class T_PF_PAGE_TABLE_PANEL : MesEntityBase
    {
        /// <summary>
        /// 表格ID
        /// </summary>
        public Guid PAGE_TABLE_ID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string LABEL { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IS_DISPLAY { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
