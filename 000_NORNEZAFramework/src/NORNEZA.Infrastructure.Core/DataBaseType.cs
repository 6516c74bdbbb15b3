/*
 * Database kinds are numbered from 1, so 0 has no name.
 */
namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataBaseType
    {
        SqlServer = 1,
        Oracle = 2,
        MySql = 3,
        PostgreSQL = 4,
    }
}
