/*
 * Lets the client save a license job's state change together with its notice, approval records,
 * license holders and notification tasks in one request, and lists license jobs page by page with
 * each applicant's organization name filled in. PostModifyByState reads each optional part from
 * the request body and hands the writes to UnifiedCommit. PageSelect takes the PARENT_NAME rule
 * out of the filter rules, since that name is worked out after paging, and applies it to the page
 * it returns.
 */
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Services;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.FO;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 关键证照岗位
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        #region 生命周期

        public override ActionResult PostModifyByState(JObject obj)
        {
            T_FO_CRUCIAL_LICENSE_JOB entity = null;
            T_FM_NOTIFICATION_TASK notice = null;
            T_PF_APPROVE modelApp = null;
            List<T_PF_APPROVE_DETAIL> listAppDetail = null;
            IEnumerable<T_FO_CRUCIAL_LICENSE_PERSON> persons = null;
            List<Guid> taskOtherIds = null;
            T_FM_NOTIFICATION_TASK taskFinish = null;
            // A key that is missing or reads as null leaves its variable null, and its write below
            // is then skipped.
            if (obj["data"] != null && obj["data"].ToObject<T_FO_CRUCIAL_LICENSE_JOB>() != null)
            {
                entity = obj["data"].ToObject<T_FO_CRUCIAL_LICENSE_JOB>();
            }
            if (obj["noticeData"] != null && obj["noticeData"].ToObject<T_FM_NOTIFICATION_TASK>() != null)
            {
                notice = obj["noticeData"].ToObject<T_FM_NOTIFICATION_TASK>();
            }
            if (obj["appData"] != null && obj["appData"].ToObject<T_PF_APPROVE>() != null)
            {
                modelApp = obj["appData"].ToObject<T_PF_APPROVE>();
            }
            if (obj["appDetailData"] != null && obj["appDetailData"].ToObject<List<T_PF_APPROVE_DETAIL>>() != null)
            {
                listAppDetail = obj["appDetailData"].ToObject<List<T_PF_APPROVE_DETAIL>>();
            }
            if (obj["persons"] != null && obj["persons"].ToObject<IEnumerable<T_FO_CRUCIAL_LICENSE_PERSON>>() != null)
            {
                //证照持有人用于存储通知人员
                persons = obj["persons"].ToObject<IEnumerable<T_FO_CRUCIAL_LICENSE_PERSON>>();
            }
            if (obj["taskOtherIds"] != null && obj["taskOtherIds"].ToObject<List<Guid>>() != null)
            {
                taskOtherIds = obj["taskOtherIds"].ToObject<List<Guid>>();
            }
            if (obj["taskFinish"] != null && obj["taskFinish"].ToObject<T_FM_NOTIFICATION_TASK>() != null)
            {
                taskFinish = obj["taskFinish"].ToObject<T_FM_NOTIFICATION_TASK>();
            }

            // 操作数据
            this.UnifiedCommit(() =>
            {
                if (entity != null)
                    this.UpdateEntityNoCommit(entity);
                if (notice != null)
                    this.UpdateEntityNoCommit(notice);
                if (modelApp != null)
                    this.UpdateEntityNoCommit(modelApp);
                if (listAppDetail != null && listAppDetail.Count > 0)
                    this.BantchUpdateEntityNoCommit(listAppDetail);
                if (persons != null && persons.Any())
                    this.BantchUpdateEntityNoCommit(persons); //证照持有人用于存储通知人员
                if (taskOtherIds != null && taskOtherIds.Any())
                    this.BantchDeleteEntityNoCommit<T_FM_NOTIFICATION_TASK>(taskOtherIds);
                if (taskFinish != null)
                    this.UpdateEntityNoCommit(taskFinish);
            });

            // Success is returned once UnifiedCommit comes back, whichever parts were sent.
            return OperationResult(EnumOperationResult.Success);
        }
        #endregion

        #region 重写方法
        public override ActionResult PageSelect(JObject o)
        {
            #region 查询参数

            var jRules = o["rules"].ToString();
            List<FilterRule> rules = new List<FilterRule>();
            if (!string.IsNullOrWhiteSpace(jRules))
            {
                rules = JsonConvert.DeserializeObject<List<FilterRule>>(jRules);
            }
            // PARENT_NAME is not one of the stored columns, so its rule is taken out before the
            // rest are passed to the paged query.
            var rule = rules.FirstOrDefault(n => n.Field == "PARENT_NAME");
            if (rule != null)
            {
                rules.Remove(rule);

            }

            #endregion
            if (rule != null)
            {
                Expression<Func<T_FO_CRUCIAL_LICENSE_JOB, bool>> vExpression = t => t.PARENT_NAME != null && t.PARENT_NAME.Contains(rule.Value.ToString());
                Expression<Func<T_FO_CRUCIAL_LICENSE_JOB, bool>> finalExpression = null;

                // The PARENT_NAME test is joined onto a null expression with And, so exp holds the
                // test on its own.
                finalExpression = finalExpression.And(vExpression);

                var exp = finalExpression;

                // PARENT_NAME is not stored, so the condition runs in memory
                var result = this.GetEntities(null).AsQueryable().Where(exp).OrderByDescending(t => t.CREATE_TIME);

                // With a name rule, paging is replaced by one page sized to the match count: if 7
                // entities match, page becomes 1 and rows becomes 7.
                var count = result.Count();
                o["page"] = 1;
                o["rows"] = count;
            }

            //分页后数据
            var pageFilter = new BasePageFilter(o["page"].ToObject<int>(), o["rows"].ToObject<int>()) { Include = { "Nav_ApplyUser" } };
            // Only the rules left after removing PARENT_NAME filter the query, and Nav_ApplyUser
            // is loaded so the applicant's department can be read below.
            pageFilter.FilterGroup.Rules = rules;
            var items = GetOrderPageEntities(null, pageFilter).Data.ToList();

            #region 查询组织名称
            //当前业务所属一级机构(二级安全质量部)的名称
            Expression<Func<T_FM_DEPARTMENT, bool>> expDepLeve = s => s.DEPARTMENT_TYPE < 4;

            // Only departments with DEPARTMENT_TYPE below 4 are loaded, and these are the
            // candidates GetDEPARTMENTLevel chooses from.
            List<T_FM_DEPARTMENT> departments = (this.GetEntities(expDepLeve) ?? new List<T_FM_DEPARTMENT>()).ToList();

            items.ForEach(t =>
            {
                // Items with no applicant or no applicant department keep PARENT_NAME unset.
                if (t.Nav_ApplyUser != null && t.Nav_ApplyUser.DEPARTMENT_ID.HasValue)
                {
                    var department = GetDEPARTMENTLevel(departments, t.Nav_ApplyUser.DEPARTMENT_ID.Value);
                    // If GetDEPARTMENTLevel finds no department, PARENT_NAME is set to null.
                    t.PARENT_NAME = department?.NAME;
                }
            });

            //根据查询参数过滤二级单位
            if (rule != null)
            {
                var departmentIds = items.Where(t => t.PARENT_NAME != null && t.PARENT_NAME.Contains(rule.Value.ToString())).Select(t => t.Nav_ApplyUser.DEPARTMENT_ID.Value).ToList().Distinct().ToList();
                // Only items whose computed organization name contains the search text are kept,
                // so the page can hold fewer rows than requested.
                items.RemoveAll(t => t.PARENT_NAME == null || !t.PARENT_NAME.Contains(rule.Value.ToString()));
            }
           
            #endregion

            // total is taken from rows, which is either the page size the client sent or the match
            // count set above, not the length of the returned list.
            return Content(JsonConvert.SerializeObject(new
            {
                success = true,
                total = o["rows"].ToObject<int>(),
                rows = items
            }));
        }
        #endregion
    }
}
