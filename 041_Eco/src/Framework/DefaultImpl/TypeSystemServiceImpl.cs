using System;
using Eco.ObjectRepresentation;
using Eco.ReflectionReader;
using Eco.Services;
using Eco.Services.Impl;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
    /// <summary>
    /// The type system service of an EcoSpace class: the model read from the Uml* attributes of the
    /// packages the class names (or a model given ready-made), and the static services that work on
    /// the model alone (type system, variable factory).
    /// </summary>
    public class TypeSystemServiceImpl : ITypeSystemService
    {
        private readonly IEcoTypeSystem m_TypeSystem;
        private readonly EcoServiceProvider m_StaticEcoServices = new EcoServiceProvider();

        /// <summary>Reads the model of <paramref name="ecoSpaceType"/> from its [EcoSpacePackage] attributes.</summary>
        public TypeSystemServiceImpl(Type ecoSpaceType)
            : this(TypeSystemReader.ReadFromEcoSpaceType(ecoSpaceType))
        {
        }

        public TypeSystemServiceImpl(IEcoTypeSystem typeSystem)
        {
            if (typeSystem == null)
                throw new ArgumentNullException("typeSystem");
            m_TypeSystem = typeSystem;
            m_StaticEcoServices.RegisterEcoService<ITypeSystemService>(this);
            VariableFactoryServiceImpl variableFactory = new VariableFactoryServiceImpl(typeSystem);
            variableFactory.ServiceProvider = m_StaticEcoServices;
            m_StaticEcoServices.RegisterEcoService<IVariableFactoryService>(variableFactory);
        }

        /// <summary>This object, as the service.</summary>
        public ITypeSystemService TypeSystemService
        {
            get { return this; }
        }

        public IEcoTypeSystem TypeSystem
        {
            get { return m_TypeSystem; }
        }

        private bool m_OclTypeServicesRegistered;

        /// <summary>
        /// The OCL type services join on first use: a view model made without an EcoSpace (offline)
        /// types its expressions with them.
        /// </summary>
        public IEcoServiceProvider StaticEcoServices
        {
            get
            {
                lock (m_StaticEcoServices)
                {
                    if (!m_OclTypeServicesRegistered)
                    {
                        m_OclTypeServicesRegistered = true;
                        OclServicesImpl ocl = new OclServicesImpl(m_TypeSystem, m_StaticEcoServices);
                        m_StaticEcoServices.RegisterEcoService<IOclTypeService>(ocl.OclService);
                        m_StaticEcoServices.RegisterEcoService<IOclPsTypeService>(ocl.OclPsService);
                        m_StaticEcoServices.RegisterEcoService<IActionLanguageTypeService>(ocl.ActionLanguageService);
                    }
                }
                return m_StaticEcoServices;
            }
        }
    }
}
