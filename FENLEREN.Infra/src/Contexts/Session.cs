using System;
using System.Collections;

namespace FENLEREN.Infra.Contexts
{
	/// <summary>
	/// The logged-in user's session in this process: values by key.
	/// </summary>
	public class Session
	{
		private readonly Guid _id;
		private readonly Hashtable _items = new Hashtable();

		internal Session(Guid id)
		{
			this._id = id;
		}

		public Guid ID
		{
			get { return _id; }
		}

		/// <summary>The current session; throws SessionExpiredException when there is none.</summary>
		public static Session Current
		{
			get
			{
				Session s = SessionManager.CurrentSession;
				if (s == null)
					throw new SessionExpiredException();
				return s;
			}
		}

		/// <summary>Registers a key (with no value); a key already there is kept.</summary>
		public void Add(string key)
		{
			if (!_items.ContainsKey(key))
				_items.Add(key, null);
		}

		public bool Contains(string key)
		{
			return _items.ContainsKey(key);
		}

		public object this[string key]
		{
			get { return _items[key]; }
			set { _items[key] = value; }
		}

		/// <summary>Ends the session: its values are dropped and Current no longer returns it.</summary>
		public void Abandon()
		{
			_items.Clear();
			SessionManager.Remove(this);
		}
	}
}
