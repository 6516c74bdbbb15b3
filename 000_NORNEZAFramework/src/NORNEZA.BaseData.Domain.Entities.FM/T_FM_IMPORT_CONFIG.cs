/*
 * Import configuration header with a code, a name and an enable status; its detail rows point back
 * through IMPORT_CONFIG_ID.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【IMPORT_CONFIG】
    /// </summary>
    public class T_FM_IMPORT_CONFIG : MesEntityBase
    {
        public int ENABLE_STATUS { get; set; }

        public string CODE { get; set; }

        public string NAME { get; set; }
    }
}
