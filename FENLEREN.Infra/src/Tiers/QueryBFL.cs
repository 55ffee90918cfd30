using System;
using System.Configuration;
using FENLEREN.Data;
using FENLEREN.Infra.Contexts;
using Npgsql;

namespace FENLEREN.Infra.Tiers
{
	/// <summary>
	/// Runs a Query on the PostgreSQL database, its Criteria as a parameterised WHERE clause.
	/// </summary>
	public class QueryBFL
	{
		public DataTableBase ExecuteDataTable(Query query)
		{
			DataTableBase table = new DataTableBase();
			using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
			using (NpgsqlCommand command = connection.CreateCommand())
			{
				command.CommandText = query.SelectText;
				if (query.Criteria != null)
					command.CommandText = "SELECT * FROM (" + query.SelectText + ") q WHERE " + query.Criteria.ToSql(command);
				foreach (NpgsqlParameter p in command.Parameters)
					if (p.Value is string)
						p.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;	// typed by the column it is compared with
				using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
					adapter.Fill(table);
			}
			return table;
		}

		/// <summary>
		/// The system chosen for the login in progress, else the session's, else AppSettings' ConnectionString.
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				LocalContextData slot = Context.GetData("CURRENT_SYS_CONNECTION") as LocalContextData;
				if (slot != null && slot.Value != null)
					return (string)slot.Value;
				Session session = SessionManager.CurrentSession;
				if (session != null && session["CONNECTION_INFO"] != null)
					return (string)session["CONNECTION_INFO"];
				return ConfigurationManager.AppSettings["ConnectionString"];
			}
		}
	}
}
