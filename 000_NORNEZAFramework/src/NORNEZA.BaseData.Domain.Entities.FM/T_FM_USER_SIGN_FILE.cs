/*
 * Signature image for a user. USER_ID is required and is what T_FM_USER.Nav_UserSignFiles collects
 * by, while the image file is optional and is bound explicitly through IMG_FILE_ID.
 */
using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_USER_SIGN_FILE : MesEntityBase
    {
        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }



        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }



        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        [ForeignKey("IMG_FILE_ID")]
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
