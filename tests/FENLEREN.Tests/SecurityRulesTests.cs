/*
 * Tests the rules beneath login: how a user's Permissions answer for granted, refused, unknown and
 * empty names; how Criteria become a parameterised WHERE on a copied Query; and which connection
 * string QueryBFL uses. Each test starts after Database.Seed, and Dispose abandons any session
 * left open.
 */
using System;
using System.Data;
using FENLEREN.Data;
using FENLEREN.Infra.Contexts;
using FENLEREN.Infra.Tiers;
using FENLEREN.Security.Common;
using FENLEREN.Security.Common.Share;
using Xunit;

namespace FENLEREN.Tests
{
	/// <summary>The rules the login rests on: permissions, Criteria as WHERE, which database is read.</summary>
	public class SecurityRulesTests : IDisposable
	{
		public SecurityRulesTests()
		{
			Database.Seed();
		}

		public void Dispose()
		{
			try { Session.Current.Abandon(); }
			catch (SessionExpiredException) { }
		}

		[Fact]
		public void PermissionsAuthorizeGrantedNamesAndFollowTheSession()
		{
			Assert.True(Database.Login());
			User user = SecurityContext.CurrentUser;
			// An empty name is authorized while an unknown one is not.
			Assert.True(user.Permissions[""].Authorized);
			Assert.True(user.Permissions["UsersEdit"].Authorized);
			Assert.False(user.Permissions["UsersDelete"].Authorized);
			Assert.False(user.Permissions["Unknown"].Authorized);
			Assert.True(user.Permissions["UsersEdit", true].Authorized);
			new SecurityClient().Logout();
			// With the second argument true, the lookup needs a live session, so after Logout it
			// throws.
			Assert.Throws<SessionExpiredException>(() => user.Permissions["UsersEdit", true]);
		}

		static string[] Names(Criteria criteria)
		{
			var query = new Query("SELECT name, firstname, isactive, id FROM users WHERE name IN ('admin','blocked') ORDER BY name");
			// Criteria are set on a copy, and the Null assertion checks that the original query
			// stays unchanged.
			Query copy = query.Copy();
			copy.Criteria = criteria;
			DataTable table = new QueryBFL().ExecuteDataTable(copy);
			Assert.Null(query.Criteria);
			var names = new string[table.Rows.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = (string)table.Rows[i]["name"];
			return names;
		}

		[Fact]
		public void CriteriaBecomeParameterisedWhere()
		{
			Criteria admin = Criteria.EqualCriteria("Name", "admin");
			Criteria inactive = Criteria.EqualCriteria("IsActive", false);
			Assert.Equal(new[] { "admin", "blocked" }, Names(null));
			Assert.Equal(new[] { "admin" }, Names(Criteria.AndCriteria(null, admin)));
			// A null side of AndCriteria is ignored, so only the other criterion filters.
			Assert.Equal(new[] { "blocked" }, Names(Criteria.AndCriteria(inactive, null)));
			Assert.Empty(Names(Criteria.AndCriteria(admin, inactive)));
			// DBNull matches only the blocked user, whose firstname is null.
			Assert.Equal(new[] { "blocked" }, Names(Criteria.EqualCriteria("FirstName", DBNull.Value)));
			// The quoted value is matched as one literal, so no row matches.
			Assert.Empty(Names(Criteria.EqualCriteria("Name", "x' OR 'a'='a")));
			long id = (long)new QueryBFL().ExecuteDataTable(new Query("SELECT id FROM users WHERE name = 'admin'")).Rows[0][0];
			Assert.Equal(new[] { "admin" }, Names(Criteria.EqualCriteria("ID", id.ToString())));	// a typed code against a number column
		}

		[Fact]
		public void ConnectionStringComesFromLoginSlotThenSessionThenSettings()
		{
			var query = new Query("SELECT current_setting('application_name')");
			Func<object> app = () => new QueryBFL().ExecuteDataTable(query).Rows[0][0];
			// With no session and no slot, the settings string sets no Application Name and the
			// result is empty.
			Assert.Equal("", app());
			SessionManager.CreateSession();
			Session.Current.Add("CONNECTION_INFO");
			Session.Current["CONNECTION_INFO"] = Database.ConnectionString + ";Application Name=session";
			Assert.Equal("session", app());
			// The context slot wins over the session value; freeing it falls back to the session
			// again.
			Context.SetData("CURRENT_SYS_CONNECTION", new LocalContextData(Database.ConnectionString + ";Application Name=login"));
			Assert.Equal("login", app());
			Context.FreeNamedDataSlot("CURRENT_SYS_CONNECTION");
			Assert.Equal("session", app());
		}
	}
}
