/*
 * Names the userrole table and its columns as static DataColumnBase definitions, and gives
 * UserRoleDataRowBase to read a DataRow of it by ColumnName on each access. Because of this, any
 * row with columns of those names can be wrapped.
 */
namespace FENLEREN.Security.Data.Base
{
    using System;
    using System.Data;
    using FENLEREN.Data;

    /// <summary>
    /// The userrole table: the roles each user holds.
    /// </summary>
    public class UserRoleTableBase
    {
        public const string DataTableName = "userrole";
        public static readonly DataColumnBase ID = new DataColumnBase("ID", typeof(long));
        public static readonly DataColumnBase UserID = new DataColumnBase("UserID", typeof(long));
        public static readonly DataColumnBase RoleName = new DataColumnBase("RoleName", typeof(string));
        public static readonly DataColumnBase RoleCaption = new DataColumnBase("RoleCaption", typeof(string));

        public class UserRoleDataRowBase
        {
            private readonly DataRow _row;

            public UserRoleDataRowBase(DataRow row)
            {
                _row = row;
            }

            /// <summary>
            /// Unboxes directly, so DBNull in ID throws InvalidCastException, while RoleName and
            /// RoleCaption return null for DBNull through as.
            /// </summary>
            public long ID { get { return (long)_row[UserRoleTableBase.ID.ColumnName]; } }
            public string RoleName { get { return _row[UserRoleTableBase.RoleName.ColumnName] as string; } }
            public string RoleCaption { get { return _row[UserRoleTableBase.RoleCaption.ColumnName] as string; } }
        }
    }
}
