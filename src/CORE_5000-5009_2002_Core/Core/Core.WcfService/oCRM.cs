/*
 * Inserts one CRM_APPLICATION row from key=value pairs parsed by connection-string rules. The
 * typed entry point packs its arguments into such a string, passes it to the parsing method and
 * rethrows that method's error message as an Exception.
 */
using cz.belletix.db;
using System;
using System.Data.Common;

namespace cz.belletix.ISRCorporateBase
{
    public static class oCRM
    {
        public static bool UploadApplication(DBLib db, string Params, out string Error)
        {
            try
            {
                // Keys match without regard to case. A missing key, a bad number or a malformed
                // string throws here and is returned through Error.
                var p = new DbConnectionStringBuilder { ConnectionString = Params };
                db.ExecuteNonQuery("INSERT INTO CRM_APPLICATION (LIMIT_UID, ID_LIMIT_VERSION, ID_USER, USER_NAME) VALUES (:1, :2, :3, :4)",
                    Convert.ToInt64(p["LimitUID"]), Convert.ToInt64(p["IdLimitVersion"]), Convert.ToInt64(p["idUser"]), p["userName"]);
                Error = null;
                return true;
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
        }

        public static void CallUploadApplicationWin(DBLib db, long LimitUID, long IdLimitVersion, long idUser, string userName)
        {
            var p = new DbConnectionStringBuilder();
            // Reading ConnectionString quotes values such as 'Novak;s.r.o.', so they parse back
            // intact.
            p["LimitUID"] = LimitUID;
            p["IdLimitVersion"] = IdLimitVersion;
            p["idUser"] = idUser;
            p["userName"] = userName;
            string error;
            if (!UploadApplication(db, p.ConnectionString, out error))
                throw new Exception(error);
        }
    }
}
