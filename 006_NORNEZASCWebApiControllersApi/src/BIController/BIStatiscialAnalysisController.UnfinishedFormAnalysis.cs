/*
 * Gathers records that are still open across several modules (risk submissions, risk approvals,
 * delay requests, standards, risk tasks, meetings, minutes and safety surveys) and flattens them
 * into a single list of UnFinishInfo rows. Every entity list is read from the Redis cache through
 * RedisHelper, not queried from a database. The one private method runs ten independent blocks in
 * a fixed order. Each block loads the valid users, filters one cached list by status (the first
 * three also join related lists), and maps every match to a row with name, creator, creator
 * department, creation time and status name. All blocks append to one shared list, so rows come
 * out in block order and then in cache order.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Entities.BS;
using NORNEZA.MS.Domain.Entities.HM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SE;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    public partial class BIStatiscialAnalysisController : AuthorizeApiController<T_FM_NOTIFICATION_TASK>
    {
        /// <summary>
        /// Each call rereads every cached list, so the result reflects the cache at that moment. It
        /// returns an empty list when no block finds a match.
        /// </summary>
        private List<UnFinishInfo> UnFinishFormAnalysis() {
            // Shared accumulator that all ten blocks append to. It is returned as is, with no
            // sorting or de-duplication.
            var formAnalysis = new List<UnFinishInfo>();

            #region [ 1、风险分析（隐患管理）] 
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                //有效状态查询
                var bS_RISK_SUBMIT = (from item1 in RedisHelper.Get<List<T_BS_RISK_SUBMIT>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_LIST )
                                      where ( item1.SUBMIT_STATUS == ( int )BSSubmitStatusEnum.INIT )
                                      join item2 in RedisHelper.Get<List<T_BS_RISK_INPUT_DEAL>>( RedisKeyConst.CACHE_BS_RISK_INPUT_DEAL_LIST )
                                      on item1.ID equals item2.SUBMIT_ID
                                      where ( item2.DEALSITUATION == ( int )DealSituation.DUTY_DENG )
                                      && item2.STATUS == ( int )BaseDataFormStatus.VALID
                                      join item3 in RedisHelper.Get<List<T_BS_RISK_QUESTION_DEAL>>( RedisKeyConst.CACHE_BS_RISK_QUESTION_DEAL_LIST )
                                      on item1.INPUT_ID equals item3.RISK_INPUT_ID
                                      where !string.IsNullOrEmpty( item3.WORK_TASK_ID )
                                      && item3.STATUS == ( int )BaseDataFormStatus.VALID
                                      join item4 in RedisHelper.Get<List<T_BS_RISK_SUBMIT_DELAY_APPLY>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_DELAY_APPLY_LIST )
                                      on item1.ID equals item4.SUBMIT_ID into group1
                                      where group1.Count() == 0
                                      select item1).ToList();
                // The query keeps INIT submissions that have a valid input deal in DUTY_DENG, and
                // a valid question deal with a non-empty WORK_TASK_ID linked through INPUT_ID. The
                // group join with Count()==0 drops any submission that has a delay application,
                // whatever that application's status. The two joins are inner joins, so one
                // submission with 2 matching input deals and 3 matching question deals yields 2×3
                // = 6 rows here.
                bS_RISK_SUBMIT.ForEach( t => {
                    // Builds one display row per matched record. The same six-field mapping is
                    // repeated in every block below.
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    // Creator lookup searches only users whose STATUS is VALID. An inactive or
                    // unknown creator therefore leaves CREATE_NAME null rather than failing.
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    // The user list is scanned a second time for the department. If the user is
                    // missing or Nav_Department is not loaded, DEPARTMENT_NAME is null.
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // Enum.GetName returns the member's name, such as "INIT", or null when the
                    // stored integer is not defined in the enum.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( BSSubmitStatusEnum ), t.SUBMIT_STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [ 2、风险分析（风险审批）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Keeps content deals still in NO_DEAL that no delay application points at through
                // SUBMIT_CONTENT_ID. Unlike the other blocks, this query does not filter on the
                // record's own STATUS.
                var bS_RISK_SUBMIT_CONTENT_DEAL = (from item1 in RedisHelper.Get<List<T_BS_RISK_SUBMIT_CONTENT_DEAL>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_CONTENT_DEAL_LIST )
                                                   where ( item1.DEALSITUATION == ( int )DealSituation.NO_DEAL )
                                                   join item2 in RedisHelper.Get<List<T_BS_RISK_SUBMIT_DELAY_APPLY>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_DELAY_APPLY_LIST )
                                                   on item1.ID equals item2.SUBMIT_CONTENT_ID into group1
                                                   where group1.Count() == 0
                                                   select item1).ToList();
                // One row per content deal that is still waiting on a decision and has no delay
                // request.
                bS_RISK_SUBMIT_CONTENT_DEAL.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // The status text comes from DealSituation, so rows from this block read
                    // NO_DEAL.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( DealSituation ), t.DEALSITUATION );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [ 3、风险分析（延期审批）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Keeps valid delay applications whose parent submission is still INIT. The inner
                // join drops any application whose SUBMIT_ID has no submission in the cached list.
                var bS_RISK_SUBMIT_DELAY_APPLY = (from item1 in RedisHelper.Get<List<T_BS_RISK_SUBMIT_DELAY_APPLY>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_DELAY_APPLY_LIST )
                                                  join item2 in RedisHelper.Get<List<T_BS_RISK_SUBMIT>>( RedisKeyConst.CACHE_BS_RISK_SUBMIT_LIST )
                                                  on item1.SUBMIT_ID equals item2.ID
                                                  where ( item1.STATUS == ( int )BaseDataFormStatus.VALID )
                                                  && ( item2.SUBMIT_STATUS == ( int )BSSubmitStatusEnum.INIT )
                                                  select item1).ToList();
                // One row per pending delay application. Its name and creator are the
                // application's own, not the submission's.
                bS_RISK_SUBMIT_DELAY_APPLY.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // The status is read through Nav_Submit, not through the joined submission.
                    // The cached application must therefore carry Nav_Submit, because it is
                    // dereferenced without a null check.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( BSSubmitStatusEnum ), t.Nav_Submit.SUBMIT_STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [ 4、标准化管理（标准保密性审批）]
            {
                // Standards count as open while they are in NewArchives or Auditing. Here the
                // users are loaded after the query, which is harmless because the two reads are
                // independent.
                var T_SC_STANDARD_CREATE4 = (from item1 in RedisHelper.Get<List<T_SC_STANDARD_CREATE>>( RedisKeyConst.CACHE_SC_STANDARD_CREATE )
                                            where ( item1.STATUS == ( int )SCSystemEditStatus.NewArchives || item1.STATUS == ( int )SCSystemEditStatus.Auditing )
                                            select item1).ToList();
                //加载先决条件T_FM_USER          
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // One row per open standard, labelled with its SCSystemEditStatus name.
                T_SC_STANDARD_CREATE4.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // Status text comes from SCSystemEditStatus, for example "Auditing".
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( SCSystemEditStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [ 5、隐患管理（作业小组签到）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Risk tasks are filtered on SAVE or FLOW of FOPreMeetingStatusEnum, and the same
                // enum supplies the status name at the mapping step.
                var T_HM_RISK_TASK5 = (from item1 in RedisHelper.Get<List<T_HM_RISK_TASK>>( RedisKeyConst.CACHE_HM_RISK_TASK )
                                      where ( item1.STATUS == ( int )FOPreMeetingStatusEnum.SAVE || item1.STATUS == ( int )FOPreMeetingStatusEnum.FLOW )
                                      select item1).ToList();
                // One row per risk task in SAVE or FLOW.
                T_HM_RISK_TASK5.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    // These tasks are labelled by CODE instead of NAME.
                    unFinishInfo.NAME = t.CODE;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // A STATUS value that FOPreMeetingStatusEnum does not define gives a null
                    // STATUS_NAME.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( FOPreMeetingStatusEnum ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [ 6、标准化管理（同步解构）]
            {
                // Same cached list and same NewArchives/Auditing filter as block 4. Every open
                // standard is therefore added a second time.
                var T_SC_STANDARD_CREATE7 = (from item1 in RedisHelper.Get<List<T_SC_STANDARD_CREATE>>( RedisKeyConst.CACHE_SC_STANDARD_CREATE )
                                             where ( item1.STATUS == ( int )SCSystemEditStatus.NewArchives || item1.STATUS == ( int )SCSystemEditStatus.Auditing )
                                             select item1).ToList();
                //加载先决条件T_FM_USER          
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Mapping is identical to block 4, so the second copy of each row matches the
                // first field for field.
                T_SC_STANDARD_CREATE7.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( SCSystemEditStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region  [ 7、会议管理（会议）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Meetings are open only while their STATUS equals PFStandardStatus.INIT.
                var T_SC_MT_MEETING7 = (from item1 in RedisHelper.Get<List<T_SC_MT_MEETING>>( RedisKeyConst.CACHE_SC_MT_MEETING )
                                       where ( item1.STATUS == ( int )PFStandardStatus.INIT )
                                       select item1).ToList();
                // One row per meeting still in INIT.
                T_SC_MT_MEETING7.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // Status text is read from PFStandardStatus, matching the filter enum.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( PFStandardStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [8、会议管理（会议纪要）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Minutes are open while in PFStandardStatus.INIT. They have no display name of
                // their own, so the linked meeting's name is used.
                var T_SC_MT_MEETING_MINUTES8 = (from item1 in RedisHelper.Get<List<T_SC_MT_MEETING_MINUTES>>( RedisKeyConst.CACHE_SC_MT_MEETING_MINUTES )
                                               where ( item1.STATUS == ( int )PFStandardStatus.INIT )
                                               select item1).ToList();
                // One row per minutes record still in INIT.
                T_SC_MT_MEETING_MINUTES8.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    // NAME is null if the cached minutes record has no Nav_Meeting loaded.
                    unFinishInfo.NAME = t.Nav_Meeting?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( PFStandardStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [9、会议管理（隐患排查分析）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Same cached list and filter as block 8. Each open minutes record is therefore
                // added again.
                var T_SC_MT_MEETING_MINUTES9 = (from item1 in RedisHelper.Get<List<T_SC_MT_MEETING_MINUTES>>( RedisKeyConst.CACHE_SC_MT_MEETING_MINUTES )
                                                where ( item1.STATUS == ( int )PFStandardStatus.INIT )
                                                select item1).ToList();
                // Mapping matches block 8, including the meeting name taken through Nav_Meeting.
                T_SC_MT_MEETING_MINUTES9.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.Nav_Meeting?.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( PFStandardStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            #region [10、安全调查（安全调查事由）]
            {
                //用户信息
                var userInfo = RedisHelper.Get<List<T_FM_USER>>( RedisKeyConst.CACHE_USER ).Where( m => m.STATUS == ( int )BaseDataFormStatus.VALID ).ToList();
                // Safety surveys count as open in either the 填写 or the 发起 state of
                // SESafeSurveyStatus.
                var T_SE_SAFE_SURVEY10 = (from item1 in RedisHelper.Get<List<T_SE_SAFE_SURVEY>>( RedisKeyConst.CACHE_SE_SAFE_SURVEY )
                                        where ( item1.STATUS == ( int )SESafeSurveyStatus.填写 || item1.STATUS == ( int )SESafeSurveyStatus.发起 )
                                        select item1).ToList();
                // One row per open survey, labelled with the survey's NAME.
                T_SE_SAFE_SURVEY10.ForEach( t => {
                    UnFinishInfo unFinishInfo = new UnFinishInfo();
                    unFinishInfo.NAME = t.NAME;
                    unFinishInfo.CREATE_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.NAME;
                    unFinishInfo.DEPARTMENT_NAME = userInfo.FirstOrDefault( m => m.ID == t.CREATER_ID )?.Nav_Department?.NAME;
                    unFinishInfo.CREATE_TIME = t.CREATE_TIME;
                    // Status text is the SESafeSurveyStatus member name, so it is one of the two
                    // filtered names.
                    unFinishInfo.STATUS_NAME = Enum.GetName( typeof( SESafeSurveyStatus ), t.STATUS );
                    formAnalysis.Add( unFinishInfo );
                } );
            }
            #endregion

            // Hands back rows from all ten blocks in the order they were appended.
            return formAnalysis;
        }
    }

}
