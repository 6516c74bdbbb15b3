using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FILE
    /// </summary>
    public class T_PF_FILE : MesEntityBase
    {
        /// <summary>
        /// FILE_NAME
        /// </summary>
        public string FILE_NAME { get; set; }

        /// <summary>
        /// FILE_PATH
        /// </summary>
        public string FILE_PATH { get; set; }
    }
}
