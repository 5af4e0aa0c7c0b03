/*
 * Keeps an ordered, index-addressable collection of LicenseData items on top of CollectionBase.
 * Its inner List sends every insert, set and remove through the overridden On* hooks, so any value
 * that is not a LicenseData is rejected with an ArgumentException.
 */
using System;
using System.Collections;

namespace Se.AlteTec.License
{
	/// <summary>
	/// A list of <see cref="LicenseData"/> objects.
	/// </summary>
	public class LicenseDataList : CollectionBase
	{
		public LicenseData this[int i]
		{
			get{ return (LicenseData)List[i]; }
			set{ List[i] = value; }
		}


		public LicenseDataList()
		{
		}


		public int Add( LicenseData licenseData )
		{
			return List.Add(licenseData);
		}


		public void Remove( LicenseData licenseData )
		{
			List.Remove(licenseData);
		}


		/// <summary>
		/// Scans linearly and compares with ==, returning the first matching index, or -1 when
		/// nothing matches or the list is empty.
		/// </summary>
		public int GetIndex( LicenseData licenseData )
		{
			for( int i = 0; i < this.Count; i++ )
				if( this[i] == licenseData ) return i;
			return -1;
		}


		public void Insert( int index, LicenseData licenseData )
		{
			List.Insert(index,licenseData);
		}



		protected override void OnInsert(int index,Object value)
		{
			if ( !( value is LicenseData ) )
				throw new ArgumentException("value must be of type LicenseData.", "value");
		}


		protected override void OnRemove(int index,Object value)
		{
			if ( !( value is LicenseData ) )
				throw new ArgumentException("value must be of type LicenseData.", "value");
		}


		protected override void OnSet(int index,Object oldValue,Object newValue)
		{
			if ( !( newValue is LicenseData ) )
				throw new ArgumentException("newValue must be of type LicenseData.", "newValue");
		}


		/// <summary>
		/// A null value fails the is check as well, so nulls cannot be stored in the list.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if ( !( value is LicenseData ) )
				throw new ArgumentException("value must be of type LicenseData.");
		}
	}
}
