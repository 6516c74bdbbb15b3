using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_FORM】
    /// </summary>
    public class T_PF_FORM : MesEntityBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }
    }
}
