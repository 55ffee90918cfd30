namespace FENLEREN.Security.BizLogicLayer
{
    using System;
    using System.Data;
    using FENLEREN.Data;
    using FENLEREN.Infra.Tiers;

    /// <summary>
    /// Reads one security table through QueryBFL: the rows that match the criteria, as that table
    /// (present even when empty) of a DataSet.
    /// </summary>
    public class TableBLL
    {
        private readonly string _tableName;

        protected TableBLL(string tableName)
        {
            _tableName = tableName;
        }

        public DataSet GetByCriteria(Criteria criteria)
        {
            Query query = new Query("SELECT * FROM " + _tableName);
            query.Criteria = criteria;
            DataTableBase table = new QueryBFL().ExecuteDataTable(query);
            table.TableName = _tableName;
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
