/*
 * Watches a data-collection heartbeat and removes data channels together with their OAuth client
 * registration. Judge reads the last connect time from Redis. Once it is more than UnConnectTime
 * minutes old, it queues an SMS-style notice to the organisation's configured phone, spacing
 * notices NoticTime minutes apart and capping them at NoticCount, with the time and count of
 * notices kept in Redis. JobDelete looks up the channel's external connection string, finds the
 * matching client in a PostgreSQL OAuth store through QueryClient, and deletes that client's rows.
 * It then deletes the channel and its local scope rows in one commit.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Api.Redis;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/Connect")]
    public class ConnectController : AuthorizeApiController<T_PF_DATA_CHANNEL>
    {
        /// <summary>
        /// 中断截至时间(分钟)
        /// </summary>
        public int UnConnectTime = 30;

        /// <summary>
        /// 通知延迟时间(分钟)
        /// </summary>
        public int NoticTime = 30;

        /// <summary>
        /// 通知次数
        /// </summary>
        public int NoticCount = 3;


        [HttpPost]
        [Route("Judge")]
        public JsonActionResult<bool> Judge([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var lastDate = CsRedisManager.StringGet<string>("Last_ConnetTime");
                // If no connect time has been recorded, the method returns false and sends
                // nothing.
                if (string.IsNullOrEmpty(lastDate))
                    return false;
                // With UnConnectTime 30, a last connect at 10:00 counts as interrupted once the
                // clock passes 10:30.
                var time = DateTime.Parse(lastDate);
                //判断是否大于截至时间
                if (time.AddMinutes(UnConnectTime) < DateTime.Now)
                {
                    //判断是否大于上次通知时间N+N分钟
                    var nDate = CsRedisManager.StringGet<string>("Last_NoticeTime");
                    // An absent Last_NoticeTime is treated as long past, so the first notice can
                    // go out.
                    if (string.IsNullOrEmpty(nDate))
                        nDate = DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
                    // With NoticTime 30 and the last notice at 10:35, the next notice cannot go
                    // out before 11:05.
                    if (DateTime.Parse(nDate).AddMinutes(NoticTime) < DateTime.Now)
                    {
                        // The notice count is capped at NoticCount (3). Judge only increments it.
                        var count = CsRedisManager.StringGet<int>("Last_NoticeCount");
                        if (count < NoticCount)
                        {
                            // The notice time and count are written before the config lookup, so
                            // they advance even when no phone number is configured.
                            CsRedisManager.StringSet("Last_NoticeTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), -1);//-1为不过期
                            T_FM_BASE_CONFIG baseConfig;
                            count += 1;//次数+1
                            CsRedisManager.StringSet("Last_NoticeCount", count, -1);//-1为不过期
                            // The base config is looked up for the organisation that sent the
                            // request.
                            baseConfig = GetEntity<T_FM_BASE_CONFIG>(i => i.ORG_ID == filter.OrgId);
                            // A notice is only queued when the config has a phone number.
                            if (!string.IsNullOrEmpty(baseConfig.TEL))
                            {
                                // The notice is left in WAIT status with TRYCOUNT 3. Its message
                                // carries the system name and the time the connection was last
                                // seen.
                                var noticeEntity = new T_FM_NOTICE()
                                {
                                    ID = Guid.NewGuid(),
                                    MESSAGE = $"[{baseConfig.SYS_NAME}]系统数据采集已中断，中断时间:{time.ToString("yyyy-MM-dd HH:mm:ss")}",
                                    NOTICE_TYPE = 0,
                                    ORG_ID = baseConfig.ORG_ID,
                                    TRYCOUNT = 3,//尝试发送调用3次
                                    TEL = baseConfig.TEL,
                                    NOTICE_STATUS = FMNoticeStatus.WAIT,
                                    Message_TYPE=2
                                };
                                AddEntity(noticeEntity);
                            }
                        }
                    }
                }

                // Once a connect time exists, the result is true whether or not a notice was
                // queued.
                return true;
            });
        }

        /// <summary>
        /// 删除任务，相当于删除终端
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("JobDelete")]
        public JsonActionResult<bool> JobDelete(string id)
        {
            return SafeExecute(() =>
            {

                var entity = GetEntity<T_PF_DATA_CHANNEL>(id);
                if (entity == null)
                    ThrowError("20002");
                IExtConnConfigService extConfigSrv = ServiceLocator.Instance.GetService<IExtConnConfigService>();
                // The org's "D001" parameters come from the external connection config. A channel
                // without ORG_ID is looked up under Guid.Empty, and the "Conn" entry is used as
                // the PostgreSQL connection string.
                var dic = extConfigSrv.GetConfigParam(entity.ORG_ID ?? Guid.Empty, "D001");
                if (dic == null)
                    ThrowError("20002");
                var connStr = dic["Conn"];
                if (string.IsNullOrEmpty(connStr))
                    ThrowError("20002");

                DbConnection dbConn = InitDbConnection(DataBaseType.PostgreSQL, connStr);

                #region OAUTH2
                //修改授权信息
                string sql = "SELECT \"Id\", \"Enabled\", \"ClientId\", \"ClientName\"  FROM public.\"Clients\" where  \"ClientId\"=@clientId";
                var appIdParam = dbConn.CreateCommand().CreateParameter();
                appIdParam.ParameterName = "clientId";
                // A null APP_ID is bound as DBNull, so the query matches no client and the OAuth
                // deletes are skipped.
                appIdParam.Value = (object)entity.APP_ID ?? DBNull.Value;
                bool queryIsUpdata;
                int queryClientId;
                // QueryClient reports whether a Clients row matched and returns its numeric Id for
                // the deletes below.
                QueryClient(dbConn, sql, new DbParameter[] { appIdParam }, out queryIsUpdata, out queryClientId);
                if (queryIsUpdata)
                {
                    string clientDeleteSql = $"delete from \"Clients\" where \"Id\"='{queryClientId}'";
                    string clientScopesDeleteSql = $"DELETE  FROM  \"ClientScopes\" WHERE \"ClientId\"='{queryClientId}'";
                    string clientSecretsDeleteSql = $"delete from \"ClientSecrets\"  where \"ClientId\"='{queryClientId}'";
                    string clientGrantTypesDeleteSql = $"delete from \"ClientGrantTypes\" where \"ClientId\"='{queryClientId}'";

                    // The rows keyed by the client Id in ClientScopes, ClientSecrets and
                    // ClientGrantTypes are deleted first, and the Clients row last. Only that
                    // final call passes true as its last argument.
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL,dbConn, CommandType.Text, clientScopesDeleteSql, null, false);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, clientSecretsDeleteSql, null, false);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, clientGrantTypesDeleteSql, null, false);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, clientDeleteSql, null, true);
                }
                #endregion
                // The channel's local scope rows and the channel itself are removed in one commit,
                // after the external deletes.
                UnifiedCommit(() => {
                    this.DeleteEntityNoCommit<T_PF_CLIENT_SCOPES>(i => i.DATA_CHANNEL_ID == entity.ID);

                    DeleteEntityNoCommit<T_PF_DATA_CHANNEL>(id);
                });

                return true;
            });
        }

        /// <summary>
        /// Sets isUpdate to true and clientId to the first column for each row read, so the last
        /// row read wins. If no row is read, the outputs are false and 0.
        /// </summary>
        private void QueryClient(DbConnection dbConn, string sql, DbParameter[] parameters, out bool isUpdate,out int clientId)
        {
            bool update = false;
            int id = 0;
            ExecuteReaderPageByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sql, parameters, 0, 1, reader =>
            {
                while (reader.Read())
                {
                    update = true;
                    // Convert.ToInt32 turns the Id column, whatever its provider type, into an
                    // int.
                    id = Convert.ToInt32(reader.GetValue(0));
                }
            }, false);
            isUpdate = update;
            clientId = id;
        }
    }
}
