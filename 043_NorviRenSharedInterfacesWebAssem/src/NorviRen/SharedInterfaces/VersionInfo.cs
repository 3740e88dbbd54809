/*
 * Compile-time version, assembly and build constants. The static constructor parses the numeric
 * version parts and the build time once, and read-only static properties expose the results.
 */
using System;

namespace NorviRen.SharedInterfaces
{
	public static class VersionInfo
	{
		/// <summary>
		/// These are const, so their values are copied into referencing assemblies at compile time;
		/// after a change, callers must be rebuilt to see it.
		/// </summary>
		public const string ProductVersion = "7.2";

		public const string AssemblyVersion = "7.2.0.16890";
		public const string AssemblyVersionForWizards = "7.2.0.0";
		public const string AssemblyVersionForDesign = "7.2.0.0";
		public const string AssemblyVersionProductCompability = "7.2.0.0";
		public const string AssemblyFileVersion = "7.2.0.16890";
		public const string PublicKey = "46a833be9e90de8c";
		public const string AssemblySuffixForDesignerQualification = ", Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c";
		public const string AssemblySuffixForRuntimeQualification = ", Version=7.2.0.16890, Culture=neutral, PublicKeyToken=46a833be9e90de8c";
		public const string CopyrightYears = "2016-2024";
		public const string AssemblyCompany = "NorviRen AB";
		public const string AssemblyCulture = "";
		public const string AssemblyProduct = "NorviRen";
		public const string AssemblyEcoTrademark = "NorviRen is a trademark for NorviRen AB";
		public const string AssemblyMixedCopyright = "Copyright (c) 2024 NorviRen";
		public const string AssemblyNorviRenCopyright = "Copyright (c) 2024 NorviRen";
		public const string BuildTime = "2025-09-18 05:10";
		public const string AssemblyConfiguration = "Retail";

		/// <summary>
		/// Filled only by the static constructor; the getters below just return them.
		/// </summary>
		private static int majorVersion, minorVersion, revision;

		static VersionInfo()
		{
			// Splits AssemblyVersion on dots. For 7.2.0.16890, s[0] gives major 7, s[1] gives
			// minor 2 and s[3] gives revision 16890, while s[2] is not read. The string needs at
			// least four parts, with those three numeric; otherwise indexing or Parse throws and
			// the class fails to initialize.
			var s = AssemblyVersion.Split('.');
			majorVersion = int.Parse(s[0]);
			minorVersion = int.Parse(s[1]);
			revision = int.Parse(s[3]);
			DateTime dt;
			// TryParse reads BuildTime with the current culture. If it does not parse, a fixed
			// fallback date is stored instead of throwing.
			if (DateTime.TryParse(BuildTime, out dt))
				_ThisVersionDateTime = dt;
            else
				_ThisVersionDateTime = new DateTime(1968, 3,5);
		}

		public static int MajorVersion
		{
			get { return majorVersion; }
		}

		public static int MinorVersion
		{
			get { return minorVersion; }
		}

		public static int Revision
		{
			get { return revision; }
		}

		/// <summary>
		/// Backing field for ThisVersionDateTime, set only in the static constructor.
		/// </summary>
		private static DateTime _ThisVersionDateTime;
		public static DateTime ThisVersionDateTime => _ThisVersionDateTime;
	}
}
