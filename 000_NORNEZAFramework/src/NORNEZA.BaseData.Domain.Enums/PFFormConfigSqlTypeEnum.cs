namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 配置脚本的保存方式
    /// </summary>
    public enum PFFormConfigSqlTypeEnum
    {
        /// <summary>
        /// 返回脚本文本
        /// </summary>
        TEXT = 0,

        /// <summary>
        /// 存为文件（T_PF_FILE），返回其下载地址
        /// </summary>
        FILE = 1,

        /// <summary>
        /// 在给定连接串的数据库上执行
        /// </summary>
        EXEDB = 2,
    }
}
