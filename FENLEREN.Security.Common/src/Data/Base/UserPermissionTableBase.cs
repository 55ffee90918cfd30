/*
 * Names the userpermission table and its columns as static typed DataColumnBase definitions, and
 * gives UserPermissionDataRowBase to read one DataRow of that table by property. The row class
 * indexes the DataRow by each definition's ColumnName, so it reads any row whose table has columns
 * of those names, not only rows built from these objects. It keeps the row reference and reads on
 * each access, so later edits to the row show through.
 */
namespace FENLEREN.Security.Data.Base
{
    using System;
    using System.Data;
    using FENLEREN.Data;

    /// <summary>
    /// The userpermission table: each user's permissions, granted or not.
    /// </summary>
    public class UserPermissionTableBase
    {
        public const string DataTableName = "userpermission";
        public static readonly DataColumnBase ID = new DataColumnBase("ID", typeof(long));
        public static readonly DataColumnBase UserID = new DataColumnBase("UserID", typeof(long));
        public static readonly DataColumnBase PermissionName = new DataColumnBase("PermissionName", typeof(string));
        public static readonly DataColumnBase IsGranted = new DataColumnBase("IsGranted", typeof(bool));
        public static readonly DataColumnBase Caption = new DataColumnBase("Caption", typeof(string));
        public static readonly DataColumnBase Expression = new DataColumnBase("Expression", typeof(string));
        public static readonly DataColumnBase ExprLanguage = new DataColumnBase("ExprLanguage", typeof(string));

        public class UserPermissionDataRowBase
        {
            private readonly DataRow _row;

            public UserPermissionDataRowBase(DataRow row)
            {
                _row = row;
            }

            /// <summary>
            /// ID and IsGranted unbox directly and throw InvalidCastException on DBNull; the string
            /// properties use as and return null instead.
            /// </summary>
            public long ID { get { return (long)_row[UserPermissionTableBase.ID.ColumnName]; } }
            public string PermissionName { get { return _row[UserPermissionTableBase.PermissionName.ColumnName] as string; } }
            public bool IsGranted { get { return (bool)_row[UserPermissionTableBase.IsGranted.ColumnName]; } }
            public string Caption { get { return _row[UserPermissionTableBase.Caption.ColumnName] as string; } }
            public string Expression { get { return _row[UserPermissionTableBase.Expression.ColumnName] as string; } }
            public string ExprLanguage { get { return _row[UserPermissionTableBase.ExprLanguage.ColumnName] as string; } }
        }
    }
}
