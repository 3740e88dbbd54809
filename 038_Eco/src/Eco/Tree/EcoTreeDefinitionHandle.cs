using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using Eco.Exceptions;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using System.Windows.Forms;



namespace Eco.Tree
{
    /// <summary>
    /// Defines a tree user interface
    /// </summary>
    [ToolboxItem(true)]
    public class EcoTreeDefinitionHandle : System.ComponentModel.Component, IStaticContext, IEcoServiceProvider, IHasTypeSystem
    {
        /// <summary><see cref="Definition"/></summary>
        private string _definition = "";
        /// <summary><see cref="EcoSpaceType"/></summary>
        private Type m_EcoSpaceType;
        /// <summary><see cref="EcoSpaceTypeName"/></summary>
        private string m_EcoSpaceTypeName = string.Empty;
        /// <summary><see cref="EcoSpace"/></summary>
        private Eco.Handles.EcoSpace m_EcoSpace;

        /// <summary>
        /// The definition on "anonymous form" for the tree.
        /// This is a java-looking string but it is not java!
        /// </summary>
        [Editor("Eco.Tree.EcoTreeEditorWakeup, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(UITypeEditor))]
        [DefaultValue("")]
        public string Definition
        {
            get
            {
                return _definition;
            }
            set {
                _definition = value;
            }
        }

        /// <summary>
        /// The compiled type of the EcoSpace. 
        /// The type is determined by parsing the code in <see cref="EcoSpaceTypeName"/>.
        /// If there is an error during the parsing, an error message is displayed below the field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Type EcoSpaceType
        {
            get
            {
                // The cached type is reused only while its full name still matches
                // EcoSpaceTypeName, so renaming the type name forces a fresh resolve.
                if (m_EcoSpaceType != null &&
                    m_EcoSpaceType.ToString() == this.EcoSpaceTypeName)
                {
                    return m_EcoSpaceType;
                }
                else
                {
                    m_EcoSpaceType = null;

                    // Resolution goes through the component's Site, so at design time the
                    // designer's type resolution is used and the result is constrained to EcoSpace
                    // subclasses.
                    Type type = TypeSupport.ResolveType(EcoSpaceTypeName, this.Site, typeof(EcoSpace));
                    // At design time the resolved type is never cached, because the project can be
                    // rebuilt and a cached Type would then point at a stale assembly.
                    if (!DesignMode)
                    {
                        m_EcoSpaceType = type;
                    }
                    return type;
                }
            }
            set
            {
                if (value != m_EcoSpaceType)
                {
                    // Same rule as the getter: at design time only the name is kept, and the Type
                    // is resolved again on every read.
                    if (!DesignMode)
                    {
                        m_EcoSpaceType = value;
                    }

                    if (value == null)
                    {
                        m_EcoSpaceTypeName = string.Empty;
                    }
                    else
                    {
                        // The name is stored as Type.ToString(), which is the same form the getter
                        // compares against, so a type set here is recognised on the next read.
                        m_EcoSpaceTypeName = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Defines the EcoSpace by name. This is only 
        /// interesting at design time so only the EcoSpace type can be browsed.
        /// </summary>
        [TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
        [DefaultValue("")]
        public string EcoSpaceTypeName
        {
            get
            {
                return m_EcoSpaceTypeName;
            }
            set
            {
                if (EcoSpaceTypeName != value)
                {
                    m_EcoSpaceTypeName = value;
                    // Dropping the cached type makes the next EcoSpaceType read resolve the new
                    // name.
                    m_EcoSpaceType = null;
                }
            }
        }

        /// <summary>
        /// A named EcoSpace. Set this using <see cref="EcoSpaceTypeName"/>
        /// or <see cref="EcoSpaceType"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Eco.Handles.EcoSpace EcoSpace
        {
            get
            {
                return m_EcoSpace;
            }
            set
            {
                // Reference comparison avoids reassigning when the same instance is set again; a
                // value-equality override on EcoSpace cannot change this.
                if (!object.ReferenceEquals(EcoSpace, value))
                {
                    m_EcoSpace = value;
                }
            }
        }

        /// <summary>
        /// Returns the service provider that this handle should use. 
        /// If no EcoSpace is set, then EcoSpaceType must be set, and
        /// the static services of that EcoSpace type are used.
        /// </summary>
        protected IEcoServiceProvider GetInternalServiceProvider()
        {
            // A live EcoSpace wins over the type; the static services of the type are the fallback
            // when no instance is attached, as at design time.
            if (this.EcoSpace != null)
            {
                return EcoSpace;
            }
            else
            {
                Type type = EcoSpaceType;
                if (type != null)
                {
                    // The EcoSpace type must expose a public static GetTypeSystemService; it is
                    // called through reflection because the concrete type is only known by name.
                    MethodInfo externals = type.GetMethod(
                                             "GetTypeSystemService", BindingFlags.Static | BindingFlags.Public);
                    if (externals == null)
                    {
                        throw new EcoException(
                          HandlesStringRes.sGetTypeSystemServiceMissing(type.ToString()));
                    }
                    // The call takes no arguments and must return an ITypeSystemService, otherwise
                    // an EcoException names the type.
                    ITypeSystemService ps =
                        externals.Invoke(null, null) as ITypeSystemService;
                    if (ps == null)
                    {
                        throw new EcoException(
                       HandlesStringRes.sNotATypeSystemProvider(type.ToString()));
                    }
                    return ps.StaticEcoServices;
                }
                // Null means nothing is hooked up yet; every caller below treats null as no
                // service.
                return null;
            }
        }

        private object InternalGetEcoService(System.Type serviceType)
        {
            IEcoServiceProvider source = GetInternalServiceProvider();
            if (source != null)
            {
                return source.GetEcoService(serviceType);
            }
            return null;
        }

        /// <summary>
        /// Returns the type system that this handle should use.
        /// </summary>
        protected IEcoTypeSystem GetTypeSystem()
        {
            ITypeSystemService ti =
                (ITypeSystemService)InternalGetEcoService(typeof(ITypeSystemService));
            if (ti == null)
            {
                // Returns null rather than throwing so the handle can be queried before an
                // EcoSpace type is chosen.
                return null;
            }
            return ti.TypeSystem;
        }

        /// <summary>
        /// Subclass provide the EffectiveVariables function to return the default variable list for the getefaultvariable call. 
        /// </summary>
        /// <returns></returns>
        protected virtual IExternalVariableList EffectiveVariables()
        {
          return null;
        }

        /// <summary>
        /// The action language metaclass registry in the current Eco domain.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IActionLanguageTypeService ActionLanguageTypeService
        {
            get
            {
                return (IActionLanguageTypeService)InternalGetEcoService(
                          typeof(IActionLanguageTypeService));
            }
        }

        /// <summary>
        /// The OclPsTypeService in the current Eco domain.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IOclPsTypeService OclPsTypeService
        {
            get
            {
                return (IOclPsTypeService)
                  InternalGetEcoService(typeof(IOclPsTypeService));
            }
        }

        /// <summary>
        /// The OclTypeService in the current Eco domain.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IOclTypeService OclTypeService
        {
            get
            {
                return (IOclTypeService) InternalGetEcoService(typeof(IOclTypeService));
            }
        }

        /// <summary>
        /// The static type information of this context. The handle has none, so this is always null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IClassifier StaticUmlType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The type system on which this component is active. This is the server type system that is related
        /// the the handles. This can be always the case. For instance when the user has downloaded, the metamodel for a client
        /// type system.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEcoTypeSystem TypeSystem
        {
            get
            {
                return GetTypeSystem();
            }
        }

        /// <summary>
        /// Provider of default variables in this context
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IExternalVariableList VariableList
        {
          get
          {
            return EffectiveVariables();
          }
        }

        #region IEcoServiceProvider Members

        /// <summary>
        /// This call is not supported
        /// </summary>
        /// <exception cref="NotSupportedException">When called</exception>
        public T GetEcoService<T>(object key) where T: class
        {
            // Keyed lookup is refused outright, whatever the key.
            throw new NotSupportedException();
        }

        /// <summary>
        /// These services are requested from the EcoSpace that is defined
        /// for this handle.
        /// </summary>
        /// <typeparam name="T">The service</typeparam>
        /// <returns>The service</returns>
        public T GetEcoService<T>() where T: class
        {
            return GetEcoService(typeof(T)) as T;
        }

        /// <summary>
        /// These services are requested from the EcoSpace that is defined
        /// for this handle. Returns null when the EcoSpace is not active.
        /// </summary>
        /// <param name="serviceType">The name of the service type</param>
        /// <returns>A instance that represent the service</returns>
        public object GetEcoService(Type serviceType)
        {
            // Public lookups go through the instance only: with no active EcoSpace this returns
            // null even when EcoSpaceType could supply static services, unlike TypeSystem and the
            // service properties above.
            if (EffectiveEnabled())
                return InternalGetEcoService(serviceType);
            else return null;
        }

        private bool EffectiveEnabled()
        {
            return this.EcoSpace != null && this.EcoSpace.Active;
        }
        #endregion IEcoServiceProvider Members



        /// <summary>
        /// Registers the service in the EcoSpace of this handle
        /// </summary>
        /// <exception cref="InvalidOperationException">When the EcoSpace is not active</exception>
        public void RegisterEcoService<T>(object key, T service) where T: class
        {
            if (!EffectiveEnabled()) throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
            // Once enabled, GetInternalServiceProvider returns the EcoSpace itself, so
            // registration lands in that instance and never in the static services.
            GetInternalServiceProvider().RegisterEcoService<T>(key, service);
        }

        /// <summary>
        /// Registers the service in the EcoSpace of this handle
        /// </summary>
        /// <exception cref="InvalidOperationException">When the EcoSpace is not active</exception>
        public void RegisterEcoService<T>(T service) where T: class
        {
            if (!EffectiveEnabled()) throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
            GetInternalServiceProvider().RegisterEcoService<T>(service);
        }

        IEcoTypeSystem IHasTypeSystem.TypeSystem
        {
            get { return GetTypeSystem(); }
        }

        bool IHasTypeSystem.IsHookedUp
        {
            // Hooked up means an EcoSpace type can be resolved, not that an EcoSpace instance is
            // active.
            get { return this.EcoSpaceType != null; }
        }
    }
}
