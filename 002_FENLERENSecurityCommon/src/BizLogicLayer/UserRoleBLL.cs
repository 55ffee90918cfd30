namespace FENLEREN.Security.BizLogicLayer
{
    using System;
    using System.Data;
    using FENLEREN.Data;
    using FENLEREN.Infra.Tiers;
    using FENLEREN.Security.Data.Base;

    public class UserRoleBLL
    {
        /// <summary>
        /// The rows of UserRoleTableBase.DataTableName that match the criteria, as that table (present even when empty) of a DataSet.
        /// </summary>
        public DataSet GetByCriteria(Criteria criteria)
        {
            Query query = new Query("SELECT * FROM " + UserRoleTableBase.DataTableName);
            query.Criteria = criteria;
            DataTableBase table = new QueryBFL().ExecuteDataTable(query);
            table.TableName = UserRoleTableBase.DataTableName;
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
