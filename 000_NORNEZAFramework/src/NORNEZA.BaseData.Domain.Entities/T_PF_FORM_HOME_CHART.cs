using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM_HOME_CHART
    /// </summary>
    public class T_PF_FORM_HOME_CHART : MesEntityBase
    {
        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid? FORM_ID { get; set; }
    }
}
