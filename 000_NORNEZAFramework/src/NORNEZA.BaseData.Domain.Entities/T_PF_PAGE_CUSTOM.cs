using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_CUSTOM
    /// </summary>
    public class T_PF_PAGE_CUSTOM : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }
    }
}
