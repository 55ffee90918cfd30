using System;
using FENLEREN.Data;

namespace FENLEREN.Infra.SequenceManagement
{
	/// <summary>
	/// A way of giving a new row of a table type its key.
	/// </summary>
	public interface ISequence
	{
		Identity Generate(Type dataTableType);
	}
}
