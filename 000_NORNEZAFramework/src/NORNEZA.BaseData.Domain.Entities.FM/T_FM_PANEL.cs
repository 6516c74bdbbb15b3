using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【面板】
    /// </summary>
    public class T_FM_PANEL : MesEntityBase
    {
        /// <summary>
        /// 面板信息
        /// </summary>
        public List<T_FM_INFO> Nav_PanelInfo { get; set; }
    }
}
