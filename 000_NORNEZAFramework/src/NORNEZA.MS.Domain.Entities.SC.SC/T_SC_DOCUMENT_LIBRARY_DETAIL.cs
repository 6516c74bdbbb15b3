using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC.SC
{
    /// <summary>
    /// T_SC_DOCUMENT_LIBRARY_DETAIL
    /// </summary>
    public class T_SC_DOCUMENT_LIBRARY_DETAIL : MesEntityBase
    {
    

        /// <summary>
        /// 文档库
        /// </summary>
        public Guid? DOCUMENT_LIBRARY_ID { get; set; }

        /// <summary>
        /// 文档库
        /// </summary>
        [ForeignKey(nameof(DOCUMENT_LIBRARY_ID))]
        public T_SC_DOCUMENT_LIBRARY Nav_DocumentLibrary { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SC_DOCUMENT_LIBRARY_DETAIL_FILE> Nav_Files { get; set; }
    }
}
