namespace Se.AlteTec.License.RestrictionTypes
{
	/// <summary>
	/// Restricts a license to demo use.
	/// </summary>
	public class DemoRestriction :  Restriction
	{
		#region Properties
		/// <summary>
		/// Gets the description of the restriction.
		/// </summary>
		public override string Description
		{
			get
			{
				return "License is only valid for demo purposes";
			}
		}
		/// <summary>
		/// Gets the data used in creating a license signature.
		/// </summary>
		public override string SignData
		{
			get
			{
				// The signed value depends only on the class name, so every DemoRestriction
				// produces the same signature data.
				return GetType().Name+":Yes";
			}
		}
		/// <summary>
		/// Gets the required license version.
		/// </summary>
		public override int RequiredLicenseVersion
		{
			get { return 3; }
		}
		#endregion
		#region Restriction Overrides
		/// <summary>
		/// Validates the license.
		/// </summary>
		protected override void InternalValidate(){
		}
		#endregion

		/// <summary>
		/// Tests for equality.
		/// </summary>
		/// <param name="obj">Associated object.</param>
		/// <returns>True of equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (this==obj)
			{
				return true;
			}
			// All DemoRestriction instances are equal because the type has no state.
			DemoRestriction restrict = obj as DemoRestriction;
			if (restrict==null)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Gets the hashcode.
		/// </summary>
		/// <returns>Hashcode.</returns>
		public override int GetHashCode()
		{
			// A constant hash is consistent with Equals, since every instance compares equal.
			return 0;
		}
	}
}
