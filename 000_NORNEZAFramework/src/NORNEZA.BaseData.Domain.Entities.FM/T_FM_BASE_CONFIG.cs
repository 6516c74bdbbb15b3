using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【BASE_CONFIG】
    /// </summary>
    [RedisKey(nameof(ORG_ID))]
    public class T_FM_BASE_CONFIG : MesEntityBase
    {
        public int CALENDAR_DAYS { get; set; }
    }
}
