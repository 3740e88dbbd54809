using System;
using System.ComponentModel;
using System.Resources;

namespace Eco.Globalization
{
	#region LocalizableDescriptionAttribute

	/// <summary>
	/// LocalizableDescription is a LocalizableAttribute class with an additional type parameter for ClassType.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		#region Constructors
		/// <summary>Constructs this attribute using the supplied description.</summary>
		/// <param name="classType">The localized type.</param>
		/// <param name="description">The descriptive test for the localizable attribute. <b>If null or "", sets the default description as the localizable string.</b></param>
		public LocalizableDescriptionAttribute(Type classType, string description) : base(description)
		{
			// A null classType makes lookups use this attribute's own assembly.
			m_classType = classType;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the localized description.
		/// </summary>
		public override string Description
		{
			get
			{
				// The resource key is stored in DescriptionValue and then replaced by the
				// translation on first read. The localized flag stops that translation from being
				// treated as a key again.
				if (!localized) 
				{
					object requestingObject = m_classType != null ? m_classType : this;
					DescriptionValue = ResManager.GetString(requestingObject, DescriptionValue);
					localized = true;
				}

				return DescriptionValue;
			}
		}

		public object ClassType
		{
			get
			{ 
				return m_classType; 
			}
		}
		#endregion

		#region Private Fields
		private bool localized = false;
		private object m_classType;
		#endregion
	}
	#endregion

	#region LocalizableCategoryAttribute

	/// <summary>
	/// LocalizableCategory is a LocalizableAttribute class with an additional type parameter for ClassType.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableCategoryAttribute : CategoryAttribute
	{
		#region Constructors
		/// <summary>Constructs this attribute using the supplied description.</summary>
		/// <param name="classType">The localized type.</param>
		/// <param name="key">The key for the localizable string.</param>
		public LocalizableCategoryAttribute(Type classType, string key)
		{
			m_key = key;
			m_classType = classType;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Gets the localized string.
		/// </summary>
		/// <param name="value">Value to get the localized string from</param>
		/// <returns>The localized string</returns>
		protected override string GetLocalizedString(string value)
		{
			// The translation is cached on first call, and the value argument is ignored because
			// lookup always uses m_key.
			if(m_description == null)		      
			{
				object requestingObject = m_classType != null ? m_classType : this;
				m_description = ResManager.GetString(requestingObject, m_key);
			}
			return m_description;
		}
		#endregion

		#region Properties
		public object ClassType
		{
			get
			{ 
				return m_classType; 
			}
		}
		#endregion

		#region Private Fields
		private string m_key;
		private string m_description;
		private object m_classType;
		#endregion
	}
	#endregion
}
