using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【PAGE_CUSTOM】
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_PAGE_CUSTOM : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }

        [ForeignKey(nameof(PAGE_FORM_ID))]
        public T_PF_FORM Nav_PageForm { get; set; }
    }
}
