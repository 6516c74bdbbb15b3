namespace NORNEZA.BaseData.Domain.ApiModel.EX
{
    /// <summary>
    /// 实体字段信息
    /// </summary>
    public class EntityFieldModel
    {
        /// <summary>
        /// 主键：字段名.类型名（带上级导航前缀）
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// 带导航路径的字段
        /// </summary>
        public string NavField { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string FieldTypeName { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 字段类别：0 普通，1 虚拟或导航，2 实体
        /// </summary>
        public int FieldType { get; set; }

        /// <summary>
        /// 字段的实体名称
        /// </summary>
        public string FieldEntityName { get; set; }

        /// <summary>
        /// 说明：枚举、唯一、编码类型
        /// </summary>
        public string FieldInfo { get; set; }

        /// <summary>
        /// 字段种类：0 树的伪字段，1 实体字段
        /// </summary>
        public int FIELD_TYPE { get; set; }
    }
}
