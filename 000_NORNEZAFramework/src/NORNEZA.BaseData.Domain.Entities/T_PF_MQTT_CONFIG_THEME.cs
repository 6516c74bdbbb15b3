using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_MQTT_CONFIG_THEME
    /// </summary>
    public class T_PF_MQTT_CONFIG_THEME : MesEntityBase
    {
    }
}
