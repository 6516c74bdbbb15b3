using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【PAGE_TABLE】
    /// </summary>
    public class T_PF_PAGE_TABLE : MesEntityBase
    {
        public string CODE { get; set; }

        public string LABEL_NAME { get; set; }

        public int NUM { get; set; }

        public Guid? PAGE_FORM_ID { get; set; }

        public Guid? PARENT_ID { get; set; }
    }
}
