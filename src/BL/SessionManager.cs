using System.Collections.Specialized;
using System.Web;

namespace TradingBL
{
    public class UserInfo
    {
        public string MFConString { get; set; }
    }

    /// <summary>
    /// The signed-in user, kept in the ASP.NET session.
    /// </summary>
    public class LoggedinUser
    {
        public UserInfo UserInfo { get; set; }
        public string XPlazaGroupId { get; set; }
        public string UserId { get; set; }
        public string GroupId { get; set; }
        /// <summary>Comma-separated exchange codes that the user may trade on.</summary>
        public string UserMFExchangeId { get; set; }
        /// <summary>Comma-separated ACL ids that the user holds.</summary>
        public string ACLIds { get; set; }
    }

    public static class SessionManager
    {
        private const string LOGGEDIN_USER = "LoggedinUser";

        public static LoggedinUser GetLoggedinUser
        {
            get { return (LoggedinUser)HttpContext.Current.Session[LOGGEDIN_USER]; }
            set { HttpContext.Current.Session[LOGGEDIN_USER] = value; }
        }

        /// <summary>
        /// The pairs as a URL-encoded query string.
        /// </summary>
        public static string GetQueryString(NameValueCollection nvcValues)
        {
            NameValueCollection nvcQuery = HttpUtility.ParseQueryString(string.Empty);
            nvcQuery.Add(nvcValues);
            return nvcQuery.ToString();
        }
    }
}
