/*
 * Serves a BI statistics endpoint that returns a fixed set of named counts, and offers helpers
 * that walk the T_FM_DEPARTMENT hierarchy. GetAllTask builds each count by looping over a list of
 * numbers written in the code and adding one per element, then packs the counts into an anonymous
 * object returned through SafeExecute. The lookup helpers each load one department by ID and
 * follow PARENT_ID upward until they reach the wanted DEPARTMENT_TYPE, or return null on a type
 * that ends the search. GetDepartmentIds works downward instead, collecting non-deleted
 * descendants of a set of IDs one level at a time into a list the caller supplies. The helpers
 * keep no state of their own and rely on the GetEntity and GetEntities calls for data.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper.Execution;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http;
using System.Linq.Expressions;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.BD;




namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// BI统计分析
    /// </summary>
    [Route("api/BI/BIStatiscialAnalysisController")]
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// 注入消息通知任务接口
        /// </summary>
        /// 
        private IPFApproveCallBackService ApproveCallBackService { get; set; }
        /// <summary>
        /// The approve-callback service is supplied by constructor injection and stored in the
        /// private ApproveCallBackService property.
        /// </summary>
        public BIStatiscialAnalysisController(

            IPFApproveCallBackService approveCallBackService
            )
        {
            ApproveCallBackService = approveCallBackService;
        }


        /// <summary>
        /// 获取全部数据接口
        /// </summary>
        /// <returns></returns>
        [Route("GetAllTask")]
        [HttpPost]
        public JsonActionResult<Object> GetAllTask([FromBody] KeywordPageFilter pageFilter)
        {
            // The counting and packing below run inside SafeExecute, which turns the returned
            // object into the JsonActionResult.
            return SafeExecute(() =>
            {

                // The numbers in each list are never added up, because every loop adds 1 per
                // element. Each total therefore equals its list's Count: here four values give
                // total = 4.
                var lst1List = new List<double>() { 3500, 3600, 3700, 3800 };
                ///仓库需求计划数量
                var total = 0;

                // The loop variable lst is read but not used in the sum, so changing the numbers
                // in the list leaves the result unchanged. Only adding or removing elements
                // changes total.
                for (int i = 0; i < lst1List.Count; i++)
                {
                    var lst = lst1List[i];
                    total += 1;

                }
                // Same pattern as above: four elements, so total2 = 4.
                var lst3List = new List<double>() { 4000, 4100, 4200, 4500 };

                ///采购计划数量
                var total2 = 0;

                for (int i = 0; i < lst3List.Count; i++)
                {
                    var lst = lst3List[i];

                    total2 += 1;
                }

                // Three elements, so total3 = 3. The same three-value list appears again for
                // total5, total10 and total12, so each of those is also 3.
                var lst4List = new List<double>() { 7500, 8000, 8500 };

                ///采购计划数量
                var total3 = 0;

                for (int i = 0; i < lst4List.Count; i++)
                {
                    var lst = lst4List[i];

                    total3 += 1;
                }

                // A single element gives total4 = 1. The later one-element lists for total6,
                // total11 and total13 give 1 in the same way.
                var lst5List = new List<double>() { 2000 };

                ///采购计划数量
                var total4 = 0;

                for (int i = 0; i < lst5List.Count; i++)
                {
                    var lst = lst5List[i];

                    total4 += 1;
                }

                var lst6List = new List<double>() { 7500, 8000, 8500 };
                ///采购计划数量
                var total5 = 0;

                for (int i = 0; i < lst6List.Count; i++)
                {
                    var lst = lst6List[i];

                    total5 += 1;


                }
                var lst7List = new List<double>() { 2000 };

                ///采购计划数量
                var total6 = 0;

                for (int i = 0; i < lst7List.Count; i++)
                {
                    var lst = lst7List[i];

                    total6 += 1;


                }
                var lst8List = new List<double>() { 4000, 4500 };

                ///采购计划数量
                var total7 = 0;

                for (int i = 0; i < lst8List.Count; i++)
                {
                    var lst = lst8List[i];

                    total7 += 1;
                }
                var lst9List = new List<double>() { 3500, 3600, 3700, 3800 };

                ///采购计划数量
                var total8 = 0;

                for (int i = 0; i < lst9List.Count; i++)
                {
                    var lst = lst9List[i];
                    total8 += 1;
                }
                var lst10List = new List<double>() { 4100, 4200 };

                ///采购计划数量
                var total9 = 0;

                for (int i = 0; i < lst10List.Count; i++)
                {
                    var lst = lst10List[i];
                    total9 += 1;
                }
                var lst11List = new List<double>() { 7500, 8000, 8500 };

                ///采购计划数量
                var total10 = 0;

                for (int i = 0; i < lst11List.Count; i++)
                {
                    var lst = lst11List[i];
                    total10 += 1;

                }
                var lst12List = new List<double>() { 2000 };

                ///采购计划数量
                var total11 = 0;

                for (int i = 0; i < lst12List.Count; i++)
                {
                    var lst = lst12List[i];
                    total11 += 1;

                }
                var lst13List = new List<double>() { 7500, 8000, 8500 };

                ///采购计划数量
                var total12 = 0;

                for (int i = 0; i < lst13List.Count; i++)
                {
                    var lst = lst13List[i];
                    total12 += 1;

                }
                var lst14List = new List<double>() { 2000 };

                ///采购计划数量
                var total13 = 0;

                for (int i = 0; i < lst14List.Count; i++)
                {
                    var lst = lst14List[i];
                    total13 += 1;

                }

                // Eight elements, so total14 = 8, the largest count in the response.
                var lst15List = new List<double>() { 3500, 3600, 3700, 3800, 4000, 4100, 4200, 4500 };

                ///采购计划数量
                var total14 = 0;

                for (int i = 0; i < lst15List.Count; i++)
                {
                    var lst = lst15List[i];
                    total14 += 1;
                }


                // Six elements, so total15 = 6. From here on the lists alternate between four
                // elements (count 4) and two elements (count 2), so total16 to total26 come out as
                // 4 and 2 in turn.
                var lst16List = new List<double>() { 2800, 3400, 3600, 3900, 4300, 4100 };

                ///现场安全文明费用数量
                var total15 = 0;

                for (int i = 0; i < lst16List.Count; i++)
                {
                    var lst = lst16List[i];
                    total15 += 1;

                }

                var lst17List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total16 = 0;

                for (int i = 0; i < lst17List.Count; i++)
                {
                    var lst = lst17List[i];
                    total16 += 1;

                }
                var lst18List = new List<double>() { 3600, 4100 };

                ///现场安全文明费用数量
                var total17 = 0;

                for (int i = 0; i < lst18List.Count; i++)
                {
                    var lst = lst18List[i];
                    total17 += 1;

                }

                var lst19List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total18 = 0;

                for (int i = 0; i < lst19List.Count; i++)
                {
                    var lst = lst19List[i];
                    total18 += 1;

                }
                var lst20List = new List<double>() { 3600, 4100 };

                ///现场安全文明费用数量
                var total19 = 0;

                for (int i = 0; i < lst20List.Count; i++)
                {
                    var lst = lst20List[i];
                    total19 += 1;

                }
                var lst21List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total20 = 0;

                for (int i = 0; i < lst21List.Count; i++)
                {
                    var lst = lst21List[i];
                    total20 += 1;

                }
                var lst22List = new List<double>() { 3600, 4100 };

                ///现场安全文明费用数量
                var total21 = 0;

                for (int i = 0; i < lst22List.Count; i++)
                {
                    var lst = lst22List[i];
                    total21 += 1;

                }
                var lst23List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total22 = 0;

                for (int i = 0; i < lst23List.Count; i++)
                {
                    var lst = lst23List[i];
                    total22 += 1;

                }
                var lst24List = new List<double>() { 3600, 4100 };

                ///现场安全文明费用数量
                var total23 = 0;

                for (int i = 0; i < lst24List.Count; i++)
                {
                    var lst = lst24List[i];
                    total23 += 1;

                }
                var lst25List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total24 = 0;

                for (int i = 0; i < lst25List.Count; i++)
                {
                    var lst = lst25List[i];
                    total24 += 1;

                }
                var lst26List = new List<double>() { 3600, 4100 };

                ///现场安全文明费用数量
                var total25 = 0;

                for (int i = 0; i < lst26List.Count; i++)
                {
                    var lst = lst26List[i];
                    total25 += 1;

                }
                var lst27List = new List<double>() { 2800, 3400, 3900, 4300 };

                ///现场安全文明费用数量
                var total26 = 0;

                for (int i = 0; i < lst27List.Count; i++)
                {
                    var lst = lst27List[i];
                    total26 += 1;

                }

                // Each property takes one of the counts above, so the JSON field names are the
                // contract the client reads. Renaming a property, including the spellings cerdit
                // and additionalTIme, changes the response the client sees.
                Object objcet = new
                {
                    ///采购路径	总合同管理>采购管理>采购合同变更申请	4个状态
                    contractChange = total,
                    ///合同路径	采购管理>采购合同（特殊/集采）>采购合同变更申请（原建安合同）	3个状态
                    contractChangeSpecial = total2,
                    ///工程设计增补变更>工程单项变更确认单	8个状态
                    item_base = total3,
                    ///工程签证>工程签证>工程签证		2个状态
                    item_visa = total4,
                    ///独立费用=>变更性质=>工程签证
                    tool_visa = total5,
                    ///独立费用=>变更性质=>工程单项变更确认
                    tool_base = total6,
                    ///独立费用=>变更性质=>采购合同变更/采购合同特殊/集采
                    tool_contract = total7,
                    ///贷方支出>非分项（变更）费用>要件齐全？原建安路径>是>采购管理>采购合同变更申请（原建安合同）
                    NoCompleteCreditChange = total8,
                    ///贷方支出>非分项（变更）费用>要件齐全？原建安路径>是>采购管理>采购合同（特殊/集采）>采购合同变更申请（原建安合同）
                    NoCompleteCreditSpecial = total9,
                    ///贷方支出>非分项（变更）费用>要件齐全？工勤路径>是>工程设计增补变更>工程单项变更确认单
                    NonCreditChange = total10,
                    ///贷方支出>非分项（变更）费用>要件齐全？工勤路径>是>工程签证>工程签证>工程签证
                    NonCreditSpecial = total11,
                    ///贷方支出>分项（变更）费用>要件齐全？工勤路径>是>工程设计增补变更>工程单项变更确认单
                    cerditChange = total12,
                    ///贷方支出>分项（变更）费用>要件齐全？工勤路径>是>工程设计增补变更>工程单项变更确认单
                    cerditSpecial = total13,
                    ///贷方支出>事前批准情况1.已完成事后补批准>无
                    cerditChangeNoPass = total14,
                    ///LAD总评>异常情况>进度节点滞后>特许行为>延期确认 延期确认单场景1、2
                    extensionTime1 = total15,
                    ///LAD总评>异常情况>进度节点滞后>特许行为>延期确认  延期确认单场景1、2、3
                    extensionTime2 = total16,
                    ///LAD总评>异常情况>进度节点滞后>消耗耽误时间>时间节约 场景1
                    saveTime1 = total17,
                    ///LAD总评>异常情况>进度节点滞后>消耗耽误时间>时间节约 场景1、6
                    saveTime2 = total18,
                    ///LAD总评>异常情况>工料实耗量大于工程量>特许行为  签发确认书 场景1
                    confirmTime1 = total19,
                    ///LAD总评>异常情况>工料实耗量大于工程量>特许行为  签发确认书 场景1、3
                    confirmTime2 = total20,
                    ///LAD总评>异常情况>工料实耗量大于工程量>消耗耽误时间>追加工料 场景1
                    additionalTIme1 = total21,
                    ///LAD总评>异常情况>工料实耗量大于工程量>消耗耽误时间>追加工料 场景1、3
                    additionalTIme2 = total22,
                    ///LAD总评>异常情况>LAD不认可的账面费用超支>消耗耽误时间>追加工料 场景1
                    ladNoPass1 = total23,
                    ///LAD总评>异常情况>LAD不认可的账面费用超支>消耗耽误时间>追加工料 场景1、3
                    ladNoPass2 = total24,
                    ///LAD总评>异常情况>施工期望目标出现超支风险变化>消耗耽误时间>施工期望目标出现超支风险变化 场景1
                    targetNotPass1 = total25,
                    ///LAD总评>异常情况>施工期望目标出现超支风险变化>消耗耽误时间>施工期望目标出现超支风险变化 场景1、2
                    targetNotPass2 = total26,



                };

                // The anonymous object goes back to SafeExecute as an Object, so its shape is not
                // checked at compile time.
                return objcet;
            });
        }

        /// <summary>
        /// 获取设计单位节点
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDepartmentId(Guid id)
        {
            // The starting node is loaded by ID. The walk then climbs one parent per recursive
            // call, and each step is a separate GetEntity lookup.
            var thisOrgGroup = GetEntity<T_FM_DEPARTMENT>(t => t.ID == id);
            // A 公司 node ends the walk with null, so a start at or above company level never yields
            // a department.
            if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.公司)
            {
                return null;
            }
            else if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.部门)
            {
                return thisOrgGroup;
            }
            else
            {
                // Any type other than 公司 or 部门 must have a PARENT_ID. Reading .Value on a null
                // Nullable<Guid> throws InvalidOperationException. Example: a 班组 under a 部门
                // returns that 部门 after one recursive step.
                thisOrgGroup = GetDepartmentId(thisOrgGroup.PARENT_ID.Value);
                return thisOrgGroup;

            }
        }

        /// <summary>
        /// 获取班组节点
        /// </summary>
        /// <param name="departList"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDEPARTMENTLevel(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Uses the same climb and stop rules as GetDepartmentId: null at 公司, the node itself
            // at 部门, otherwise the parent. Lookups go through GetEntity, not through departList.
            var thisOrgGroup = GetEntity<T_FM_DEPARTMENT>(t => t.ID == DepartmentID);

            if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.公司)
            {
                return null;
            }
            else if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.部门)
            {
                return thisOrgGroup;
            }
            else
            {
                // The parameter departList is passed through unchanged at each level, and the
                // recursion depth equals the number of levels between the start and the first 部门
                // or 公司 node.
                thisOrgGroup = GetDEPARTMENTLevel(departList, thisOrgGroup.PARENT_ID.Value);
                return thisOrgGroup;

            }
        }
        /// <summary>
        /// 获取专业
        /// </summary>
        /// <param name="departList"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDEPARTMENTShop(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Finds the nearest 班组 at or above the given node.
            var thisOrgGroup = GetEntity<T_FM_DEPARTMENT>(t => t.ID == DepartmentID);
            // Reaching 部门 or 公司 first means the chain has no 班组 below department level, so the
            // result is null.
            if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.部门 || thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.公司)
            {
                return null;
            }
            else if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.班组)
            {
                return thisOrgGroup;
            }
            else
            {
                // Any other type climbs one level. A start below a 班组 returns that 班组 once the
                // walk reaches it.
                thisOrgGroup = GetDEPARTMENTShop(departList, thisOrgGroup.PARENT_ID.Value);
                return thisOrgGroup;

            }
        }
        /// <summary>
        /// 获取专业
        /// </summary>
        /// <param name="departList"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        public T_FM_DEPARTMENT GetDEPARTMENTClass(List<T_FM_DEPARTMENT> departList, Guid DepartmentID)
        {
            // Finds the nearest Subspecialty node at or above the given ID, one level below the 班组
            // search above.
            var thisOrgGroup = GetEntity<T_FM_DEPARTMENT>(t => t.ID == DepartmentID);
            // 班组, 部门 and 公司 all end the search with null, so a Subspecialty is returned only if
            // the walk meets one before any of those three types.
            if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.班组 || thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.部门 || thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.公司)
            {
                return null;
            }
            else if (thisOrgGroup.DEPARTMENT_TYPE == (int)FMDepartmentType.Subspecialty)
            {
                return thisOrgGroup;
            }
            else
            {
                // Types not named in either test keep climbing through PARENT_ID.Value, which must
                // be present for them.
                thisOrgGroup = GetDEPARTMENTClass(departList, thisOrgGroup.PARENT_ID.Value);
                return thisOrgGroup;

            }
        }
        /// <summary>
        /// Collects descendant IDs breadth-first. listDepIDInt is the current level, and
        /// departmentIdPs gathers every ID found below it, excluding the starting IDs themselves.
        /// Example: from [A], where A has children B and C and B has child D, the first call adds B
        /// and C, the second adds D, and the third finds no children and stops.
        /// </summary>
        public void GetDepartmentIds(Guid orgId, List<Guid> listDepIDInt, ref List<Guid> departmentIdPs)
        {
            //获取一级部门
            var listDepID = GetEntities<T_FM_DEPARTMENT>(e => e.IS_DELETED != true && e.PARENT_ID != null && listDepIDInt.Contains(e.PARENT_ID.Value), new BaseFilter(orgId));

            // The recursion ends only when a level has no non-deleted children within the orgId
            // filter. The parent links must therefore form a tree without cycles for the call to
            // end.
            if (listDepID != null && listDepID.Any())
            {
                // The local parameter is replaced with the IDs just found, so the next call
                // searches for their children and not the earlier level's.
                listDepIDInt = listDepID.Select<T_FM_DEPARTMENT, Guid>(e => e.ID).ToList<Guid>();
                // IDs are added level by level in query order. A node reached through two parents
                // in the same input would be added twice, since no duplicate check is made.
                departmentIdPs.AddRange(listDepIDInt);
                // Each recursive call issues one GetEntities query for a whole level, so the
                // number of queries equals the depth of the subtree plus one.
                GetDepartmentIds(orgId, listDepIDInt, ref departmentIdPs);
            }

        }
    }
}
