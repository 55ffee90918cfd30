namespace FENLEREN.Security.Common.Share
{
    using System;
    using System.Collections;

    /// <summary>
    /// A user's permissions by name. An empty name needs no permission; a name the user lacks is not authorized.
    /// </summary>
    [Serializable]
    public class PermissionCollection
    {
        private readonly Hashtable _permissions = new Hashtable();

        public void Add(Permission permission)
        {
            _permissions[permission.PermissionName] = permission;
        }

        public Permission this[string permissionName]
        {
            get
            {
                if (string.IsNullOrEmpty(permissionName))
                    return new Permission(0, permissionName, true, null, null, null);
                Permission permission = (Permission)_permissions[permissionName];
                return permission != null ? permission : new Permission(0, permissionName, false, null, null, null);
            }
        }

        /// <summary>
        /// With checkSession, the permission is read from the current session's user, so an ended
        /// session throws SessionExpiredException.
        /// </summary>
        public Permission this[string permissionName, bool checkSession]
        {
            get { return checkSession ? SecurityContext.CurrentUser.Permissions[permissionName] : this[permissionName]; }
        }
    }
}
