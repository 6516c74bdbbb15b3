namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// ExecuteSqlResult
    /// </summary>
    public class ExecuteSqlResult
    {
        /// <summary>
        /// 结果列名
        /// </summary>
        public List<string> Columns { get; set; } = new List<string>();

        /// <summary>
        /// 结果行（按列的顺序）
        /// </summary>
        public List<List<object>> Rows { get; set; } = new List<List<object>>();

        /// <summary>
        /// 语句影响的行数（查询为 -1）
        /// </summary>
        public int RecordsAffected { get; set; }
    }
}
