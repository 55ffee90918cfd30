/*
 * Exercises logging in through SecurityClient. Most tests use LoginThroughForm, which runs
 * client.Login under Ui.Run and fills and clicks the real login form from timer steps, while
 * others call Login(user, password), Authenticate or Logout directly. The constructor calls
 * Database.Seed before every test, so the users the assertions name are in place, and Dispose
 * abandons any session left open. Session.Current throwing SessionExpiredException is the check
 * that a refused login created no session. The multi-system test changes process-wide state
 * (MultiSystem and SecurityClient.selectedSystemName) and restores both in finally.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.Contexts;
using FENLEREN.Security.Common;
using FENLEREN.Security.Common.Share;
using Xunit;

namespace FENLEREN.Tests
{
	/// <summary>The login jobs, run as a user runs them: through SecurityClient and the real LoginForm.</summary>
	public class SecurityLoginTests : IDisposable
	{
		/// <summary>
		/// Used to reach the non-public Configuration property of the configuration system.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		public SecurityLoginTests()
		{
			Database.Seed();
		}

		public void Dispose()
		{
			try { Session.Current.Abandon(); }
			catch (SessionExpiredException) { }
		}

		static Control Find(Form f, string name)
		{
			// Searches nested controls too; indexing [0] throws IndexOutOfRangeException when no
			// control has the name.
			return f.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// client.Login() with the form filled in and Login clicked `clicks` times at most (inspect sees
		/// the form before each click and after the last), then the form closed; the message box
		/// texts are collected and the boxes closed.
		/// </summary>
		static bool LoginThroughForm(SecurityClient client, string user, string password, int clicks, List<string> messages, Action<Form> inspect = null, ConnectionStringSettingsCollection systems = null)
		{
			bool result = false;
			// There is one step per click plus a final step that only inspects. After it the steps
			// are used up and Ui.Run closes the form, so Login returns.
			var steps = new Action[clicks + 1];
			for (int i = 0; i <= clicks; i++)
			{
				// Copied into a per-iteration local because the lambdas share the loop variable i,
				// which is clicks+1 by the time they run.
				bool click = i < clicks;
				steps[i] = () =>
				{
					// The login form is the newest open window, the one the step runs on.
					Form f = Application.OpenForms[Application.OpenForms.Count - 1];
					if (inspect != null)
						inspect(f);
					if (!click)
						return;
					Find(f, "txtUserName").Text = user;
					Find(f, "txtPassword").Text = password;
					((Button)Find(f, "btnLogin")).PerformClick();
				};
			}
			// result is set only when Login returns. The message box texts gathered by Ui.Run are
			// appended to the caller's list.
			messages.AddRange(Ui.Run(() => result = systems == null ? client.Login() : client.Login(systems), steps));
			return result;
		}

		[Theory]
		[InlineData(UILanguageType.Persian, "فرم ورود کاربران", RightToLeft.Yes)]
		[InlineData(UILanguageType.English, "Login Form", RightToLeft.No)]
		public void LoginFormOpensInTheClientsLanguage(UILanguageType language, string title, RightToLeft rtl)
		{
			string shownTitle = null;
			RightToLeft shownRtl = RightToLeft.Inherit;
			// With no clicks the form is only inspected and then closed, so Login returns false.
			bool result = LoginThroughForm(new SecurityClient { UiType = language }, "", "", 0, new List<string>(),
				f => { shownTitle = f.Text; shownRtl = f.RightToLeft; });
			Assert.False(result);
			Assert.Equal(title, shownTitle);
			Assert.Equal(rtl, shownRtl);
		}

		[Fact]
		public void GoodLoginClosesFormWithSessionHoldingUser()
		{
			var messages = new List<string>();
			// One click with correct credentials closes the form itself, with no message box.
			Assert.True(LoginThroughForm(new SecurityClient(), "admin", "secret", 1, messages));
			Assert.Empty(messages);
			User user = SecurityContext.CurrentUser;
			Assert.Equal("admin", user.Name);
			Assert.Equal("Ali", user.FirstName);
			Assert.Equal("Admins", Assert.Single(user.Roles).RoleName);
			Assert.True(user.Permissions["UsersEdit"].Authorized);
		}

		[Theory]
		[InlineData("admin", "wrong", "Password isn't correct")]
		[InlineData("blocked", "secret", "Username is inactive")]
		[InlineData("nobody", "secret", "Username Undefined")]
		public void RefusedLoginSaysWhy(string user, string password, string reason)
		{
			// BooleanResult carries the refusal text in Message, and an English client gives the
			// English reasons.
			BooleanResult result = new SecurityClient { UiType = UILanguageType.English }.Login(user, password);
			Assert.False(result);
			Assert.StartsWith(reason, result.Message);
			Assert.Throws<SessionExpiredException>(() => Session.Current);
		}

		[Fact]
		public void ThirdFailureRefusesLoginAndClosesForm()
		{
			var messages = new List<string>();
			// Five clicks are allowed but only three messages arrive, because the third failure
			// closes the form and Login returns before the remaining clicks.
			Assert.False(LoginThroughForm(new SecurityClient(), "admin", "wrong", 5, messages));
			Assert.Equal(3, messages.Count);
			Assert.StartsWith("رمز عبور صحيح نمي باشد", messages[0]);
			Assert.Equal("شما مجوز ورود به سيستم را نداريد", messages[2]);
		}

		[Fact]
		public void EmptyUserNameShowsErrorIconWithoutLogin()
		{
			var messages = new List<string>();
			string error = null;
			bool result = LoginThroughForm(new SecurityClient { UiType = UILanguageType.English }, "", "secret", 1, messages,
				f => error = Ui.Get<ErrorProvider>(f, "errProvider").GetError(Find(f, "txtUserName")));
			Assert.False(result);
			Assert.Equal("Please enter your username", error);
			Assert.Empty(messages);
			Assert.Throws<SessionExpiredException>(() => Session.Current);
		}

		[Fact]
		public void MultiSystemLoginUsesAndKeepsTheChosenSystem()
		{
			// Mono reads App.config once and RefreshSection does not re-read it: MultiSystem is turned
			// ON in the loaded configuration (where AppSettings is made from at each call) for this test only.
			object system = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
			// The loaded configuration that AppSettings is built from at each call; the next
			// assertion checks that the change is seen.
			var loaded = (Configuration)system.GetType().GetProperty("Configuration", Private).GetValue(system, null);
			KeyValueConfigurationElement multiSystem = loaded.AppSettings.Settings["MultiSystem"];
			// selectedSystemName is static and outlives a client. It is cleared so the first login
			// lets a system be picked.
			string kept = SecurityClient.selectedSystemName;
			multiSystem.Value = "ON";
			try
			{
				Assert.Equal("ON", ConfigurationManager.AppSettings.Get("MultiSystem"));
				SecurityClient.selectedSystemName = null;
				var systems = new List<string>();
				ComboBox combo = null;
				Assert.True(LoginThroughForm(new SecurityClient(), "admin", "secret", 1, new List<string>(), f =>
				{
					combo = (ComboBox)Find(f, "cmbSystemNamesList");
					foreach (object item in combo.Items)
						systems.Add((string)item);
					combo.SelectedItem = "Security";	// Accounting has no database: a login there fails
				}));
				// The combo lists Accounting and Security in that order.
				Assert.Equal(new[] { "Accounting", "Security" }, systems);
				string security = ConfigurationManager.ConnectionStrings["Security"].ConnectionString;
				Assert.Equal(security, Session.Current["CONNECTION_INFO"]);

				// a later login, by a new client as DataEditor's re-login makes, is held to that system
				Assert.True(LoginThroughForm(new SecurityClient(), "admin", "secret", 1, new List<string>(), f => combo = (ComboBox)Find(f, "cmbSystemNamesList")));
				// Once a system has been chosen, the combo is locked to it.
				Assert.False(combo.Enabled);
				Assert.Equal("Security", combo.SelectedItem);
				Assert.Equal(security, Session.Current["CONNECTION_INFO"]);

				// the same from a caller's own list of systems, with no LocalSqlServer entry before them
				var own = new ConnectionStringSettingsCollection();
				// Copies only the listed systems, so the caller's collection has no other entry
				// ahead of them.
				foreach (string name in systems)
					own.Add(new ConnectionStringSettings(name, ConfigurationManager.ConnectionStrings[name].ConnectionString));
				Assert.True(LoginThroughForm(new SecurityClient(), "admin", "secret", 1, new List<string>(), f => combo = (ComboBox)Find(f, "cmbSystemNamesList"), own));
				Assert.Equal("Security", combo.SelectedItem);
				Assert.Equal(security, Session.Current["CONNECTION_INFO"]);
			}
			finally
			{
				// Set back so that later tests run single-system.
				multiSystem.Value = "OFF";
				SecurityClient.selectedSystemName = kept;
			}
		}

		[Fact]
		public void AuthenticateChecksCredentialsWithoutSession()
		{
			var client = new SecurityClient();
			// Checks the pair only; the last assertion confirms no session was opened.
			Assert.True(client.Authenticate("admin", "secret"));
			Assert.False(client.Authenticate("admin", "wrong"));
			Assert.Throws<SessionExpiredException>(() => Session.Current);
		}

		[Fact]
		public void LogoutEndsTheSession()
		{
			Assert.True(Database.Login());
			new SecurityClient().Logout();
			Assert.Throws<SessionExpiredException>(() => Session.Current);
			Assert.Throws<SessionExpiredException>(() => SecurityContext.CurrentUser);
		}
	}
}
