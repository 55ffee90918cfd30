/*
 * Holds one role as a serializable value fixed at construction, taking the id, name and caption
 * that UserRoleTableBase's row reader exposes; only RoleName can be read back.
 */
namespace FENLEREN.Security.Common.Share
{
    using System;

    [Serializable]
    public class Role
    {
        private readonly long _id;
        private readonly string _roleName;
        private readonly string _roleCaption;

        public Role(long id, string roleName, string roleCaption)
        {
            _id = id;
            _roleName = roleName;
            _roleCaption = roleCaption;
        }

        public string RoleName
        {
            get { return _roleName; }
        }
    }
}
