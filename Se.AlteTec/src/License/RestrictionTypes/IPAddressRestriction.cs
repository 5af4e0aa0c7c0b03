/*
 * Ties a license to one or more IP addresses. Setup resolves this computer's host name through DNS
 * and sets IsValid when any listed address is among the resolved ones, and InternalValidate throws
 * a ValidationException if it was not set. The addresses are held as IPAddress values and
 * exchanged as one comma-separated string, which also feeds Description and SignData.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Net;

namespace Se.AlteTec.License.RestrictionTypes
{
	/// <summary>
	/// Restriction for restricting a license to a specific ip address.
	/// </summary>
	public class IPAddressRestriction : Restriction
	{
		private ArrayList _ipAddresses;


		/// <summary>
		/// Gets or sets the ip address that this license is restriced to
		/// </summary>
		[XmlAttribute("ipAddress")]
		public string Address
		{
			get
			{
				if( _ipAddresses == null )
					return string.Empty;

				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				foreach( IPAddress a in _ipAddresses )
				{
					if( builder.Length > 0 )
						builder.Append(",");

					builder.Append( a.ToString() );
				}
				return builder.ToString();
			}
			set
			{
				try
				{
					_ipAddresses = new ArrayList();
					string[] split = value.Split(',');
					foreach(string s in split)
					{
						if( s == null || s.Length == 0 )
							continue;
						
						_ipAddresses.Add( IPAddress.Parse(s) );
					}
				}
				catch( Exception up )
				{
					throw new LicenseException("Error parsing ipaddress " + value,up);
				}
			}
		}

		public override string Description
		{
			get
			{
				return "Restricts running to the ip address " + Address;
			}
		}

		public override string SignData
		{
			get
			{
				return GetType().Name + ":" + Address;
			}
		}

		public override int RequiredLicenseVersion
		{
			get
			{
				if( _ipAddresses != null && _ipAddresses.Count > 1 )
					return 4; //only ip addresses > 1 require this level of license
				else
					return 1; //This restriction has been in level 1 from the beginning
			}
		}


		public IPAddressRestriction()
		{
		}


		public IPAddressRestriction(params IPAddress[] ipaddress)
		{
			this._ipAddresses = new ArrayList(ipaddress.Length);
			this._ipAddresses.AddRange(ipaddress);
		}


		protected override void InternalValidate()
		{
			if( !IsValid )
					throw new ValidationException("This license is restricted to ipnumber " + Address);
		}


		protected override void Setup()
		{
			if( _ipAddresses == null || _ipAddresses.Count == 0 )
				throw new ValidationException("No ipaddress supplied. Restriction failed");

			string hostname = Dns.GetHostName();
			IPHostEntry entry = Dns.GetHostByName(hostname);

			foreach( IPAddress ipAddress in _ipAddresses )
			{
				if( IsIPAddressValid(ipAddress,entry.AddressList) )
				{
					IsValid = true;
					break;
				}
			}
				
			base.Setup();
		}


		private static bool IsIPAddressValid( IPAddress ipAddress, IPAddress[] hostAddresses )
		{
			if( ipAddress.Equals( IPAddress.None ) || IPAddress.IsLoopback( ipAddress ) )
				return false;

			foreach( IPAddress a in hostAddresses )
			{
				if( ipAddress.Equals( a ) )
					return true;
			}

			return false;
		}
		
		
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this,obj))
				return true;

			if (!(obj is IPAddressRestriction))
				return false;

			IPAddressRestriction to = (IPAddressRestriction)obj;

			// Null and empty lists count as equal to each other; otherwise both lists must be
			// non-null and hold the same addresses in the same order.
			if( this._ipAddresses == null || this._ipAddresses.Count == 0 )
				if( to._ipAddresses == null || to._ipAddresses.Count == 0 )
					return true;

			if( this._ipAddresses == null || to._ipAddresses == null )
				return false;


			//compare all the values in the arraylists
			if( this._ipAddresses.Count != to._ipAddresses.Count )
				return false;

			for( int i = 0; i < this._ipAddresses.Count; i++ )
				if( !object.Equals(this._ipAddresses[i], to._ipAddresses[i]) )
					return false;

			return true;
		}


		public override int GetHashCode()
		{
			if( this._ipAddresses == null || this._ipAddresses.Count == 0 )
				return 0;

			// An XOR of the element hashes ignores order, so lists that are equal under Equals
			// always hash alike.
			int retvalue = 0;
			foreach( IPAddress ip in this._ipAddresses )
				retvalue ^= ip.GetHashCode();

			return retvalue;
		}
	}
}
