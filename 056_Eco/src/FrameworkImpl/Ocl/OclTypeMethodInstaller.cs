using System;
using Eco.Ocl.Support;
using Eco.Services;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// Installs operations in one type service (the OCL, action language or OCL-PS service); the
	/// symbol factories install the operation library through it.
	/// </summary>
	public class OclTypeMethodInstaller
	{
		private readonly ITypeService m_TypeService;

		public OclTypeMethodInstaller(ITypeService typeService)
		{
			if (typeService == null)
				throw new ArgumentNullException("typeService");
			m_TypeService = typeService;
		}

		/// <summary>
		/// Makes the operation callable from the expressions of the type service.
		/// </summary>
		public void InstallOperation(IOclOperation operation)
		{
			m_TypeService.InstallOperation(operation);
		}
	}
}
