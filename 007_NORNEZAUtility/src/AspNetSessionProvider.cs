/*
 * Builds the caller's session from request headers and serves it through both session interfaces.
 * The constructor reads the token, user, organization, department, mine type and data rule headers
 * once. It fills one SessionData only when a token and a real user id are present; otherwise every
 * getter yields null. GetSession returns this same object, so the provider and the session share
 * that one snapshot. Most setters discard their value, but RootOrgId, MineType and DataRule write
 * through when a session exists.
 */
using NORNEZA.Infrastructure.Api;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace NORNEZA.Utility
{
    public class AspNetSessionProvider : NORNEZA.Infrastructure.Core.ISession, NORNEZA.Infrastructure.Core.ISessionProvider
    {
        /// <summary>
        /// Stays null when headers are missing or unparsable; each getter then returns null through
        /// the ?. operator.
        /// </summary>
        private readonly SessionData sessionData;

        public AspNetSessionProvider()
        {
            try
            {
                // Strips the "Bearer " prefix so only the raw token text is checked for emptiness
                // below.
                string token = HttpContext.Current.Request.Headers["Authorization"].ToString().Replace("Bearer ", string.Empty);
                string userId = HttpContext.Current.Request.Headers["userid"].ToString();
                string userName = HttpContext.Current.Request.Headers["username"].ToString();
                string orgId = HttpContext.Current.Request.Headers["orgId"].ToString();
                string departmentId = HttpContext.Current.Request.Headers["departmentId"].ToString();
                string mineType = HttpContext.Current.Request.Headers["minetype"].ToString();
                // A header such as "a,b" becomes the array ["a","b"], which is stored as DataRule.
                var Datas = HttpContext.Current.Request.Headers["DataRule"].ToString()?.Split(',').ToArray();

                // The literal text "null" is treated as no mine type and becomes an empty string.
                if (mineType == "null")
                {
                    mineType = "";
                }
                // The literal "null" user id is rejected here, since new Guid would throw on it.
                if (!string.IsNullOrEmpty(token) && !string.IsNullOrEmpty(userId) && userId!= "null")
                {
                    Guid? orgGuid = null;
                    if (!string.IsNullOrEmpty(orgId))
                        orgGuid = new Guid(orgId);

                    var handler = new JwtSecurityTokenHandler();
                    // An empty or "null" department maps to Guid.Empty, so DepartmentID later
                    // returns Guid.Empty rather than null. A userId or orgId that isn't a Guid
                    // throws, and the empty catch then leaves sessionData null.
                    sessionData = new SessionData
                    {
                        UserId = new Guid(userId),
                        UserName = userName,
                        DepartmentId = (string.IsNullOrEmpty(departmentId) || departmentId=="null") ? Guid.Empty : new Guid(departmentId),
                        OrgId = orgGuid,
                        MineType = mineType,
                        DataRule= Datas
                    };
                }
            }
            catch
            {
            }
        }

        public NORNEZA.Infrastructure.Core.ISession GetSession()
        {
            return this;
        }

        public string UserId
        {
            get { return (sessionData?.UserId?.ToString()); }
            set { }
        }

        public Guid? UserID
        {
            get { if (string.IsNullOrEmpty(UserId)) return null; return Guid.Parse(UserId); }
            set { }
        }


        public string UserCode
        {
            get { return (sessionData?.UserCode); }
            set { }
        }

        public string UserName
        {
            get { return (sessionData?.UserName); }
            set { }
        }

        public string DepartmentId
        {
            get { return (sessionData?.DepartmentId?.ToString()); }
            set { }
        }

        public Guid? DepartmentID
        {
            get
            {
                if (string.IsNullOrEmpty(DepartmentId)) return null;
                return Guid.Parse(DepartmentId);
            }
            set { }
        }

        public Guid? OrgId
        {
            get { return sessionData?.OrgId; }
            set { }
        }

        public Guid? RootOrgId
        {
            get => sessionData?.RootOrgId;
            // This setter stores its value, but only into an existing session; with no session the
            // value is dropped.
            set { if (sessionData != null) sessionData.RootOrgId = value; }
        }

        public string MineType
        {
            get => sessionData?.MineType;
            set { if (sessionData != null) sessionData.MineType = value; }
        }

        public string[] DataRule
        {
            get => sessionData?.DataRule;
            set { if (sessionData != null) sessionData.DataRule = value; }
        }
    }
}
