namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 配置脚本的保存方式
    /// </summary>
    public enum PFFormConfigSqlTypeEnum
    {
        DB = 0,
        TEXT = 1,
    }
}
