/*
 * Passes the userrole table name, UserRoleTableBase.DataTableName, to the TableBLL constructor.
 */
namespace FENLEREN.Security.BizLogicLayer
{
    using FENLEREN.Security.Data.Base;

    public class UserRoleBLL : TableBLL
    {
        public UserRoleBLL() : base(UserRoleTableBase.DataTableName)
        {
        }
    }
}
