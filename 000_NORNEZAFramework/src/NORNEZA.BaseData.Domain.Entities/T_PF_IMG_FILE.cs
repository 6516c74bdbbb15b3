using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_IMG_FILE
    /// </summary>
    public class T_PF_IMG_FILE : MesEntityBase
    {
        /// <summary>
        /// FILE_ID
        /// </summary>
        public Guid? FILE_ID { get; set; }

        /// <summary>
        /// Nav_File
        /// </summary>
        public T_PF_FILE Nav_File { get; set; }

        /// <summary>
        /// FILE_NAME
        /// </summary>
        public string FILE_NAME { get; set; }

        /// <summary>
        /// FILE_TYPE
        /// </summary>
        public string FILE_TYPE { get; set; }
    }
}
