using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.BD
{
    /// <summary>
    /// T_BD_PICTURE
    /// </summary>
    public class T_BD_PICTURE : MesEntityBase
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
        /// Nav_PictureFiles
        /// </summary>
        public List<T_BD_PICTURE_FILE> Nav_PictureFiles { get; set; }

        /// <summary>
        /// ENUM_ID
        /// </summary>
        public Guid? ENUM_ID { get; set; }
    }
}
