/*
 * Static helpers for string comparison, joining and line-break normalization, integer parsing with
 * a fallback, and conditional Trace output that appends the current TraceOrigin chain. It also
 * counts association end usage under a lock, finds a method by exact parameter types, builds
 * relative paths, compares arrays with null handling, hashes strings and makes Monitor lock
 * attempts with retry. The methods are independent of each other; the only shared mutable state is
 * the association usage dictionary. TraceLogConditional_StopWatchStart and
 * TraceLogConditional_StopWatchStop are meant to be called as a pair with the same condition,
 * passing the returned Stopwatch from the first to the second.
 */
using Eco.UmlRt;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Eco.Logging;
using Eco.Services;


namespace Eco.Support
{
	public static class EcoSupport
	{
		#region string manipulation tools

	    /// <summary>
	    /// Accurately compares two strings in a case independent manner
	    /// </summary>
	    /// <param name="s1">The first string</param>
	    /// <param name="s2">The second string</param>
	    /// <returns>-1,0,+1 depending on if string s1 is before s2</returns>
	    public static int CaseIndependentCompare(string s1, string s2)
	    {
	        // Uses the invariant culture with case ignored, so the result does not depend on the
	        // thread culture. The result is negative, zero or positive.
	        return CultureInfo.InvariantCulture.CompareInfo.Compare(s1, s2, CompareOptions.IgnoreCase);
	    }

	    /// <summary>
	    /// Accurately compares two strings in a case independent manner
	    /// </summary>
	    /// <param name="s1">The first string</param>
	    /// <param name="s2">The second string</param>
	    /// <returns>True if the strings are equal</returns>
	    public static bool CaseIndependentEqual(this string s1, string s2)
	    {
	        return CultureInfo.InvariantCulture.CompareInfo.Compare(s1, s2, CompareOptions.IgnoreCase) == 0;
	    }
		
		/// <summary>
		/// Turns Environment.NewLine, lone \n and lone \r into tabs, then turns every tab into
		/// Environment.NewLine, so tabs already in s also become line breaks. Replacing
		/// Environment.NewLine first stops a \r\n pair from becoming two breaks where that is the
		/// platform newline.
		/// </summary>
		public static string FixLocalizedLineFeeds(string s)
		{
			string newLineTab = '\t'.ToString();
			string lf = '\n'.ToString();
			string crlf = '\r'.ToString();

			string result = s.Replace(Environment.NewLine, newLineTab);
			result = result.Replace(lf, newLineTab);
			result = result.Replace(crlf, newLineTab);
			result = result.Replace(newLineTab, Environment.NewLine);

			return result;
		}

	    public static string SeparateStringCollection(ICollection<string> strings,  string separator, string preString, string postString)
		{
            StringBuilder sb = new StringBuilder();
		    var first = true;
			// A null or empty collection returns an empty string without preString or postString.
			// Otherwise, for example, a and b with separator ", " and pre and post strings ( and )
			// give (a, b).
			if (strings != null && strings.Count > 0)
			{
                sb.Append(preString);

                foreach (string str in strings)
				{
				    if (first)
				        first = false;
				    else 
				        sb.Append(separator);
					
				    sb.Append(str);
				}

					sb.Append(postString);
				}
				
		    return sb.ToString();
		}

		public static string StringsToLines(this IEnumerable objs)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object obj in objs)
				sb.AppendLine(obj.ToString());

			return sb.ToString();
		}

		/// <summary>
		/// With two object-typed operands, == compares references, so operator overloads on the
		/// runtime types are not used.
		/// </summary>
		public static bool ReferenceEqualsFix(object o1, object o2)
		{
			return o1 == o2;
		}
		#endregion

		public static int StrToIntDef(string s, int defaultValue)
		{
			int val;
			// TryParse uses the current culture, so null, empty, non-numeric or out-of-range text
			// all give defaultValue.
			return Int32.TryParse(s, out val) ? val : defaultValue;
		}

		#region Trace logging tools
		/// <summary>
		/// A helper function for coonditional tracing, will provide both time and log the offending message
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="logMessage"></param>
		/// <param name="category"></param>
		/// <returns></returns>
		public static Stopwatch TraceLogConditional_StopWatchStart(bool condition, string logMessage, string category)
		{
			// Returns null when condition is false. TraceLogConditional_StopWatchStop then skips
			// the timing text for that null stopwatch.
			Stopwatch sw = null;
			if (condition)
			{
				if (!string.IsNullOrEmpty(logMessage))
				    Trace.WriteLine(logMessage + TraceOrigin.Current(), category);
				
				sw = new Stopwatch();
			    sw.Start();
			}
			return sw;
		}

	    /// <summary>
		/// A helper function for coonditional tracing, will provide both time and log the offending message
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="logMessage"></param>
		/// <param name="category"></param>
		/// <param name="stopWatch"></param>
		/// <returns></returns>
		public static void TraceLogConditional_StopWatchStop(bool condition, string logMessage, string category, Stopwatch stopWatch)
		{
			if (condition )
			{
				string extraMessage = "";
				if (stopWatch != null)
				{
					stopWatch.Stop();
                    // Example: with a Stopwatch.Frequency of 10,000,000, each tick is 100 ns. So
                    // 25,000 ticks give 2,500,000 ns, which the division by 1000 turns into 2,500.
                    // The variable ms therefore holds microseconds, matching the µs label.
                    long nanoSecPerTick = (1000L * 1000L * 1000L) / Stopwatch.Frequency;

				    long ms = (stopWatch.ElapsedTicks * nanoSecPerTick)/1000L;
				    extraMessage = ", elapsed [µs" + ms  + "]";
				}

				Trace.WriteLine(logMessage + extraMessage + TraceOrigin.Current(), category);
			}
		}

		/// <summary>
		/// Write a message to the log if the condition is met.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="logMessage"></param>
		/// <param name="category"></param>
		public static void TraceLogConditional(bool condition, string logMessage, string category)
		{
            if (condition)
                Trace.WriteLine(logMessage + TraceOrigin.Current(), category);
		}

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
		#endregion

		private static Dictionary<string, int> _AssociationUsageStats = new Dictionary<string, int>();
		public static Dictionary<string, int> AssociationUsageStats => _AssociationUsageStats;

		/// <summary>
		/// Does nothing unless EcoLogSwitches.CollectAssociationUsageStats is set. The key joins
		/// the owner name and the end name with a dot, and the lock serializes concurrent updates
		/// to the dictionary.
		/// </summary>
		public static void CollectAssociationUsageStats(Eco.UmlRt.IAssociationEnd assocEnd)
		{
			if (EcoLogSwitches.CollectAssociationUsageStats)
			{
				lock (_AssociationUsageStats)
				{
					string key = assocEnd.Owner.Name + "." + assocEnd.Name;

					if (_AssociationUsageStats.TryGetValue(key, out var value))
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

        /// <summary>
        /// Gets the CurrentCulture from the current Thread property.
        /// </summary>
        public static CultureInfo CurrentCultureInfo => System.Threading.Thread.CurrentThread.CurrentCulture;

		// From MD: http://msdn.microsoft.com/en-us/library/system.reflection.memberinfo_topic.aspx
		private static bool MatchSignature(MethodInfo mi, Type[] signature)
		{
			// Types must match exactly at each position, so a parameter of a derived type does not
			// match its base type.
			ParameterInfo[] parameters = mi.GetParameters();
			if (parameters.Length != signature.Length)
				return false;

			for (int i = 0; i < parameters.Length; i++)
				if (parameters[i].ParameterType != signature[i])
					return false;
			return true;
		}

		// From MD: http://msdn.microsoft.com/en-us/library/system.reflection.memberinfo_topic.aspx
		public static MethodInfo GetMethod(Type type, string name, Type[] signature)
		{
			MethodInfo res = null;

			// Walks from type up through its base types and stops after the first level that
			// yields a match. Private methods declared on a base class are found only when the
			// walk reaches that class. When one level returns several matches, the one whose
			// declaring type is most derived wins.
			for (Type currType = type; currType != null && res == null; currType = currType.BaseType)
			{
				MethodInfo[] methods = currType.GetMethods(BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				foreach (MethodInfo mi in methods)
					if (mi.Name == name && MatchSignature(mi, signature))
						if (res == null || mi.DeclaringType.IsSubclassOf(res.DeclaringType))
							res = mi;
			}
			return res;
		}



		// Returns the relative path between fileName and rootPath
		// If fileName doesn't begin with rootPath, returns fileName
		// "c:\Test\Project\Sub\File.cs", rootPath "c:\Test\Project\" return "Sub\File.cs"
		public static string MakeRelativePath(string rootPath, string fileName)
		{
			string normalizedRootPath = rootPath;
			if (!normalizedRootPath.EndsWith(System.IO.Path.DirectorySeparatorChar + ""))
				normalizedRootPath = rootPath + System.IO.Path.DirectorySeparatorChar;
			// Roots are compared case-insensitively; when they differ the paths share no prefix,
			// so fileName is returned unchanged.
			string rootDrive = Path.GetPathRoot(normalizedRootPath).ToUpper(CultureInfo.InvariantCulture);
			string fileDrive = Path.GetPathRoot(fileName).ToUpper(CultureInfo.InvariantCulture);
			if (rootDrive != fileDrive)
				return fileName;
			if (fileName.ToUpper(CultureInfo.InvariantCulture).StartsWith(normalizedRootPath.ToUpper(CultureInfo.InvariantCulture)))
				return fileName.Remove(0, normalizedRootPath.Length);
			else
			{
				// Drops the trailing separator and the last folder, then recurses and adds a ..
				// prefix. Example with backslash separators: root c:\Test\Project\Other and file
				// c:\Test\Project\Sub\File.cs recurse with root c:\Test\Project and return
				// ..\Sub\File.cs.
				normalizedRootPath = normalizedRootPath.Remove(normalizedRootPath.Length - 1, 1);
				int lastSlash = normalizedRootPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar + "");
				if (lastSlash >= 0)
					return ".." + System.IO.Path.DirectorySeparatorChar + MakeRelativePath(normalizedRootPath.Remove(lastSlash, normalizedRootPath.Length - lastSlash), fileName);
				else
					return fileName;
			}
		}

		public static readonly EventDescriptorCollection EmptyEventDescriptorCollection = EventDescriptorCollection.Empty;
		public static readonly AttributeCollection EmptyAttributeCollection = AttributeCollection.Empty;




		/// <summary>
		/// Null equals only null. Otherwise both values are used as char arrays and compared by
		/// length first, then element by element.
		/// </summary>
		public static bool CharArraysAreEqual(object value1, object value2)
		{
			if (value1 == null)
				return value2 == null;

			if (value2 == null)
				return false;

			char[] chars1 = value1 as char[];
			char[] chars2 = value2 as char[];
			if (chars1.Length != chars2.Length)
				return false;

			for (int i = 0; i < chars1.Length; i++)
				if (chars1[i] != chars2[i])
					return false;

			return true;
		}

		public static bool ByteArraysAreEqual(object value1, object value2)
		{
			if (value1 == null)
				return value2 == null;

			if (value2 == null)
				return false;

			byte[] bytes1 = value1 as byte[];
			byte[] bytes2 = value2 as byte[];
			if (bytes1.Length != bytes2.Length)
				return false;

			for (int i = 0; i < bytes1.Length; i++)
				if (bytes1[i] != bytes2[i])
					return false;

			return true;
		}

		public static int GetHashCode(string value)
		{
			if (String.IsNullOrEmpty(value))
				return 0;

			// Runs two multiply-by-33 hashes seeded with 5381 side by side. Characters at even
			// positions feed num and those at odd positions feed num2; because + binds tighter
			// than ^, each step is (h * 33) ^ c. The loop ends after the last character or at a
			// zero character in an odd position, and arithmetic wraps in the default unchecked
			// context.
			int num = 5381;
			int num2 = num;
			int index = 0;
			while (index < value.Length)
			{
				int letter = value[index];
				num = (num << 5) + num ^ letter;
				if (index == value.Length - 1)
					break;
				letter = value[index + 1];
				if (letter == 0)
					break;
				num2 = (num2 << 5) + num2 ^ letter;
				index += 2;
			}
			return num + num2 * 1566083941;
		}


		/// <summary>
		/// If the calling thread already holds syncRoot, the action runs directly and true is
		/// returned, since Monitor locks are reentrant. Otherwise the first attempt does not wait
		/// and later attempts wait 500 ms each. After a failed attempt, a thread for which
		/// InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp is false counts the lost
		/// lock and returns false, while other threads keep retrying. An exception from action
		/// propagates after the lock is released.
		/// </summary>
		public static bool TryRetryLock(object syncRoot, Action action)
		{
            bool retval = false;
            var timeout = 0;

			while(!retval) {
				if (Monitor.IsEntered(syncRoot))
				{
						action();
						return true;
				}
				else if (Monitor.TryEnter(syncRoot, timeout))
				{
						try
						{
				            action();
							retval = true;
						}
						finally
						{
						   // Ensure that the lock is released.
						   Monitor.Exit(syncRoot);
						}
						return retval;
				}
				else if (!retval && !AsyncServiceSupportThreadInfo.InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp)
				{
						AsyncServiceSupportThreadInfo.LocksLostForThisThread++;
						return false;
				}
				timeout = 500;
			}

			return retval;
		}
	}
}
