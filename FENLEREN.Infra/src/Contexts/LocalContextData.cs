using System;

namespace FENLEREN.Infra.Contexts
{
	/// <summary>
	/// A value kept in a Context slot of this process only.
	/// </summary>
	public class LocalContextData
	{
		private object _value;

		public LocalContextData(object value)
		{
			this._value = value;
		}

		public object Value
		{
			get { return _value; }
		}
	}
}
