using System;
using System.IO;
using Eco.Interfaces;

namespace Eco.Framework
{
	/// <summary>
	/// Base of the parts and services of an EcoSpace. A part is wired through its properties while
	/// inactive, then activated and deactivated together with the space; subclasses put their work
	/// in DoActivate, DoPreDeactivate and DoDeactivate, and read their serialized state in
	/// DoDeserialize.
	/// </summary>
	public abstract class EcoSpacePart
	{
		private EcoSpacePartState m_State = EcoSpacePartState.Inactive;

		/// <summary>The current life-cycle state.</summary>
		public EcoSpacePartState State
		{
			get { return m_State; }
		}

		private bool Active
		{
			get { return m_State != EcoSpacePartState.Inactive; }
		}

		/// <summary>
		/// Activates the part; an active part is left as it is.
		/// </summary>
		public void Activate()
		{
			if (Active)
				return;
			DoActivate();
			m_State = EcoSpacePartState.Active;
		}

		/// <summary>
		/// Activates the part on behalf of the service provider it is registered in; only parts
		/// activated this way are deactivated by that provider.
		/// </summary>
		public void ActivateByContainer()
		{
			if (Active)
				return;
			DoActivate();
			m_State = EcoSpacePartState.ActivatedByContainer;
		}

		/// <summary>
		/// Tells an active part that deactivation is coming, before any part is deactivated.
		/// </summary>
		public void PreDeactivate()
		{
			if (Active)
				DoPreDeactivate();
		}

		/// <summary>
		/// Deactivates the part; an inactive part is left as it is.
		/// </summary>
		public void Deactivate()
		{
			if (!Active)
				return;
			// The state is reset even when DoDeactivate throws, so the part can be activated again.
			try
			{
				DoDeactivate();
			}
			finally
			{
				m_State = EcoSpacePartState.Inactive;
			}
		}

		/// <summary>
		/// Reads the state of the part from the stream written when the EcoSpace was serialized. The
		/// part counts as active from the start, as the deserialized space does, so reading may use it.
		/// </summary>
		public void Deserialize(Stream source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			BinaryReader reader = new BinaryReader(source);
			m_State = EcoSpacePartState.Active;
			DoDeserialize(source, reader);
		}

		/// <summary>
		/// Throws unless the part is active.
		/// </summary>
		public void EnsureActive()
		{
			if (!Active)
				throw new InvalidOperationException(InterfacesStringRes.sNotActive(FriendlyName()));
		}

		/// <summary>
		/// The name used for the part in messages.
		/// </summary>
		protected virtual string FriendlyName()
		{
			return GetType().Name;
		}

		/// <summary>
		/// Throws when a property the part needs has not been set; called from DoActivate.
		/// </summary>
		protected void EnsurePropertySet(object value, string propertyName)
		{
			if (value == null)
				throw new InvalidOperationException(InterfacesStringRes.sPropertyNull(FriendlyName() + "." + propertyName));
		}

		protected virtual void DoActivate()
		{
		}

		protected virtual void DoPreDeactivate()
		{
		}

		protected virtual void DoDeactivate()
		{
		}

		/// <summary>
		/// Reads what the part wrote when serialized; parts that write nothing read nothing.
		/// </summary>
		protected virtual void DoDeserialize(Stream source, BinaryReader reader)
		{
		}

		/// <summary>
		/// Releases what the part holds; it is not used afterwards.
		/// </summary>
		public virtual void CleanForFree()
		{
		}
	}
}
