namespace NORNEZA.Utility
{
    /// <summary>
    /// 系统常量
    /// </summary>
    public static class SystemConst
    {
        /// <summary>
        /// 总部（根部门）编码：前 16 位相同的部门属总部
        /// </summary>
        public const string RootDeptCode = "0000000000000000";
    }
}
