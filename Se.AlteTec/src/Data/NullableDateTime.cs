using System;

namespace Se.AlteTec.Data
{
	/// <summary>
	/// A date that may be missing, as read from a nullable column.
	/// </summary>
	public struct NullableDateTime
	{
		private DateTime _value;
		private bool _hasValue;

		public NullableDateTime(DateTime value)
		{
			_value = value;
			_hasValue = true;
		}

		public bool HasValue
		{
			get { return _hasValue; }
		}

		/// <summary>
		/// Throws InvalidOperationException when there is no value.
		/// </summary>
		public DateTime Value
		{
			get
			{
				if (!_hasValue) throw new InvalidOperationException("The date has no value");
				return _value;
			}
		}

		public override string ToString()
		{
			return _hasValue ? _value.ToString() : "";
		}
	}
}
