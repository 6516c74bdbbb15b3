using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC.SC
{
    /// <summary>
    /// T_SC_DOCUMENT_LIBRARY_DETAIL_FILE
    /// </summary>
    public class T_SC_DOCUMENT_LIBRARY_DETAIL_FILE : MesEntityBase
    {
    

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? DOCUMENT_LIBRARY_DETAIL_ID { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        [ForeignKey(nameof(DOCUMENT_LIBRARY_DETAIL_ID))]
        public T_SC_DOCUMENT_LIBRARY_DETAIL Nav_DocumentLibraryDetail { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }
    }
}
