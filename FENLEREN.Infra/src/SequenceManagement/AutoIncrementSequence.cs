using System;
using FENLEREN.Data;

namespace FENLEREN.Infra.SequenceManagement
{
	/// <summary>
	/// The database assigns the key when the row is inserted, so no key is made here and the
	/// new row's key is left empty.
	/// </summary>
	public class AutoIncrementSequence : ISequence
	{
		public Identity Generate(Type dataTableType)
		{
			return new Identity();
		}
	}
}
