using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【FORM】
    /// </summary>
    public class T_PF_FORM : MesEntityBase
    {
        public string CODE { get; set; }

        public int FORM_TYPE { get; set; }

        public string NAME { get; set; }

        public int PLATFORM_TYPE { get; set; }

        public int ENABLE_STATUS { get; set; }
    }
}
