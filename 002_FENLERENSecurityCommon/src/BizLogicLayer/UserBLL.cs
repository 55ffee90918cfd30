namespace FENLEREN.Security.BizLogicLayer
{
    using System;
    using System.Data;
    using FENLEREN.Data;
    using FENLEREN.Infra.Tiers;
    using FENLEREN.Security.Data.Base;

    public class UserBLL
    {
        /// <summary>
        /// The rows of UserTableBase.DataTableName that match the criteria, as that table (present even when empty) of a DataSet.
        /// </summary>
        public DataSet GetByCriteria(Criteria criteria)
        {
            Query query = new Query("SELECT * FROM " + UserTableBase.DataTableName);
            query.Criteria = criteria;
            DataTableBase table = new QueryBFL().ExecuteDataTable(query);
            table.TableName = UserTableBase.DataTableName;
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
