using System;

namespace FENLEREN.Infra.Broker
{
	/// <summary>
	/// Creates services by assembly and type name, in this process; each call gives a new instance.
	/// </summary>
	public static class Broker
	{
		public static object CreateService(string assemblyName, string typeName)
		{
			return Activator.CreateInstance(assemblyName, typeName).Unwrap();
		}
	}
}
