using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 【会议】
    /// </summary>
    public class T_SC_MT_MEETING : MesEntityBase
    {
        /// <summary>
        /// 发起人
        /// </summary>
        public Guid? USER_ID_ORIGINATOR { get; set; }

        /// <summary>
        /// 会议类型
        /// </summary>
        public SCMEETINGTYPE MEETINGTYPE { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 组织部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 审批
        /// </summary>
        public Guid? APPROVE_ID { get; set; }


        /// <summary>
        /// 审批
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.T_PF_APPROVE Nav_Approve { get; set; }


        /// <summary>
        /// 编号
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// 会议类型显示
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string MEETINGTYPESHOW { get; set; }


        /// <summary>
        /// 状态显示
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string STATUSSHOW { get; set; }


        /// <summary>
        /// 会议时间
        /// </summary>
        public DateTime? BEGIN_TIME { get; set; }


        /// <summary>
        /// 会议部门
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }


        /// <summary>
        /// 会议等级
        /// </summary>
        public Guid? CheckLevel_ENUMS_ID { get; set; }


        /// <summary>
        /// 会议等级值
        /// </summary>
        public int? LEVELVALUE { get; set; }


        /// <summary>
        /// 主持人
        /// </summary>
        public Guid? USER_ID_HOST { get; set; }


        /// <summary>
        /// 主持人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("USER_ID_HOST")]
        public T_FM_USER Nav_UserHost { get; set; }


        /// <summary>
        /// 记录人
        /// </summary>
        public Guid? USER_ID_RECORDER { get; set; }


        /// <summary>
        /// 记录人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("USER_ID_RECORDER")]
        public T_FM_USER Nav_UserRecorder { get; set; }


        /// <summary>
        /// 发起人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("USER_ID_ORIGINATOR")]
        public T_FM_USER Nav_User_Originator { get; set; }


        /// <summary>
        /// 会议计划设置
        /// </summary>
        public Guid? PLANSET_ID { get; set; }


        /// <summary>
        /// 会议主题
        /// </summary>
        public string THEME { get; set; }


        /// <summary>
        /// 会议内容
        /// </summary>
        public string CONTENT32 { get; set; }


        /// <summary>
        /// 创建方式
        /// </summary>
        public CREACTTYPEEnum? CREACTTYPE { get; set; }


        /// <summary>
        /// 是否已开始
        /// </summary>
        public bool ISBEGIN { get; set; }


        /// <summary>
        /// 是否取消
        /// </summary>
        public bool ISCANCEL { get; set; }


        /// <summary>
        /// 是否发短信
        /// </summary>
        public bool IS_SEND { get; set; }


        /// <summary>
        /// 短信已发
        /// </summary>
        public bool IS_SENDED { get; set; }


        /// <summary>
        /// 参会人员
        /// </summary>
        public List<T_SC_MT_MEETING_PALL> Nav_ListPAll { get; set; }


        /// <summary>
        /// 评审人员
        /// </summary>
        public List<T_SC_MT_MEETING_PREVIEW> Nav_ListPReView { get; set; }


        /// <summary>
        /// 会议内容
        /// </summary>
        public List<T_SC_MT_MEETING_CONTENT> Nav_ListMeetingContent { get; set; }


        /// <summary>
        /// 会议主题
        /// </summary>
        public List<T_SC_MT_MEETING_THEMES> Nav_ListThemes { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SC_MT_MEETING_FILE> Nav_Files { get; set; }


        /// <summary>
        /// 盖章附件
        /// </summary>
        public List<T_SC_MT_MEETING_FILE_OFFICIALSEAL> Nav_FilesOfficialseal { get; set; }


        /// <summary>
        /// 记录附件
        /// </summary>
        public List<T_SC_MT_MEETING_FILE_RECORD> Nav_FilesRecord { get; set; }
    }
}
