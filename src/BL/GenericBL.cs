using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Mono.Data.Sqlite;
using TradingBL;

namespace FT.GenericBL
{
    /// <summary>
    /// Application settings from Web.config.
    /// </summary>
    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["IsAdminUser"]); }
        }

        /// <summary>
        /// When true, logged exceptions carry their stack trace.
        /// </summary>
        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]); }
        }
    }

    /// <summary>
    /// Appends dated lines to the application's error log, App_Data/ErrorLog.txt.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        public static void WriteLog(string strPage, string strMethod, bool bStackTraceStatus, Exception ex)
        {
            WriteLog(strPage, strMethod, bStackTraceStatus ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string strPage, string strMethod, string strMessage)
        {
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": " + strMessage;
            lock (objLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "ErrorLog.txt"), strLine + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// Master tables of the MF database, loaded once and then kept in the ASP.NET cache.
    /// </summary>
    public static class CacheManager
    {
        public static DataTable GetMFMasterFromCache(int nMasterId, string strMasterName)
        {
            string strKey = "MFMaster_" + nMasterId + "_" + strMasterName;
            DataTable dtMaster = HttpRuntime.Cache[strKey] as DataTable;
            if (dtMaster == null)
            {
                // The table name comes from the calling code, never from a request.
                dtMaster = DBHelper.GetDataSet(ConfigurationManager.ConnectionStrings["MFConnection"].ConnectionString,
                    "SELECT * FROM \"" + strMasterName + "\"").Tables[0];
                dtMaster.TableName = strMasterName;
                HttpRuntime.Cache.Insert(strKey, dtMaster);
            }
            return dtMaster;
        }
    }

    /// <summary>
    /// The outcome of a business call: its status, its data and its messages.
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public List<string> Messages { get; } = new List<string>();
    }

    public static class ACLManager
    {
        /// <summary>
        /// Whether the signed-in user's ACL ids hold the given id.
        /// </summary>
        public static bool IsACLAllowed(int nACLId)
        {
            return SessionManager.GetLoggedinUser.ACLIds.Split(',').Any(s => s.Trim() == nACLId.ToString());
        }
    }

    internal static class DBHelper
    {
        /// <summary>
        /// Runs the SQL (one or more statements) on the SQLite database and returns a table per result.
        /// </summary>
        internal static DataSet GetDataSet(string strConnection, string strSql, params SqliteParameter[] arrParameters)
        {
            using (SqliteConnection con = new SqliteConnection(strConnection))
            using (SqliteCommand cmd = new SqliteCommand(strSql, con))
            {
                cmd.Parameters.AddRange(arrParameters);
                DataSet ds = new DataSet();
                new SqliteDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }
    }
}
