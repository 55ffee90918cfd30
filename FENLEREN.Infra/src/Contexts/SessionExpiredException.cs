using System;

namespace FENLEREN.Infra.Contexts
{
	/// <summary>
	/// Thrown when the session is used after it has ended or when none was started.
	/// </summary>
	[Serializable]
	public class SessionExpiredException : Exception
	{
		public SessionExpiredException() : base("The session has expired.")
		{
		}

		protected SessionExpiredException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
