using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急物资库
    /// </summary>
    public class T_CM_MATERIAL_LIBRARY : MesEntityBase
    {
        /// <summary>
        /// 物资名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public Guid MATERIAL_TYPE_ID { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int COUNT { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UNIT { get; set; }

        /// <summary>
        /// 存放位置
        /// </summary>
        public string LOCATION { get; set; }

        /// <summary>
        /// 管理部门
        /// </summary>
        public Guid DEPARMTNET_ID { get; set; }

        /// <summary>
        /// 管理责任人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 内部编号
        /// </summary>
        public string INTERNAL_NO { get; set; }

        /// <summary>
        /// 规格型号
        /// </summary>
        public string SPECIFICATION { get; set; }

        /// <summary>
        /// 主要技术参数
        /// </summary>
        public string MAIN_TEC_PARAMS { get; set; }

        /// <summary>
        /// 管理责任人
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_CM_MATERIAL_LIBRARY_FILE> Nav_Files { get; set; }
    }
}
