/*
 * Carries a user's identity, fixed at construction, with a session ID that may be set later. Its
 * role and permission lists start empty and are filled through the returned collections.
 */
namespace FENLEREN.Security.Common.Share
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The logged-in user with roles and permissions, kept in the session under SECURITY_INFO.
    /// </summary>
    [Serializable]
    public class User
    {
        private readonly long _id;
        private readonly string _name;
        private readonly string _firstName;
        private readonly string _lastName;
        private readonly string _email;
        /// <summary>
        /// Guid.Empty until SessionID is assigned, since the constructor leaves it unset.
        /// </summary>
        private Guid _sessionID;
        /// <summary>
        /// Created with the user and never replaced, so callers fill it through Permissions rather
        /// than assigning a new collection.
        /// </summary>
        private readonly PermissionCollection _permissions = new PermissionCollection();
        /// <summary>
        /// Like the permissions, the Roles getter hands out this same list, so additions by callers
        /// change the user.
        /// </summary>
        private readonly List<Role> _roles = new List<Role>();

        public User(long id, string name, string password, string firstName, string lastName, string email)
        {
            _id = id;
            _name = name;
            _firstName = firstName;
            _lastName = lastName;
            _email = email;
        }

        public long ID { get { return _id; } }
        public string Name { get { return _name; } }
        public string FirstName { get { return _firstName; } }
        public string LastName { get { return _lastName; } }
        public string Email { get { return _email; } }

        public Guid SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }

        public PermissionCollection Permissions
        {
            get { return _permissions; }
        }

        public List<Role> Roles
        {
            get { return _roles; }
        }
    }
}
