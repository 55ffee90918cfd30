using System;
using System.Collections;

namespace FENLEREN.Infra.Contexts
{
	/// <summary>
	/// Keeps the sessions of this process and which one is current.
	/// </summary>
	public static class SessionManager
	{
		private static readonly Hashtable sessions = Hashtable.Synchronized(new Hashtable());
		private static Session current;

		internal static Session CurrentSession
		{
			get { return current; }
		}

		/// <summary>Starts a new, empty session, makes it current and returns its id.</summary>
		public static Guid CreateSession()
		{
			Session s = new Session(Guid.NewGuid());
			sessions[s.ID] = s;
			current = s;
			return s.ID;
		}

		/// <summary>Makes the session with this id current; an id not held here gets a new holder.</summary>
		public static void LeaseSession(Guid id)
		{
			Session s = (Session)sessions[id];
			if (s == null)
			{
				s = new Session(id);
				sessions[id] = s;
			}
			current = s;
		}

		internal static void Remove(Session s)
		{
			sessions.Remove(s.ID);
			if (current == s)
				current = null;
		}
	}
}
