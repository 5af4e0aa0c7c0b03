/*
 * Ties a license to a network domain by checking whether this computer's own IP addresses appear
 * among the DNS addresses of candidate host names inside that domain. Setup gathers the local
 * addresses through WMI, builds the candidate names and sets IsValid on the first match.
 * InternalValidate only reads IsValid and throws a ValidationException that names the computer
 * when no match was found. The domain name is normalised on assignment, and Equals and GetHashCode
 * look only at it, not at the host list.
 */
using System;
using System.Xml.Serialization;
using System.Management;
using System.Collections;
using System.Net;

namespace Se.AlteTec.License.RestrictionTypes
{
	/// <summary>
	/// Restriction for restricting a license to a specific domain.
	/// </summary>
	public class DomainRestriction : Restriction
	{
		private string _domainName;
		private ArrayList _hostNames;


		[XmlAttribute("domainName")]
		public string DomainName
		{
			get
			{
				return _domainName;
			}
			// Trims and lower-cases the value, so " Example.COM " is stored as "example.com",
			// which keeps SignData, Equals and GetHashCode independent of case and surrounding
			// spaces.
			set
			{
				_domainName = value;
				if( _domainName != null )
					_domainName = _domainName.Trim().ToLower();
			}
		}

		[XmlElement("HostName")]
		public string[] XMLHostNames
		{
			get
			{
				if( _hostNames == null )
					return null;

				return (string[])_hostNames.ToArray(typeof(string));
			}
			// Assigning null gives an empty list rather than null, so after this setter runs Count
			// is 0 and Add appends directly.
			set
			{
				if( value != null )
					_hostNames = new ArrayList(value);
				else
					_hostNames = new ArrayList();
			}
		}

		[XmlIgnore]
		public string this[int index]
		{
			get
			{
				if( index < 0 || index >= Count )
					throw new IndexOutOfRangeException("index "+index+" is out of range");

				return (string)_hostNames[index];
			}
			set
			{
				if( index < 0 || index >= Count )
					throw new IndexOutOfRangeException("index "+index+" is out of range");

				_hostNames[index] = value;
			}
		}

		[XmlIgnore]
		public int Count
		{
			get
			{
				if( _hostNames == null )
					return 0;

				return _hostNames.Count;
			}
		}

		public override string Description
		{
			get
			{
				return "Restricts running to the domain " + (DomainName != null ? DomainName : "");
			}
		}

		public override string SignData
		{
			get
			{
				return GetType().Name + ":" + DomainName;
			}
		}

		public override int RequiredLicenseVersion
		{
			get
			{
				return 2; //This restriction has been in level 2 from the beginning
			}
		}


		public DomainRestriction()
		{
		}

		
		public DomainRestriction(string domainName)
		{
			DomainName = domainName;
		}

		
		protected override void InternalValidate()
		{
			if( !IsValid )
			{
				string hostname = Dns.GetHostName().ToLower();

				throw new ValidationException("This license is restricted to the domain " + DomainName + ".\n"
					+"If the computer is part of the domain, make sure that the computername ("+hostname+") is listed in the license file.");
			}
		}


		protected override void Setup()
		{
			if( DomainName == null || DomainName.Length == 0 )
				throw new ValidationException("Can't restrict to an empty domainName");

			//get IPs for this computer
			SelectQuery query = new SelectQuery("select * from Win32_NetworkAdapter");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
			ArrayList hostIPs = new ArrayList();
			// Collects the addresses of every IP-enabled adapter configuration as IPAddress
			// values, to be compared with DNS results below.
			foreach (ManagementObject manob in searcher.Get()) 
			{
				foreach (ManagementObject manobNIC in manob.GetRelated("Win32_NetworkAdapterConfiguration")) 
				{
					bool ipEnabled = (bool)manobNIC["IPEnabled"];
					if( ipEnabled )
					{
						string[] hostIPAddress = (string[])manobNIC["IPAddress"];
						foreach( string ip in hostIPAddress )
						{
							IPAddress ipaddress = IPAddress.Parse(ip);
							hostIPs.Add(ipaddress);
						}
					}
				}
			}

			ArrayList tryhosts = new ArrayList();
			if( _hostNames != null && _hostNames.Count > 0 )
				tryhosts.AddRange(_hostNames);
			tryhosts.Insert(0,Dns.GetHostName()); //add this computername
			tryhosts.Insert(1,"www"); //check www since it just MIGHT be the www-server that should be the host for the license

			bool found = false;
			for(int i = 0; i < tryhosts.Count && !found; i++)
			{
				// Any failure for one candidate, such as a name that does not resolve, is
				// swallowed so the next candidate is still tried; IsValid is left unchanged if
				// none match.
				try
				{
					string hostname = tryhosts[i] + "." + DomainName;
					
					IPHostEntry hostEntry = Dns.GetHostByName(hostname);
			
					for( int n = 0; n < hostIPs.Count && !found; n++)
					{
						IPAddress hostip = (IPAddress)hostIPs[n];
						if( !IPAddress.IsLoopback(hostip) )
						{
							foreach( IPAddress serverip in hostEntry.AddressList )
							{
								if( serverip.Equals(hostip) )
								{
									IsValid = true; //found the right server
									found = true; //done looping through all servers.
									break;
								}
							}
						}
					}
				}catch
				{
					//go on
				}
			}

			base.Setup();
		}


		/// <summary>
		/// Creates the list lazily, so a restriction built through either constructor starts with
		/// no host names and XMLHostNames returns null until the first Add.
		/// </summary>
		public void Add(string hostname)
		{
			if( hostname == null )
				throw new ArgumentNullException("hostname");

			if( _hostNames == null )
				_hostNames = new ArrayList();

			_hostNames.Add(hostname);
		}

		
		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this,obj))
				return true;

			if (!(obj is DomainRestriction))
				return false;

			DomainRestriction to = (DomainRestriction)obj;
			
			return object.Equals(this._domainName, to._domainName);
		}


		public override int GetHashCode()
		{
			if( _domainName == null )
				return 0;
			return _domainName.GetHashCode();
		}
	}
}
