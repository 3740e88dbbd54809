/*
 * Keeps values in an ASP.NET Core session as JSON strings and reads them back as the type the
 * caller names.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Text;

namespace Eco.MVC
{
    public static class SessionVarsHandler
    {
        public static object GetSessionValue(ISession session, string key, Type resultType)
        {
            string obj = session.GetString(key);
            if (!string.IsNullOrEmpty(obj))
            {
                var theObject =
                      JsonConvert.DeserializeObject(obj, resultType);
                return theObject;
            }
            else if (resultType == typeof(bool))
            {
                // If the entry is missing or empty, a bool request gets false instead of null, and
                // every other type gets null.
                return false;
            }
            else
                return null;
        }

        public static void SetSessionValue(ISession session, string key, object val)
        {
            // GetSessionValue reads this JSON back using whatever type its caller passes in.
            string strVal = JsonConvert.SerializeObject(val);
            session.SetString(key, strVal);
        }

    }
}
