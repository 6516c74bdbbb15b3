using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_SYS_LOG】
    /// </summary>
    public class T_PF_SYS_LOG : MesEntityBase
    {
        /// <summary>
        /// 日志类型
        /// </summary>
        public int LOG_TYPE { get; set; }

        /// <summary>
        /// 日志内容
        /// </summary>
        public string LOG_DATA { get; set; }
    }
}
