/*
 * WCF service whose two operations pass their arguments to oCRM along with a DBLib for the
 * "ESSRCB" connection string. Each DBLib property builds its object on first access and keeps it
 * in a field for the life of the service instance. Failures while building are rethrown with the
 * step that was running. Logging settings come from appSettings, and the Logger is built lazily
 * from them.
 */
using cz.belletix.db;
using NORSATIX.Isor.Common.Utils;
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Caching;

namespace NORSATIX.Isor.Core.WcfService
{
    [ServiceContract]
    public interface ICoreService
    {
        [OperationContract]
        bool UploadApplication(string Params, out string Error);
                
        [OperationContract]
        void CallUploadApplicationWin(long LimitUID, long IdLimitVersion, long idUser, string userName);
    }

    public class CoreService : ICoreService
    {

        DBLib mDB_ESSRCB;
        DBLib mDB_WF;

        /// <summary>
        /// Returns whatever the oCRM call returns, and Error is set by that call. Reading DB_ESSRCB
        /// first can throw the wrapped exception from the getter.
        /// </summary>
        public bool UploadApplication(string Params, out string Error)
        {
            return cz.belletix.ISRCorporateBase.oCRM.UploadApplication(DB_ESSRCB, Params, out Error);
        }

        public void CallUploadApplicationWin(long LimitUID, long IdLimitVersion, long idUser, string userName)
        {
            cz.belletix.ISRCorporateBase.oCRM.CallUploadApplicationWin(DB_ESSRCB, LimitUID, IdLimitVersion, idUser, userName);
        }
       
        /// <summary>
        /// If the "ESSRCB" entry is missing, the indexer returns null and reading ConnectionString
        /// throws. The catch then reports that failure with the current faze.
        /// </summary>
        protected DBLib DB_ESSRCB
        {
            get
            {
                // faze is updated before each risky step, so the rethrown message names the step
                // that failed.
                string faze = "get DB_ESSRCB";
                try
                {
                    if (mDB_ESSRCB == null)
                    {
                        faze = "ziskani klice ESSRCB z konfigurace";
                        string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ESSRCB"].ConnectionString;

                        faze = "vytvoreni DBLib objektu";
                        // The session statement is passed once, at creation. Later reads reuse the
                        // cached mDB_ESSRCB.
                        mDB_ESSRCB = DBLib.CreateDBLib("Oracle", @"ALTER SESSION SET NLS_SORT = 'XCZECH_PUNCTUATION'", connectionString);

                    }
                    return mDB_ESSRCB;
                }
                catch (Exception ex)
                {
                    // The new message joins the original message, the step and the full trace. The
                    // original exception is kept as the inner exception.
                    throw new Exception(ex.Message + ", faze:" + faze + "\n" + ex.ToString(), ex);
                }
            }
        }

        /// <summary>
        /// Same pattern as DB_ESSRCB, but it uses the "WF" key and its own cached field.
        /// </summary>
        protected DBLib DB_WF
        {
            get
            {
                string faze = "get DB_WF";
                try
                {
                    if (mDB_WF == null)
                    {
                        faze = "ziskani klice WF z konfigurace";
                        string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["WF"].ConnectionString;

                        faze = "vytvoreni DBLib objektu";
                        mDB_WF = DBLib.CreateDBLib("Oracle", @"ALTER SESSION SET NLS_SORT = 'XCZECH_PUNCTUATION'", connectionString);

                    }
                    return mDB_WF;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message + ", faze:" + faze + "\n" + ex.ToString(), ex);
                }
            }
        }

       

        /// <summary>
        /// Signature matches CacheItemRemovedCallback. A removed DBLib with an open transaction is
        /// rolled back, and any other value is ignored.
        /// </summary>
        protected void RemoveConnection(string key, object value, CacheItemRemovedReason reason)
        {
            if (value is DBLib)
            {
                DBLib db = (DBLib)value;
                if (db.IsTransactionOpen)
                {
                    db.TryRollbackTransaction();
                }
            }
        }

        protected Exception GetException(Exception ex)
        {
            return new Exception("IsorWcfException: " + ex.ToString(), ex);
        }


        protected bool mLogging
        {
            get
            {
                // Read on every access. A missing key gives null, which is not "1", so the result
                // is false.
                return System.Configuration.ConfigurationManager.AppSettings["Logging"] == "1";
            }
        }
        protected string mLogFilePath
        {
            get
            {
                return System.Configuration.ConfigurationManager.AppSettings["LogFilePath"];
            }
        }
        Logger mLog;
        /// <summary>
        /// Path and flag are read once, when the Logger is first built. Later configuration changes
        /// do not reach the existing Logger.
        /// </summary>
        protected Logger Log
        {
            get
            {
                if (mLog == null)
                {
                    mLog = new Logger(mLogFilePath, mLogging);
                }
                return mLog;

            }
        }
    }
}
