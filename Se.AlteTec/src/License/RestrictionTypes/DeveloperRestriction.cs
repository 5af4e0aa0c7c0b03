namespace Se.AlteTec.License.RestrictionTypes
{
	/// <summary>
	/// Restriction for restricting a license to a developer computer.
	/// 
	/// If this restriction exists in the license, the license is always considered
	/// valid on any computer.
	/// </summary>
	public class DeveloperRestriction : Restriction
	{
		public override string Description
		{
			get
			{
				return "License is only valid for developing purposes";
			}
		}

		public override string SignData
		{
			get
			{
				// The text to sign is a constant, so every developer restriction signs the same
				// way.
				return GetType().Name + ":Yes";
			}
		}

		public override int RequiredLicenseVersion
		{
			get
			{
				return 2; //This restriction has been in level 2 from the beginning
			}
		}


		/// <summary>
		/// Implementation of restriction.
		/// </summary>
		/// <remarks>
		/// This implementations should do nothing because the class 
		/// Validator always checks for the developer restriction before
		/// validating all other restrictions.
		/// </remarks>
		protected override void InternalValidate()
		{
			
		}


		/// <summary>
		/// Determines whether the obj object is also a developer restriction
		/// </summary>
		/// <returns>true if the obj object is a DeveloperRestriction; otherwise false</returns>
		public override bool Equals(object obj)
		{
			// All instances are equal because the type is the only data, which is why the hash
			// code below is a constant.
			if (object.ReferenceEquals(this,obj))
				return true;

			if (!(obj is DeveloperRestriction))
				return false;

			//nothing to compare. Only the type is required.

			return true;
		}

		/// <summary>
		/// Gets the hashcode for the current restriction
		/// </summary>
		/// <returns>Hashcode</returns>
		public override int GetHashCode()
		{
			// Equal objects must share a hash code, and all instances are equal.
			return 0;
		}
	}
}
