using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【PAGE_EDIT】
    /// </summary>
    public class T_PF_PAGE_EDIT : MesEntityBase
    {
        public string LABEL_NAME { get; set; }

        public Guid? PAGE_FORM_ID { get; set; }
    }
}
