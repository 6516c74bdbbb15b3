using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_IMGFILE】
    /// </summary>
    public class T_FM_IMGFILE : MesEntityBase
    {

        /// <summary>
        /// Nav_File
        /// </summary>
        public T_PF_FILE Nav_File { get; set; }

        /// <summary>
        /// FILE_ID
        /// </summary>
        public Guid? FILE_ID { get; set; }
    }
}
