using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_SCHEME
    /// </summary>
    public class T_PF_PARAM_SCHEME : MesEntityBase
    {
        /// <summary>
        /// Nav_Details
        /// </summary>
        public List<T_PF_PARAM_SCHEME_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public EnableStatusEnum ENABLE_STATUS { get; set; }

        /// <summary>
        /// 是否以面板显示
        /// </summary>
        public bool? IS_PANEL_SHOW { get; set; }
    }
}
