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
    /// T_SC_DOCUMENT_LIBRARY
    /// </summary>
    public class T_SC_DOCUMENT_LIBRARY : MesEntityBase
    {
    

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<T_SC_DOCUMENT_LIBRARY_DETAIL> Nav_Details { get; set; }
    }
}
