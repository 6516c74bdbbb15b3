using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_MQTT_CONFIG_THEME
    /// </summary>
    public class T_PF_MQTT_CONFIG_THEME : MesEntityBase
    {
        /// <summary>
        /// MQTT_CONFIG_ID
        /// </summary>
        public Guid? MQTT_CONFIG_ID { get; set; }

        /// <summary>
        /// THEME
        /// </summary>
        public string THEME { get; set; }
    }
}
