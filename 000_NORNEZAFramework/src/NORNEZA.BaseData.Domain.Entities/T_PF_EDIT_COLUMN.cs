using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_EDIT_COLUMN
    /// </summary>
    [RedisKey(nameof(PAGE_EDIT_ID))]
    public class T_PF_EDIT_COLUMN : MesEntityBase
    {
        public bool IS_RULE { get; set; }



        public Guid PAGE_EDIT_ID { get; set; }



        public string LABEL { get; set; }



        public string SHOW_FORM_CODE { get; set; }

        /// <summary>
        /// ENUM
        /// </summary>
        public string ENUM { get; set; }

        /// <summary>
        /// IS_DEFAULT
        /// </summary>
        public bool IS_DEFAULT { get; set; }

        /// <summary>
        /// PAGE_EDIT_PANEL_ID
        /// </summary>
        public Guid? PAGE_EDIT_PANEL_ID { get; set; }

        /// <summary>
        /// 字段名
        /// </summary>
        public string FIELD_NAME { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        public string TYPE_NAME { get; set; }

        /// <summary>
        /// 控件类型
        /// </summary>
        public int CONTROL_TYPE { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int? WIDTH { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        public bool REQUIRED { get; set; }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool EDITABLE { get; set; }

        /// <summary>
        /// 是否自定义
        /// </summary>
        public bool IS_CUSTOM { get; set; }

        /// <summary>
        /// 是否表格列
        /// </summary>
        public bool IS_TABLE_COLUMN { get; set; }

        /// <summary>
        /// 是否复制
        /// </summary>
        public bool IS_COPY { get; set; }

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
        /// 列过滤
        /// </summary>
        [ForeignKey(nameof(T_PF_EDIT_COLUMN_FILTER.EDIT_COLUMN_ID))]
        public List<T_PF_EDIT_COLUMN_FILTER> Nav_Filters { get; set; }

        /// <summary>
        /// 填充映射
        /// </summary>
        [ForeignKey(nameof(T_PF_EDIT_COLUMN_FILL_MAP.EDIT_COLUMN_ID))]
        public List<T_PF_EDIT_COLUMN_FILL_MAP> Nav_FillMaps { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
