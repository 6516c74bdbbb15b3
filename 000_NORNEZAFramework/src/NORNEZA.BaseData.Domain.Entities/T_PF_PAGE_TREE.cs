using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TREE
    /// </summary>
    public class T_PF_PAGE_TREE : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }
    }
}
