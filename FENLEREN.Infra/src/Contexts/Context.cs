using System;
using System.Runtime.Remoting.Messaging;

namespace FENLEREN.Infra.Contexts
{
	/// <summary>
	/// Named data slots of the current call (thread), set around one server call.
	/// </summary>
	public static class Context
	{
		public static void SetData(string name, object data)
		{
			CallContext.SetData(name, data);
		}

		public static object GetData(string name)
		{
			return CallContext.GetData(name);
		}

		public static void FreeNamedDataSlot(string name)
		{
			CallContext.FreeNamedDataSlot(name);
		}
	}
}
