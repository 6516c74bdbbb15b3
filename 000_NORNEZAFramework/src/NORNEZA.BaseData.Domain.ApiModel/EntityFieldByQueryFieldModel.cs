namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 可查询的实体字段：路径、类型与所属的编码前缀
    /// </summary>
    public class EntityFieldByQueryFieldModel
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FIELD_NAME { get; set; }

        /// <summary>
        /// 查询路径（导航字段带导航前缀，如 Nav_User.NAME）
        /// </summary>
        public string QUERY_NAME { get; set; }

        /// <summary>
        /// 数据类型：0 文本，1 整数，2 小数，3 枚举，4 日期，5 布尔，6 主键
        /// </summary>
        public int DATA_TYPE { get; set; }

        /// <summary>
        /// 枚举类型名（数据类型为枚举时）
        /// </summary>
        public string ENUM_NAME { get; set; }

        /// <summary>
        /// 编码前缀
        /// </summary>
        public string CODE { get; set; }
    }
}
