using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_MQTT_CONFIG
    /// </summary>
    public class T_PF_MQTT_CONFIG : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// Nav_MqttConfigTheme
        /// </summary>
        public List<T_PF_MQTT_CONFIG_THEME> Nav_MqttConfigTheme { get; set; }
    }
}
