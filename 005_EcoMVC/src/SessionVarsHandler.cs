/*
 * Reads and writes session values while tolerating a missing session: writes are skipped and reads
 * return null, except that a missing bool reads as false.
 */
using System;
using System.Web;

namespace Eco.MVC
{
    public static class SessionVarsHandler
    {
        public static object GetSessionValue(HttpSessionStateBase Session, string key, Type resultType)
        {
            object sv = null;
            if (Session != null)
                sv = Session[key];
            if (sv == null)
            {
                if (resultType == typeof(bool))
                {
                    return false;
                }
            }
            // Non-null values come back as stored; resultType does not convert them.
            return sv;
        }
        public static void SetSessionValue(HttpSessionStateBase Session, string key, object val)
        {
            if (Session != null)
                Session[key] = val;
        }
    }
}
