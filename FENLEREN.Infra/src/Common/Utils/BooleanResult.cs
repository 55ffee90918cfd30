using System;

namespace FENLEREN.Infra.Common.Utils
{
	/// <summary>
	/// A yes/no outcome with a message; usable wherever a bool is.
	/// </summary>
	[Serializable]
	public class BooleanResult
	{
		private readonly bool _value;
		private readonly string _message;

		public BooleanResult(bool value) : this(value, string.Empty)
		{
		}

		public BooleanResult(bool value, string message)
		{
			this._value = value;
			this._message = message;
		}

		public string Message
		{
			get { return _message; }
		}

		public static implicit operator bool(BooleanResult result)
		{
			return result != null && result._value;
		}
	}
}
