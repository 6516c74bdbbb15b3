using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【面板信息】
    /// </summary>
    public class T_FM_INFO : MesEntityBase
    {
        /// <summary>
        /// 面板
        /// </summary>
        public Guid PANEL_ID { get; set; }
    }
}
