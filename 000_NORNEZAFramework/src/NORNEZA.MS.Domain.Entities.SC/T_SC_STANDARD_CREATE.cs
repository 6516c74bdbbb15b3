using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_STANDARD_CREATE
    /// </summary>
    public class T_SC_STANDARD_CREATE : MesEntityBase
    {

        /// <summary>
        /// 状态
        /// </summary>
        public SCSystemEditStatus STATUS { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public SCType TYPE { get; set; }

        /// <summary>
        /// 编制人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 编制人
        /// </summary>
        [ForeignKey("USER_ID")]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 编号
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// 文件状态
        /// </summary>
        public SCSystemFileStatus FILE_STATUS { get; set; }


        /// <summary>
        /// 是否审批
        /// </summary>
        public DisableStatusEnum IMPORT_TYPE { get; set; }


        /// <summary>
        /// 编制部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }


        /// <summary>
        /// 编制部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }


        /// <summary>
        /// 部门级别
        /// </summary>
        public SCDepartmentType DEPARTMENT_TYPE { get; set; }


        /// <summary>
        /// 生产单元
        /// </summary>
        public FMProductionUnit? MineType { get; set; }


        /// <summary>
        /// 责任制岗位
        /// </summary>
        public Guid? POST_ID { get; set; }


        /// <summary>
        /// 责任制岗位
        /// </summary>
        public T_SC_POST Nav_Post { get; set; }


        /// <summary>
        /// 版本
        /// </summary>
        public decimal? VERSION { get; set; }


        /// <summary>
        /// 版本显示
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string VERSION_NAME { get; set; }


        /// <summary>
        /// 编制单位
        /// </summary>
        public string UNIT { get; set; }


        /// <summary>
        /// 编制时间
        /// </summary>
        public DateTime? COMPILE_TIME { get; set; }


        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime? PUBLISH_TIME { get; set; }


        /// <summary>
        /// 说明
        /// </summary>
        public string NOTE { get; set; }


        /// <summary>
        /// 文件名称
        /// </summary>
        public string FILE_NAME { get; set; }


        /// <summary>
        /// 文件内容
        /// </summary>
        public string FILE_CONTENT { get; set; }


        /// <summary>
        /// 修订原因
        /// </summary>
        public string REASON { get; set; }


        /// <summary>
        /// 修订概要
        /// </summary>
        public string PROFILE { get; set; }


        /// <summary>
        /// 操作
        /// </summary>
        public string PUBLISH { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SC_STANDARD_CREATE_FILE> Nav_Files { get; set; }


        /// <summary>
        /// 整体导入明细
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<T_SC_STANDARD_CREATE> Nav_Details { get; set; }
    }
}
