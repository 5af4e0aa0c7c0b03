using System;
using System.Xml.Serialization;
using System.Globalization;

namespace Se.AlteTec.License.RestrictionTypes
{
	/// <summary>
	/// Restriction that makes the license to become invalid after the defined validTo date is reached.
	/// </summary>
	public class ValidToRestriction : Restriction
	{
		private DateTime _validTo;


		/// <summary>
		/// Returns the validTo date for this restriction
		/// </summary>
		[XmlIgnore]
		public DateTime ValidTo
		{
			get
			{
				return _validTo;
			}
		}

		/// <summary>
		/// Returns the validTo date for this restriction in the format
		/// yyyy-MM-dd HH:mm:ss
		/// </summary>
		[XmlAttribute("validTo")]
		public string ValidToString
		{
			get
			{
				// Invariant culture and a fixed pattern keep the stored text the same on every
				// machine, which the signature depends on.
				return ValidTo.ToString("yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);
			}
			set
			{
				// Throws FormatException unless the text matches the pattern exactly, e.g.
				// "2030-01-31 23:59:59".
				_validTo = DateTime.ParseExact(value,"yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);
			}
		}

		public override string Description
		{
			get
			{
				return "Permits usage until " + ValidToString;
			}
		}

		public override string SignData
		{
			get
			{
				// The text to sign is the type name plus the date, e.g.
				// "ValidToRestriction:2030-01-31 23:59:59".
				return GetType().Name + ":" + ValidToString;
			}
		}

		public override int RequiredLicenseVersion
		{
			get
			{
				return 1; //This restriction has been in level 1 from the beginning
			}
		}


		/// <summary>
		/// Creates an instance of this restriction
		/// </summary>
		public ValidToRestriction()
		{
		}


		/// <summary>
		/// Creates an instance of this restriction
		/// </summary>
		public ValidToRestriction(DateTime date)
		{
			//remove milliseconds from the date given
			_validTo = new DateTime(date.Year,date.Month,date.Day,date.Hour,date.Minute,date.Second);
		}


		protected override void InternalValidate()
		{
			// The check is against local time, and the whole last second still counts as valid.
			if( DateTime.Now > ValidTo )
				throw new ValidationException("This license has expired. Was valid until " + ValidTo.ToString("yyyy-MM-dd HH:mm:ss"));
		}


		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this,obj))
				return true;

			if (!(obj is ValidToRestriction))
				return false;

			ValidToRestriction to = (ValidToRestriction)obj;

			// Only the date is compared; the constructor drops milliseconds, so dates that differ
			// below a second compare equal.
			return this._validTo.Equals(to._validTo);
		}


		public override int GetHashCode()
		{
			return _validTo.GetHashCode();
		}
	}
}
