/*
 * SqlUtil gives one cursor-style reading interface over two modes: a live forward-only
 * IDataReader, or a DataSet filled all at once by a data adapter (the "cached" mode). Read,
 * NextResult, Reset and every typed getter first try the reader, then fall back to the cached
 * DataTable row at _position, and throw ArgumentException when neither is set. In cached mode,
 * most getters convert each cell to text with ToString and parse it back into the requested type.
 * Callers must call Read before reading values, and Close afterwards to release the reader and any
 * connection this object opened itself. The static half reads SQL files from a folder and its
 * procedures and tables subfolders, splits each file into pre, main and post sections, and runs
 * each joined section through RunBatchScript, which splits it on GO lines and retries failing
 * batches while they still make progress.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Data
{
	/// <summary>
	/// Encapsulates all SQL calls as wrappers for the .NET SqlClient class
	/// </summary>
	public class SqlUtil
	{
		/// <summary>
		/// These marker lines delimit the optional pre- and post-installation sections inside a
		/// script file; SplitSqlScriptIntoParts passes each begin/end pair to StringUtil.FindText.
		/// </summary>
		private const string SQLSCRIPT_PRE_BEGIN	= "--BEGIN PreInstallation";
		private const string SQLSCRIPT_PRE_END		= "--END PreInstallation";
		private const string SQLSCRIPT_POST_BEGIN	= "--BEGIN PostInstallation";
		private const string SQLSCRIPT_POST_END		= "--END PostInstallation";

		#region Proper
		/// <summary>
		/// Count works only in cached mode and reports the rows of the current table, so its value
		/// changes after NextResult moves to another result set.
		/// </summary>
		public int Count 
		{
			get
			{
				if(_dataTable == null)
					throw new ArgumentException("Can't calculate Count on non cached SqlUtils");
				return _dataTable.Rows.Count;
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// Set only in reader mode. When this is non-null, every getter and cursor method uses it
		/// and ignores the cached fields.
		/// </summary>
		private IDataReader		_reader		= null;
		/// <summary>
		/// Set only when ConnectReader had to open the connection itself, so Close closes only a
		/// connection that this object opened.
		/// </summary>
		private IDbConnection	_con		= null;
		private DataSet			_dataSet	= null;
		/// <summary>
		/// This is the current result table in cached mode; Count, GetOrdinal and the getters all
		/// read from it.
		/// </summary>
		private DataTable		_dataTable	= null;
		/// <summary>
		/// Index of _dataTable within _dataSet, advanced by NextResult; Reset and Close leave it
		/// unchanged.
		/// </summary>
		private int				_dataTablePosition	= 0;
		/// <summary>
		/// A value of -1 means the cursor is before the first row, so the first Read moves it to
		/// row 0.
		/// </summary>
		private int				_position	= -1;	
		#endregion

		#region Constructors
			
			#region Base constructors
		/// <summary>
		/// With an existing reader, _con stays null, so Close closes the reader but leaves its
		/// connection to the caller.
		/// </summary>
		public SqlUtil(IDataReader reader) 
		{
			_reader		= reader; 
		}
		/// <summary>
		/// The command executes at once, opening its connection first if it is not already open.
		/// </summary>
		public SqlUtil(IDbCommand cmd) 
		{
			ConnectReader(cmd);
		}


			#endregion

			#region Constructors based on base constructors
		/// <summary>
		/// When cached is true, SqlDataAdapter copies every result set into a DataSet up front;
		/// otherwise the rows stream through a reader that stays tied to the open connection.
		/// </summary>
		public SqlUtil(SqlCommand cmd, bool cached) 
		{ 
			if(cached)
			{
                FillCachedDataTable(new SqlDataAdapter(cmd));
			}
			else
			{
				ConnectReader(cmd);
			}
		}
		public SqlUtil(OleDbCommand cmd, bool cached) 
		{ 
			if(cached)
			{
                FillCachedDataTable(new OleDbDataAdapter(cmd));
			}
			else
			{
				ConnectReader(cmd);
			}
		}
		
		/// <summary>
		/// The query text becomes a command on the given connection, then follows the same cached
		/// or streaming choice.
		/// </summary>
		public SqlUtil(string query, SqlConnection con, bool cached) : this(new SqlCommand(query, con), cached) {}
		public SqlUtil(string query, OleDbConnection con, bool cached) : this(new OleDbCommand(query, con), cached) {}

			#endregion
		#endregion

		#region Initializers
		/// <summary>
		/// An already open connection is left out of _con, so it survives Close and stays under the
		/// caller's control.
		/// </summary>
		private void ConnectReader(IDbCommand cmd) 
		{
			if(cmd.Connection.State != ConnectionState.Open) 
			{
				cmd.Connection.Open();
				_con = cmd.Connection;
			}
			_reader	= cmd.ExecuteReader(); 
		}

		/// <summary>
		/// When the query yields no result set, an empty table is added so that _dataTable is never
		/// null in cached mode; Read then simply returns false.
		/// </summary>
		private void FillCachedDataTable(IDataAdapter adapter) 
		{
			_dataSet	= new DataSet(); 
			adapter.Fill(_dataSet);

			if(_dataSet.Tables.Count == 0)
			{
				_dataTable = new DataTable();
				_dataSet.Tables.Add(_dataTable);
			}

			_dataTable = _dataSet.Tables[0];
		}
		
		#endregion

		#region Moving around
		
		/// <summary>
		/// In cached mode, _position is incremented before the range check. For a table with two
		/// rows, successive calls return true (row 0), true (row 1), then false, and _position
		/// keeps growing on further calls.
		/// </summary>
		public bool Read() 
		{
			if (_reader != null) 
			{
				return _reader.Read();
			} 
			else if (_dataSet != null) 
			{
				_position++;
				return (_position >= 0 && _position < _dataTable.Rows.Count);
			} 
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Closing drops the cached DataSet and table, so Count throws afterwards; the connection
		/// is closed only if this object opened it.
		/// </summary>
		public void Close() 
		{
			if (_reader != null)
				_reader.Close();

			if (_con != null && _con.State == ConnectionState.Open)
				_con.Close();

			_dataTable	= null;
			_dataSet	= null;
			_position	= -1;
		}

		
		/// <summary>
		/// In cached mode this switches _dataTable to the next filled table. _position is not
		/// changed here, so reading the new table from its first row needs Reset first.
		/// </summary>
		public bool NextResult() 
		{
			if (_reader != null)
			{
				return _reader.NextResult();
			}
			else if (_dataSet != null)
			{
				_dataTablePosition++;
				if (_dataTablePosition < _dataSet.Tables.Count)
				{
					_dataTable	= _dataSet.Tables[_dataTablePosition];
					return true;
				}
			}

			return false;
		}

		// Resets _position so it can Read back its DataTable
		
		public void Reset() 
		{	
			// This has no effect in reader mode, because a data reader can only move forward.
			if (_dataSet != null)
			{
				_position	= -1;		
			}
		}
		#endregion

		#region get-functions
		
		/// <summary>
		/// In cached mode an unknown column name gives -1 from DataColumnCollection.IndexOf, while
		/// reader mode leaves the unknown name to the reader's own GetOrdinal.
		/// </summary>
		public int GetOrdinal(string columnName) 
		{
			if (_reader != null) return _reader.GetOrdinal(columnName);
			if (_dataTable != null) return _dataTable.Columns.IndexOf(columnName);
			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		public bool IsDBNull(int i) 
		{
			if (_reader != null) return _reader.IsDBNull(i);
			// This uses the row at _position, so it is valid only after a Read that returned true.
			if (_dataTable != null) return _dataTable.Rows[_position].IsNull(i);
			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		public bool IsDBNull(string columnName) 
		{
			return IsDBNull(GetOrdinal(columnName));
		}
		#region String-functions

		/// <summary>
		/// In cached mode any column type comes back as its ToString text. In reader mode, the
		/// reader's GetString expects an actual string column.
		/// </summary>
		public string GetString(int i) 
		{
			if (_reader != null) 
				return _reader.GetString(i);
			
			if (_dataTable != null) 
				return _dataTable.Rows[_position][i].ToString();

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		
		public string GetString(int i, string valueIfNull) 
		{
			return IsDBNull(i) ? valueIfNull : GetString(i);
		}

		/// <summary>
		/// Unlike the numeric by-name overloads without a default, this overload returns null for
		/// DBNull instead of attempting a conversion.
		/// </summary>
		public string GetString(string columnName) 
		{
			int i = GetOrdinal(columnName);
			if(IsDBNull(i))
			{
				return null;
			}
			return GetString(i);
		}
		#endregion

		#region Byte-functions

		public byte GetByte(int i) 
		{
			if (_reader != null) 
				return _reader.GetByte(i);

			if (_dataTable != null) 
				return Byte.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		
		public byte GetByte(int i, byte valueIfNull) 
		{
			return IsDBNull(i) ? valueIfNull : GetByte(i);
		}

		public byte GetByte(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetByte(i);
		}

		public byte GetByte(string columnName, byte valueIfNull) 
		{
			int i = GetOrdinal(columnName);
			return GetByte(i, valueIfNull);
		}
		/// <summary>
		/// The TinyInt methods are aliases that map straight onto the byte getters.
		/// </summary>
		public byte GetTinyInt(int i) 
		{
			return GetByte(i);
		}
		public byte GetTinyInt(int i, byte valueIfNull) 
		{
			return GetByte(i, valueIfNull);
		}
		public byte GetTinyInt(string columnName) 
		{
			return GetByte(columnName);
		}
		public byte GetTinyInt(string columnName, byte valueIfNull) 
		{
			return GetByte(columnName, valueIfNull);
		}
		#endregion

		#region Int16-functions

		public short GetInt16(int i) 
		{
			if (_reader != null) 
				return _reader.GetInt16(i);

			if (_dataTable != null) 
				return Int16.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		
		public short GetInt16(int i, short valueIfNull) 
		{
			return IsDBNull(i) ? valueIfNull : GetInt16(i);
		}

		public short GetInt16(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetInt16(i);
		}

		public short GetInt16(string columnName, short valueIfNull) 
		{
			int i = GetOrdinal(columnName);
			return GetInt16(i, valueIfNull);
		}
		#endregion

		#region Int-functions

		/// <summary>
		/// The GetInt methods forward to GetInt32, just as GetShort forwards to GetInt16 and
		/// GetLong to GetInt64.
		/// </summary>
		public int GetInt(int i) 
		{
			return GetInt32(i);
		}
		public int GetInt(int i, int valueIfNull) 
		{
			return GetInt32(i, valueIfNull);
		}
		public int GetInt(string columnName, int valueIfNull) 
		{
			return GetInt32(columnName, valueIfNull);
		}

		public int GetInt(string columnName) 
		{
			return GetInt32(columnName);
		}
		#endregion

		#region Short-functions

		public short GetShort(int i) 
		{
			return GetInt16(i);
		}
		public short GetShort(string columnName, short valueIfNull) 
		{
			return GetInt16(columnName, valueIfNull);
		}
		public short GetShort(int i, short valueIfNull) 
		{
			return GetInt16(i, valueIfNull);
		}

		public short GetShort(string columnName) 
		{
			return GetInt16(columnName);
		}
		#endregion

		#region Int32-functions

		public int GetInt32(int i) 
		{
			if (_reader != null) 
				return _reader.GetInt32(i);

			// The value makes a text round trip: a cell holding 42 becomes "42" and parses back to
			// 42.
			if (_dataTable != null) 
				return Int32.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}
		
		public int GetInt32(int i, int valueIfNull) 
		{
			return IsDBNull(i) ? valueIfNull : GetInt32(i);
		}

		public int GetInt32(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetInt32(i);
		}

		public int GetInt32(string columnName, int valueIfNull) 
		{
			int i = GetOrdinal(columnName);
			return GetInt32(i, valueIfNull);
		}
		#endregion

		#region Int64-functions

		public long GetInt64(int i) 
		{
			if (_reader != null) 
				return _reader.GetInt64(i);

			if( _dataTable != null) 
				return Int64.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}

		public long GetInt64(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetInt64(i);
		}
		#endregion

		#region Long-functions

		/// <summary>
		/// GetLong with a default is the only null-safe form for 64-bit values, because GetInt64
		/// has no valueIfNull overload.
		/// </summary>
		public long GetLong(int i, long valueIfNull) 
		{
			return IsDBNull(i) ? valueIfNull : GetInt64(i);
		}

		public long GetLong(int i) 
		{
			return GetInt64(i);
		}

		public long GetLong(string columnName, long valueIfNull) 
		{
			int i = GetOrdinal(columnName);
			return GetLong(i, valueIfNull);
		}

		public long GetLong(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetLong(i);
		}
		#endregion

		#region bit-functions

		public bool GetBit(int i) 
		{
			if (_reader != null) 
				return _reader.GetBoolean(i);

			// bool.Parse accepts the "True"/"False" text that Boolean.ToString produces for a bit
			// column.
			if (_dataTable != null) 
				return bool.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}

		public bool GetBit(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetBit(i);
		}


		#endregion

		#region DataTime-functions

		public DateTime GetDateTime(int i) 
		{
			if (_reader != null) 
				return _reader.GetDateTime(i);

			if (_dataTable != null) 
				return Convert.ToDateTime(_dataTable.Rows[_position][i]);

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}

		public DateTime GetDateTime(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetDateTime(i);
		}

		#endregion

		#region decimal-functions

		public decimal GetDecimal(int i) 
		{
			if (_reader != null) 
				return _reader.GetDecimal(i);

			// decimal.Parse uses the current culture, so the decimal separator in the cell's
			// ToString text has to match it.
			if (_dataTable != null) 
				return decimal.Parse(_dataTable.Rows[_position][i].ToString());

			throw new ArgumentException("Can't perform action on an uninitialized SqlUtil!");
		}

		public decimal GetDecimal(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetDecimal(i);
		}

		#endregion

		#region NullableDataTime-functions

		/// <summary>
		/// For DBNull this returns a NullableDateTime built with no argument; otherwise it wraps
		/// the value from GetDateTime.
		/// </summary>
		public NullableDateTime GetNullableDateTime(int i) 
		{
			if(IsDBNull(i))
				return new NullableDateTime();
			else
				return new NullableDateTime(GetDateTime(i));
		}

		public NullableDateTime GetNullableDateTime(string columnName) 
		{
			int i = GetOrdinal(columnName);
			return GetNullableDateTime(i);
		}

		#endregion
		#endregion

		#region static utilities
		
		/// <summary>
		/// Escapes single quotes for use in an SQL string literal
		/// </summary> 
		public static string SqlEncode(string text) 
		{
            if (text == null)
                return null;

			// Each single quote is doubled, so O'Brien becomes O''Brien and can be placed inside a
			// quoted SQL literal.
			Regex regexp = new Regex("'", RegexOptions.IgnoreCase);
			return regexp.Replace(text, "''");
		}
		/// <summary>
		/// SQL Server CONVERT style 121 reads the yyyy-MM-dd HH:mm:ss.fff text, milliseconds
		/// included; style 112 reads the date-only yyyyMMdd form.
		/// </summary>
		public static string SqlEncodeDateTime(DateTime date, bool includeTime) 
		{
			string res = "";
			if( includeTime ) 
				res = "CONVERT(datetime,'" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "',121)";
			else 
				res = "CONVERT(datetime,'" + date.ToString("yyyyMMdd") + "',112)";

			return res;
		}
		/// <summary>
		/// Executes any script that is provided in an SQL compatible string 
		/// where commands are seperated with "\nGO\n".
		/// Returns true if the operation was successful and false if an error occured
		/// </summary>
		/// <param name="con"></param>
		/// <param name="batch"></param>
		/// <param name="sectionDescription"></param>
		/// <returns></returns>
		public static bool RunBatchScript(SqlConnection con, string batch, string sectionDescription) 
		{
			// res becomes true only after the retry loop finishes. Failures leave through the
			// rethrow below, so a call that returns, returns true.
			bool res = false;

			// Remove comments
			batch = System.Text.RegularExpressions.Regex.Replace(batch,
				@"\/\*.*?\*\/",
				"",
				RegexOptions.Singleline);

			// This collapses runs of consecutive GO separator lines into a single one before the
			// split.
			batch = System.Text.RegularExpressions.Regex.Replace(batch, @"[\012\015\s]+GO[\012\015\s]+(:?GO[\012\015\s]+)+", Environment.NewLine + "GO" + Environment.NewLine, RegexOptions.Singleline);
			// Split it up on the GO lines
			string[] array = System.Text.RegularExpressions.Regex.Split(batch, @"[\012\015\s]+GO[\012\015\s]+");

			// The error may differ since we do not always execunte all queries.
			// store the error on the result
			bool first = true;
			
			try 
			{
				// The connection must be closed on entry, because Open fails on an already open
				// connection; the finally block closes it again.
				con.Open();
				// we do this loop so we ca ntest recurring trial if we are able to execute
				// arrays numbered higher that we first trial cant find anything to execute
				while(true)
				{
					// cutOut collects the batches that failed during the current pass so that only
					// they are retried.
					ArrayList cutOut = new ArrayList();
					
					
					// run execute all commands
					for(int i=0; i < array.Length; i++)
					{
						string trimmedScript = array[i].Trim();
						if(trimmedScript.Length > 0)
						{
							try 
							{
								// The untrimmed batch text is executed; the trimmed copy serves
								// only for the emptiness check and the error message.
								SqlCommand cmd = new SqlCommand(array[i], con);
								cmd.ExecuteNonQuery();

							} 
							catch(SqlException ex)
							{
								// While first is true, failures are deferred so that batches
								// depending on objects created later in the script can succeed on
								// a later pass.
								if(first)
								{
									// We do not throw an error while batches still make progress
									// this enables as to recurisively rerun the script allowing any change in dependant
									// SqLElements
									cutOut.Add(array[i]);
								}
								else
								{
									string a = ex.Message;
									// The thrown exception names the section and the trimmed
									// query, and keeps the SqlException as its inner exception.
									throw new ApplicationException("Section: " + sectionDescription + Environment.NewLine + "Query:" + Environment.NewLine + trimmedScript + Environment.NewLine, ex);
								}
							}
						}
					}
					// For example, with batches A, B and C where B needs C: the first pass runs A,
					// fails B and runs C, giving cutOut = [B]; the second pass runs B, and an
					// empty cutOut ends the loop. If a pass fails every batch, first becomes false
					// and the next pass throws at the first failure.
					if(cutOut.Count == 0)
					{
						// go for the exit
						break;
					}
					else if(cutOut.Count == array.Length)
					{
						// if no commands were executed this cycle, no sense in repeating a new cycle
						// with array.length always being the same
						first = false;
					}
					else array = (string[])cutOut.ToArray(typeof(string));

					if(array.Length <= 0)
						break;
				}
				res = true;		
			}
			catch(Exception ex) 
			{
				string tmp = ex.Message;
				throw ex;
			}
			finally 
			{
				// Close connection
				if (con.State == ConnectionState.Open)
					con.Close();
			}
			return res;
		}
		
		/// <summary>
		/// Executes the SQL-Scripts in the "baseFolder".
		/// Each script may hold a PreInstallation and a PostInstallation section
		/// which are executed before and after all main parts.
		/// 
		/// The installation scripts are searched through in folders (not subfolders):
		/// baseFolder
		///   - baseFolder/procedures
		///   - baseFolder/tables
		///
		/// in that order. The main parts of the tables scripts are executed first.
		/// 
		/// </summary>
		/// <returns>True if installation succeeded</returns>
		public static bool RunInstallationScript(SqlConnection con, DirectoryInfo baseFolder) 
		{
			bool res = false;

			// A missing base folder counts as a successful installation with nothing to run.
			if(!baseFolder.Exists)
				return true;

			// Read in all the scripts we need to execute
			// and save them as strings that we then can
			
			string SPre		= "";
			string SMain	= "";
			string SPost	= "";

			FileInfo[] filesStringTables = baseFolder.GetFiles("*.sql");
			for(int i = 0; i < filesStringTables.Length; i++)
			{
				StreamReader file = filesStringTables[i].OpenText();
				string contents = file.ReadToEnd();

				file.Close();

				string s1, s2, s3;
				SplitSqlScriptIntoParts(contents, out s1, out s2, out s3);

				// Each section is followed by its own GO line, so every file boundary also becomes
				// a batch boundary in RunBatchScript.
				if(s1.Length > 0)
				{
					SPre += s1 + Environment.NewLine + "GO" + Environment.NewLine;
				}
				if(s2.Length > 0)
				{
					SMain += s2 + Environment.NewLine + "GO" + Environment.NewLine;

				}
				if(s3.Length > 0)
				{
					SPost += s3 + Environment.NewLine + "GO" + Environment.NewLine;
				}
			}

			// Read all the procedures (first creater a procedure object 
			// then open it 
			DirectoryInfo proceduresSqlFolder = new DirectoryInfo(baseFolder + @"/procedures");
			FileInfo[] filesStringSql = null;
			if(proceduresSqlFolder.Exists)
			{
				// Procedure files add their sections after those of the base folder files, in the
				// order GetFiles returns them.
				filesStringSql = proceduresSqlFolder.GetFiles("*.sql");
				for(int i = 0; i < filesStringSql.Length; i++)
				{
					StreamReader file = filesStringSql[i].OpenText();
					string contents = file.ReadToEnd();

					file.Close();
					string s1, s2, s3;
					SplitSqlScriptIntoParts(contents, out s1, out s2, out s3);
					if(s1.Length > 0)
					{
						SPre += s1 + Environment.NewLine + "GO" + Environment.NewLine;
					}
					if(s2.Length > 0)
					{
						SMain += s2 + Environment.NewLine + "GO" + Environment.NewLine;
					}
					if(s3.Length > 0)
					{
						SPost += s3 + Environment.NewLine + "GO" + Environment.NewLine;
					}
				}
			}

			DirectoryInfo tablesSqlFolder = new DirectoryInfo(baseFolder + "/tables");
			FileInfo[] filesSqlStringTables = null;
			if(tablesSqlFolder.Exists)
			{
				filesSqlStringTables = tablesSqlFolder.GetFiles("*.sql");
				for(int i = 0; i < filesSqlStringTables.Length; i++)
				{
					StreamReader file = filesSqlStringTables[i].OpenText();
					string contents = file.ReadToEnd();

					file.Close();
					string s1, s2, s3;
					SplitSqlScriptIntoParts(contents, out s1, out s2, out s3);
					if(s1.Length > 0)
					{
						SPre += s1 + Environment.NewLine + "GO" + Environment.NewLine;
					}
					if(s2.Length > 0)
					{
						// Table main parts are prepended rather than appended. They therefore run
						// before all base and procedure main parts, and among themselves in the
						// reverse of the order GetFiles returned them.
						SMain = s2 + Environment.NewLine + "GO" + Environment.NewLine + SMain;
					}
					if(s3.Length > 0)
					{
						SPost += s3 + Environment.NewLine + "GO" + Environment.NewLine;
					}
				}
			}
			// The sections run in order, and each RunBatchScript call opens and closes con itself,
			// so con must be closed when this method is called. An error inside a section is
			// thrown, which stops the later sections.
			if(
				RunBatchScript(con, SPre, "Pre installation") &&
				RunBatchScript(con, SMain, "Main installation") &&
				RunBatchScript(con, SPost, "Post installation")
				)
				res = true;
			return res;
		}

		/// <summary>
		/// Each FindText call yields one marked section through its out parameter and returns the
		/// script used for the next step. The post markers are therefore searched in what the pre
		/// step returned, and what the second call returns becomes the main part.
		/// </summary>
		private static void SplitSqlScriptIntoParts(string script, out string preScript, out string mainScript, out string postScript)
		{
			preScript	= "";
			mainScript	= "";
			postScript	= "";

			script = StringUtil.FindText(script, SQLSCRIPT_PRE_BEGIN, SQLSCRIPT_PRE_END, true, out preScript);
			script = StringUtil.FindText(script, SQLSCRIPT_POST_BEGIN, SQLSCRIPT_POST_END, true, out postScript);
			mainScript = script;
		}
		#region Simple scalar returns

		/// <summary>
		/// The SqlConnection overload wraps the SQL text in a command and defers to the SqlCommand
		/// overload.
		/// </summary>
		public static int GetScalarIntValue(string sql, SqlConnection con) 
		{
			SqlCommand cmd = new SqlCommand(sql, con);
			return GetScalarIntValue(cmd);
		}

		/// <summary>
		/// The command's connection must be closed on entry; it is opened here and always closed in
		/// the finally block.
		/// </summary>
		public static int GetScalarIntValue(SqlCommand cmd) 
		{
			try 
			{
				cmd.Connection.Open();
				object returnValue = cmd.ExecuteScalar();
				// When the query returns no rows, ExecuteScalar gives null and the ToString call
				// throws. A DBNull result gives empty text, which int.Parse rejects.
				return int.Parse(returnValue.ToString());
			} 
			catch(Exception ex) 
			{
				string tmp = ex.Message;
				throw ex;
			}
			finally 
			{
				cmd.Connection.Close();
			}
		}
		/// <summary>
		/// This follows the same open-then-close pattern as GetScalarIntValue and returns the
		/// number of affected rows.
		/// </summary>
		public static int ExecuteNonQuery(SqlCommand cmd) 
		{
			try 
			{
				cmd.Connection.Open();
				return cmd.ExecuteNonQuery();
			} 
			catch(Exception ex) 
			{
				string tmp = ex.Message;
				throw ex;
			}
			finally 
			{
				cmd.Connection.Close();
			}
		}
		public static SqlUtil ExecuteQuery(string query, string connectionString) 
		{
			IDbConnection connection;
			// A connection string naming the sqloledb provider, in any letter case, is routed to
			// OleDb; every other string uses SqlClient.
			if(connectionString.ToLower().IndexOf("sqloledb") > -1)
			{
				connection = new OleDbConnection(connectionString);
			}
			else
			{
				connection = new SqlConnection(connectionString);
			}
			try
			{
				// The connection is open only while the cached SqlUtil fills its DataSet, and the
				// finally block closes it. The returned object then serves its rows without any
				// connection.
				connection.Open();

				if(connection is OleDbConnection)
					return new SqlUtil(query, (OleDbConnection)connection, true);
				else
					return new SqlUtil(query, (SqlConnection)connection, true);
			}
			finally
			{
				connection.Close();
			}
		}
		#endregion
		#endregion

	}
}
