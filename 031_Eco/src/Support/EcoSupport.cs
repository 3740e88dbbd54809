/*
 * Static helpers used across Eco: case-insensitive comparison, line-break normalisation, string
 * joining, parsing with a default, conditional Trace logging with optional microsecond timing,
 * exact-signature method lookup, relative paths, array equality, a two-lane string hash and a lock
 * helper that either gives up or keeps retrying. Every trace helper appends TraceOrigin.Current()
 * to its message. The stopwatch start/stop pair shares a Stopwatch that is null whenever the start
 * condition was false. The association counter updates one static dictionary under a lock on that
 * dictionary.
 */
using System.Collections;
using System.Text;
using System;
using Eco.Logging;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using Eco.UmlRt;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using Eco.Services;

namespace Eco.Support
{
	public static class EcoSupport
	{
        public static readonly EventDescriptorCollection EmptyEventDescriptorCollection = EventDescriptorCollection.Empty;

        public static readonly AttributeCollection EmptyAttributeCollection = AttributeCollection.Empty;

        /// <summary>
        /// Returns the same dictionary instance that CollectAssociationUsageStats updates under
        /// lock, not a copy; keys are "OwnerName.EndName" and values are use counts.
        /// </summary>
        public static Dictionary<string, int> AssociationUsageStats
        {
            get
            {
                return _AssociationUsageStats;
            }
        }

        static Dictionary<string, int> _AssociationUsageStats = new Dictionary<string, int>();

        /// <summary>
        /// Counts only while the CollectAssociationUsageStats switch is on: for an end Employer
        /// owned by Person the key is "Person.Employer", added with 1 on the first call and
        /// incremented by one on each later call.
        /// </summary>
        public static void CollectAssociationUsageStats(IAssociationEnd assocEnd)
        {
            if (EcoLogSwitches.CollectAssociationUsageStats)
            {
                lock (_AssociationUsageStats)
                {

                    string key = assocEnd.Owner.Name + "." + assocEnd.Name;

                    int value;

                    if (_AssociationUsageStats.TryGetValue(key, out value))
                    {
                        _AssociationUsageStats[key] = value + 1;
                    }
                    else
                    {
                        _AssociationUsageStats.Add(key, 1);
                    }
                }
            }
        }


        public static CultureInfo CurrentCultureInfo
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentCulture;
            }
        }

        /// <summary>
        /// Uses invariant-culture rules with case ignored, so the result does not change with the
        /// thread's culture; it is negative, zero or positive like String.Compare.
        /// </summary>
        public static int CaseIndependentCompare(string s1, string s2)
        {
            return CultureInfo.InvariantCulture.CompareInfo.Compare(s1, s2, CompareOptions.IgnoreCase);
        }

        public static bool CaseIndependentEqual(string s1, string s2)
        {
            return CultureInfo.InvariantCulture.CompareInfo.Compare(s1, s2, CompareOptions.IgnoreCase) == 0;
        }

        /// <summary>
        /// Uses tab as an intermediate marker: NewLine is replaced first so a CR LF pair becomes
        /// one tab, not two; then lone LF and CR become tabs; finally every tab, including any tab
        /// already in the input, becomes NewLine. With NewLine = CR LF, "a\r\nb\nc" becomes
        /// "a\tb\tc" and then "a\r\nb\r\nc".
        /// </summary>
        public static string FixLocalizedLineFeeds(string s)
        {
            string TAB = '\t'.ToString();
            string LF = '\n'.ToString();
            string RETURN = '\r'.ToString();
            string res = s.Replace(Environment.NewLine, TAB);
            res = res.Replace(LF, TAB);
            res = res.Replace(RETURN, TAB);
            res = res.Replace(TAB, Environment.NewLine);

            return res;
        }

        /// <summary>
        /// Return a string representation of the strings with a preString before and postString after,
        /// separated by separator. If there are no strings, the empty string will be returned.
        /// </summary>
        /// <param name="strings">The strings to create the string representation from.</param>
        /// <param name="separator">The character to separate the strings.</param>
        /// <param name="preString">Preceding if there are more than two strings.</param>
        /// <param name="postString">Following if there are more than two strings.</param>
        /// <returns>String containing the joined strings.</returns>
        public static string SeparateStringCollection(ICollection<string> strings, string separator, string preString, string postString)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            // preString and postString are added for any non-empty collection, including a single
            // string: {"a","b"} with ", ", "(" and ")" gives "(a, b)", and {"a"} gives "(a)"; a
            // null or empty collection gives "".
            if (strings != null && strings.Count > 0)
            {
                sb.Append(preString);
                foreach (string s in strings)
                {
                    if (first)
                        first = false;
                    else
                        sb.Append(separator);
                    sb.Append(s);
                }
                sb.Append(postString);
            }

            return sb.ToString();
        }

        public static string StringsToLines(IEnumerable objs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object o in objs)
                sb.AppendLine(o.ToString());

            return sb.ToString();
        }

        //Temporary fix for BUG in .Net 1.1 Framework!!              
        public static bool ReferenceEqualsFix(object o1, object o2)
        {
            // With object operands, == compares references, whatever Equals or operator the
            // runtime types define.
            return o1 == o2;
        }

        public static int StrToIntDef(string s, int defaultValue)
        {
            int res;
            // TryParse uses current-culture number rules; null, empty, out-of-range or non-numeric
            // text such as "12x" returns defaultValue.
            if (Int32.TryParse(s, out res))
                return res;
            else
                return defaultValue;
        }

        /// <summary>
        /// Logs a trace messange conditional
        /// </summary>
        /// <param name="condition">The condition for logging the message</param>
        /// <param name="logMessage">The message to log</param>
        /// <param name="category">The trace category for the message</param>
        /// <returns>A stopwatch that is already started, possibly null</returns>
        public static Stopwatch TraceLogConditional_StopWatchStart(bool condition, String logMessage, String category)
        {
            // Stays null when condition is false, so the matching StopWatchStop must accept a null
            // watch; a null or empty logMessage skips the opening line but timing still starts.
            Stopwatch stopWatch = null;
            if (condition)
            {
                if (!String.IsNullOrEmpty(logMessage))
                    Trace.WriteLine(logMessage + TraceOrigin.Current(), category);
                stopWatch = new Stopwatch();
                stopWatch.Start();
            }
            return stopWatch;
        }

        public static void TraceLogConditional_StopWatchStop(bool condition, String logMessage, String category, Stopwatch stopWatch)
        {
            if (condition)
            {
                // Without a stopwatch the message is still written, only without the elapsed part.
                string watchMessage = "";
                if (stopWatch != null)
                {
                    stopWatch.Stop();
                    // Integer nanoseconds per tick: at a Frequency of 10,000,000 a tick is 100 ns,
                    // so 25,000 ticks give 2,500,000 ns, which is 2500 µs.
                    long nanoSecPerTick = (1000L * 1000L * 1000L) / Stopwatch.Frequency;
                    //calculate the runtime in microseconds
                    long elapsedMicroseconds = (stopWatch.ElapsedTicks * nanoSecPerTick) / 1000L;
                    watchMessage = ", elapsed [" + MicroMicroSign + elapsedMicroseconds.ToString() + "]";
                }
                Trace.WriteLine(logMessage + watchMessage + TraceOrigin.Current(), category);
            }
        }

        public static void TraceLogConditional(bool condition, String logMessage, String category)
        {
            if (condition)
                Trace.WriteLine(logMessage + TraceOrigin.Current(), category);
        }

        /// <summary>
        /// Call this and TraceUnindentConditional in pairs with the same condition so Trace
        /// indentation returns to its starting level.
        /// </summary>
        public static void TraceIndentConditional(bool condition)
        {
            if (condition)
                Trace.Indent();
        }

        public static void TraceUnindentConditional(bool condition)
        {
            if (condition)
                Trace.Unindent();
        }

        private const string MicroMicroSign = "µs";

        /// <summary>
        /// Exact match only: the parameter count and every parameter type must be identical, so a
        /// parameter declared as a base type does not match a derived argument type.
        /// </summary>
        private static bool MatchSignature(MethodInfo mi, Type[] signature)
        {
            ParameterInfo[] parms = mi.GetParameters();
            if (parms.Length != signature.Length)
                return false;

            for (int i = 0; i < parms.Length; i++)
                if (parms[i].ParameterType != signature[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Searches public and non-public instance methods by name and exact signature. One level's
        /// list can contain inherited methods, so among matches the one declared on the most
        /// derived type is kept. With no match the search moves to the base type, reaching private
        /// base methods that the derived type's list leaves out. The search stops at the first
        /// level that matches; null if none does.
        /// </summary>
        public static MethodInfo GetMethod(Type type, string name, Type[] signature)
        {
            MethodInfo result = null;
            for (Type search = type; search != null && result == null; search = search.BaseType)
            {
                MethodInfo[] ms = search.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                foreach (MethodInfo mi in ms)
                {
                    if (mi.Name == name && MatchSignature(mi, signature))
                        if (result == null || mi.DeclaringType.IsSubclassOf(result.DeclaringType))
                            result = mi;
                }
            }

            return result;
        }

        /// <summary>
        /// Make a relative path from two (fully qualified) paths
        /// </summary>
        /// <param name="rootPath">The root path</param>
        /// <param name="fileName">The path to the file</param>
        /// <returns></returns>
        public static string MakeRelativePath(string rootPath, string fileName)
        {
            string rootPath2 = rootPath;
            // A trailing separator makes the prefix test below match whole directory names only,
            // so C:\Pro\ is not a prefix of C:\Project\a.txt.
            if (!rootPath2.EndsWith(Path.DirectorySeparatorChar.ToString()))
                rootPath += Path.DirectorySeparatorChar;

            string rootPathRoot = Path.GetPathRoot(rootPath).ToUpper(CultureInfo.InvariantCulture);
            string fileNameRoot = Path.GetPathRoot(fileName).ToUpper(CultureInfo.InvariantCulture);

            // The roots are compared after invariant upper-casing, so C:\ and c:\ count as one
            // volume; different roots return fileName unchanged.
            if (rootPathRoot != fileNameRoot) // Not on same volume
                return fileName;
            else if (fileName.ToUpper(CultureInfo.InvariantCulture).StartsWith(rootPath.ToUpper(CultureInfo.InvariantCulture)))
                    return fileName.Remove(0, rootPath.Length);
            else
            {
                // fileName is not under rootPath, so drop the trailing separator, cut the last
                // directory and recurse one level up with a ".." prefix. Root C:\Proj\Src with
                // file C:\Proj\Docs\a.txt recurses on C:\Proj, which yields Docs\a.txt, giving
                // ..\Docs\a.txt. With no separator left, fileName is returned.
                rootPath = rootPath.Remove(rootPath.Length - 1, 1);
                int index = rootPath.LastIndexOf(Path.DirectorySeparatorChar);
                if (index >= 0)
                    return ".." + Path.DirectorySeparatorChar + MakeRelativePath(rootPath.Remove(index, rootPath.Length - index), fileName);
                else
                    return fileName;
            }
        }

        /// <summary>
        /// Compares the two char array values, and returns true if they are equal.
        /// The values is supposed to be char arrays.
        /// </summary>
        public static bool CharArraysAreEqual(object value1, object value2)
        {
            // Two nulls are equal and one null is not; otherwise the lengths are compared, then
            // each element in order.
            if (value1 == null)
                return value2 == null;
            else
            {
                if (value2 == null)
                    return false;

                char[] charArray1 = value1 as char[];
                char[] charArray2 = value2 as char[];

                if (charArray1.Length != charArray2.Length)
                    return false;

                for (int i = 0; i < charArray1.Length; i++)
                    if (charArray1[i] != charArray2[i])
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Compares the two byte array values, and returns true if they are equal.
        /// The values is supposed to be byte arrays.
        /// </summary>
        public static bool ByteArraysAreEqual(object value1, object value2)
        {
            if (value1 == null)
                return value2 == null;
            else
            {
                if (value2 == null)
                    return false;

                byte[] byteArray1 = value1 as byte[];
                byte[] byteArray2 = value2 as byte[];


                if (byteArray1.Length != byteArray2.Length)
                    return false;

                for (int i = 0; i < byteArray1.Length; i++)
                    if (byteArray1[i] != byteArray2[i])
                        return false;

                return true;
            }
        }

        public static int GetHashCode(string value)
        {
            // Null and empty strings both hash to 0.
            if (String.IsNullOrEmpty(value))
                return 0;

            int position = 0;
            int code;
            // It is said that 5381 is a good seed for a hash function
            int hash1 = 5381;
            int hash2 = hash1;

            // Characters at even positions feed hash1 and those at odd positions feed hash2; each
            // step multiplies the lane by 33 (shift by 5, plus itself) and XORs the character
            // code. For "abc", 'a' and 'c' go to hash1 and 'b' to hash2; a one-character string
            // leaves hash2 at the seed.
            while (position < value.Length)
            {
                code = value[position];
                hash1 = ((hash1 << 5) + hash1) ^ code;

                if (position == value.Length - 1)
                    break;

                // Process character 2
                code = value[position + 1];
                // A NUL character at an odd position ends the loop, so no character after it
                // affects the hash.
                if (code == 0)
                    break;

                hash2 = ((hash2 << 5) + hash2) ^ code;

                // We inc by 2 because we just processed two characters
                position += 2;
            }

            return hash1 + (hash2 * 1566083941);
        }

        /// <summary>
        /// Returns true after running action while holding syncRoot's monitor, or false without
        /// running it. A thread that already holds the monitor runs action directly. The first try
        /// does not wait. If it fails, a thread that may give up adds one to LocksLostForThisThread
        /// and returns false; the async thread, or the main thread in a non-async app, retries with
        /// 500 ms waits until it gets the lock.
        /// </summary>
        public static bool TryRetryLock(object syncRoot, Action action)
        {
            bool done = false;
            // Trix to allow infinite number of retries - used only in async mode - normally closing down
            int timeOut = 0;
            while (!done)
            {
                if (Monitor.IsEntered(syncRoot))
                {
                    action();
                    return true;
                }

                if (Monitor.TryEnter(syncRoot, timeOut))
                {
                    try
                    {
                        action();
                        return true;
                    }
                    finally
                    {
                        // Released in finally so an exception from action still frees the monitor.
                        Monitor.Exit(syncRoot);
                    }
                }
                else
                {
                    if (!done &&
                        !AsyncServiceSupportThreadInfo.InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp)
                    {
                        AsyncServiceSupportThreadInfo.LocksLostForThisThread++;
                        return false;
                    }
                    timeOut = 500; // Wait at least 0.5 sec
                }
            }
            return done;
        }
    }

}
