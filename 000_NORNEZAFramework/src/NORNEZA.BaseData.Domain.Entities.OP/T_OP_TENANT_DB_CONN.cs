using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【租户数据库连接】
    /// </summary>
    public class T_OP_TENANT_DB_CONN : MesEntityBase
    {
        /// <summary>
        /// 连接串
        /// </summary>
        public string DB_CONN { get; set; }

        /// <summary>
        /// 外网连接串
        /// </summary>
        public string DB_CONN_WAN { get; set; }
    }
}
