using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 岗位表
    /// </summary>
    public class T_SC_POST : MesEntityBase
    {
    

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// 部门
        /// </summary>
        public ICollection<T_SC_DEPARTMENT_POST> Nav_Depts { get; set; }
    }
}
