using System;
using FENLEREN.Infra.Tiers.Interfaces;

namespace FENLEREN.Infra.Tiers
{
	/// <summary>
	/// A master-to-detail link handed to a grid by its caller: the grid edits the detail rows, so
	/// their keys come from the related (detail) service.
	/// </summary>
	public class FacadeRelation
	{
		private IBusinessFacadeLayerBase _relatedService;

		public FacadeRelation(IBusinessFacadeLayerBase relatedService)
		{
			this._relatedService = relatedService;
		}

		public IBusinessFacadeLayerBase RelatedService
		{
			get { return this._relatedService; }
		}
	}
}
