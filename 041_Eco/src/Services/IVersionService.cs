/*
 * Declares a COM-visible contract that maps between integer versions and DateTime values, fetches
 * an element as of a given version and builds AbstractCondition values over version ranges. The
 * change-point condition has four overloads: a list or a single object, each with or without a
 * member-name array.
 */
using System;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [Guid("0E9B9C5D-20C4-45A7-B5A5-31FF5BD988EB")]
    [ComVisible(true)]

    public interface IVersionService
	{
		IElement GetVersion(int version, IElement element);
		int ElementVersion(IElement element);
		int VersionAtTime(DateTime time);
		DateTime TimeForVersion(int version);
		int CurrentVersion { get; }
		int MaxSavedVersion { get; }
		AbstractCondition GetChangePointCondition(IObjectList objects, int startVersion, int stopVersion, string[] members);
		AbstractCondition GetChangePointCondition(IObjectList objects, int startVersion, int stopVersion);
		AbstractCondition GetChangePointCondition(IEcoObject obj, int startVersion, int stopVersion, string[] members);
		AbstractCondition GetChangePointCondition(IEcoObject obj, int startVersion, int stopVersion);
		/// <summary>
		/// The system-wide version number has a check, a getter and a setter, and each of them
		/// takes or returns a plain int.
		/// </summary>
		bool SystemWideVersionNumberInUse();
		int GetSystemWideVersionNumber();
		void SetSystemWideVersionNumber(int version);
	}
}
