/*
 * Serves the evaluation-result record (T_HM_EVALUATE_RESULT) under two route prefixes; each record
 * is either of RISK type, whose child rows are risks, or of any other type, whose child rows are
 * hazards. FullUpdate flattens the nested child rows of a posted record and hands them to
 * MFlowPermitService.InsertApprove inside a save callback, optionally starting approval and
 * finishing the caller's notification task. FullGet reads the type first and then loads the child
 * rows matching that type. PersonalApprove1 copies the report's risk rows into the
 * T_HM_EVALUATE_RISK library and, for rows marked ADD, builds job-task identification records,
 * safe-check records via HazardsIni and notification tasks, queuing every write for one
 * UnifiedCommit. The remaining endpoints pass straight through to the base controller's Wit*
 * helpers or to ApproveCallBackService.
 */
using NORNEZA.BaseData.Domain.ApiModel.PF;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.HM.WebApi.Controllers.Api
{
    /// <summary>
    /// 现场评估报告服务接口
    /// </summary>
    [Route("api/HM/HMEvaluateResult")]
    [Route("api/HM/EvaluateResult")]
    public class EvaluateResultController : AuthorizeApiController<T_HM_EVALUATE_RESULT>
    {
        /// <summary>
        /// Used only by FullUpdate, which gives it the approve code, a route string and a callback
        /// holding all pending writes.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        private IPFCodeRuleService CodeRuleService { set; get; }
        /// <summary>
        /// FullUpdate uses it to build the finishing model of the caller's task; PersonalApprove1
        /// uses it to build new notification tasks from parallel lists of titles, data IDs and
        /// users.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Used only by PersonalApprove2, which passes its own route string and the record id
        /// through.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        /// <summary>
        /// The services come from dependency injection and are kept in private properties for the
        /// action methods.
        /// </summary>
        public EvaluateResultController(IFMNotificationTaskService notificationTaskService,
            IPFCodeRuleService codeRuleService, IFMFlowPermitService mFlowPermitService
            , IPFApproveCallBackService approveCallBackService)
        {
            NotificationTaskService = notificationTaskService;
            CodeRuleService = codeRuleService;
            MFlowPermitService = mFlowPermitService;
            ApproveCallBackService = approveCallBackService;
        }

        /// <summary>
        /// 保存评估报告并发起审批
        /// </summary>
        /// <param name="entity">对象</param>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_HM_EVALUATE_RESULT entity)
        {
            // All work runs inside the base controller's SafeExecute, so the exceptions thrown
            // below for validation are how a rejected request leaves this method before anything
            // is written.
            return SafeExecute(() =>
            {
                // Both the posted status and the stored status are checked, so a record whose
                // stored STATUS is already 4 or higher is refused even when the request carries a
                // lower value. When no stored row has this ID, only the posted status is compared.
                var storedResult = GetEntity<T_HM_EVALUATE_RESULT>(t => t.ID == entity.ID);
                if ((int)entity.STATUS >= 4 || (storedResult != null && (int)storedResult.STATUS >= 4))
                {
                    throw new Exception("已提交审批不能修改!");
                }

                // Only the set of lists matching EVALUATE_TYPE is created below; the other set
                // stays null, which is why every batch save in the approval callbacks tests for
                // null before saving.
                ICollection<T_HM_EVALUATE_RESULT_RISK> risks = null;
                List<T_HM_EVALUATE_RESULT_RISK_WORKDUTY> workdutys = null;
                List<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT> equipments = null;
                List<T_HM_EVALUATE_RESULT_RISK_FACILITIES> facilities = null;
                List<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES> individuals = null;
                List<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES> engineerings = null;
                List<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES> managements = null;
                List<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES> educations = null;
                List<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES> emergencys = null;

                ICollection<T_HM_EVALUATE_RESULT_HAZARD> hazards = null;
                List<T_HM_EVALUATE_RESULT_HAZARD_INDIVIDUAL_MEASURES> hazardIndividuals = null;
                List<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES> hazardEngineerings = null;
                List<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES> hazardManagements = null;
                List<T_HM_EVALUATE_RESULT_HAZARD_EDUCATION_MEASURES> hazardEducations = null;
                List<T_HM_EVALUATE_RESULT_HAZARD_EMERGENCY_MEASURES> hazardEmergencys = null;

                // Stays null unless the request publishes; the callbacks only write it when it was
                // filled.
                T_FM_NOTIFICATION_TASK finishNotice = null;

                // RISK selects the risk-row path; every other EVALUATE_TYPE value is handled as
                // the hazard path.
                if (entity.EVALUATE_TYPE == HMRiskTypeEnmu.RISK)
                {
                    risks = entity.Nav_Risks;
                    workdutys = new List<T_HM_EVALUATE_RESULT_RISK_WORKDUTY>();
                    equipments = new List<T_HM_EVALUATE_RESULT_RISK_EQUIPMENT>();
                    facilities = new List<T_HM_EVALUATE_RESULT_RISK_FACILITIES>();
                    individuals = new List<T_HM_EVALUATE_RESULT_RISK_INDIVIDUAL_MEASURES>();
                    engineerings = new List<T_HM_EVALUATE_RESULT_RISK_ENGINEERING_MEASURES>();
                    managements = new List<T_HM_EVALUATE_RESULT_RISK_MANAGEMENT_MEASURES>();
                    educations = new List<T_HM_EVALUATE_RESULT_RISK_EDUCATION_MEASURES>();
                    emergencys = new List<T_HM_EVALUATE_RESULT_RISK_EMERGENCY_MEASURES>();

                    // Each child collection is moved off its risk row into one flat list and the
                    // navigation property is set to null, so the risk rows and each kind of child
                    // are saved as separate batches later. Example: two risks carrying 3 and 1
                    // work-duty rows leave workdutys with 4 entries and both risks with no
                    // work-duty navigation.
                    risks.ForEach(detail =>
                    {
                        if (detail.Nav_EvaluateRiskWorkduty != null)
                        {
                            workdutys.AddRange(detail.Nav_EvaluateRiskWorkduty);
                            detail.Nav_EvaluateRiskWorkduty = null;
                        }

                        if (detail.Nav_EvaluateRiskEquipment != null)
                        {
                            equipments.AddRange(detail.Nav_EvaluateRiskEquipment);
                            detail.Nav_EvaluateRiskEquipment = null;
                        }

                        if (detail.Nav_EvaluateRiskFacilities != null)
                        {
                            facilities.AddRange(detail.Nav_EvaluateRiskFacilities);
                            detail.Nav_EvaluateRiskFacilities = null;
                        }
                        if (detail.Nav_EvaluateRiskIndividualMeasures != null)
                        {
                            individuals.AddRange(detail.Nav_EvaluateRiskIndividualMeasures);
                            detail.Nav_EvaluateRiskIndividualMeasures = null;
                        }
                        if (detail.Nav_EvaluateRiskEngineeringMeasures != null)
                        {
                            engineerings.AddRange(detail.Nav_EvaluateRiskEngineeringMeasures);
                            detail.Nav_EvaluateRiskEngineeringMeasures = null;
                        }
                        if (detail.Nav_EvaluateRiskManagementMeasures != null)
                        {
                            managements.AddRange(detail.Nav_EvaluateRiskManagementMeasures);
                            detail.Nav_EvaluateRiskManagementMeasures = null;
                        }
                        if (detail.Nav_EvaluateRiskEducationMeasures != null)
                        {
                            educations.AddRange(detail.Nav_EvaluateRiskEducationMeasures);
                            detail.Nav_EvaluateRiskEducationMeasures = null;
                        }
                        if (detail.Nav_EvaluateRiskEmergencyMeasures != null)
                        {
                            emergencys.AddRange(detail.Nav_EvaluateRiskEmergencyMeasures);
                            detail.Nav_EvaluateRiskEmergencyMeasures = null;
                        }
                    });
                }
                else
                {
                    // Same flattening as the risk path, but hazard rows carry only the five
                    // measure kinds, with no work-duty, equipment or facility lists.
                    hazards = entity.Nav_Hazards;
                    hazardIndividuals = new List<T_HM_EVALUATE_RESULT_HAZARD_INDIVIDUAL_MEASURES>();
                    hazardEngineerings = new List<T_HM_EVALUATE_RESULT_HAZARD_ENGINEERING_MEASURES>();
                    hazardManagements = new List<T_HM_EVALUATE_RESULT_HAZARD_MANAGEMENT_MEASURES>();
                    hazardEducations = new List<T_HM_EVALUATE_RESULT_HAZARD_EDUCATION_MEASURES>();
                    hazardEmergencys = new List<T_HM_EVALUATE_RESULT_HAZARD_EMERGENCY_MEASURES>();
                    hazards.ForEach(detail =>
                    {
                        if (detail.Nav_EvaluateHazardIndividualMeasures != null)
                        {
                            hazardIndividuals.AddRange(detail.Nav_EvaluateHazardIndividualMeasures);
                            detail.Nav_EvaluateHazardIndividualMeasures = null;
                        }
                        if (detail.Nav_EvaluateHazardEngineeringMeasures != null)
                        {
                            hazardEngineerings.AddRange(detail.Nav_EvaluateHazardEngineeringMeasures);
                            detail.Nav_EvaluateHazardEngineeringMeasures = null;
                        }
                        if (detail.Nav_EvaluateHazardManagementMeasures != null)
                        {
                            hazardManagements.AddRange(detail.Nav_EvaluateHazardManagementMeasures);
                            detail.Nav_EvaluateHazardManagementMeasures = null;
                        }
                        if (detail.Nav_EvaluateHazardEducationMeasures != null)
                        {
                            hazardEducations.AddRange(detail.Nav_EvaluateHazardEducationMeasures);
                            detail.Nav_EvaluateHazardEducationMeasures = null;
                        }
                        if (detail.Nav_EvaluateHazardEmergencyMeasures != null)
                        {
                            hazardEmergencys.AddRange(detail.Nav_EvaluateHazardEmergencyMeasures);
                            detail.Nav_EvaluateHazardEmergencyMeasures = null;
                        }
                    });
                }


                // The files are detached and all three header navigations cleared, so updating the
                // header touches only its own row while files and child rows go through their own
                // batch saves.
                var files = entity.Nav_Files;
                entity.Nav_Files = null;
                entity.Nav_Hazards = null;
                entity.Nav_Risks = null;



                // Passed to InsertApprove; it becomes true only on the publishing path.
                bool isNoticeFinish = false;

                // Only the exact value "SaveAndNotify" publishes: it assigns a new approve code,
                // sets the status to 审批中 and fetches the finishing model for the task named in
                // TaskID. Any other value, null included, skips this block, yet InsertApprove
                // below is still called with isNoticeFinish false and the record's existing
                // APPROVECODE.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    var userID = AppContext.CurrentSession.OrgId;

                    // The code is the local time as 14 digits, year through second, with no
                    // separators.
                    entity.APPROVECODE = (DateTime.Now.ToString("yyyyMMddHHmmss"));
                    entity.STATUS = FOPreMeetingStatusEnum.审批中;
                    var taskID = entity.TaskID;
                    // Builds the task model for entity.TaskID and this record's ID with the
                    // "HM121_SHOWPRINT" string; it is only written later in the callback, not
                    // here.
                    finishNotice = NotificationTaskService.FOGetTaskFinishModel(entity.TaskID, entity.ID, "HM121_SHOWPRINT");

                    isNoticeFinish = true;

                }

                // The five-measure rule applies to RISK reports only: across all flattened measure
                // rows at least one must be not deleted. Work-duty, equipment and facility rows do
                // not count. Example: a single individual measure with IS_DELETED true and nothing
                // else gives five zero counts and the request is refused before any write is
                // queued, even though STATUS was already changed in memory.
                if (entity.EVALUATE_TYPE == HMRiskTypeEnmu.RISK)
                {
                    if (individuals.Count(t => !t.IS_DELETED) == 0 && engineerings.Count(t => !t.IS_DELETED) == 0 && managements.Count(t => !t.IS_DELETED) == 0 && educations.Count(t => !t.IS_DELETED) == 0 && emergencys.Count(t => !t.IS_DELETED) == 0)
                    {
                        throw new Exception("五项管控措施请至少选择一项!");
                    }
                    // The writes are not made here but gathered as NoCommit calls in the callback
                    // given to InsertApprove with "HM122". The header goes first, then files, risk
                    // rows, each child list, and finally the finished notification task.
                    MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM122", "", entity.ID, "HM121_SHOWPRINT", null, isNoticeFinish, () =>
                    {
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                        if (risks != null && risks.Any()) BantchSaveEntityNoCommit(risks);
                        if (workdutys != null && workdutys.Any()) BantchSaveEntityNoCommit(workdutys);
                        if (equipments != null && equipments.Any()) BantchSaveEntityNoCommit(equipments);
                        if (facilities != null && facilities.Any()) BantchSaveEntityNoCommit(facilities);
                        if (individuals != null && individuals.Any()) BantchSaveEntityNoCommit(individuals);
                        if (engineerings != null && engineerings.Any()) BantchSaveEntityNoCommit(engineerings);
                        if (managements != null && managements.Any()) BantchSaveEntityNoCommit(managements);
                        if (educations != null && educations.Any()) BantchSaveEntityNoCommit(educations);
                        if (emergencys != null && emergencys.Any()) BantchSaveEntityNoCommit(emergencys);
                        if (finishNotice != null) UpdateEntityNoCommit(finishNotice);

                    });
                }
                else
                {
                    // Hazard reports use "HM123" and the same callback shape, with the hazard
                    // lists in place of the risk lists and no measure-count check.
                    MFlowPermitService.InsertApprove(entity.APPROVECODE, "HM123", "", entity.ID, "HM121_SHOWPRINT", null, isNoticeFinish, () =>
                    {
                        if (entity != null) UpdateEntityNoCommit(entity);
                        if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                        if (hazards != null && hazards.Any()) BantchSaveEntityNoCommit(hazards);
                        if (hazardIndividuals != null && hazardIndividuals.Any()) BantchSaveEntityNoCommit(hazardIndividuals);
                        if (hazardEngineerings != null && hazardEngineerings.Any()) BantchSaveEntityNoCommit(hazardEngineerings);
                        if (hazardManagements != null && hazardManagements.Any()) BantchSaveEntityNoCommit(hazardManagements);
                        if (hazardEducations != null && hazardEducations.Any()) BantchSaveEntityNoCommit(hazardEducations);
                        if (hazardEmergencys != null && hazardEmergencys.Any()) BantchSaveEntityNoCommit(hazardEmergencys);
                        if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    });
                }

                // The value only signals that no exception was thrown; the approval work itself is
                // done inside InsertApprove.
                return true;
            });
        }

        /// <summary>
        /// 获取一条信息 包涵外键
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost]
        [Route("FullGet")]
        public JsonActionResult<T_HM_EVALUATE_RESULT> FullGet([FromBody] KeywordFilter filter)
        {
            // A first read with no includes only learns EVALUATE_TYPE, which decides further down
            // which child table and include paths to use.
            filter.Include = new string[] { };
            var hazardResult = GetEntity<T_HM_EVALUATE_RESULT>(null, filter);
            var evaluateType = hazardResult.EVALUATE_TYPE;

            // The second read loads the header with its requirement, note taker, initiating
            // department and the file chain down to the stored file; the child rows are attached
            // afterwards rather than included here.
            filter.Include = new string[] { "Nav_Requirement", "Nav_NoteTaker", "Nav_InitiatingDepartment", "Nav_Files.Nav_ImgFile.Nav_File" };
            var result = WitEntity(null, filter);



            // Child rows are read with a separate filter scoped to the caller's org, so the header
            // filter's include list does not affect them.
            var subFilter = new BaseFilter(filter.GetOrgId());
            // The report ID is taken from the Value of the first filter rule and parsed as a Guid,
            // so callers must put the ID rule first; the name HAZARD_ID is used for both report
            // types.
            var HAZARD_ID = new Guid(filter.FilterGroup.Rules.ToList()[0].Value.ToString());
            if (evaluateType == HMRiskTypeEnmu.RISK)
            {
                // Risk rows are loaded with their lookups and every child link down to the
                // referenced post, equipment or measure, so the client receives names and not just
                // IDs.
                subFilter.Include = new string[]
                {
                    "Nav_Area",
                    "Nav_Identifying",
                    "Nav_Type",
                    "Nav_OperationStep",
                    "Nav_EvaluateRiskWorkduty.Nav_Post",
                    "Nav_EvaluateRiskEquipment.Nav_Equipment",
                    "Nav_EvaluateRiskIndividualMeasures.Nav_IndividualMeasures",
                    "Nav_EvaluateRiskEngineeringMeasures.Nav_EngineeringMeasures",
                    "Nav_EvaluateRiskManagementMeasures.Nav_ManagementMeasures",
                    "Nav_EvaluateRiskEducationMeasures.Nav_EducationMeasures",
                    "Nav_EvaluateRiskEmergencyMeasures.Nav_EmergencyMeasures",
                    "Nav_DepartmentLiable",
                    "Nav_PostLiable"
                };
                // Rows are matched on EVALUATE_RESULT_ID and replace whatever Nav_Risks the second
                // read produced.
                var evaluateRisk = GetEntities<T_HM_EVALUATE_RESULT_RISK>(t => t.EVALUATE_RESULT_ID == HAZARD_ID, subFilter);
                result.Data.Nav_Risks = evaluateRisk.ToList();
            }
            else
            {
                // Hazard rows carry occupational risk and monitoring measures instead of work
                // duties and equipment, plus the same five measure kinds.
                subFilter.Include = new string[]
                {
                    "Nav_Identifying",
                    "Nav_Area",
                    "Nav_OccupationalRisk",
                    "Nav_DepartmentLiable",
                    "Nav_PostLiable",
                    "Nav_MonitorMeasures",
                    "Nav_EvaluateHazardIndividualMeasures.Nav_IndividualMeasures",
                    "Nav_EvaluateHazardEngineeringMeasures.Nav_EngineeringMeasures",
                    "Nav_EvaluateHazardManagementMeasures.Nav_ManagementMeasures",
                    "Nav_EvaluateHazardEducationMeasures.Nav_EducationMeasures",
                    "Nav_EvaluateHazardEmergencyMeasures.Nav_EmergencyMeasures",
                };
                // Matched the same way and assigned to Nav_Hazards.
                var evaluateHazard = GetEntities<T_HM_EVALUATE_RESULT_HAZARD>(t => t.EVALUATE_RESULT_ID == HAZARD_ID, subFilter);
                result.Data.Nav_Hazards = evaluateHazard.ToList();
            }

            // Rows with the higher MODIFY_TYPE value come first; ties are ordered ascending by
            // EVALUATE_SCORE for risks or HAZARD_LEVEL for hazards. Example: three risks of one
            // modify type scoring 30, 10 and 20 come back as 10, 20, 30.
            if (result.Data != null)
            {
                if (evaluateType == HMRiskTypeEnmu.RISK)
                {
                    result.Data.Nav_Risks = result.Data.Nav_Risks.OrderByDescending(x => x.MODIFY_TYPE).ThenBy(t => t.EVALUATE_SCORE).ToList();
                }
                else
                {
                    result.Data.Nav_Hazards = result.Data.Nav_Hazards.OrderByDescending(x => x.MODIFY_TYPE).ThenBy(t => t.HAZARD_LEVEL).ToList();
                }
            }
            //返回
            return result;
        }

        /// <summary>
        /// Promotes the report's risk rows into the T_HM_EVALUATE_RISK library and, for rows marked
        /// ADD, creates job-task identification records, safe checks and notification tasks. Only
        /// Nav_Risks is included, so a report without risk rows queues nothing but a STATUS update
        /// with its value unchanged.
        /// </summary>
        [HttpGet]
        [Route("PersonalApprove1")]
        public JsonActionResult<bool> PersonalApprove1(string id)
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                var userId = AppContext.CurrentSession.UserID;
                // Guid.Parse throws FormatException for an id that is not a Guid, which ends the
                // call inside SafeExecute.
                var RiskId = Guid.Parse(id);
                var filter = new BaseFilter(orgId);
                // Only the link rows are included, not their targets; the code below needs IDs
                // only and loads names separately when building safe-check text.
                filter.Include = new string[]
                {
                    "Nav_Risks",
                    "Nav_Risks.Nav_EvaluateRiskWorkduty",
                    "Nav_Risks.Nav_EvaluateRiskEquipment",
                    "Nav_Risks.Nav_EvaluateRiskIndividualMeasures",
                    "Nav_Risks.Nav_EvaluateRiskEngineeringMeasures",
                    "Nav_Risks.Nav_EvaluateRiskManagementMeasures",
                    "Nav_Risks.Nav_EvaluateRiskEducationMeasures",
                    "Nav_Risks.Nav_EvaluateRiskEmergencyMeasures",
                };
                var entity = GetEntity<T_HM_EVALUATE_RESULT>(t => t.ID == RiskId, filter);

                // These lists collect library records and their link rows for rows of any
                // non-QUALIFIED modify type, not just ADD.
                var addEvaluateRisks = new List<T_HM_EVALUATE_RISK>();
                var addWorkdutys = new List<T_HM_EVALUATE_RISK_WORKDUTY>();
                var addEquipments = new List<T_HM_EVALUATE_RISK_EQUIPMENT>();
                var addIndividuals = new List<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>();
                var addEngineerings = new List<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>();
                var addManagements = new List<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>();
                var addEducations = new List<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>();
                var addEmergencys = new List<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>();
                // Result rows that get a newly created library ID; only their EVALUATE_RISK_ID
                // column is written back.
                var updateRiskResult = new List<T_HM_EVALUATE_RESULT_RISK>();
                // Library IDs that already existed; all their link rows in the seven link tables
                // are deleted at commit and rebuilt from the report.
                var deleteRiskIds = new List<Guid?>();

                //通知任务用
                List<T_FM_NOTIFICATION_TASK> newjobAdds1 = null;
                List<T_FM_NOTIFICATION_TASK> newjobAdds2 = null;

                //作业任务用
                T_HM_JOBTASK_IDENTIFY jobTask = null;
                List<T_HM_JOBTASK_IDENTIFY_DETAIL> jobtaskDetailList = null;
                List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> jobtaskDetailPostList = null;
                List<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> jobtaskDetailRiskList = null;
                //安全排查用
                List<T_BS_SAFE_CHECK> modelCheck = null;
                List<T_BS_CHECK_PROJECT> listProject = null;
                List<T_BS_SAFE_CHECK_DETAIL> listDetail = null;
                // STATUS becomes ENABLED only when risk rows exist.
                if (entity.Nav_Risks != null && entity.Nav_Risks.Any())
                {
                    entity.STATUS = FOPreMeetingStatusEnum.ENABLED;

                    // QUALIFIED rows are left out of the library entirely; every other row writes
                    // a library record.
                    var evaluateResultRisks = entity.Nav_Risks.Where(t => t.MODIFY_TYPE != HMModifyEnum.QUALIFIED);

                    foreach (var en in evaluateResultRisks)
                    {
                        var evaluateRisk = new T_HM_EVALUATE_RISK();
                        var EVALUATE_RISK_ID = en.EVALUATE_RISK_ID;
                        // A row already linked to a library record reuses that ID, so the save
                        // below overwrites the record and its old links are deleted. An unlinked
                        // row gets a new ID that is written back to the row so a later approval
                        // finds the link.
                        if (EVALUATE_RISK_ID.HasValue)
                        {
                            evaluateRisk.ID = EVALUATE_RISK_ID.Value;
                            deleteRiskIds.Add(EVALUATE_RISK_ID);
                        }
                        else
                        {
                            evaluateRisk.ID = Guid.NewGuid();
                            en.EVALUATE_RISK_ID = evaluateRisk.ID;
                            updateRiskResult.Add(en);
                        }

                        evaluateRisk.NAME = en.NAME;
                        evaluateRisk.AREA_ID = en.AREA_ID;
                        evaluateRisk.OPERATION_STEP_ID = en.OPERATION_STEP_ID;
                        evaluateRisk.IDENTIFYING_ID = en.IDENTIFYING_ID;
                        evaluateRisk.TYPE_ID = en.TYPE_ID;
                        evaluateRisk.RISK_PLACE = en.RISK_PLACE;
                        // LEVEL comes from the report header, not from the row.
                        evaluateRisk.LEVEL = entity.LEVEL;
                        evaluateRisk.ORG_ID = orgId;

                        evaluateRisk.EVALUATE_L = en.EVALUATE_L;
                        evaluateRisk.EVALUATE_E = en.EVALUATE_E;
                        evaluateRisk.EVALUATE_C = en.EVALUATE_C;
                        evaluateRisk.EVALUATE_SCORE = en.EVALUATE_SCORE;
                        evaluateRisk.EVALUATE_LEVEL = en.EVALUATE_LEVEL;
                        evaluateRisk.POST_LIABLE_ID = en.POST_LIABLE_ID;
                        evaluateRisk.DEPARTMENT_LIABLE_ID = en.DEPARTMENT_LIABLE_ID;
                        // Every library record is marked ADD whatever the row's own modify type
                        // was.
                        evaluateRisk.MODIFY_TYPE = HMModifyEnum.ADD;
                        // Each link row is rebuilt pointing at the library ID; the work-duty
                        // link's WORKDUTY_ID is stored as POST_ID. Facility rows are not copied
                        // into the library.
                        foreach (var workduty in en.Nav_EvaluateRiskWorkduty)
                        {
                            var addWorkduty = new T_HM_EVALUATE_RISK_WORKDUTY();
                            addWorkduty.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addWorkduty.POST_ID = workduty.WORKDUTY_ID;
                            addWorkduty.ORG_ID = orgId;
                            addWorkdutys.Add(addWorkduty);
                        }

                        foreach (var equipment in en.Nav_EvaluateRiskEquipment)
                        {
                            var addEquipment = new T_HM_EVALUATE_RISK_EQUIPMENT();
                            addEquipment.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addEquipment.EQUIPMENT_ID = equipment.EQUIPMENT_ID;
                            addEquipment.ORG_ID = orgId;
                            addEquipments.Add(addEquipment);
                        }

                        foreach (var individual in en.Nav_EvaluateRiskIndividualMeasures)
                        {
                            var addIndividual = new T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES();
                            addIndividual.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addIndividual.INDIVIDUAL_MEASURES_ID = individual.INDIVIDUAL_MEASURES_ID;
                            addIndividual.ORG_ID = orgId;
                            addIndividuals.Add(addIndividual);
                        }

                        foreach (var engineering in en.Nav_EvaluateRiskEngineeringMeasures)
                        {
                            var addEngineering = new T_HM_EVALUATE_RISK_ENGINEERING_MEASURES();
                            addEngineering.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addEngineering.ENGINEERING_MEASURES_ID = engineering.ENGINEERING_MEASURES_ID;
                            addEngineering.ORG_ID = orgId;
                            addEngineerings.Add(addEngineering);
                        }

                        foreach (var management in en.Nav_EvaluateRiskManagementMeasures)
                        {
                            var addManagement = new T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES();
                            addManagement.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addManagement.MANAGEMENT_MEASURES_ID = management.MANAGEMENT_MEASURES_ID;
                            addManagement.ORG_ID = orgId;
                            addManagements.Add(addManagement);
                        }

                        foreach (var education in en.Nav_EvaluateRiskEducationMeasures)
                        {
                            var addEducation = new T_HM_EVALUATE_RISK_EDUCATION_MEASURES();
                            addEducation.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addEducation.EDUCATION_MEASURES_ID = education.EDUCATION_MEASURES_ID;
                            addEducation.ORG_ID = orgId;
                            addEducations.Add(addEducation);
                        }

                        foreach (var emergency in en.Nav_EvaluateRiskEmergencyMeasures)
                        {
                            var addEmergency = new T_HM_EVALUATE_RISK_EMERGENCY_MEASURES();
                            addEmergency.EVALUATION_RISK_ID = evaluateRisk.ID;
                            addEmergency.EMERGENCY_MEASURES_ID = emergency.EMERGENCY_MEASURES_ID;
                            addEmergency.ORG_ID = orgId;
                            addEmergencys.Add(addEmergency);
                        }

                        addEvaluateRisks.Add(evaluateRisk);
                    }

                    // ADD rows drive the follow-up job-task and safe-check records; the library
                    // copy above already covered them.
                    var addRisks = entity.Nav_Risks.Where(t => t.MODIFY_TYPE == HMModifyEnum.ADD);
                    var noticeTitles1 = new List<string>();
                    // The four lists in each group are parallel: entry k of titles, data IDs, user
                    // IDs and names together describe one notice, so they must always be appended
                    // together.
                    var userIds1 = new List<Guid>();
                    var userNames1 = new List<string>();
                    var dataIds1 = new List<Guid>();
                    var noticeTitles2 = new List<string>();
                    var userIds2 = new List<Guid>();
                    var userNames2 = new List<string>();
                    var dataIds2 = new List<Guid>();
                    if (addRisks != null && addRisks.Any())
                    {
                        jobtaskDetailList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL>();
                        jobtaskDetailPostList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST>();
                        jobtaskDetailRiskList = new List<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK>();

                        modelCheck = new List<T_BS_SAFE_CHECK>();
                        listProject = new List<T_BS_CHECK_PROJECT>();
                        listDetail = new List<T_BS_SAFE_CHECK_DETAIL>();

                        // All identifying records of the org are read once and reused for the
                        // job-process lookup and for the check-project names below.
                        var list = GetEntities<T_HM_IDENTIFYING>(t => true, new BaseFilter(orgId));

                        // Takes the first identifying record named "作业过程" or "作业活动"; only ADD rows
                        // with that identifying and an operation step feed the job-task
                        // identification.
                        Guid identifyID = list.FirstOrDefault(t => t.NAME == "作业过程" || (t.NAME == "作业活动")).ID;
                        //作业任务识别详情关联
                        var riskJobTask = addRisks.Where(t => t.IDENTIFYING_ID == identifyID && t.OPERATION_STEP_ID != null);

                        // Users with an approve role are read once; the responsible user of a row
                        // is the one whose DEPARTMENT_ID equals DEPARTMENT_LIABLE_ID and whose
                        // APPROVE_ROLE_ID equals POST_LIABLE_ID.
                        var tUsers1 = GetEntities<T_FM_USER>(t => t.APPROVE_ROLE_ID != null, new BaseFilter(AppContext.CurrentSession.OrgId));
                        // One job-task header is created for all qualifying rows of this report.
                        if (riskJobTask.Count() > 0)
                        {
                            jobTask = new T_HM_JOBTASK_IDENTIFY();
                            jobTask.ORG_ID = AppContext.CurrentSession.OrgId;
                            jobTask.ID = Guid.NewGuid();
                            jobTask.CREATER_ID = AppContext.CurrentSession.UserID;
                            // Grouping by area and step and then filtering again still gives every
                            // row its own detail, but emits them grouped. Example: rows A (area 1,
                            // step 1), B (area 2, step 1), C (area 1, step 1) are processed in the
                            // order A, C, B.
                            foreach (var itemDistinct in riskJobTask
                           .GroupBy(t => new { t.AREA_ID, t.OPERATION_STEP_ID })
                           .Select(g => g.First())
                           .ToList())
                            {
                                var riskFils = riskJobTask.Where(t => (t.AREA_ID == itemDistinct.AREA_ID && t.OPERATION_STEP_ID == itemDistinct.OPERATION_STEP_ID));
                                foreach (var item in riskFils)
                                {
                                    var jobtask = new T_HM_JOBTASK_IDENTIFY_DETAIL();
                                    jobtask.ID = Guid.NewGuid();
                                    jobtask.JOBTASK_IDENTIFY_ID = jobTask.ID;
                                    jobtask.AREA_ID = item.AREA_ID;
                                    jobtask.OPERATION_STEP_ID = item.OPERATION_STEP_ID;
                                    jobtask.ORG_ID = orgId;
                                    // The work-duty links of the row become post links of the
                                    // detail.
                                    foreach (var post in item.Nav_EvaluateRiskWorkduty)
                                    {
                                        var jobtaskPost = new T_HM_JOBTASK_IDENTIFY_DETAIL_POST();
                                        jobtaskPost.JOBTASK_IDENTIFY_DETAIL_ID = jobtask.ID;
                                        jobtaskPost.POST_ID = post.WORKDUTY_ID;
                                        jobtaskPost.ORG_ID = orgId;
                                        jobtaskDetailPostList.Add(jobtaskPost);
                                    }

                                    // The detail links every library record sharing its area and
                                    // step, taken from all non-QUALIFIED rows. Example: two ADD
                                    // rows with the same area and step each get a detail linked to
                                    // both records, four risk links in total.
                                    var EVALUATE_RISK_IDS = addEvaluateRisks.Where(t => t.AREA_ID == item.AREA_ID && t.OPERATION_STEP_ID == item.OPERATION_STEP_ID).Select(p => p.ID);
                                    foreach (var EVALUATE_RISK_ID in EVALUATE_RISK_IDS)
                                    {
                                        var jobtaskRisk = new T_HM_JOBTASK_IDENTIFY_DETAIL_RISK();
                                        jobtaskRisk.JOBTASK_IDENTIFY_DETAIL_ID = jobtask.ID;
                                        jobtaskRisk.EVALUATE_RISK_ID = EVALUATE_RISK_ID;
                                        jobtaskRisk.ORG_ID = orgId;
                                        jobtaskDetailRiskList.Add(jobtaskRisk);
                                    }
                                    // A detail is kept only when a responsible user is found; it
                                    // then produces one notice whose data ID is the shared header
                                    // ID, so several notices can point at the same job task.
                                    // Otherwise its post and risk links already added are removed
                                    // again.
                                    var userL = tUsers1.FirstOrDefault(t => t.DEPARTMENT_ID == item.DEPARTMENT_LIABLE_ID && t.APPROVE_ROLE_ID == item.POST_LIABLE_ID);
                                    if (userL != null)
                                    {
                                        jobtaskDetailList.Add(jobtask);
                                        noticeTitles1.Add("新增作业任务识别");
                                        dataIds1.Add(jobTask.ID);
                                        userIds1.Add(userL.ID);
                                        userNames1.Add(userL.NAME);
                                    }
                                    else
                                    {
                                        jobtaskDetailPostList.RemoveAll(t => t.JOBTASK_IDENTIFY_DETAIL_ID == jobtask.ID);
                                        jobtaskDetailRiskList.RemoveAll(t => t.JOBTASK_IDENTIFY_DETAIL_ID == jobtask.ID);
                                    }

                                }
                            }
                        }

                        //安全排查
                        if (addRisks.Count() > 0)
                        {
                            // Rows are walked area by area, one representative per area, then
                            // every row of that area, so each ADD row is visited exactly once.
                            var safeCheckAreas = addRisks
                           .GroupBy(t => new { t.AREA_ID })
                           .Select(g => g.First())
                           .ToList();

                            foreach (var safeCheckArea in safeCheckAreas)
                            {
                                var details = addRisks.Where(t => t.AREA_ID == safeCheckArea.AREA_ID);

                                if (details != null)
                                {
                                    foreach (var item in details)
                                    {
                                        // A new dictionary per row means each row yields at most
                                        // one safe check with one check project, keyed by its
                                        // identifying name.
                                        Dictionary<string, List<string>> dicProjctContents = new Dictionary<string, List<string>>();
                                        var prosCon = new List<string>();
                                        // With equipment present, each non-empty measure kind adds
                                        // one line of the form equipment names, "是否", measure
                                        // names. Example: equipment "E1,E2" with management
                                        // measures "M1,M2" gives "E1,E2是否M1,M2".
                                        if (item.Nav_EvaluateRiskEquipment.Count > 0)
                                        {
                                            var equipmentIds = item.Nav_EvaluateRiskEquipment.Select(t => t.EQUIPMENT_ID);
                                            // Names are read from the database for each row and
                                            // each measure kind, since the included link rows
                                            // carry IDs only.
                                            var equipments = GetEntities<T_HM_EQUIPMENT>(t => equipmentIds.Contains(t.ID), new BaseFilter(orgId));
                                            var equipmentNames = string.Join(",", equipments.Select(i => i.NAME));
                                            if (item.Nav_EvaluateRiskIndividualMeasures.Count > 0)
                                            {
                                                var IndividualMeasuresIds = item.Nav_EvaluateRiskIndividualMeasures.Select(t => t.INDIVIDUAL_MEASURES_ID);
                                                var IndividualMeasuress = GetEntities<T_HM_INDIVIDUAL_MEASURES>(t => IndividualMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var IndividualMeasuresName = string.Join(",", IndividualMeasuress.Select(i => i.NAME));
                                                prosCon.Add(equipmentNames + "是否" + IndividualMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEngineeringMeasures.Count > 0)
                                            {
                                                var EngineeringMeasuresIds = item.Nav_EvaluateRiskEngineeringMeasures.Select(t => t.ENGINEERING_MEASURES_ID);
                                                var EngineeringMeasurMeasures = GetEntities<T_HM_ENGINEERING_MEASURES>(t => EngineeringMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EngineeringMeasursMeasures = string.Join(",", EngineeringMeasurMeasures.Select(i => i.NAME));
                                                prosCon.Add(equipmentNames + "是否" + EngineeringMeasursMeasures);
                                            }

                                            if (item.Nav_EvaluateRiskManagementMeasures.Count > 0)
                                            {
                                                var ManagementMeasuresIds = item.Nav_EvaluateRiskManagementMeasures.Select(t => t.MANAGEMENT_MEASURES_ID);
                                                var ManagementMeasuress = GetEntities<T_HM_MANAGEMENT_MEASURES>(t => ManagementMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var ManagementMeasuresName = string.Join(",", ManagementMeasuress.Select(i => i.NAME));
                                                prosCon.Add(equipmentNames + "是否" + ManagementMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEducationMeasures.Count > 0)
                                            {
                                                var EducationMeasuresIds = item.Nav_EvaluateRiskEducationMeasures.Select(t => t.EDUCATION_MEASURES_ID);
                                                var EducationMeasures = GetEntities<T_HM_EDUCATION_MEASURES>(t => EducationMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EducationMeasuresName = string.Join(",", EducationMeasures.Select(i => i.NAME));
                                                prosCon.Add(equipmentNames + "是否" + EducationMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEmergencyMeasures.Count > 0)
                                            {
                                                var EmergencyMeasuresIds = item.Nav_EvaluateRiskEmergencyMeasures.Select(t => t.EMERGENCY_MEASURES_ID);
                                                var EmergencyMeasuress = GetEntities<T_HM_EMERGENCY_MEASURES>(t => EmergencyMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EmergencyMeasuresName = string.Join(",", EmergencyMeasuress.Select(i => i.NAME));
                                                prosCon.Add(equipmentNames + "是否" + EmergencyMeasuresName);
                                            }
                                        }

                                        // The same five lines are built again with the
                                        // operation-step name in place of the equipment names.
                                        // Example: a row with equipment, a step and two non-empty
                                        // measure kinds yields four lines.
                                        if (item.OPERATION_STEP_ID != null)
                                        {
                                            // The step is read by ID alone and its NAME used as
                                            // the subject of each line.
                                            var entityA = GetEntity<T_HM_OPERATION_STEP>(t => t.ID == item.OPERATION_STEP_ID);
                                            var operaStepName = entityA.NAME;
                                            if (item.Nav_EvaluateRiskIndividualMeasures.Count > 0)
                                            {
                                                var IndividualMeasuresIds = item.Nav_EvaluateRiskIndividualMeasures.Select(t => t.INDIVIDUAL_MEASURES_ID);
                                                var IndividualMeasuress = GetEntities<T_HM_INDIVIDUAL_MEASURES>(t => IndividualMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var IndividualMeasuresName = string.Join(",", IndividualMeasuress.Select(i => i.NAME));
                                                prosCon.Add(operaStepName + "是否" + IndividualMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEngineeringMeasures.Count > 0)
                                            {
                                                var EngineeringMeasuresIds = item.Nav_EvaluateRiskEngineeringMeasures.Select(t => t.ENGINEERING_MEASURES_ID);
                                                var EngineeringMeasurMeasures = GetEntities<T_HM_ENGINEERING_MEASURES>(t => EngineeringMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EngineeringMeasursMeasures = string.Join(",", EngineeringMeasurMeasures.Select(i => i.NAME));
                                                prosCon.Add(operaStepName + "是否" + EngineeringMeasursMeasures);
                                            }

                                            if (item.Nav_EvaluateRiskManagementMeasures.Count > 0)
                                            {
                                                var ManagementMeasuresIds = item.Nav_EvaluateRiskManagementMeasures.Select(t => t.MANAGEMENT_MEASURES_ID);
                                                var ManagementMeasuress = GetEntities<T_HM_MANAGEMENT_MEASURES>(t => ManagementMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var ManagementMeasuresName = string.Join(",", ManagementMeasuress.Select(i => i.NAME));
                                                prosCon.Add(operaStepName + "是否" + ManagementMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEducationMeasures.Count > 0)
                                            {
                                                var EducationMeasuresIds = item.Nav_EvaluateRiskEducationMeasures.Select(t => t.EDUCATION_MEASURES_ID);
                                                var EducationMeasures = GetEntities<T_HM_EDUCATION_MEASURES>(t => EducationMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EducationMeasuresName = string.Join(",", EducationMeasures.Select(i => i.NAME));
                                                prosCon.Add(operaStepName + "是否" + EducationMeasuresName);
                                            }

                                            if (item.Nav_EvaluateRiskEmergencyMeasures.Count > 0)
                                            {
                                                var EmergencyMeasuresIds = item.Nav_EvaluateRiskEmergencyMeasures.Select(t => t.EMERGENCY_MEASURES_ID);
                                                var EmergencyMeasuress = GetEntities<T_HM_EMERGENCY_MEASURES>(t => EmergencyMeasuresIds.Contains(t.ID), new BaseFilter(orgId));
                                                var EmergencyMeasuresName = string.Join(",", EmergencyMeasuress.Select(i => i.NAME));
                                                prosCon.Add(operaStepName + "是否" + EmergencyMeasuresName);
                                            }
                                        }
                                        // The project key is the name of the row's identifying
                                        // record from the list read earlier.
                                        var identifyingName = list.FirstOrDefault(t => t.ID == item.IDENTIFYING_ID).NAME;
                                        // A check is produced only when the row has at least one
                                        // line and a responsible user; the new dateid is both the
                                        // check's ID and the notice's data ID.
                                        if (prosCon.Count > 0)
                                        {
                                            dicProjctContents.Add(identifyingName, prosCon);

                                            var userL = tUsers1.FirstOrDefault(t => t.DEPARTMENT_ID == item.DEPARTMENT_LIABLE_ID && t.APPROVE_ROLE_ID == item.POST_LIABLE_ID);
                                            if (userL != null)
                                            {
                                                var dateid = Guid.NewGuid();
                                                var model = new T_BS_SAFE_CHECK();
                                                var listProjectDate = new List<T_BS_CHECK_PROJECT>();
                                                var listDetailDate = new List<T_BS_SAFE_CHECK_DETAIL>();
                                                // HazardsIni builds the check, any new project and
                                                // the detail lines; the results are gathered into
                                                // the lists written at commit.
                                                HazardsIni(safeCheckArea.AREA_ID, dicProjctContents, userL.ID, item.DEPARTMENT_LIABLE_ID, orgId, dateid, out model, out listProjectDate, out listDetailDate);
                                                modelCheck.Add(model);
                                                listProject.AddRange(listProjectDate);
                                                listDetail.AddRange(listDetailDate);

                                                // The notice title carries the identifying name so
                                                // the receiver can tell several checks apart.
                                                noticeTitles2.Add("新增安全检查任务制定-" + identifyingName);
                                                dataIds2.Add(dateid);
                                                userIds2.Add(userL.ID);
                                                userNames2.Add(userL.NAME);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //波及作业任务通知
                        newjobAdds1 = NotificationTaskService.InsertUserNoticeTaskModels(noticeTitles1, dataIds1, orgId, userIds1, userNames1, DateTime.Now, DateTime.Now.AddDays(1), 0, "HM104");
                        //波及安全检查
                        newjobAdds2 = NotificationTaskService.InsertUserNoticeTaskModels(noticeTitles2, dataIds2, orgId, userIds2, userNames2, DateTime.Now, DateTime.Now.AddDays(1), 0, "BS032");

                    }

                }
                // Every write of this method is queued with NoCommit calls inside UnifiedCommit's
                // callback rather than written one by one.
                UnifiedCommit(() =>
                {
                    // Only the STATUS column of the report is written.
                    if (entity != null) UpdateEntityNoCommit(entity, new string[] { "STATUS" });
                    if (updateRiskResult.Any()) BantchUpdateEntityNoCommit(updateRiskResult, new string[] { "EVALUATE_RISK_ID" });
                    // Old link rows of reused library IDs are deleted before the library records
                    // and new link rows are queued, so the rebuilt links replace the earlier ones.
                    if (deleteRiskIds.Any())
                    {
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_WORKDUTY>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_EQUIPMENT>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_INDIVIDUAL_MEASURES>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_ENGINEERING_MEASURES>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_MANAGEMENT_MEASURES>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_EDUCATION_MEASURES>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                        DeleteEntityNoCommit<T_HM_EVALUATE_RISK_EMERGENCY_MEASURES>(t => deleteRiskIds.Contains(t.EVALUATION_RISK_ID));
                    }
                    // Library records use save rather than add because some of them reuse existing
                    // IDs.
                    if (addEvaluateRisks != null && addEvaluateRisks.Any()) BantchSaveEntityNoCommit(addEvaluateRisks);
                    if (addWorkdutys != null && addWorkdutys.Any()) BantchSaveEntityNoCommit(addWorkdutys);
                    if (addEquipments != null && addEquipments.Any()) BantchSaveEntityNoCommit(addEquipments);
                    if (addIndividuals != null && addIndividuals.Any()) BantchSaveEntityNoCommit(addIndividuals);
                    if (addEngineerings != null && addEngineerings.Any()) BantchSaveEntityNoCommit(addEngineerings);
                    if (addManagements != null && addManagements.Any()) BantchSaveEntityNoCommit(addManagements);
                    if (addEducations != null && addEducations.Any()) BantchSaveEntityNoCommit(addEducations);
                    if (addEmergencys != null && addEmergencys.Any()) BantchSaveEntityNoCommit(addEmergencys);

                    // Notification tasks, job-task records and safe-check headers are brand new
                    // and queued as adds.
                    if (newjobAdds1 != null && newjobAdds1.Any()) BantchAddEntityNoCommit(newjobAdds1);
                    if (newjobAdds2 != null && newjobAdds2.Any()) BantchAddEntityNoCommit(newjobAdds2);

                    if (jobTask != null) AddEntityNoCommit(jobTask);
                    if (jobtaskDetailList != null && jobtaskDetailList.Any()) BantchAddEntityNoCommit(jobtaskDetailList);
                    if (jobtaskDetailPostList != null && jobtaskDetailPostList.Any()) BantchAddEntityNoCommit(jobtaskDetailPostList);
                    if (jobtaskDetailRiskList != null && jobtaskDetailRiskList.Any()) BantchAddEntityNoCommit(jobtaskDetailRiskList);

                    if (modelCheck != null && modelCheck.Any()) BantchAddEntityNoCommit(modelCheck);
                    // Check projects and details use save; projects found by name in HazardsIni
                    // are not in this list, only new ones.
                    if (listProject != null && listProject.Any()) BantchSaveEntityNoCommit(listProject);
                    if (listDetail != null && listDetail.Any()) BantchSaveEntityNoCommit(listDetail);
                });

                return true;
            });
        }
        /// <summary>
        /// 现场评估报告初始化（危险源辨识触发安全检查）
        /// </summary>
        /// <param name="RISK_AREA_ID">区域ID</param>
        /// <param name="dicProjctContents">检查项目名称和检查内容</param>
        /// <param name="userId">责任人ID</param>
        /// <param name="DEPARTMENTID">责任部门ID</param>
        /// <param name="OrgId">OrgId</param>
        /// <param name="DateID">安全检查ID</param>
        /// <param name="modelCheck">返回对象-安全检查表</param>
        /// <param name="listProject">返回集合-安全检查项目</param>
        /// <param name="listDetail">返回集合-安全检查项目内容</param>
        private void HazardsIni(Nullable<Guid> RISK_AREA_ID, Dictionary<string, List<string>> dicProjctContents, Guid userId, Nullable<Guid> DEPARTMENTID, Nullable<Guid> OrgId, Guid DateID, out T_BS_SAFE_CHECK modelCheck, out List<T_BS_CHECK_PROJECT> listProject, out List<T_BS_SAFE_CHECK_DETAIL> listDetail)
        {
            // Fills the three out values for one safe check with ID DateID; the caller supplies
            // the content lines, the responsible user and department.
            modelCheck = new T_BS_SAFE_CHECK();
            modelCheck.ID = DateID;
            modelCheck.ORG_ID = OrgId;
            DateTime dt = DateTime.Now;
            modelCheck.NAME = "危险源辨识触发安全检查";
            // CODE is the current time as 14 digits, year through second.
            modelCheck.CODE = dt.ToString("yyyyMMddHHmmss");
            modelCheck.ENABLE_STATUS = 0;
            modelCheck.CREACTTYPE = CREACTTYPEEnum.HemAppertainEvaluation;
            modelCheck.IS_DELETED = false;
            modelCheck.CREATE_TIME = dt;
            // The responsible user is recorded both as creator and as the user who makes the plan.
            modelCheck.CREATER_ID = userId;
            modelCheck.STATUCHECK = 0;
            modelCheck.STATUSPLAN = 0;
            modelCheck.DEPARTMENTID = DEPARTMENTID;
            modelCheck.USERID_DOPLAN = userId;
            modelCheck.RISKSTATE = 0;

            listDetail = new List<T_BS_SAFE_CHECK_DETAIL>();
            listProject = new List<T_BS_CHECK_PROJECT>();
            // i numbers the detail lines from 1 across all projects in the dictionary. Example:
            // {"X": [a, b], "Y": [c]} gives ROW_NO 1, 2, 3; PersonalApprove1 always passes a
            // single key.
            int i = 0;
            T_BS_CHECK_PROJECT modelProject = null;
            foreach (var item in dicProjctContents)
            {
                // An existing project with the same NAME is reused by ID; only a project not found
                // is created and returned in listProject for saving.
                modelProject = GetEntity<T_BS_CHECK_PROJECT>(e => e.NAME == item.Key);
                if (modelProject == null)
                {
                    modelProject = new T_BS_CHECK_PROJECT();
                    modelProject.NAME = item.Key;
                    modelProject.ID = Guid.NewGuid();
                    modelProject.CREATER_ID = userId;
                    modelProject.CREATE_TIME = dt;
                    modelProject.ENABLE_STATUS = 0;
                    modelProject.IS_DELETED = false;
                    modelProject.ORG_ID = OrgId;
                    listProject.Add(modelProject);
                }
                // Each content string becomes one detail line tied to the check, the project and
                // the area.
                for (int j = 0; j < item.Value.Count; j++)
                {
                    i++;
                    T_BS_SAFE_CHECK_DETAIL model = new T_BS_SAFE_CHECK_DETAIL();
                    model.ID = Guid.NewGuid();
                    model.SAFE_CHECK_ID = DateID;
                    model.CHECKTYPE = 0;
                    model.IS_DELETED = false;
                    model.ORG_ID = OrgId;
                    model.CREATE_TIME = dt;
                    model.CREATER_ID = userId;
                    model.ROW_NO = i;
                    model.CHECKCONTENT = item.Value[j];
                    model.CHECK_PROJECT_ID = modelProject.ID;
                    model.RISK_AREA_ID = RISK_AREA_ID;
                    listDetail.Add(model);
                }
            }

        }

        /// <summary>
        /// Only forwards the id and this action's route string to ApproveCallBackService.CallBack
        /// and returns its result; the actual handling happens in that service.
        /// </summary>
        [HttpGet]
        [Route("PersonalApprove2")]
        public JsonActionResult<bool> PersonalApprove2(string id)
        {
            return SafeExecute(() =>
            {
                return ApproveCallBackService.CallBack("HM/HMEvaluateResult/PersonalApprove2", id);
            });
        }

        #region review

        /// <summary>
        /// 查询所有数据
        /// </summary>
        /// <param name="filter">过滤条件</param>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT>> Entities([FromBody] KeywordFilter filter)
        {
            // Thin pass-through to the base controller with no predicate of its own; the filter
            // alone decides what is returned.
            return WitEntities(null, filter);
        }

        /// <summary>
        /// 排序查询所有数据
        /// </summary>
        /// <param name="filter">过滤条件</param>
        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_HM_EVALUATE_RESULT>> OrderEntities([FromBody] KeywordFilter filter)
        {
            // Same as Entities, but through the base controller's ordered variant.
            return WitOrderEntities(null, filter);
        }

        /// <summary>
        /// 分页查询，关键词过滤
        /// </summary>
        /// <param name="pageFilter">分页过滤条件</param>
        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT> Paged([FromBody] KeywordPageFilter pageFilter)
        {
            // Paged listing with keyword filtering, delegated to the base controller.
            return WitPaged(null, pageFilter);
        }
        /// <summary>
        /// 分页查询，关键词过滤
        /// </summary>
        /// <param name="pageFilter">分页过滤条件</param>
        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_HM_EVALUATE_RESULT> OrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            // Ordered paged listing, delegated to the base controller.
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// 删除一条信息
        /// </summary>
        /// <param name="id">主键</param>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            // Deletion is left entirely to WitRealDelete; the status check that FullUpdate applies
            // is not repeated here.
            return WitRealDelete(id);
        }

        /// <summary>
        /// 编辑一条信息
        /// </summary>
        /// <param name="entity">对象</param>
        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody] T_HM_EVALUATE_RESULT entity)
        {
            // Writes the posted entity through WitUpdate directly, without FullUpdate's child-row
            // flattening, status check or approval start.
            return WitUpdate(entity);
        }

        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="entity">实体对象的Json数据</param>
        [HttpPost]
        [Route("BatchUpdate")]
        public JsonActionResult<bool> BatchUpdate([FromBody] BatchUpdateModel<T_HM_EVALUATE_RESULT> entity)
        {
            // The null-conditional operator means a missing body hands null to WitBantchUpdate
            // instead of throwing here.
            return WitBantchUpdate(entity?.Data);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="ids">主键集合</param>
        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            // The ids string is passed unparsed; splitting and parsing are left to
            // WitRealBatchDelete.
            return WitRealBatchDelete(ids);
        }

        /// <summary>
        /// 获取一条信息
        /// </summary>
        /// <param name="filter"></param>
        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_HM_EVALUATE_RESULT> Get([FromBody] KeywordFilter filter)
        {
            // Unlike FullGet, child rows are loaded only if the caller's filter includes them.
            return WitEntity(null, filter);
        }
        #endregion
    }
}
