using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【IMPORT_CONFIG_FIELD】
    /// </summary>
    public class T_FM_IMPORT_CONFIG_FIELD : MesEntityBase
    {
        public Guid IMPORT_CONFIG_DETAIL_ID { get; set; }
    }
}
