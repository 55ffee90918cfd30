using System;
using System.Collections;

namespace FENLEREN.Infra.SequenceManagement
{
	/// <summary>
	/// Holds the sequence registered for each table type; a type with none registered gets an
	/// AutoIncrementSequence (the database assigns its key).
	/// </summary>
	public class SequenceManager
	{
		private static readonly Hashtable sequences = Hashtable.Synchronized(new Hashtable());

		public static void Register(Type dataTableType, ISequence sequence)
		{
			sequences[dataTableType] = sequence;
		}

		public static ISequence Load(Type dataTableType)
		{
			ISequence s = dataTableType == null ? null : (ISequence)sequences[dataTableType];
			return s != null ? s : new AutoIncrementSequence();
		}
	}
}
