using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_ITEM
    /// </summary>
    public class T_PF_PARAM_ITEM : MesEntityBase
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string FIELD_NAME { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string LABEL { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        public bool REQUIRED { get; set; }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool EDITABLE { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IS_SHOW { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public EnableStatusEnum ENABLE_STATUS { get; set; }

        /// <summary>
        /// 大小写
        /// </summary>
        public int CASE { get; set; }

        /// <summary>
        /// 编码规则类型
        /// </summary>
        public int CODE_RULE_TYPE { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        public string DEFAULT_VALUE { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string PROMPT_INFO { get; set; }

        /// <summary>
        /// 编辑控件类型
        /// </summary>
        public int EDIT_CONTROL_TYPE { get; set; }

        /// <summary>
        /// 表格控件类型
        /// </summary>
        public int TABLE_CONTROL_TYPE { get; set; }

        /// <summary>
        /// 枚举
        /// </summary>
        public string ENUM { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int? WIDTH { get; set; }
    }
}
