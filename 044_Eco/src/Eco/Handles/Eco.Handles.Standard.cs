/*
 * Defines an abstract space whose subclasses supply service lookup, activation, the type system
 * and stream serialization, while this base adds shared glue around them. Component service
 * requests go first to the eco services and only then to the base component, and disposal
 * deactivates the space before base cleanup. The one-argument Serialize fixes a full-save config.
 * A static registry maps simple type names to space types so a type can be found again by name,
 * and an optional lookup service takes over that search entirely.
 */
namespace Eco.Handles
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.IO;
	using System.Security.Permissions;
	using Eco.Framework;
	using Eco.Handles;
	using Eco.ObjectRepresentation;
	using Eco.Services;
	using Eco.Subscription;
	using Eco.UmlRt;

	[ComVisible(true), Guid("1E3C0670-37FA-4A6E-AD8F-823149BCCF85")]
	[ToolboxItem(false)]
	public abstract class EcoSpace : EcoSpaceBase, IEcoServiceProvider, IDisposable, IEcoSpaceService
    {
		/// <summary>
		/// Set once by the field initializer when the instance is built, in local time; CreateTime
		/// only reads it.
		/// </summary>
		private readonly DateTime m_CreateTime = DateTime.Now;

		public EcoSpace() { }

        public IEcoSpaceService GetEcoSpace(){return this;}

		public abstract object GetEcoService(Type serviceType);
		public abstract T GetEcoService<T>() where T : class;
		public abstract T GetEcoService<T>(object key) where T : class;

		public abstract void RegisterEcoService<T>(T service) where T : class;
		public abstract void RegisterEcoService<T>(object key, T service) where T : class;

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public abstract bool Active { get; set; }

		public abstract IEcoTypeSystem TypeSystem{
            get;
		}

		public virtual string CreationChecksum{get; private set;}
		public void SetCreationChecksum(string checksumstring)
		{
			CreationChecksum=checksumstring;
		}
		public abstract void SubscribeToActive(ISubscriber subscriber);

		/// <summary>
		/// Queues the task on the space's async thread as a plain task: it is not a user action,
		/// so no save question or dirty marking of a view follows from it.
		/// </summary>
		public void PerformTaskAsyncNoDirtyHandling(Action task)
		{
			GetEcoService<Eco.Services.IAsyncSupportService>().PerformTaskAsync(task);
		}

		/// <summary>
		/// A null from the eco services means not found, so the request falls through to the base
		/// provider; a non-null eco service hides any base service of the same type.
		/// </summary>
		protected override object GetService(Type service)
		{
			object ret = GetEcoService(service);
			if (ret == null)
				ret = base.GetService(service);
			return ret;
		}

		protected override void Dispose(bool disposing)
		{
			// Deactivation runs only on explicit disposal, not on finalizer cleanup, and happens
			// before the base releases its resources.
			if (disposing)
				Active = false;
			base.Dispose(disposing);
		}

		public abstract void Serialize(Stream target, EcoSpaceSerializationConfig config);
		public  void Serialize(Stream target)
		{
			// Default full snapshot: undo data is kept and the whole cache is written.
			EcoSpaceSerializationConfig config = new EcoSpaceSerializationConfig();
			config.SerializeUndo = true;
			config.CacheMode = EcoSpaceSerializationConfig.CacheSerializationMode.SaveAll;
			Serialize(target, config);
		}

		public abstract void Deserialize(Stream source, BinaryReader reader);

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DateTime CreateTime
        {
			get { return m_CreateTime; }
		}

		static readonly Dictionary<string, Type> ecoSpaceTypes = new Dictionary<string, Type>();
		public static void RegisterEcoSpaceType(Type t)
		{
			lock (ecoSpaceTypes)
			{
				// Keyed by the simple name without namespace, so a later type with the same name
				// replaces the earlier entry.
				ecoSpaceTypes[t.Name] = t;
			}
		}

		public static Type GetEcoSpaceType(string name)
		{
			if (String.IsNullOrEmpty(name))
				return null;
			// When a lookup service is set, the local dictionary is never consulted, even if the
			// service returns null.
			if (EcoSpaceTypeLookupService != null)
				return EcoSpaceTypeLookupService.GetEcoSpaceType(name);
			lock (ecoSpaceTypes)
			{
				Type ret = null;
				ecoSpaceTypes.TryGetValue(name, out ret);
				return ret;
			}
		}

    private static IEcoSpaceTypeLookupService m_EcoSpaceTypeLookupService;
    public static IEcoSpaceTypeLookupService EcoSpaceTypeLookupService
    {
      get
      {
        return m_EcoSpaceTypeLookupService;
      }
      set
      {
        m_EcoSpaceTypeLookupService = value;
      }
    }
	}
}
