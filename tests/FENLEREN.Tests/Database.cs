using System;
using System.Configuration;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Security.Common;
using Npgsql;
using Xunit;

// Tests share the process-wide session, settings and forms, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENLEREN.Tests
{
	/// <summary>
	/// The security database of App.config's ConnectionString (db/security.sql applied), with the
	/// test users: admin/secret (role Admins, UsersEdit granted, UsersDelete refused) and the
	/// inactive blocked/secret.
	/// </summary>
	public static class Database
	{
		public static readonly string ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
		private static bool seeded;

		public static void Execute(string sql, params NpgsqlParameter[] parameters)
		{
			using (var c = new NpgsqlConnection(ConnectionString))
			using (var cmd = new NpgsqlCommand(sql, c))
			{
				cmd.Parameters.AddRange(parameters);
				c.Open();
				cmd.ExecuteNonQuery();
			}
		}

		public static void Seed()
		{
			if (seeded)
				return;
			Execute(@"DELETE FROM users WHERE name IN ('admin','blocked');
INSERT INTO users(name, password, firstname, lastname) VALUES ('admin', md5('secret'), 'Ali', 'Karimi');
INSERT INTO users(name, password, isactive) VALUES ('blocked', md5('secret'), false);
INSERT INTO userrole(userid, rolename, rolecaption) SELECT id, 'Admins', 'مدير' FROM users WHERE name = 'admin';
INSERT INTO userpermission(userid, permissionname, isgranted) SELECT id, 'UsersEdit', true FROM users WHERE name = 'admin';
INSERT INTO userpermission(userid, permissionname, isgranted) SELECT id, 'UsersDelete', false FROM users WHERE name = 'admin';");
			seeded = true;
		}

		/// <summary>Logs admin in as the program does (a session holding the user); true on success.</summary>
		public static BooleanResult Login()
		{
			Seed();
			return new SecurityClient().Login("admin", "secret");
		}
	}
}
