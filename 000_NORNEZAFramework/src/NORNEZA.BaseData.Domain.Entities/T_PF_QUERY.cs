using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【查询字段】
    /// </summary>
    [RedisKey(nameof(FORM_QUERY_ID))]
    public class T_PF_QUERY : MesEntityBase
    {
        public string CODE { get; set; }

        public int DATA_TYPE { get; set; }

        public string ENUM_NAME { get; set; }

        public Guid? FORM_QUERY_ID { get; set; }

        public string LABEL { get; set; }

        public int NUM { get; set; }

        public string QUERY_NAME { get; set; }
    }
}
