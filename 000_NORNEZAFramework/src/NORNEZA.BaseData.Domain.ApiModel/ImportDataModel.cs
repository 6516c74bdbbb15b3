namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 导入结果：结果数据与消息
    /// </summary>
    public class ImportDataModel
    {
        /// <summary>
        /// 结果数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public List<string> MessageList { get; set; } = new List<string>();
    }
}
