using System;
using FENLEREN.Data;

namespace FENLEREN.Infra.Tiers.Interfaces
{
	/// <summary>
	/// A data facade over one table, implemented by the using application and handed to the
	/// controls through their Service properties.
	/// </summary>
	public interface IBusinessFacadeLayerBase
	{
		DataTableBase GetAll();
		DataTableBase GetByCriteria(Criteria criteria);
		DataTableBase Data { get; }
		void Insert(FreeDataRow row, ref Identity identity);
		Type DataTableType { get; }
	}
}
