/*
 * Server side of authentication. It checks a user name and password against the user table through
 * UserBLL, then builds a User with its roles and permissions, creates a session and stores the
 * User there. The Login overloads place the credentials, and optionally the system connection, in
 * named Context slots while they authenticate. Authenticate records the matched user's ID in
 * theUserID, and BuildCatalog reads it. So a successful Authenticate must come first on the same
 * instance. Deriving from MarshalByRefObject lets the object be used by reference across
 * application domains.
 */
namespace FENLEREN.Security.Common
{
    using System;
    using System.Data;
    using FENLEREN.Data;
    using FENLEREN.Infra.Contexts;
    using FENLEREN.Security.BizLogicLayer;
    using FENLEREN.Security.Cryptography;
    using FENLEREN.Security.Data.Base;
    using FENLEREN.Security.Common.Share;
    using FENLEREN.Infra.Common.Utils;
    using Encryption;
    using System.Net;
    using FENLEREN.Infra.UI.Messages;

    public class SecurityServer : MarshalByRefObject
    {
        /// <summary>
        /// Set only by a successful Authenticate; BuildCatalog queries every table by this value.
        /// </summary>
        private long theUserID;

        #region Public Methods

        public SecurityServer()
        {
        }

        /// <summary>
        /// Two-argument overloads default to Persian messages.
        /// </summary>
        public BooleanResult Authenticate(string userName, string password)
        {
            return Authenticate(userName, password, UILanguageType.Persian);
        }

        /// <summary>
        /// Returns true only when a request to a fixed address gets a response within timeoutMs
        /// (10000 ms by default). Any exception gives false, including a timeout, an error status
        /// raised as WebException, or a failed name lookup.
        /// </summary>
        public static bool CheckForInternetConnection(int timeoutMs = 10000, string url = null)
        {
            try
            {
                var _urlToCheck =   "https://service.example/";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_urlToCheck);
                request.KeepAlive = false;
                request.Timeout = timeoutMs;
                using (var response = (HttpWebResponse)request.GetResponse())
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Steps: load users by name, run the connectivity-gated check, then require a match on the
        /// stored password hash, then require IsActive. Each failure returns a message in the
        /// requested language; success stores the user's ID.
        /// </summary>
        public BooleanResult Authenticate(string userName, string password, UILanguageType uiType)
        {
            string message = string.Empty;
            Criteria criteria = Criteria.EqualCriteria(UserTableBase.Name.ColumnName, userName);
            UserBLL bll = new UserBLL();

            DataSet users = null;
            try
            {
                // A failed query is reported as a failed result carrying the exception message
                // rather than thrown.
                users = bll.GetByCriteria(criteria);
            }
            catch (Exception ex)
            {
                return new BooleanResult(false, ex.Message);
            }

            // CryptService.Check runs only when the connectivity check succeeds; offline, x is
            // empty and this step is skipped. A non-empty x rejects the login with that text in
            // both languages, before any user data is examined.
            string x= CheckForInternetConnection() ? new CryptService().Check():string.Empty;
            if (!string.IsNullOrEmpty(x))
            {
                if (uiType == UILanguageType.Persian)
                    message = x;
                else
                    message = x;

                return new BooleanResult(false, message);
            }
            else if (users != null && users.Tables.Count > 0 && users.Tables[UserTableBase.DataTableName].Rows.Count > 0)
            {
                // The entered password is hashed with GetMd5Hash and compared as a plain string
                // with the stored Password of the first matching row. The stored value must
                // therefore use the same hash formatting.
                password = CryptoServiceProvider.GetMd5Hash(password);
                string dbpassword = (string)users.Tables[UserTableBase.DataTableName].Rows[0][UserTableBase.Password.ColumnName];
                if (dbpassword != password)
                {
                    if (uiType == UILanguageType.Persian)
                        message = "رمز عبور صحيح نمي باشد. لطفا مجددا رمز عبور را وارد کنيد";

                    else
                        message = "Password isn't correct.Please enter the password again";
                    return new BooleanResult(false, message);
                }
                else if (!(bool)users.Tables[UserTableBase.DataTableName].Rows[0][UserTableBase.IsActive.ColumnName])
                {
                    // Reached only after the password matched, so a wrong password on an inactive
                    // account reports the password error instead.
                    if (uiType == UILanguageType.Persian)
                        message = " در حال حاضر اين کاربر غير فعال مي باشد. لطفا با مدير سيستم تماس بگيريد";
                    else
                        message = "Username is inactive.Please contact to system administrator";

                    return new BooleanResult(false, message);
                }
                else
                {
                    // Stores the ID for the BuildCatalog call that Login makes next on this
                    // instance.
                    theUserID = (long)users.Tables[UserTableBase.DataTableName].Rows[0][UserTableBase.ID.ColumnName];
                    return new BooleanResult(true);
                }
            }
            else
            {
                // Also covers a result with no tables at all, as well as a name with no rows.
                if (uiType == UILanguageType.Persian)
                    message = "اين کاربر در سيستم تعريف نشده است. لطفا نام کاربر را چک نمائيد";
                else
                    message = "Username Undefined.Please check your username";

                return new BooleanResult(false, message);
            }

        }

        public MethodResult Login(string userName, string password)
        {
            return Login(userName, password, UILanguageType.Persian);
        }
        
        /// <summary>
        /// Exposes the credentials in the USER_NAME and PASSWORD context slots while it
        /// authenticates, then frees them, whether or not it succeeded. On success it builds the
        /// User and opens its session.
        /// </summary>
        public MethodResult Login(string userName, string password, UILanguageType uiType)
        {
            Share.User catalog = null;
            Context.SetData("USER_NAME", new LocalContextData(userName));
            Context.SetData("PASSWORD", new LocalContextData(password));
            BooleanResult authenticateStatus = this.Authenticate(userName, password,uiType);
            // BooleanResult is compared with true, so it converts to bool here.
            if (authenticateStatus == true)
            {
                catalog = this.BuildCatalog(password);
                this.InitiateSecurityContext(catalog);
            }

            Context.FreeNamedDataSlot("USER_NAME");
            Context.FreeNamedDataSlot("PASSWORD");

            // Catalog stays null on failure; clients treat null as a rejected login and show the
            // message.
            return new MethodResult(catalog, authenticateStatus.Message);
        }

        public MethodResult Login(string userName, string password, string currentSysConnection)
        {
            return Login(userName, password, currentSysConnection, UILanguageType.Persian);
        }

        /// <summary>
        /// Same as the three-argument Login, plus a CURRENT_SYS_CONNECTION slot. On success it also
        /// stores the connection string in the session.
        /// </summary>
        public MethodResult Login(string userName, string password, string currentSysConnection, UILanguageType uiType)
        {
            Share.User catalog = null;
            Context.SetData("USER_NAME", new LocalContextData(userName));
            Context.SetData("PASSWORD", new LocalContextData(password));
            Context.SetData("CURRENT_SYS_CONNECTION", new LocalContextData(currentSysConnection));

            BooleanResult authenticateStatus = this.Authenticate(userName, password,uiType);
            if (authenticateStatus == true)
            {
                catalog = this.BuildCatalog(password);
                this.InitiateSecurityContext(catalog);
                this.InitiateConnectionContext(currentSysConnection);
            }

            Context.FreeNamedDataSlot("USER_NAME");
            Context.FreeNamedDataSlot("PASSWORD");
            Context.FreeNamedDataSlot("CURRENT_SYS_CONNECTION");

            return new MethodResult(catalog, authenticateStatus.Message);
        }

        /// <summary>
        /// Ends the current session.
        /// </summary>
        public void Logout()
        {
            Session.Current.Abandon();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Merges the user, user-role and user-permission rows for theUserID into one DataSet, so
        /// each lands in its own named table. It then builds a User from the first user row and
        /// adds one Permission per permission row and one Role per role row. The password stored on
        /// the User is the argument as Login received it, not the hash computed in Authenticate.
        /// </summary>
        private Share.User BuildCatalog(string password)
        {
            DataSet catalog = new DataSet();
            Criteria criteria = null;

                criteria = Criteria.EqualCriteria(UserTableBase.ID.ColumnName, theUserID);
                UserBLL userBLL = new UserBLL();
                catalog.Merge(userBLL.GetByCriteria(criteria));
                criteria = Criteria.EqualCriteria(UserRoleTableBase.UserID.ColumnName, theUserID);
                UserRoleBLL userRoleBLL = new UserRoleBLL();
                catalog.Merge(userRoleBLL.GetByCriteria(criteria));
                criteria = Criteria.EqualCriteria(UserPermissionTableBase.UserID.ColumnName, theUserID);
                UserPermissionBLL userPermissionBLL = new UserPermissionBLL();
                catalog.Merge(userPermissionBLL.GetByCriteria(criteria));

            // Rows[0] exists here because Login only calls this after Authenticate found the user
            // and set theUserID.
            UserTableBase.UserDataRowBase userRow = new UserTableBase.UserDataRowBase(catalog.Tables[UserTableBase.DataTableName].Rows[0]);
            Share.User user = new Share.User(userRow.ID, userRow.Name, password, userRow.FirstName, userRow.LastName, userRow.Email);
            foreach (DataRow dr in catalog.Tables[UserPermissionTableBase.DataTableName].Rows)
            {
                UserPermissionTableBase.UserPermissionDataRowBase userPermissionRow = new UserPermissionTableBase.UserPermissionDataRowBase(dr);
                user.Permissions.Add(new Permission(userPermissionRow.ID, userPermissionRow.PermissionName, userPermissionRow.IsGranted, userPermissionRow.Caption, userPermissionRow.Expression,userPermissionRow.ExprLanguage));
            }
            foreach (DataRow dr in catalog.Tables[UserRoleTableBase.DataTableName].Rows)
            {
                UserRoleTableBase.UserRoleDataRowBase userRoleRow = new UserRoleTableBase.UserRoleDataRowBase(dr);
                user.Roles.Add(new Role(userRoleRow.ID, userRoleRow.RoleName, userRoleRow.RoleCaption));
            }
            return user;
        }

        /// <summary>
        /// Writes the new session ID onto the User before storing it, so the client receives the ID
        /// and can lease the same session. Unlike the client, this adds the key every time without
        /// checking.
        /// </summary>
        private void InitiateSecurityContext(FENLEREN.Security.Common.Share.User catalog)
        {
                catalog.SessionID = SessionManager.CreateSession();
                Session.Current.Add("SECURITY_INFO");
                Session.Current["SECURITY_INFO"] = catalog;
        }

        /// <summary>
        /// Records the system connection string under CONNECTION_INFO in the newly created session.
        /// </summary>
        private void InitiateConnectionContext(string connectionInfo)
        {
            Session.Current.Add("CONNECTION_INFO");
            Session.Current["CONNECTION_INFO"] = connectionInfo;
        }

        #endregion

    }
}
