using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM_HOME_RANKING
    /// </summary>
    public class T_PF_FORM_HOME_RANKING : MesEntityBase
    {
        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid? FORM_ID { get; set; }
    }
}
