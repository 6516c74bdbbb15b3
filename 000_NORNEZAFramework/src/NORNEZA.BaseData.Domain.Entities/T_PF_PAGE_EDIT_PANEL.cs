using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_EDIT_PANEL
    /// </summary>
    [RedisKey(nameof(PAGE_EDIT_ID))]
    public class T_PF_PAGE_EDIT_PANEL : MesEntityBase
    {
        /// <summary>
        /// 单页编辑ID
        /// </summary>
        public Guid PAGE_EDIT_ID { get; set; }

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
