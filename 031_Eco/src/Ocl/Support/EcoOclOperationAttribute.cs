using System;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Put on an EcoSpace class: names a class implementing IOclOperation whose operation is installed
	/// in the OCL and action language services of every space of that class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public sealed class EcoOclOperationAttribute : Attribute
	{
		private readonly Type m_OperationType;

		public EcoOclOperationAttribute(Type operationType)
		{
			if (operationType == null)
				throw new ArgumentNullException("operationType");
			if (!typeof(IOclOperation).IsAssignableFrom(operationType))
				throw new ArgumentException(operationType.FullName + " does not implement IOclOperation", "operationType");
			m_OperationType = operationType;
		}

		/// <summary>
		/// The class of the operation; it has a public constructor without arguments or one taking the
		/// IEcoTypeSystem.
		/// </summary>
		public Type OperationType
		{
			get { return m_OperationType; }
		}

		private IOclOperation CreateOperation(IEcoTypeSystem typeSystem)
		{
			if (m_OperationType.GetConstructor(new Type[] { typeof(IEcoTypeSystem) }) != null)
				return (IOclOperation)Activator.CreateInstance(m_OperationType, typeSystem);
			return (IOclOperation)Activator.CreateInstance(m_OperationType);
		}

		/// <summary>
		/// Installs the operations named by the [EcoOclOperation] attributes of <paramref name="ecoSpaceType"/>
		/// (and of its base classes when <paramref name="inherit"/> is true): each gets its own instance in
		/// the OCL service and in the action language service (either service may be null).
		/// </summary>
		public static void InstallCustomOperations(Type ecoSpaceType, IOclService oclService, IActionLanguageService actionLanguageService, IEcoTypeSystem typeSystem, bool inherit)
		{
			if (ecoSpaceType == null)
				throw new ArgumentNullException("ecoSpaceType");
			foreach (EcoOclOperationAttribute attribute in ecoSpaceType.GetCustomAttributes(typeof(EcoOclOperationAttribute), inherit))
			{
				if (oclService != null)
					oclService.InstallOperation(attribute.CreateOperation(typeSystem));
				if (actionLanguageService != null)
					actionLanguageService.InstallOperation(attribute.CreateOperation(typeSystem));
			}
		}
	}
}
