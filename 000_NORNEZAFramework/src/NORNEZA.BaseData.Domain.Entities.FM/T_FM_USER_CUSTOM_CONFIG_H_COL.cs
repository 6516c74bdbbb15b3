using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_CUSTOM_CONFIG_H_COL】
    /// </summary>
    public class T_FM_USER_CUSTOM_CONFIG_H_COL : MesEntityBase
    {
        public Guid COLUMN_ID { get; set; }

        public Guid? USER_CUSTOM_CONFIG_H_TAB_ID { get; set; }
    }
}
