using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【表单查询】
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_FORM_QUERY : MesEntityBase
    {
        public Guid? PAGE_FORM_ID { get; set; }
    }
}
