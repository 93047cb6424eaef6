/*
 * Wraps a SQLite connection and returns query results as a small DataTable of DataRow dictionaries
 * keyed by column name. The constructor opens the database at once, creating an empty file if none
 * exists. ExecuteQuery and ExecuteNonQuery both go through Query2, which binds arguments to @0, @1
 * and so on, copies rows only for reads and turns NULLs of known types into default values. These
 * types are in the global namespace, so the names DataRow and DataTable here resolve to them
 * rather than to the System.Data types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using System.Security.Cryptography;

 
public class DataRow : Dictionary<string, object> {
 
  /// <summary>
  /// Gets or sets the value of the data row column
  /// </summary>
  /// <param name="column">The column name</param>
  /// <returns></returns>
  public object this[string column] {
    // A missing column returns null instead of throwing. This applies only when the row is
    // accessed as a DataRow, since the indexer hides the dictionary's own.
    get {
      if (this.ContainsKey(column))
        return base[column];
      return null;
    }
    set {
      // Setting a column replaces an existing value or adds a new key.
      if (this.ContainsKey(column))
        base[column] = value;
      else
        this.Add(column, value);
    }
  }
}
 
public class DataTable {
 
  /// <summary>
  /// Initializes a new instance of the DataTable class
  /// </summary>
  public DataTable() {
    this.Columns = new List<string>();
    this.Rows = new List<DataRow>();
  }
 
  /// <summary>
  /// Gets or sets the columns of the data table
  /// </summary>
  public List<string> Columns { get; set; }
 
  /// <summary>
  /// Gets or sets the rows of the data table
  /// </summary>
  public List<DataRow> Rows { get; set; }
 
  /// <summary>
  /// Gets a specific row of the data table
  /// </summary>
  /// <param name="row">The row number</param>
  /// <returns></returns>
  public DataRow this[int row] {
    get {
      return this.Rows[row];
    }
  }
 
  /// <summary>
  /// Adds a row to the data table
  /// </summary>
  /// <param name="values"></param>
  public void AddRow(object[] values) {
    // Values are matched to Columns by position, so Columns must be filled before rows are added.
    if (values.Length != this.Columns.Count)
      throw new IndexOutOfRangeException( "The number of values in the row must match the number of column (" + values.Length + " != " + this.Columns.Count + ")"); 
    DataRow row = new DataRow();
    for (int i = 0; i < values.Length; i++)
      row[this.Columns[i]] = values[i];
    this.Rows.Add(row);
  }
   
}
 
 
 
/// <summary>
/// Simple class for accessing a SQLite database
/// </summary>
public class SqliteR {
	SqliteConnection db;
	private string _dbName = null;
	private bool _nameIncludesFullPath = false;
	public SqliteR (string dbName, bool nameIncludesFullPath)
	{
		_dbName = dbName;
		_nameIncludesFullPath = nameIncludesFullPath;
		OpenDatabase ();
	}
	public void OpenDatabase () {
		
		string filename = null;
		if (_nameIncludesFullPath) {
			filename = _dbName;
		} else {
            // A bare name resolves under Unity's persistent data path.
            filename = Application.persistentDataPath + "/" + _dbName;
		}
		Debug.Log("XXXX OpenDatabase = " + filename);
		
		if(!System.IO.File.Exists(filename))
        {
            // File.Create returns an open stream, and closing it at once releases the file for
            // SQLite.
            System.IO.File.Create(filename).Close();
        }	
		db = new SqliteConnection("URI=file:" + filename);
		try {
			db.Open();
		}
		catch (Exception e) {
			// An open failure is only printed, and the constructor still returns normally.
			MonoBehaviour.print("!!!ERROR OPENING DB!!! " + e);
		}
	}
	
	public void CloseDatabase() {
		db.Close();
		// Setting the connection to null makes the next Query2 call reopen the database.
		db = null;
	}
	
	public void ExecuteNonQuery (string query, params object[] args) {
		Query2 (query, false, args);
	}
	
	public DataTable ExecuteQuery (string query, params object[] args) {
		return Query2(query, true, args);
	}

    /// <summary>
    /// Writes also go through ExecuteReader; isReadQuery only decides whether rows are copied out.
    /// </summary>
    DataTable Query2(string query, bool isReadQuery = false, params object[] args) {
		if (db == null) {
			OpenDatabase ();
		}
		IDbCommand dbcmd = db.CreateCommand();
		dbcmd.CommandText = query;
		// values bind to @0, @1, ...
		for (int i = 0; i < args.Length; i++) {
			// For example, "SELECT * FROM t WHERE id=@0 AND name=@1" with args (5, "a") binds 5 to
			// @0 and "a" to @1.
			dbcmd.Parameters.Add(new SqliteParameter("@" + i, args[i]));
		}
		SqliteDataReader reader = null;
		try {
			reader = (SqliteDataReader) dbcmd.ExecuteReader();
		}
		catch (Exception e) {
			// On a failed query, the error is printed and an empty table with no columns or rows
			// is returned instead of throwing.
			MonoBehaviour.print("!!!ERROR!!! Query is: " + query 
					+ " Exception is: " + e);
			dbcmd.Dispose();
			DataTable dt = new DataTable();
			return dt;
		}
		DataTable dataTable = new DataTable();
		if (isReadQuery) {
			for (int i = 0; i < reader.FieldCount; i++) {
				dataTable.Columns.Add (reader.GetName (i));
			}
			int rowCounter = 0;
			while (reader.Read ()) {
				rowCounter++;
				object[] values = new object[reader.FieldCount];
				for (int i = 0; i < reader.FieldCount; i++) {
				
					// Each value is converted by the column's reported type. NULL becomes 0, "" or
					// false for the listed types, while any other type left NULL stays null in the
					// array.
					TypeCode type = System.Type.GetTypeCode (reader.GetFieldType (i));
					if (reader.IsDBNull (i)) {
						switch (type) {
							case TypeCode.Int16:
								values [i] = (short)0;
								break;
							case TypeCode.Int32:
								values [i] = 0;
								break;
							case TypeCode.Int64:
								values [i] = 0L;
								break;
							case TypeCode.String:
								values [i] = "";
								break;
							case TypeCode.Single:
								values [i] = 0.0f;
								break;
							case TypeCode.Boolean:
								values [i] = false;
								break;
						}
					} else {
						switch (type) {
							case TypeCode.Int16:
								values [i] = reader.GetInt16 (i);
								break;
							case TypeCode.Int32:
								values [i] = reader.GetInt32 (i);
								break;
							case TypeCode.Int64:
								values [i] = reader.GetInt64 (i);
								break;
							case TypeCode.String:
								values [i] = reader.GetString (i);
								break;
							case TypeCode.Single:
								values [i] = reader.GetFloat (i);
								break;
							case TypeCode.Boolean:
								values [i] = reader.GetBoolean (i);
								break;
							default:
								values [i] = reader.GetValue (i);
								break;
						}
					}				
				}
				// AddRow keys the values by the column names read above, so if two columns share a
				// name, the later value wins.
				dataTable.AddRow (values);
			}
		}
		reader.Close ();
		dbcmd.Dispose();
			
		return dataTable;
    }
}
