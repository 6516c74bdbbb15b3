/*
 * Bundles two entity lists and one summary entity into a single object.
 */
using System.Collections.Generic;
using NORNEZA.MS.Domain.Entities.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    public class BISafe
    {
        /// <summary>
        /// Neither list is initialized here, so both stay null until a caller assigns them.
        /// </summary>
        public List<T_BI_BSSAFECHECK> listSafeCheck { get; set; }
        public List<T_BI_BSCHECKTYPE> listCheckType { get; set; }
        public T_BI_SUMMARY summary { get; set; }
    }
}
