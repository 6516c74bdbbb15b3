/*
 * Script forms: SQL is the zero default and TEXT is 1.
 */
namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 配置脚本的形式
    /// </summary>
    public enum PFSqlTypeEnum
    {
        SQL = 0,
        TEXT = 1,
    }
}
