/*
 * Serves two POST statistics endpoints on a partial controller. GetWorkingSafetyPretask collects
 * the newest records of eight safety training, meeting and education record types for the filter's
 * organization. It labels each record with its creator's name and department and returns them as
 * one flat list. GetWorkingQuality reads department completion rows inside a time window and
 * merges each team row with that team's post-duty and handover rows. It then ranks the merged
 * entries by on-time ratio and returns the top eight with ranks. The two methods share no state;
 * both rely only on the inherited GetEntities and ContriToJson helpers.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SE;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 其他页面-统计分析
    /// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        #region 安全班前会分析表 + GetWorkingSafetyPretask 获取安全班前会簿分析表

        /// <summary>
        /// 获取安全班前会簿分析表
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetWorkingSafetyPretask")]
        public async Task<JsonResult> GetWorkingSafetyPretask(KeywordFilter filter)
        {
            // Rows are appended source by source in code order and newest first within each
            // source, with no global re-sort. Eight sources of at most five rows each give at most
            // 40 rows.
            List<UnFinishInfo> formAnalysis = new List<UnFinishInfo>();

            #region 安全学习-安全训练-安全培训方案

            //安全训练
            var train_plans = GetEntities<T_SE_TRAIN_SURVEY>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            // This query has no organization condition, so every user row is loaded. Only the
            // departments below are limited to the filter's organization.
            var userInfo = (await DapperContext.DapperConnection.QueryAsync<T_FM_USER>("select t.* from T_FM_USER t"))?.ToList();
            var departments = GetEntities<T_FM_DEPARTMENT>(null, new BaseFilter(filter.OrgId)).ToList();
            // A user whose department is not among the organization's departments keeps a null
            // Nav_Department. The ?. chains below then give a null DEPARTMENT_NAME rather than
            // failing.
            userInfo?.ForEach(u => u.Nav_Department = departments.FirstOrDefault(d => d.ID == u.DEPARTMENT_ID));
            // Every source loop below follows this pattern. Each creator lookup is a linear scan
            // of userInfo and is done twice per row, once for the name and once for the
            // department.
            foreach (var t in train_plans)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                unFinish.NAME = t.NAME;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                // Enum.GetName returns null when STATUS matches no member of the given enum, so
                // STATUS_NAME is null for unknown codes.
                unFinish.STATUS_NAME = Enum.GetName(typeof(SETrainSurveyStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            //安全培训方案
            var train_dep_plans = GetEntities<T_SE_DEP_TRAIN_PLAN>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in train_dep_plans)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                // The plan year is used as the display name for this source.
                unFinish.NAME = t.PLAN_YEAR.ToString();
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                // Both training plan sources read their STATUS through the same PFStandardStatus
                // enum.
                unFinish.STATUS_NAME = Enum.GetName(typeof(PFStandardStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            //安全教育计划
            var train_year_dep_plans = GetEntities<T_SE_YEAR_TRAIN_PLAN>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in train_year_dep_plans)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                unFinish.NAME = t.PLAN_NAME;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(PFStandardStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }
            #endregion

            #region 安全管理-安全会议

            //安全会议
            var mrdPreMeeting = GetEntities<T_HM_RISK_RECORD>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in mrdPreMeeting)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                // Risk records are labelled by CODE, and their status is read with the pre-meeting
                // status enum below.
                unFinish.NAME = t.CODE;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(FOPreMeetingStatusEnum), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            #endregion

            #region 安全培训-安全训练-安全教育计划

            //安全教育-通知
            var sistNotify = GetEntities<T_SE_TRAIN_NOTIFY>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in sistNotify)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                unFinish.NAME = t.NAME;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(SETrainNotifyStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            //教育培训卡
            var tsscard = GetEntities<T_SE_THREE_LEVEL_SAFE_EDU_CARD>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in tsscard)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                unFinish.NAME = t.CODE;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(SEThreeLevelSafeTrainStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            //安全教育-安全教育记录
            var sistRecord = GetEntities<T_SE_TRAIN_RECORD>(null, new BaseFilter(filter.OrgId), "Nav_Notify").OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in sistRecord)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                // Nav_Notify is filled by the include argument passed to GetEntities above, and
                // its NAME labels the record.
                unFinish.NAME = t.Nav_Notify.NAME;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(SETrainRecordStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }

            //安全教育-培训调查问卷 T_SE_TRAINING_EFFECT_EVALUATION_SURVEY
            var train_effect_surveys = GetEntities<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>(null, new BaseFilter(filter.OrgId)).OrderByDescending(m => m.CREATE_TIME).Take(5);
            foreach (var t in train_effect_surveys)
            {
                UnFinishInfo unFinish = new UnFinishInfo();
                unFinish.NAME = t.NAME;
                unFinish.CREATE_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.NAME;
                unFinish.DEPARTMENT_NAME = userInfo.FirstOrDefault(m => m.ID == t.CREATER_ID)?.Nav_Department?.NAME;
                unFinish.CREATE_TIME = t.CREATE_TIME;
                unFinish.STATUS_NAME = Enum.GetName(typeof(SETrainningEffectSurveyStatus), t.STATUS);
                formAnalysis.Add(unFinish);
            }
            #endregion

            // The combined list is returned as JSON in the order it was built.
            return ContriToJson(formAnalysis);


        }

        #endregion

        #region 工作质量数据分析（班前会完成情况排行榜） + GetWorkingQuality 获取班前会完成情况排行榜

        /// <summary>
        /// 获取班前会完成情况排行榜
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetWorkingQuality")]
        public async Task<JsonResult> GetWorkingQuality(KeywordFilter filter)
        {
            // This fallback start date is used when the caller leaves TimeStart at
            // DateTime.MinValue. In that case the window effectively starts at 1900/1/1.
            DateTime last = DateTime.Parse("1900/1/1");
            DateTime start = filter.TimeStart == DateTime.MinValue ? last : filter.TimeStart;
            // Any TimeEnd sent by the caller is overwritten. The window becomes [start, now + 1
            // day), with an exclusive upper bound.
            filter.TimeEnd = DateTime.Now.AddDays(1);
            List<T_FM_DEPARTMENT_COMPLETION_SORT> sort = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
            IEnumerable<T_FM_DEPARTMENT_COMPLETION> result = GetEntities<T_FM_DEPARTMENT_COMPLETION>(null, new BaseFilter(filter.OrgId));
            if (!string.IsNullOrEmpty(filter.Keyword))
            {
                // The keyword must equal DEPARTMENT_NAME exactly; it is not a substring match.
                result = result.Where(t => t.DEPARTMENT_NAME == filter.Keyword).ToList();
            }

            // Only rows inside the time window produce entries. Each team form row yields one
            // entry; post and handover rows are folded into that entry below.
            foreach (var item in result.ToList().Where(t => (t.CREATE_TIME >= start && t.CREATE_TIME < filter.TimeEnd) && t.FORM_NAME != "岗位当班" && t.FORM_NAME != "岗位交接班"))
            {
                T_FM_DEPARTMENT_COMPLETION_SORT ds = new T_FM_DEPARTMENT_COMPLETION_SORT();
                ds.DEPARTMENT_ID = item.DEPARTMENT_ID;
                ds.DEPARTMENT_NAME = item.DEPARTMENT_NAME;
                ds.TEAM_ID = item.TEAM_ID;
                ds.TEAM_NAME = item.TEAM_NAME;
                ds.TEAM_TOTAL_COUNT = item.TOTAL_COUNT;
                ds.TEAM_FINISH_COUNT = item.FINISH_COUNT;
                ds.TEAM_ONTIME_FINISH_COUNT = item.ONTIME_COUNT;
                // ORG_ID comes from filter.GetOrgId(), not from the completion row.
                ds.ORG_ID = filter.GetOrgId();
                // This lookup searches only rows of result in the time window. Only
                // FORM_NAME values equal to this exact text count. When several rows match, the
                // first one wins.
                var post = result.Where(t => t.TEAM_ID == item.TEAM_ID && t.FORM_NAME == "岗位当班" && t.CREATE_TIME >= start && t.CREATE_TIME < filter.TimeEnd);

                // FirstOrDefault is evaluated again for each of the three counts. Each call
                // returns the same first matching row.
                if (post.Any())
                {
                    ds.POST_TOTAL_COUNT = post.FirstOrDefault().TOTAL_COUNT;
                    ds.POST_FINISH_COUNT = post.FirstOrDefault().FINISH_COUNT;
                    ds.POST_ONTIME_FINISH_COUNT = post.FirstOrDefault().ONTIME_COUNT;
                }
                else
                {//不存在
                    // Zeros leave the post part out of the sums used for the ratio below.
                    ds.POST_TOTAL_COUNT = 0;
                    ds.POST_FINISH_COUNT = 0;
                    ds.POST_ONTIME_FINISH_COUNT = 0;
                }

                // This works like the post lookup above: exact FORM_NAME text, rows in the window,
                // first match used.
                var handover = result.Where(t => t.TEAM_ID == item.TEAM_ID && t.FORM_NAME == "岗位交接班" && t.CREATE_TIME >= start && t.CREATE_TIME < filter.TimeEnd);

                if (handover.Any())
                {
                    ds.HANDOVER_TOTAL_COUNT = handover.FirstOrDefault().TOTAL_COUNT;
                    ds.HANDOVER_FINISH_COUNT = handover.FirstOrDefault().FINISH_COUNT;
                    ds.HANDOVER_ONTIME_FINISH_COUNT = handover.FirstOrDefault().ONTIME_COUNT;
                }
                else
                {//不存在
                    // With neither post nor handover rows, the ratio depends on the team counts
                    // alone.
                    ds.HANDOVER_TOTAL_COUNT = 0;
                    ds.HANDOVER_FINISH_COUNT = 0;
                    ds.HANDOVER_ONTIME_FINISH_COUNT = 0;
                }


                sort.Add(ds);

            }

            foreach (var item in sort)
            {
                // Example: team 3 of 4 on time, post 2 of 4 and handover 1 of 2 give ontime_count
                // = 6. total_count is then 10 and CALC = 0.6.
                int ontime_count = item.TEAM_ONTIME_FINISH_COUNT + item.POST_ONTIME_FINISH_COUNT + item.HANDOVER_ONTIME_FINISH_COUNT;
                int total_count = item.TEAM_TOTAL_COUNT + item.POST_TOTAL_COUNT + item.HANDOVER_TOTAL_COUNT;
                // Both operands are doubles, so a zero total_count does not throw. It gives NaN
                // when ontime_count is also 0, or Infinity otherwise.
                double c = (double)ontime_count / (double)total_count;
                item.CALC = c;
            }
            //匹配table
            var t1 = sort.OrderByDescending(t => t.CALC).Take(8).ToList();
            // NUM is a 1-based rank, so the best entry gets 1 and the last kept entry at most 8.
            int num = 1;
            foreach (var item in t1)
            {
                item.NUM = num;
                num++;
            }
            // Only the ranked top entries are returned; entries beyond the eighth are dropped.
            return ContriToJson(t1);


        }

        #endregion
    }
}
