/*
 * Creates or updates an external client record for a data channel in a PostgreSQL database, then
 * saves the channel and its scope links locally. The database is found through the organisation's
 * connection config. JoinAdd looks the client up by APP_ID with QueryClient, inserts it if it is
 * missing, then rewrites its row, scopes and secret. JobDelete removes those same external rows
 * and then the local records. Both endpoints share the config lookup and build every parameter
 * through CreateParameter, and in both the external statements run before the local UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities;
using NORNEZA.Utility;
using IdentityModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;


namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    [Route("api/PF/DataChannel")]
    public class DataChannelController : AuthorizeApiController<T_PF_DATA_CHANNEL>
    {

        #region 对象操作

        /// <summary>
        /// 接入应用添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("JoinAdd")]
        public JsonActionResult<bool> JoinAdd([FromBody] T_PF_DATA_CHANNEL data)
        {

            return SafeExecute(() =>
            {
                //基础信息
                var service = ServiceLocator.Instance.GetService<IExtConnConfigService>();

                // An ORG_ID of null is looked up as Guid.Empty. A missing config or an empty
                // "Conn" entry stops the call through ThrowError before any database work.
                var param = service.GetConfigParam(data.ORG_ID ?? Guid.Empty, "D001");
                if (param == null) ThrowError("20002");
                string pconn = param["Conn"];
                if (string.IsNullOrEmpty(pconn))
                    ThrowError("20002");

                //授权服务
                var conn = InitDbConnection(DataBaseType.PostgreSQL, pconn);

                // ENABLE_STATUS 0 maps to enabled, and any other value, such as 1, maps to
                // disabled.
                var bEnable = data.ENABLE_STATUS == 0 ? true : false;
                string sql = "SELECT \"Id\", \"Enabled\", \"ClientId\", \"ClientName\"  FROM public.\"Clients\" where  \"ClientId\"=@appId"; //查询是否存在
                bool bIsUpdate;
                int iClientId;
                // bIsUpdate tells whether a client with this APP_ID already exists, and iClientId
                // is its numeric Id, or 0 when no row is found.
                QueryClient(conn, sql, new[] { CreateParameter(conn, "@appId", data.APP_ID) }, out bIsUpdate, out iClientId);
                string s_eClientUp = "", s_eClientInsert = "", s_eScopeDelete = "", s_eClientSecret = "";
                // bInsert keeps the original "did not exist" result, because bIsUpdate is
                // overwritten by the second lookup after the insert.
                bool bInsert = !bIsUpdate;

                //先录入基本信息判断，插入还是修改
                if (!bIsUpdate)
                {
                    // The bEnable and LIFE_TIME values are written into the SQL text, while the
                    // app id and name are passed as the @appId and @name parameters.
                    s_eClientUp = $"INSERT INTO \"Clients\"(\"Enabled\",\"ClientId\",\"ClientName\",\"ProtocolType\"," +
                                                $"\"RequireClientSecret\",\"AllowRememberConsent\",\"AlwaysIncludeUserClaimsInIdToken\"," +
                                                $"\"RequirePkce\",\"AllowPlainTextPkce\",\"AllowAccessTokensViaBrowser\"," +
                                                $"\"BackChannelLogoutSessionRequired\",\"AllowOfflineAccess\",\"IdentityTokenLifetime\"," +
                                                $"\"AccessTokenLifetime\",\"AuthorizationCodeLifetime\",\"ConsentLifetime\"," +
                                                $"\"AbsoluteRefreshTokenLifetime\",\"SlidingRefreshTokenLifetime\",\"RefreshTokenUsage\"," +
                                                $"\"UpdateAccessTokenClaimsOnRefresh\",\"RefreshTokenExpiration\",\"AccessTokenType\"," +
                                                $"\"EnableLocalLogin\",\"IncludeJwtId\",\"AlwaysSendClientClaims\"," +
                                                $"\"ClientClaimsPrefix\",\"PairWiseSubjectSalt\",\"DeviceCodeLifetime\"," +
                                                $"\"NonEditable\",\"RequireConsent\",\"FrontChannelLogoutSessionRequired\",\"Created\")" +
                                $" VALUES ({bEnable},@appId,@name,'oidc'," +
                                $"true,true,false," +
                                $"false,false,false," +
                                $"true,true,{300},{data.LIFE_TIME},{300},null," +
                                $"{2592000},{1296000},1," +
                                $"false,1,0," +
                                $"true,false,false," +
                                $"'client_',null,300," +
                                $"false,true,true,'{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}')";
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eClientUp,
                        new[] { CreateParameter(conn, "@appId", data.APP_ID), CreateParameter(conn, "@name", data.NAME) });
                    // Re-reading after the insert fetches the Id that the database generated.
                    // Every later statement keys on iClientId, which would otherwise still be 0.
                    QueryClient(conn, sql, new[] { CreateParameter(conn, "@appId", data.APP_ID) }, out bIsUpdate, out iClientId);
                }
                // This update runs for new and existing clients alike, so a freshly inserted row
                // is written again with the same enable flag, lifetime and name.
                s_eClientUp = $"update \"Clients\" set \"Enabled\"={bEnable},\"ClientId\"=@appId," +
                              $"\"AccessTokenLifetime\"={data.LIFE_TIME}, \"ClientName\"=@name where \"Id\"='{iClientId}'";
                // The scopes are detached from data so that the entity update does not carry them.
                // They are saved by the separate batch save below.
                var clientScops = data.Nav_ClientScopes;
                data.Nav_ClientScopes = null;
                var filter = new BaseFilter();
                filter.IgnoreOrgRule = true;
                // Scopes are replaced as a whole: all existing rows for the client are deleted,
                // and only the non-deleted incoming ones are inserted again.
                s_eScopeDelete = $"DELETE  FROM  \"ClientScopes\" WHERE \"ClientId\"='{iClientId}'";
                var scopeParameters = new List<DbParameter>();
                // When the list is null or every entry is marked deleted, s_eClientInsert stays
                // empty, no insert runs, and the client ends up with no scopes.
                if (clientScops != null && clientScops.Count(i => !i.IS_DELETED) > 0)
                {
                    var sopesId = clientScops.Select(i => i.SCOPE_ID).ToArray();
                    var scopes = this.GetEntities<T_PF_SCOPES>(x => sopesId.Contains(x.ID), filter);
                    s_eClientInsert = $"INSERT INTO  \"ClientScopes\"(\"ClientId\",\"Scope\")  VALUES ";
                    foreach (var s in clientScops.Where(i => !i.IS_DELETED))
                    {
                        // Only the kept scopes are linked to this channel's ID. Entries marked
                        // deleted still reach the batch save, but without this change.
                        s.DATA_CHANNEL_ID = data.ID;
                        T_PF_SCOPES  sp = scopes.FirstOrDefault(i => i.ID == s.SCOPE_ID);
                        // Each row gets its own numbered parameter taken from the current list
                        // size. For example, two scopes on client 7 give "( '7',@scope0),(
                        // '7',@scope1),", and the trailing comma is trimmed afterwards.
                        s_eClientInsert += $"( '{iClientId}',@scope{scopeParameters.Count}),";
                        scopeParameters.Add(CreateParameter(conn, "@scope" + scopeParameters.Count, sp.NAME));
                    }
                    s_eClientInsert = s_eClientInsert.Trim(',');
                }
                string s_eClientSecretFlag = "";
                if (!bInsert)
                {
                    // The secret is stored after hashing with IdentityModel's ToSha256, and an
                    // existing client only has its stored value replaced.
                    s_eClientSecret=$"update \"ClientSecrets\" set \"Value\"='{IdentityModel.StringExtensions.ToSha256(data.SECURITY_KEY)}' where \"ClientId\"='{iClientId}'";
                }else
                {
                    s_eClientSecret = $"INSERT INTO \"ClientSecrets\"(\"Value\",\"Type\",\"Created\",\"ClientId\") " +
                         $"VALUES('{IdentityModel.StringExtensions.ToSha256(data.SECURITY_KEY)}','SharedSecret','{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}','{iClientId}')";
                    // New clients also get a 'client_credentials' grant type row, while existing
                    // clients keep their current grant types unchanged.
                    s_eClientSecretFlag = $"INSERT INTO \"ClientGrantTypes\"(\"GrantType\",\"ClientId\") " +
                        $"VALUES('client_credentials','{iClientId}')";
                }

                // The statements run in this order: the client row, the scope delete, the scope
                // insert, the secret, and then the grant type for new clients only.
                ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eClientUp,
                    new[] { CreateParameter(conn, "@appId", data.APP_ID), CreateParameter(conn, "@name", data.NAME) });
                ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eScopeDelete);
                if(!string.IsNullOrEmpty(s_eClientInsert))
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eClientInsert, scopeParameters.ToArray());
                ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eClientSecret);
                if (bInsert)
                {
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eClientSecretFlag, null, true);
                }


                // The local channel and its scope links are written in one commit, after the
                // external statements have already run.
                UnifiedCommit(() =>
                {
                    base.UpdateEntityNoCommit(data);

                    base.BantchSaveEntityNoCommit(clientScops);
                });


                return true;
            });
        }
        /// <summary>
        /// Runs the lookup with the paging arguments 0 and 1 and reports whether any row came back.
        /// The loop keeps the first column of the last row read as the Id, and with no row the
        /// results are false and 0.
        /// </summary>
        private void QueryClient(DbConnection dbConn, string sql, DbParameter[] parameters, out bool isUpdate, out int clientId)
        {
            bool update = false;
            int id = 0;
            ExecuteReaderPageByConn(DataBaseType.PostgreSQL, dbConn, System.Data.CommandType.Text, sql, parameters, 0, 1, (DbDataReader reader) =>
            {
                while (reader.Read())
                {
                    update = true;
                    id = Convert.ToInt32(reader.GetValue(0));
                }

            });
            isUpdate = update;
            clientId = id;
        }
        private static DbParameter CreateParameter(DbConnection dbConn, string name, object value)
        {
            using (var command = dbConn.CreateCommand())
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                // A null value becomes DBNull.Value, so the provider sends SQL NULL instead of
                // leaving the parameter without a value.
                parameter.Value = value ?? DBNull.Value;
                return parameter;
            }
        }
        /// <summary>
        /// 接入应用删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("JobDelete")]
        public JsonActionResult<bool> JobDelete(string id)
        {
            return SafeExecute(() =>
            {
                //权限数据
                var data = this.GetEntity(id);
                // A missing local record stops the delete before the external database is touched.
                if (data == null) ThrowError("20002");
                //基础信息
                var service = ServiceLocator.Instance.GetService<IExtConnConfigService>();

                var param = service.GetConfigParam(data.ORG_ID ?? Guid.Empty, "D001");
                if (param == null) ThrowError("20002");
                string pconn = param["Conn"];
                if (string.IsNullOrEmpty(pconn))
                    ThrowError("20002");
                var conn = InitDbConnection(DataBaseType.PostgreSQL, pconn);
                var bEnable = data.ENABLE_STATUS == 0 ? true : false;
                string sql = "SELECT \"Id\", \"Enabled\", \"ClientId\", \"ClientName\"  FROM public.\"Clients\" where  \"ClientId\"=@appId";//查询是否存在
                bool bIsUpdate;
                int iClientId;
                QueryClient(conn, sql, new[] { CreateParameter(conn, "@appId", data.APP_ID) }, out bIsUpdate, out iClientId);
                // Child rows in scopes, secrets and grant types are deleted before the client row
                // itself. When no client exists for APP_ID, only the local records are removed.
                if (bIsUpdate)
                {
                    string s_eDel = $"delete from \"Clients\" where \"Id\"='{iClientId}'";
                    string s_eScopeDel = $"DELETE  FROM  \"ClientScopes\" WHERE \"ClientId\"='{iClientId}'";
                    string s_eSecretyDel = $"delete from \"ClientSecrets\"  where \"ClientId\"='{iClientId}'";
                    string s_eGrantTypesDel = $"delete from \"ClientGrantTypes\" where \"ClientId\"='{iClientId}'";

                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eScopeDel);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eSecretyDel);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eGrantTypesDel);
                    ExecuteNonQueryByConn(DataBaseType.PostgreSQL, conn, System.Data.CommandType.Text, s_eDel, null, true);
                }
                // Scope links that point at this channel are deleted together with the channel in
                // one commit.
                UnifiedCommit(() =>
                {
                    //删除clientscope
                    this.DeleteEntityNoCommit<T_PF_CLIENT_SCOPES>(i => i.DATA_CHANNEL_ID == data.ID);
                    this.DeleteEntityNoCommit(id);
                });

                return true;
            });
        }


        #endregion
    }
}
