/*
 * Client side of login and logout. It obtains a SecurityServer through Broker.CreateService and
 * asks it to authenticate. On success it leases the returned User's session ID and stores the User
 * under "SECURITY_INFO" in Session.Current. The overload that takes a system connection also
 * stores it under "CONNECTION_INFO". The dialog-based Login overloads show LoginForm instead,
 * passing the static selectedSystemName in and writing it back only on success. The chosen system
 * is therefore shared by every instance, and later dialogs are locked to it.
 */
namespace FENLEREN.Security.Common
{
    using System;
    using System.Configuration;
    using FENLEREN.Infra.Broker;
    using FENLEREN.Infra.Contexts;
    using FENLEREN.Infra.Common.Utils;

    public class SecurityClient
    {
        #region Property and Get Methods

        /// <summary>
        /// Static, so the system chosen at one successful dialog login carries over to every
        /// SecurityClient and to later dialogs.
        /// </summary>
        public static string selectedSystemName;

        /// <summary>
        /// Passed to every server call so that its messages come back in this language.
        /// </summary>
        private UILanguageType m_UiType = UILanguageType.Persian;

        public UILanguageType UiType
        {
            get
            {
                return m_UiType;
            }
            set
            {
                m_UiType = value;
            }
        }
        #endregion

        #region Public Methods
        
        public SecurityClient()
        {
        }

        public FENLEREN.Infra.Common.Utils.BooleanResult Authenticate(string userName, string password)
        {
            SecurityServer server = this.CreateService();
            return server.Authenticate(userName, password,m_UiType);
        }

        /// <summary>
        /// The server's MethodResult carries a User, or null on failure. The returned BooleanResult
        /// is true only when a User came back, and it carries the server's message either way.
        /// </summary>
        public FENLEREN.Infra.Common.Utils.BooleanResult Login(string userName, string password)
        {
            SecurityServer server = this.CreateService();
            MethodResult result = server.Login(userName, password, m_UiType);
            FENLEREN.Security.Common.Share.User catalog = (FENLEREN.Security.Common.Share.User)result.Result;
            if (catalog != null)
            {
                this.InitiateSecurityContext(catalog);
            }

            return new FENLEREN.Infra.Common.Utils.BooleanResult(catalog != null, result.Message);
        }

        public FENLEREN.Infra.Common.Utils.BooleanResult Login(string userName, string password, string currentSysConnection)
        {
            SecurityServer server = this.CreateService();
            MethodResult result = server.Login(userName, password, currentSysConnection, m_UiType);
            FENLEREN.Security.Common.Share.User catalog = (FENLEREN.Security.Common.Share.User)result.Result;
            if (catalog != null)
            {
                this.InitiateSecurityContext(catalog);
                // Only this overload records the system connection locally, mirroring the
                // server-side overload it calls.
                this.InitiateConnectionContext(currentSysConnection);
            }

            return new FENLEREN.Infra.Common.Utils.BooleanResult(catalog != null, result.Message);
        }

        /// <summary>
        /// UIType is assigned only for English because the form already defaults to Persian. On
        /// success the form's SelectedSystemName replaces the shared static value.
        /// </summary>
        public bool Login()
        {
            LoginForm loginForm = new LoginForm();
            if (m_UiType == FENLEREN.Infra.Common.Utils.UILanguageType.English)
                loginForm.UIType = m_UiType;
            loginForm.SelectedSystemName = selectedSystemName;
            loginForm.ShowDialog();

            if (loginForm.LoginSucceed)
                selectedSystemName = loginForm.SelectedSystemName;

            return loginForm.LoginSucceed;
        }

        public bool Login(ConnectionStringSettingsCollection connectionStrings)
        {
            // Same as the parameterless Login, except that the dialog lists the given connection
            // strings.
            LoginForm loginForm = new LoginForm(connectionStrings);
            if (m_UiType == FENLEREN.Infra.Common.Utils.UILanguageType.English)
                loginForm.UIType = m_UiType;
            loginForm.SelectedSystemName = selectedSystemName;
            loginForm.ShowDialog();

            if (loginForm.LoginSucceed)
                selectedSystemName = loginForm.SelectedSystemName;

            return loginForm.LoginSucceed;
        }

        /// <summary>
        /// Ends the session on the server first, then abandons the local session. Any exception
        /// from the local step is ignored.
        /// </summary>
        public void Logout()
        {
            SecurityServer server = this.CreateService();
            server.Logout();

            try
            {
                Session.Current.Abandon();
            }
            catch
            {
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Leases the session ID the server assigned during login, then stores the User. The key is
        /// added only when absent, so repeated logins reuse it.
        /// </summary>
        private void InitiateSecurityContext(FENLEREN.Security.Common.Share.User catalog)
        {
            SessionManager.LeaseSession(catalog.SessionID);
            if (!Session.Current.Contains("SECURITY_INFO"))
            {
                Session.Current.Add("SECURITY_INFO");
            }
            Session.Current["SECURITY_INFO"] = catalog;
        }

        private void InitiateConnectionContext(string connectionInfo)
        {
            if (!Session.Current.Contains("CONNECTION_INFO"))
            {
                Session.Current.Add("CONNECTION_INFO");
            }
            Session.Current["CONNECTION_INFO"] = connectionInfo;
        }

        /// <summary>
        /// Resolves the server object by assembly and type name through the Broker.
        /// </summary>
        private SecurityServer CreateService()
        {
            return (SecurityServer)Broker.CreateService("FENLEREN.Security.Common", "FENLEREN.Security.Common.SecurityServer");
        }

        /// <summary>
        /// An instance view of the static field, so setting it through one instance changes the
        /// value for all.
        /// </summary>
        public string SelectedSystemName
        {
            get
            {
                return selectedSystemName;
            }
            set
            {
                selectedSystemName = value;
            }
        }
        #endregion
    }
}
