using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【EXT_CONN_CONFIG_DETAIL】
    /// </summary>
    public class T_FM_EXT_CONN_CONFIG_DETAIL : MesEntityBase
    {
        public Guid? EXT_CONN_CONFIG_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// VALUE
        /// </summary>
        public string VALUE { get; set; }
    }
}
