using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_C_C_EDIT_COL
    /// </summary>
    [RedisKey(nameof(USER_C_C_EDIT_ID))]
    public class T_FM_USER_C_C_EDIT_COL : MesEntityBase
    {
        /// <summary>
        /// EDIT_COLUMN_ID
        /// </summary>
        public Guid EDIT_COLUMN_ID { get; set; }

        /// <summary>
        /// 用户自定义编辑ID
        /// </summary>
        public Guid? USER_C_C_EDIT_ID { get; set; }

        /// <summary>
        /// 用户自定义编辑
        /// </summary>
        [ForeignKey(nameof(USER_C_C_EDIT_ID))]
        public T_FM_USER_C_C_EDIT Nav_UserCCEdit { get; set; }

        /// <summary>
        /// 编辑列
        /// </summary>
        public T_PF_EDIT_COLUMN Nav_EditColumn { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string LABEL { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }
    }
}
