using System;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Web.Services.Protocols;

namespace MSGIS4Mobile
{
	public class Globals
	{

		#region Get table name and number from dbscache
		/// <summary>
		/// Scans the cached catalog for the row whose entitynum matches, comparing both as strings,
		/// and connects first if nothing is cached; returns "" when no catalog can be loaded or no
		/// row matches.
		/// </summary>
		public static string GetTableName(long entitynum)
		{
			if (mscatalog == null)
				ConnectDB();
			if (mscatalog == null)
				return "";
			for(int i=0; i < mscatalog.Tables[0].Rows.Count; i++)
			{
				if (mscatalog.Tables[0].Rows[i]["entitynum"].ToString() == entitynum.ToString())
					return mscatalog.Tables[0].Rows[i]["tablename"].ToString();
			}
			return "";
		}

		/// <summary>
		/// Looks up a table name without regard to case and returns its entitynum; 0 means no
		/// catalog or no match.
		/// </summary>
		public static int GetTableNum(string name)
		{
			if (mscatalog == null)
				ConnectDB();
			if (mscatalog == null)
				return 0;
			for(int i=0; i < mscatalog.Tables[0].Rows.Count; i++)
			{
				if (mscatalog.Tables[0].Rows[i]["tablename"].ToString().ToLower() == name.ToLower())
					return int.Parse(mscatalog.Tables[0].Rows[i]["entitynum"].ToString());
			}
			return 0;
		}
		#endregion

		#region Database Connections
		/// <summary>
		/// ConnectDB rewrites this value in place into a full connection string, so later calls see
		/// the prefixed form.
		/// </summary>
		public static string strDB = "";
		public static MicroStationDGN.Application objUstn = null;
		public static OleDbConnection objDB = null;
		public static DataSet mscatalog = null;

		public static bool ConnectDB()
		{
			if (objUstn != null)
			{
				try
				{
					if (strDB != "")
					{
						// Example: "c:\db.udl" becomes "File Name=c:\db.udl", while "gis" becomes
						// "DSN=gis"; a name starting with ".UDL" at index 0 takes the DSN branch.
						if (strDB.ToUpper().IndexOf(".UDL") > 0)
						{
							if (strDB.ToLower().IndexOf("file name") < 0)
								strDB = "File Name=" + strDB;
						}
						else if (strDB.ToLower().IndexOf("dsn=") < 0)
							strDB = "DSN=" + strDB;
								
						if (objDB == null)
						{
							objDB = new OleDbConnection(strDB);
						}
						if(objDB.State != ConnectionState.Open)
						{
							objDB.ConnectionString = strDB;
							objDB.Open();
						}
						// The catalog is read only once; the connection is then closed, so later
						// calls reopen it.
						if (objDB.State == ConnectionState.Open && mscatalog == null)
						{
							mscatalog = new DataSet();
							OleDbDataAdapter objAdapter = new OleDbDataAdapter();
							objAdapter.SelectCommand = new OleDbCommand("select tablename,entitynum from mscatalog", objDB);
							objAdapter.Fill(mscatalog);
							objDB.Close();
							return true;
						}
						else
							return true;
					}
					else
						return false;
				}
				catch(Exception)
				{
					// Dropping the connection and a half-filled catalog forces the next call to
					// build both anew.
					if (objDB != null)
						objDB.Close();
					objDB = null;
					mscatalog = null;
					return false;
				}
			}
			else
				return false;
		}

		public static string strSchema = "";

		#endregion

	}
}
