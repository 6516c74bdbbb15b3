using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_EDIT
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_PAGE_EDIT : MesEntityBase
    {
        /// <summary>
        /// EDIT_NAME
        /// </summary>
        public string EDIT_NAME { get; set; }

        /// <summary>
        /// PAGE_FORM_ID
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// PARENT_ID
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        public string LABEL_NAME { get; set; }

        /// <summary>
        /// PARAM_SCHEME_ID
        /// </summary>
        public Guid? PARAM_SCHEME_ID { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 导航属性
        /// </summary>
        public string NAV_PROPERTY { get; set; }
    

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }

        /// <summary>
        /// 表单（不绑定外键：复制时只清空）
        /// </summary>
        [NotMapped]
        public T_PF_FORM Nav_PageForm { get; set; }
    }
}
