namespace NORNEZA.Utility
{
    /// <summary>
    /// 实体的一个字段：生成表格列、编辑列时使用
    /// </summary>
    public class EntityFieldInfo
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 描述（Description 特性，无则为字段名）
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 枚举类型名（非枚举为空）
        /// </summary>
        public string EnumName { get; set; }

        /// <summary>
        /// 类型名（可空类型取其基础类型）
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 控件类型：0 文本，1 整数，2 小数，3 枚举，4 日期时间，5 布尔，6 Guid
        /// </summary>
        public int ControlType { get; set; }

        /// <summary>
        /// 是否必填（Required 特性）
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// 是否默认显示：实体自己声明的字段（公共基类的字段不显示）
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 是否自定义：不存库的字段（NotMapped 特性）
        /// </summary>
        public bool IsCustom { get; set; }

        /// <summary>
        /// 复制记录时是否复制：默认显示的字段，编码除外
        /// </summary>
        public bool IsCopy { get; set; }
    }
}
