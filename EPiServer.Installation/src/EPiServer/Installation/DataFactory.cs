using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using Se.AlteTec.Data;
using Se.AlteTec.Installation;

namespace EPiServer.Installation
{
	/// <summary>
	/// Summary description for DataFactory.
	/// </summary>
	public class DataFactory
	{
		#region Properties and Attributes
		private static DataFactory _instance;
		private string _ePiConnectionString;

		/// <summary>
		/// Created lazily on first use, with no locking, so the instance is shared by the whole
		/// installer.
		/// </summary>
		public static DataFactory Instance
		{
			get
			{
				if (_instance == null)
				{	_instance = new DataFactory();}
				return _instance;
			}
		}
		public string EPiConnectionString
		{
			get { return _ePiConnectionString; }
			set { _ePiConnectionString = value; }
		}
		/// <summary>
		/// Each read returns a new, unopened connection, and the caller must close it.
		/// </summary>
		public SqlConnection EPiConn
		{
			get { return new SqlConnection(this.EPiConnectionString); }
		}

		#endregion

		private DataFactory()
		{}

		#region Datamethods
		public List<PropertyType> GetPropertyTypes()
		{
			List<PropertyType> types = new List<PropertyType>();
			// Create the SqlConnection and connect
			SqlConnection conn = this.EPiConn;
			SqlUtil sqlUtil = null;
			try
			{
				// Create the cInstallation command using the connection and
				// set it as a stored procedure
				SqlCommand command = conn.CreateCommand();
				command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "netPageDefinitionTypeList";

				// Open the connection to the database
				conn.Open();
				sqlUtil = new SqlUtil(command.ExecuteReader());

				while (sqlUtil.Read())
				{
					types.Add(new PropertyType(
						sqlUtil.GetInt("ID",0),
						sqlUtil.GetString("Name"),
						sqlUtil.GetInt("Property",0),
						sqlUtil.GetString("TypeName"),
						sqlUtil.GetString("AssemblyName")
						));
				}
				// The reader is also closed in finally. That second close runs after this one on
				// the normal path.
				sqlUtil.Close();
				command.Dispose();
				command = null;
			}
			catch(Exception exception)
			{
				// Only the message of the original exception is kept in the new one.
				throw new Exception("Error getting property types: " + exception.Message);
			}
			finally
			{
				if (sqlUtil != null ) {sqlUtil.Close();}
				sqlUtil = null;
				if (conn != null) {conn.Close();}
				conn = null;
			}
			return types;
		}

		public void UpdatePropertyType(PropertyType propertyType)
		{
			// Create the SqlConnection and connect
			SqlConnection conn = this.EPiConn;

			// Create the cInstallation command using the connection and
			// set it as a stored procedure
			SqlCommand command = new SqlCommand("netPageDefinitionTypeSave", conn);
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.AddWithValue("@ID", propertyType.ID);
			command.Parameters.AddWithValue("@Property", propertyType.Property);
			command.Parameters.AddWithValue("@Name", propertyType.Name);
			command.Parameters.AddWithValue("@TypeName", propertyType.TypeName);
			command.Parameters.AddWithValue("@AssemblyName", propertyType.AssemblyName);
			try
			{
				// Open the connection to the database
				conn.Open();
				command.ExecuteNonQuery();
			}
			catch(Exception exception)
			{
				throw new Exception("Error saving property type: " + exception.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion

		/// <summary>
		/// Checks the EPsConnection app setting first, then the EPiServerDB connection string. The
		/// result is not stored in EPiConnectionString, so each call reads again and may prompt
		/// again.
		/// </summary>
		public string GetEPiConnection()
		{
			string nEPiConnection = InstallationHelper.WebConfigurationUtil.GetApplicationSetting("/configuration/appSettings/add[@key='EPsConnection']/@value");
			if (string.IsNullOrEmpty(nEPiConnection)) 
			{
				object val = InstallationHelper.WebConfiguration.ConnectionStrings.ConnectionStrings["EPiServerDB"];
				nEPiConnection = val != null ? val.ToString() : "";
			}
			if (nEPiConnection.Length == 0)
			{
				// Thrown when both sources are missing or empty.
				throw new ApplicationException("EPiServer connection string could not be found.");
			}
			// if it's encrypted we have to ask the user for the connection string
			else if (nEPiConnection.StartsWith("ENCRYPTED"))
			{ 
				// Values starting with "ENCRYPTED" cannot be used directly. The user must paste
				// the plain string, and cancelling throws WebConfigEncryptedException.
				global::Installation.Controls.EnterConnectionStringControl ask = new global::Installation.Controls.EnterConnectionStringControl();
				if (ask.ShowDialog() == DialogResult.OK)
					nEPiConnection = ask.ConnectionString;
				else
					throw new WebConfigEncryptedException();
			}

			return nEPiConnection;
		}
	}
	/// <summary>
	/// This exception is thrown when we cant get the connection string in the
	/// web.config file
	/// </summary>
	public class WebConfigEncryptedException : ApplicationException
	{
		public WebConfigEncryptedException() 
		{
		}
	}
}
