namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 动作的事务方式。ReadOnly：动作只读，不提交（查询本就不跟踪实体，写入只经 UnifiedCommit 提交）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// 只读事务
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
