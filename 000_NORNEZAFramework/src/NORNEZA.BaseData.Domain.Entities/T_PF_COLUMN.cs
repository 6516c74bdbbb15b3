using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_COLUMN
    /// </summary>
    [RedisKey(nameof(PAGE_TABLE_ID))]
    public class T_PF_COLUMN : MesEntityBase
    {
        public bool IS_RULE { get; set; }

        public string LABEL { get; set; }

        public Guid? PAGE_TABLE_ID { get; set; }

        public int NUM { get; set; }

        public string SHOW_FORM_CODE { get; set; }

        /// <summary>
        /// IS_DEFAULT
        /// </summary>
        public bool IS_DEFAULT { get; set; }

        /// <summary>
        /// PAGE_TABLE_PANEL_ID
        /// </summary>
        public Guid? PAGE_TABLE_PANEL_ID { get; set; }

        /// <summary>
        /// 枚举
        /// </summary>
        public string ENUM { get; set; }

        /// <summary>
        /// 字段名
        /// </summary>
        public string FIELD_NAME { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TABLE_NAME { get; set; }

        /// <summary>
        /// 控件类型
        /// </summary>
        public int CONTROL_TYPE { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int? WIDTH { get; set; }

        /// <summary>
        /// 列过滤
        /// </summary>
        [ForeignKey(nameof(T_PF_COLUMN_FILTER.COLUMN_ID))]
        public List<T_PF_COLUMN_FILTER> Nav_Filters { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
