/*
 * Passes the users table name, UserTableBase.DataTableName, to the TableBLL constructor.
 */
namespace FENLEREN.Security.BizLogicLayer
{
    using FENLEREN.Security.Data.Base;

    public class UserBLL : TableBLL
    {
        public UserBLL() : base(UserTableBase.DataTableName)
        {
        }
    }
}
