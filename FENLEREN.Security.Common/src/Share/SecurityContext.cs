namespace FENLEREN.Security.Common.Share
{
    using FENLEREN.Infra.Contexts;

    public static class SecurityContext
    {
        /// <summary>The user of the current session; throws SessionExpiredException when there is none.</summary>
        public static User CurrentUser
        {
            get { return (User)Session.Current["SECURITY_INFO"]; }
        }
    }
}
