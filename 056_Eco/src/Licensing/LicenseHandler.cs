/*
 * Works out how far the product is licensed, either from an encrypted license file or from a
 * component license, and reports the result. It decodes the license's product-info string into
 * static flags. An IDE registers its kind once through RegisterIdeKind, which fixes the license
 * file name and runs the first check. Later checks reuse the cached flags unless nothing is
 * licensed yet or the context is design time. The flags drive IsSeed, IsFullyLicensed and
 * LicenseInfo, and unlicensed runtime callers are held to a class limit. IDE and GUI registrations
 * are accepted only from assemblies that share the core interfaces' public key token.
 */
using System;
using Infralution.Licensing;
using System.Reflection;
using Eco.UmlRt;
using System.Security.Cryptography;
using System.IO;
using System.ComponentModel;
using Eco.Interfaces;
using Eco.Services;
using Eco.Handles;
using System.ComponentModel.Design;
using NorviRen.SharedInterfaces;


namespace Eco.Licensing
{
	public static class LicenseHandler
	{
		private const string LICENSE_PARAMETERS =
			@"<LicenseParameters>
				<RSAKeyValue>
					<Modulus>joh/o2YVOAZYST3CMZk+OWlJx6qjnarBaRD8kz2zIBnCs9RLKULXDSKsuaub80OyqoucDvupC3Ulns0IVvzQFtgLlOTqScGNVH9/IQI7PBic9ffvmuG2hYKkd7LgOy3CN4awC7qaW4qaEUyycJIZoKi2o9G0KFa4wmpUpJRLf3M=</Modulus>
					<Exponent>AQAB</Exponent>
				</RSAKeyValue>
				<DesignSignature>PxzCgMlKQq3hkCIBsndJTRiHxr1jACWlrpOs8zRHe1id1XX2m8jNjjA+rJqLwjE+lqtehrb0UQeQbC8C3GJdx0EuMne2L0Yg30AVA6tfLL0qlkY/RJgJpSqv70GbadU8YP51wZTpV5a1tGHNaRlC8Y7sjiVkMGmsXPFnLMHFR3k=</DesignSignature>
				<RuntimeSignature>MJmJ99qNropWPBaUvNZtJFH+ndlcIzr+cF1AWwjYZtYZRhvLLubagToanN6181d4xiLs5v/F8Uo0iETjlr8tlK4ZtEtPvYECae69c6sXYb1S3YmcedVM805cKtGXteghbiX4g2nxqI9elusXFoRWsymwIQZYG+nmhMZGZH8fujs=</RuntimeSignature>
				<KeyStrength>7</KeyStrength>
			</LicenseParameters>";

		private static bool isLicensed;
		private static bool isTrial;
		private static bool is4pack;
		private static bool is8pack;
		private static bool isSiteLicense;
		private static bool isLicensedForOlderVersion;
		private static bool isExpired;
		private static bool isWrongIde;
		/// <summary>
		/// Stays true unless the product info contains a '%'.
		/// </summary>
		private static bool includesEcoModeler = true;
		/// <summary>
		/// Only overwritten when the product info has a '/' followed by a digit, so a license
		/// without one is compared against MajorVersion using this default.
		/// </summary>
		private static int licensedVersion = 5;
		private const int classLimit = 12;
		private static string productInfo;
		private static DateTime isValidTo;

		private static IdeKind licensedIde;
		private static IIdeKind currentIde;
		private static ILicensingGUI licensingGUI;


		/// <summary>
		/// A GUI from an assembly that fails the token check is silently ignored, and
		/// ShowLicenseInstallForm then shows nothing.
		/// </summary>
		public static void RegisterGUI(ILicensingGUI gui)
		{
			if (IsTrustedPartOfEco(gui))
				licensingGUI = gui;
		}

		private static string GetLicenseFileSuffix(IdeFamily family)
		{
			switch (family)
			{
				case IdeFamily.Bds:
					return "BDS";
				case IdeFamily.Vs:
					return "VS";
				default:
					return "";
			}
		}

		public static string LicenseDir
		{
			get
			{
				// Common license dir, for all users
				string licdir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				licdir += @"\RalleVex";
				Directory.CreateDirectory(licdir);
				return licdir;
			}
		}

		public static string LicenseFileName
		{
			get
			{
				// {0} is the major version and {1} the IDE suffix, so a major version of 5 under
				// Visual Studio gives ECO5VS.lic.
				string name = @"ECO{0}{1}.lic";
				string filenameSuffix = "";
				if (!(currentIde is null))
				{
					filenameSuffix = GetLicenseFileSuffix(GetIdeFamily(currentIde.GetKind()));
				}
				else
				{
					// With no IDE registered, an existing BDS file is preferred over a VS file; if
					// neither exists the name has no suffix.
					string licdir = LicenseDir;
					if (File.Exists(licdir + @"\" + string.Format(name, VersionInfo.MajorVersion, GetLicenseFileSuffix(IdeFamily.Bds))))
						filenameSuffix = GetLicenseFileSuffix(IdeFamily.Bds);
					else if (File.Exists(licdir + @"\" + string.Format(name, VersionInfo.MajorVersion, GetLicenseFileSuffix(IdeFamily.Vs))))
						filenameSuffix = GetLicenseFileSuffix(IdeFamily.Vs);
				}
				return string.Format(name, VersionInfo.MajorVersion, filenameSuffix);
			}
		}

		public static void CheckSeedLicenseClassLimit(object trustedPart, IEcoTypeSystem ts)
		{
			// Only unlicensed runtime use by code outside the signed assemblies is limited; design
			// time and trusted callers skip the count.
			if (IsSeed && !IsTrustedPartOfEco(trustedPart) && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				int cnt = 0;
				// Implicit classes don't count, so a model with 12 explicit classes passes and 13
				// throws.
				foreach (IClass c in ts.AllClasses)
					if (!c.IsImplicit)
						cnt++;
				if (cnt > classLimit)
					throw new Exception(HandlesStringRes.ClassLimitReached(classLimit));
			}
		}

		/// <summary>
		/// Reads one key=value pair from an assembly display name split on commas, returning null
		/// when the key is absent.
		/// </summary>
		private static string GetAssemblyNameValue(string assemblystr, string name)
		{
			string[] entries = assemblystr.Split(',');
			foreach (string entry in entries)
			{
				string[] sides = entry.Trim().Split('=');
				if (sides.Length == 2 && sides[0].Trim() == name)
					return sides[1].Trim();
			}
			return null;
		}

		public static bool IsTrustedPartOfEco(object obj)
		{
			Type type = null;
			if (obj is Type)
				type = obj as Type;
			else
				type = obj.GetType();

			// is assembly signed with the RalleVex key?
			string s = GetAssemblyNameValue(type.Assembly.ToString(), "PublicKeyToken");
			string sc = GetAssemblyNameValue(typeof(IPersistenceService).Assembly.ToString(), "PublicKeyToken");
			// An unsigned assembly reports the token as "null", which fails the 16-character hex
			// length test.
			if (s == null || s.Length != 16 || s != sc)
				return false;
			return true;
		}

		public static void RegisterIdeKind(IIdeKind kind)
		{
			if (IsTrustedPartOfEco(kind))
			{
				// Only the first registered IDE is kept, and it must be set before the check so
				// LicenseFileName picks the matching file.
				if (currentIde is null)
				{
					currentIde = kind;
					CheckLicense();
				}
			}
		}

		public static bool IsValidTrial
		{
			get
			{
				return isTrial && !isExpired;
			}
		}

		public static bool IncludesEcoModelerSupport
		{
			get
			{
				return includesEcoModeler;
			}
		}

		public static bool IsSeed
		{
			get
			{
				// A trial that hasn't expired counts as licensed here even though CheckIde may
				// have cleared isLicensed.
				return !(isLicensed || IsValidTrial);
			}
		}

		public static string Key
		{
			get
			{
				EncryptedLicenseProvider liccer = new EcoLicenseProvider();
				// Rereads the file on each access and returns an empty string when no license is
				// found.
				EncryptedLicense licence = liccer.GetLicense(LICENSE_PARAMETERS, LicenseFileName);
				if (licence != null)
					return licence.LicenseKey;
				return string.Empty;
			}
		}

		private static IdeFamily GetIdeFamily(IdeKind kind)
		{
			switch (kind)
			{
				case IdeKind.Bds:
				case IdeKind.Arch:
					return IdeFamily.Bds;
				case IdeKind.Vs:
					return IdeFamily.Vs;
				default:
					throw new ArgumentException("kind");
			}
		}

		public static IdeFamily CurrentIdeFamily()
		{
			if (currentIde is null)
				return IdeFamily.Bds; // Arbitrary choice in case no IDE is registered
			return GetIdeFamily(currentIde.GetKind());
		}

		private static void CheckIde()
		{
			if (!(currentIde is null))
			{
				// An Arch license under the Bds IDE leaves isLicensed false but isWrongIde false,
				// because both kinds are in the Bds family.
				isLicensed = currentIde.GetKind() == licensedIde;
				isWrongIde = GetIdeFamily(currentIde.GetKind()) != GetIdeFamily(licensedIde);
			}
			else
				isWrongIde = true;
		}

		private static void CheckProductInfo(EncryptedLicense license)
		{
			isTrial = false;
			isExpired = false;
			// Trial, expiry and licensed flags are reset so a failed or empty license leaves the
			// free version.
			isLicensed = false;

			productInfo = license.ProductInfo;
			if (string.IsNullOrEmpty(productInfo))
				return;

			// Bds = 'b', VS = 'v', Arch = 'a'
			if (productInfo[0] == 'b')
				licensedIde = IdeKind.Bds;
			else if (productInfo[0] == 'v')
				licensedIde = IdeKind.Vs;
			else if (productInfo[0] == 'a')
				licensedIde = IdeKind.Arch;
			else
				return;

			isLicensed = true;
			CheckIde();

			if (isLicensed && productInfo.Length > 1)
			{
				String dates;
				// After 't', a two-digit value counts months from a fixed base date, while four
				// digits read as YYMM and run to the first day of the following month.
				if (productInfo[1] == 't' || productInfo[1] == 'T')
				{
					// Trial
					dates = productInfo.Substring(2);
					if (dates.Length == 2)
					{
						int months = int.Parse(dates);
						isValidTo = new DateTime(2007, 1, 1).AddMonths(months);
					}
					else
					{
						int year = 2000 + int.Parse(dates.Substring(0, 2));
						int month = int.Parse(dates.Substring(2, 2));
						isValidTo = new DateTime(year, month, 1);
						isValidTo = isValidTo.AddMonths(1);
					}
					// An expired trial is unlicensed and not a trial, so LicenseInfo shows the
					// expired text.
					if (DateTime.Now > isValidTo)
					{
						isLicensed = false;
						isExpired = true;
					}
					isTrial = !isExpired;
				}
				else if (productInfo[1] == '4')
				{
					// 4-pack
					is4pack = true;
				}
				else if (productInfo[1] == '8')
				{
					// 8-pack
					is8pack = true;
				}
				else if (productInfo[1] == 's')
				{
					// Site license
					isSiteLicense = true;
				}

				includesEcoModeler = !productInfo.Contains("%");
			}

			// Major version in License info:
			int n = productInfo.IndexOf("/");
			// Only one character after the slash is parsed, so "b/6" yields 6; a non-digit makes
			// TryParse set licensedVersion to 0.
			if (n != -1)
				int.TryParse(productInfo.Substring(n + 1, 1), out licensedVersion);

			if (licensedVersion < VersionInfo.MajorVersion)
			{
				isLicensed = false;
				isLicensedForOlderVersion = true;
			}
		}

		public static void ShowLicenseInstallForm(Type licensedType)
		{
			License license = null;
			if (licensingGUI != null)
				license = licensingGUI.ShowLicenseInstallForm(licensedType, string.Empty);

			// Clearing the flag forces CheckLicense to reread the license file, so anything the
			// form installed takes effect.
			isLicensed = false;
			CheckLicense();
		}

		private static void ValidateLicense(License license)
		{
			// A missing or non-encrypted license leaves the product unlicensed.
			if (license is EncryptedLicense)
				CheckProductInfo(license as EncryptedLicense);
			else
				isLicensed = false;
		}

		private static void ForceCheckLicense(Type licensedType, object licensedObj)
		{
			// Parameters are set before validation so the encrypted provider can verify the
			// license during LicenseManager.IsValid.
			EncryptedLicenseProvider.SetParameters(LICENSE_PARAMETERS);
			License license = null;
			LicenseManager.IsValid(licensedType, licensedObj, out license);
			ValidateLicense(license);
		}

		public static void CheckLicense(Type licensedType, object licensedObj)
		{
			// At design time the license is rechecked on every call; at runtime only while nothing
			// is licensed yet.
			if (!isLicensed || LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
			{
				ForceCheckLicense(licensedType, licensedObj);
			}
		}

		public static bool IsFullyLicensed
		{
			get
			{
				return isLicensed && !IsSeed;
			}
		}

		public static string LicenseInfo
		{
			get
			{
				string info;
				if (isTrial)
				{
					TimeSpan ts = isValidTo - DateTime.Now;
					// Remaining days are rounded, so 2.6 days left shows as 3.
					int n = (int)Math.Round(ts.TotalDays);
					info = HandlesStringRes.sTrialLicense(n);
				}
				else if (isExpired)
					info = HandlesStringRes.sExpiredShort + ", " + HandlesStringRes.sFreeVersion(classLimit);
				else if (isWrongIde)
					info = HandlesStringRes.sLicensedForDifferentIDE;
				else if (isLicensed)
				{
					// The pack flags are checked in order, so a 4-pack setting wins over the
					// others.
					if (is4pack)
						info = HandlesStringRes.s4pack;
					else if (is8pack)
						info = HandlesStringRes.s8pack;
					else if (isSiteLicense)
						info = HandlesStringRes.sSiteLicense;
					else
						info = HandlesStringRes.sSingleUserLicense;
				}
				else if (isLicensedForOlderVersion)
					info = "License only valid for version " + licensedVersion;
				else
					info = HandlesStringRes.sFreeVersion(classLimit);
				return info;
			}
		}

		public static void CheckLicense()
		{
			// A cached successful check is kept; callers must clear isLicensed first to force a
			// reread.
			if (!isLicensed)
			{
				EncryptedLicenseProvider liccer = new EcoLicenseProvider();
				EncryptedLicense licence = liccer.GetLicense(LICENSE_PARAMETERS, LicenseFileName);
				ValidateLicense(licence);
			}
		}
	}

	public enum IdeKind { Bds, Vs, Arch }
	public enum IdeFamily { Bds, Vs }

	public interface IIdeKind
	{
		IdeKind GetKind();
	}

	public interface ILicensingGUI
	{
		EncryptedLicense ShowLicenseInstallForm(Type licensedType, string oldLicenseNumber);
		EncryptedLicense ShowLicenseInstallForm(EncryptedLicenseProvider provider, string licenseFileName);
	}
}
