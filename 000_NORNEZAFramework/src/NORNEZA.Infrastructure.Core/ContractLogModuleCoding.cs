namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 操作日志的模块编码（SafeExecute 的操作码）
    /// </summary>
    public static class ContractLogModuleCoding
    {
        /// <summary>
        /// 查询明细
        /// </summary>
        public const int GetContractDetails = 1;
    }
}
