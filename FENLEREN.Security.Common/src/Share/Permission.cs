/*
 * Holds one permission as a serializable value fixed at construction, taking the same six fields
 * that UserPermissionTableBase's row reader exposes. Of these, only PermissionName and the granted
 * flag can be read back.
 */
namespace FENLEREN.Security.Common.Share
{
    using System;

    [Serializable]
    public class Permission
    {
        private readonly long _id;
        private readonly string _permissionName;
        private readonly bool _isGranted;
        private readonly string _caption;
        private readonly string _expression;
        private readonly string _exprLanguage;

        public Permission(long id, string permissionName, bool isGranted, string caption, string expression, string exprLanguage)
        {
            _id = id;
            _permissionName = permissionName;
            _isGranted = isGranted;
            _caption = caption;
            _expression = expression;
            _exprLanguage = exprLanguage;
        }

        public string PermissionName
        {
            get { return _permissionName; }
        }

        /// <summary>
        /// Returns the isGranted constructor argument unchanged.
        /// </summary>
        public bool Authorized
        {
            get { return _isGranted; }
        }
    }
}
