using System;

namespace FENLEREN.Infra.Common.Utils
{
	/// <summary>
	/// What a method gives back (null on failure) with its message.
	/// </summary>
	[Serializable]
	public class MethodResult
	{
		private readonly object _result;
		private readonly string _message;

		public MethodResult(object result, string message)
		{
			this._result = result;
			this._message = message;
		}

		public object Result
		{
			get { return _result; }
		}

		public string Message
		{
			get { return _message; }
		}
	}
}
