namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 导入结果
    /// </summary>
    public class ImportDataModel
    {
        /// <summary>
        /// 导入结果信息
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 消息列表
        /// </summary>
        public List<string> MessageList { get; set; }
    }
}
