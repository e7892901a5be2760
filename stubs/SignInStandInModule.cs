// STAND-IN for sign-in, which this project does not rebuild. When the session holds no user, this module
// signs in the user that Web.config's appSettings StandInUser* name, where SessionManager.GetLoggedinUser
// reads it, so that the pages run as that user.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;
using TradingBL;

namespace Stubs
{
    public class SignInStandInModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.PostAcquireRequestState += SignIn;
        }

        public void Dispose()
        {
        }

        private static void SignIn(object sender, EventArgs e)
        {
            if (HttpContext.Current.Session == null || SessionManager.GetLoggedinUser != null)
            {
                return;
            }
            NameValueCollection nvcSettings = ConfigurationManager.AppSettings;
            SessionManager.GetLoggedinUser = new LoggedinUser
            {
                UserId = nvcSettings["StandInUserId"],
                GroupId = nvcSettings["StandInUserGroupId"],
                XPlazaGroupId = nvcSettings["StandInUserXPlazaGroupId"],
                UserMFExchangeId = nvcSettings["StandInUserMFExchangeId"],
                ACLIds = nvcSettings["StandInUserACLIds"],
                UserInfo = new UserInfo { MFConString = nvcSettings["StandInUserMFConString"] }
            };
        }
    }
}
