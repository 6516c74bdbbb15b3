using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.PF
{
    /// <summary>
    /// T_PF_APPROVE_REJECT_CONFIG
    /// </summary>
    public class T_PF_APPROVE_REJECT_CONFIG : MesEntityBase
    {
        /// <summary>
        /// 表单编码
        /// </summary>
        public string FORM_CODE { get; set; }

        /// <summary>
        /// 归档接口
        /// </summary>
        public string ARCHIVE_INTERFACE { get; set; }
    }
}
