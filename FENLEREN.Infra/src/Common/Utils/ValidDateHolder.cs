namespace FENLEREN.Infra.Common.Utils
{
	/// <summary>
	/// Result of DateHelper.ValidateDate: whether the text was a real solar date and, if so, the
	/// date written as yyyy/MM/dd.
	/// </summary>
	public class ValidDateHolder
	{
		private readonly bool _isValid;
		private readonly string _validatedDate;

		public ValidDateHolder(bool isValid, string validatedDate)
		{
			_isValid = isValid;
			_validatedDate = validatedDate;
		}

		public bool IsValid
		{
			get { return _isValid; }
		}

		/// <summary>
		/// yyyy/MM/dd when IsValid, otherwise "".
		/// </summary>
		public string ValidatedDate
		{
			get { return _validatedDate; }
		}
	}
}
