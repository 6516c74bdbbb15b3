/*
 * Two POST endpoints build statistics lists. GetDepartmentSort ranks teams by their combined
 * on-time completion rate across three form kinds and returns at most eight numbered rows.
 * GetLicenseJob counts T_FO_CRUCIAL_LICENSE_JOB rows per audit level. Both run their work inside
 * SafeExecute, read data through GetEntities with the caller's filter, and share no state between
 * calls.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.MS.Domain.Entities.FO;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
	/// <summary>
	/// 统计分析接口
	/// </summary>
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<NORNEZA.BaseData.Domain.Entities.T_FM_NOTIFICATION_TASK>
	{
		[HttpPost]
		[Route("GetDepartmentSort")]
		public JsonActionResult<List<T_FM_DEPARTMENT_COMPLETION_SORT>> GetDepartmentSort([FromBody] KeywordFilter filter)
		{
			return SafeExecute((Func<List<T_FM_DEPARTMENT_COMPLETION_SORT>>)(() =>
			{
				List<T_FM_DEPARTMENT_COMPLETION_SORT> list = new List<T_FM_DEPARTMENT_COMPLETION_SORT>();
                // Loads every completion row for the filter's org; this one in-memory list feeds
                // both the team selection and the per-team lookups below.
                var models = GetEntities<T_FM_DEPARTMENT_COMPLETION>(t => true , new BaseFilter(filter.OrgId),(string[])null);

				// An empty Keyword keeps all departments; otherwise only rows whose
				// DEPARTMENT_NAME equals it exactly are kept.
				if (!string.IsNullOrEmpty(filter.Keyword))
					models = models.Where(t => t.DEPARTMENT_NAME == filter.Keyword).ToList();
				// Each row with this form name becomes one output row, so a team appears once for
				// each such row.
				var temp = from t in models
						   where t.FORM_NAME == "班前会议"
						   select t;

				foreach (var item in temp)
				{
					T_FM_DEPARTMENT_COMPLETION_SORT model = new();
					model.DEPARTMENT_ID = item.DEPARTMENT_ID;
					model.DEPARTMENT_NAME = item.DEPARTMENT_NAME;
					model.TEAM_ID = item.TEAM_ID;
					model.TEAM_NAME = item.TEAM_NAME;
					model.TEAM_TOTAL_COUNT = item.TOTAL_COUNT;
					model.TEAM_FINISH_COUNT = item.FINISH_COUNT;
					model.TEAM_ONTIME_FINISH_COUNT = item.ONTIME_COUNT;
					model.ORG_ID = filter.GetOrgId();
					// Only the first same-team row of this form is used; with none, the three post
					// counts are zero. Example: a matching row with totals 10, finished 8, on time
					// 6 gives POST counts 10, 8 and 6.
					var postTemp = from t in models
								   where t.TEAM_ID == item.TEAM_ID && t.FORM_NAME == "岗位当班"
								   select t;
					if (postTemp.Any())
					{
						model.POST_TOTAL_COUNT = postTemp.FirstOrDefault().TOTAL_COUNT;
						model.POST_FINISH_COUNT = postTemp.FirstOrDefault().FINISH_COUNT;
						model.POST_ONTIME_FINISH_COUNT = postTemp.FirstOrDefault().ONTIME_COUNT;
					}
					else
					{
						model.POST_TOTAL_COUNT = 0;
						model.POST_FINISH_COUNT = 0;
						model.POST_ONTIME_FINISH_COUNT = 0;
					}
					// Handover counts follow the same rule: first same-team row of this form, or
					// zeros.
					var rotationTemp = from t in models
									   where t.TEAM_ID == item.TEAM_ID && t.FORM_NAME == "岗位交接班"
									   select t;
					if (rotationTemp.Any())
					{
						model.HANDOVER_TOTAL_COUNT = rotationTemp.FirstOrDefault().TOTAL_COUNT;
						model.HANDOVER_FINISH_COUNT = rotationTemp.FirstOrDefault().FINISH_COUNT;
						model.HANDOVER_ONTIME_FINISH_COUNT = rotationTemp.FirstOrDefault().ONTIME_COUNT;
					}
					else
					{
						model.HANDOVER_TOTAL_COUNT = 0;
						model.HANDOVER_FINISH_COUNT = 0;
						model.HANDOVER_ONTIME_FINISH_COUNT = 0;
					}
					list.Add(model);
				}

				foreach (var item in list)
				{
					// The rate is the on-time sum over the total sum of all three forms. Example:
					// team 10 total and 7 on time, post 10 and 8, handover 0 and 0 gives 15 / 20 =
					// 0.75. When every total and on-time count is zero, the double division yields
					// NaN instead of throwing.
					var ontimeFinishSum = item.TEAM_ONTIME_FINISH_COUNT + item.POST_ONTIME_FINISH_COUNT + item.HANDOVER_ONTIME_FINISH_COUNT;
					var totalSum = item.TEAM_TOTAL_COUNT + item.POST_TOTAL_COUNT + item.HANDOVER_TOTAL_COUNT;
					double calc = (double)ontimeFinishSum / (double)totalSum;
					item.CALC = calc;
				}
				// Highest rate comes first; ties keep their input order, and at most eight rows
				// remain.
				var result = list.OrderByDescending(t => t.CALC).Take(8).ToList();
				// NUM is a 1-based rank in sorted order, so the top row gets 1.
				int num = 1;
				foreach (var item in result)
				{
					item.NUM = num;
					num= num+ 1;
				}
				return result;
			}));
		}

		/// <summary>
		/// 按审批层级统计作业条数
		/// </summary>
		[HttpPost]
		[Route("GetLicenseJob")]
		public JsonActionResult<List<T_FM_RISK_LEVEL_PROPORTION>> GetLicenseJob([FromBody] KeywordFilter filter)
		{
			return SafeExecute((Func<List<T_FM_RISK_LEVEL_PROPORTION>>)(() =>
			{
				List<T_FM_RISK_LEVEL_PROPORTION> list = new();
				// Set before the query so GetEntities receives the flag along with the filter.
				filter.IgnoreDataRule = true;
				// Only rows with IS_DELETED false are counted.
				var models = GetEntities<T_FO_CRUCIAL_LICENSE_JOB>(t => t.IS_DELETED == false, filter);
				// Five entries are always returned, in the order of levels 1, 2, 3, 4 and then 0,
				// each with its count, which is zero when no row matches; AUDIT_LEVEL values
				// outside 0 to 4 are counted in none of them.
				var levelFiveCount = models.Where(t => t.AUDIT_LEVEL == 1).Count();
                T_FM_RISK_LEVEL_PROPORTION levelFiveModel = new T_FM_RISK_LEVEL_PROPORTION();
				levelFiveModel.RISK_LEVEL = "一级审批";
				levelFiveModel.COUNT = levelFiveCount;
				list.Add(levelFiveModel);
				var levelFourCount = models.Where(t => t.AUDIT_LEVEL == 2).Count();
				T_FM_RISK_LEVEL_PROPORTION levelFourModel = new T_FM_RISK_LEVEL_PROPORTION();
				levelFourModel.RISK_LEVEL = "二级审批";
				levelFourModel.COUNT = levelFourCount;
				list.Add(levelFourModel);
				var levelThreeCount = models.Where(t => t.AUDIT_LEVEL == 3).Count();
				T_FM_RISK_LEVEL_PROPORTION levelThreeModel = new T_FM_RISK_LEVEL_PROPORTION();
				levelThreeModel.RISK_LEVEL = "三级审批";
				levelThreeModel.COUNT = levelThreeCount;
				list.Add(levelThreeModel);
				var levelTwoCount = models.Where(t => t.AUDIT_LEVEL == 4).Count();
				T_FM_RISK_LEVEL_PROPORTION levelTwoModel = new T_FM_RISK_LEVEL_PROPORTION();
				levelTwoModel.RISK_LEVEL = "四级审批";
				levelTwoModel.COUNT = levelTwoCount;
				list.Add(levelTwoModel);
				var levelOneCount = models.Where(t => t.AUDIT_LEVEL == 0).Count();
				T_FM_RISK_LEVEL_PROPORTION levelOneModel = new T_FM_RISK_LEVEL_PROPORTION();
				levelOneModel.RISK_LEVEL = "无审批层级";
				levelOneModel.COUNT = levelOneCount;
				list.Add(levelOneModel);
				return list;
			}));
		}
	}
}
