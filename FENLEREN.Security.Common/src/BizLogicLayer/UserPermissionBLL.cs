/*
 * Passes the userpermission table name, UserPermissionTableBase.DataTableName, to the TableBLL
 * constructor.
 */
namespace FENLEREN.Security.BizLogicLayer
{
    using FENLEREN.Security.Data.Base;

    public class UserPermissionBLL : TableBLL
    {
        public UserPermissionBLL() : base(UserPermissionTableBase.DataTableName)
        {
        }
    }
}
