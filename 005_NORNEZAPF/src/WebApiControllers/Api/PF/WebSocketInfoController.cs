/*
 * Endpoints for WebSocket and data-channel administration. ConcurrencyNum reports how many clients
 * this process currently holds in WebSocketServiceHelper.ClintInfos. JobDelete removes a data
 * channel. It reads the organization's external connection config, and if a matching client exists
 * in that PostgreSQL identity store, it deletes the client and its scopes, secrets and grant
 * types. Then, in one commit, it deletes the channel's local client-scope rows and the channel
 * itself. QueryClient and CreateParameter support the client lookup.
 */
using System;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.BaseData.Domain.ApiModel;
using System.Data.Common;
using System.Data;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// WebSocket连接信息
    /// </summary>
    [Route("api/PF/WebSocketInfo")]
    public class WebSocketInfoController : AuthorizeApiController<T_PF_DATA_CHANNEL>
    {
        /// <summary>
        /// 查询websocket连接数量
        /// </summary>
        [HttpPost, Route("ConcurrencyNum")]
        public JsonActionResult<int> ConcurrencyNum([FromBody] KeywordFilter filter) => this.SafeExecute(() =>
        {
            // The count is of in-memory connections in this process only, and the filter is not
            // used.
            return WebSocketServiceHelper.ClintInfos.Count;
        }, 0);

        /// <summary>
        /// 数据通道删除
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("JobDelete")]
        public JsonActionResult<bool> JobDelete(string id) => this.SafeExecute(() => 
        {
            // The id loads the channel, which supplies both the organization and the APP_ID used
            // below.
            var data = this.GetEntity<T_PF_DATA_CHANNEL>(id);
            if (data == null)
                this.ThrowError("20002");
            var service = NORNEZA.Infrastructure.Api.ServiceLocator.Instance.GetService<IExtConnConfigService>();
            var connConfigService = service as IExtConnConfigService;
            // A channel without an organization looks up the config under Guid.Empty. "D001"
            // selects the config entry whose "Conn" value holds the PostgreSQL connection string.
            var connConfig = connConfigService.GetConfigParam(data.ORG_ID ?? Guid.Empty, "D001");
            if (connConfig == null)
                this.ThrowError("20002");
            var connectString = connConfig["Conn"];
            if (string.IsNullOrEmpty(connectString))
                this.ThrowError("20002");
            // All the identity-store statements below run on this one connection.
            var dbConn = this.InitDbConnection(DataBaseType.PostgreSQL, connectString);
            #region 删除应用授权
            var sql = "SELECT \"Id\", \"Enabled\", \"ClientId\", \"ClientName\"  FROM public.\"Clients\" where  \"ClientId\"=@ClientId";
            var isUpdate = false;
            var clientId = 0;
            // The client ID is sent as a parameter, and a null APP_ID becomes an empty string,
            // which matches no client.
            var parameters = new[] { CreateParameter(dbConn, "@ClientId", data.APP_ID ?? string.Empty) };
            QueryClient(dbConn, sql, parameters, out isUpdate, out clientId);
            // The deletes run only when a Clients row was found.
            if (isUpdate)
            {
                var sqlApp = $"delete from \"Clients\" where \"Id\"='{clientId}'";

                var sqlApp2 = $"DELETE  FROM  \"ClientScopes\" WHERE \"ClientId\"='{clientId}'";
                var sqlApp3 = $"delete from \"ClientSecrets\"  where \"ClientId\"='{clientId}'";
                var sqlApp4 = $"delete from \"ClientGrantTypes\" where \"ClientId\"='{clientId}'";

                // Scopes, secrets and grant types are deleted before the Clients row they refer
                // to, so foreign keys on ClientId don't block the final delete.
                this.ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sqlApp2, null, false);
                this.ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sqlApp3, null, false);
                this.ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sqlApp4, null, false);
                this.ExecuteNonQueryByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sqlApp, null, true);

            }
            #endregion

            // Both local deletes share one commit, so the channel and its client-scope rows go
            // together. The PostgreSQL deletes above have already run and are not part of this
            // commit.
            this.UnifiedCommit(() =>
            { this.DeleteEntityNoCommit<T_PF_CLIENT_SCOPES>(i => i.DATA_CHANNEL_ID == data.ID); this.DeleteEntityNoCommit<T_PF_DATA_CHANNEL>(id) ; });
            return true;

        }, 0);

        private static DbParameter CreateParameter(DbConnection dbConn, string name, object value)
        {
            // The command only serves to create a parameter of the connection's provider type. The
            // parameter is returned for use with another command after the command is disposed.
            using (var command = dbConn.CreateCommand())
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value;
                return parameter;
            }
        }

        private void QueryClient(DbConnection dbConn, string sql, DbParameter[] parameters, out bool isUpdate, out int clientId)
        {
            // Locals collect the result because a lambda cannot capture out parameters. They are
            // copied out after the reader finishes.
            bool update = false;
            int id = 0;
            ExecuteReaderPageByConn(DataBaseType.PostgreSQL, dbConn, CommandType.Text, sql, parameters, 0, 1, reader =>
            {
                // Each row read sets the flag and takes column 0, the Id. If several rows came
                // back, the last one's Id would win.
                while (reader.Read())
                {
                    update = true;
                    id = Convert.ToInt32(reader.GetValue(0));
                }
            }, false);
            // With no row, isUpdate is false and clientId stays 0.
            isUpdate = update;
            clientId = id;
        }
    }
}
