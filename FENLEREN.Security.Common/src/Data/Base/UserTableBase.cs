/*
 * Names the users table and its columns as static DataColumnBase definitions, and gives
 * UserDataRowBase to read a user's row. The wrapper keeps the DataRow and looks each value up by
 * the column's ColumnName on every access. So it works for any row whose table has those column
 * names, and it reflects later edits to the row.
 */
namespace FENLEREN.Security.Data.Base
{
    using System;
    using System.Data;
    using FENLEREN.Data;

    /// <summary>
    /// The users table: one row per user, with the MD5 hash of the password.
    /// </summary>
    public class UserTableBase
    {
        public const string DataTableName = "users";
        public static readonly DataColumnBase ID = new DataColumnBase("ID", typeof(long));
        public static readonly DataColumnBase Name = new DataColumnBase("Name", typeof(string));
        public static readonly DataColumnBase Password = new DataColumnBase("Password", typeof(string));
        public static readonly DataColumnBase IsActive = new DataColumnBase("IsActive", typeof(bool));
        public static readonly DataColumnBase FirstName = new DataColumnBase("FirstName", typeof(string));
        public static readonly DataColumnBase LastName = new DataColumnBase("LastName", typeof(string));
        public static readonly DataColumnBase Email = new DataColumnBase("Email", typeof(string));

        public class UserDataRowBase
        {
            private readonly DataRow _row;

            public UserDataRowBase(DataRow row)
            {
                _row = row;
            }

            /// <summary>
            /// A direct unbox: DBNull or a non-long value in ID throws InvalidCastException, while
            /// the string properties yield null for DBNull through as.
            /// </summary>
            public long ID { get { return (long)_row[UserTableBase.ID.ColumnName]; } }
            public string Name { get { return _row[UserTableBase.Name.ColumnName] as string; } }
            public string FirstName { get { return _row[UserTableBase.FirstName.ColumnName] as string; } }
            public string LastName { get { return _row[UserTableBase.LastName.ColumnName] as string; } }
            public string Email { get { return _row[UserTableBase.Email.ColumnName] as string; } }
        }
    }
}
