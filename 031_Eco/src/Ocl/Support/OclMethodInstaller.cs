using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Basic IOclOperationInstaller for UML-methods
	/// </summary>
	public abstract class OclMethodInstaller
	{

		/// <summary>
		/// Installs all UML methods for given Class as an IOcloperation in given ITypeSystem
		/// </summary>
		/// <param name="typeService">Current ITypeService</param>
		/// <param name="umlClass">Class</param>
		/// <param name="filter">The OclMethodsFilter to use</param>
		public static void InstallMethodsForClass(ITypeService typeService, IClass umlClass, OclMethodsFilter filter)
		{
			if (umlClass == null)
				throw new System.ArgumentNullException("umlClass");
			if (typeService == null)
				throw new System.ArgumentNullException("typeService");
			foreach (IFeature feature in umlClass.Features)
			{
				IMethod method = feature as IMethod;
				// Only methods marked IsEcoCallable are installed; other features are skipped.
				if (method == null || !method.IsEcoCallable)
					continue;

				// The checks run in order query, then trigger, then plain, so a method that is
				// both query and trigger is handled only as a query.
				if (method.IsQuery)
				{
					// Query methods are always free of side effects, so both the call and its
					// precondition check come under IsQuery.
					if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
					{
						typeService.InstallOperation(new Ocl.Support.OclMethod(method));
						typeService.InstallOperation(new Ocl.Support.OclPreconditionQuery(method));
					}
				}
				else if (method.IsTrigger)
				{
					// Firing a trigger changes state, so it needs NonQuery; asking whether it can
					// fire needs only IsQuery.
					if ((filter & OclMethodsFilter.NonQuery) == OclMethodsFilter.NonQuery)
						typeService.InstallOperation(new Ocl.Support.OclTrigger(method));
					if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
						typeService.InstallOperation(new Ocl.Support.OclTriggerQuery(method));
				}
				else
				{
					// A non-query call needs NonQuery, but its precondition check is a query.
					if ((filter & OclMethodsFilter.NonQuery) == OclMethodsFilter.NonQuery)
						typeService.InstallOperation(new Ocl.Support.OclMethod(method));
					if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
						typeService.InstallOperation(new Ocl.Support.OclPreconditionQuery(method));
				}
			}
		}

		/// <summary>
		/// Installs all UML methods for all classes as an IOcloperation in given ITypeSystem
		/// </summary>
		/// <param name="typeService">Current ITypeService</param>
		/// <param name="typeSystem">Classes that will be used</param>
		/// <param name="filter">The OclMethodsFilter to use</param>
		public static void InstallMethods(ITypeService typeService, IEcoTypeSystem typeSystem, OclMethodsFilter filter)
		{
			if (typeSystem == null)
				throw new System.ArgumentNullException("typeSystem");
			// typeService is checked only in InstallMethodsForClass, so a null causes an exception
			// on the first class.
			foreach (IClass umlClass in typeSystem.AllClasses)
				InstallMethodsForClass(typeService, umlClass, filter);
		}

		/// <summary>
		/// Installs the query operations of the UML methods of all classes
		/// </summary>
		/// <param name="typeService">Current ITypeService</param>
		/// <param name="typeSystem">Classes that will be used</param>
		public static void InstallQueryMethods(ITypeService typeService, IEcoTypeSystem typeSystem)
		{
			OclMethodInstaller.InstallMethods(typeService, typeSystem, OclMethodsFilter.IsQuery);
		}

		/// <summary>
		/// Installs the non-query operations of the UML methods of all classes
		/// </summary>
		/// <param name="typeService">Current ITypeService</param>
		/// <param name="typeSystem">Classes that will be used</param>
		public static void InstallNonQueryMethods(ITypeService typeService, IEcoTypeSystem typeSystem)
		{
			OclMethodInstaller.InstallMethods(typeService, typeSystem, OclMethodsFilter.NonQuery);
		}
	}

}
