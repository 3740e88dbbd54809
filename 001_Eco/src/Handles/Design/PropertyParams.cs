using System;
using System.ComponentModel;
using System.Collections;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Carries what a manipulator needs to set one property: the component that owns it, the
	/// component that triggered it, and the chosen descriptor and value.
	/// </summary>
	public class PropertyParams
	{
		private IComponent m_InvokingComponent; 
		private IComponent m_OwningComponent; 
		private string m_Name;
		private string m_DisplayName;
		private IDictionary m_DefaultValues;
		private string m_PropVal;
		private PropertyDescriptor m_Property;
		
		public IComponent InvokingComponent 
		{
			get { return m_InvokingComponent; }
		}

		public IComponent OwningComponent 
		{
			get { return m_OwningComponent; }
		}

		public string Name 
		{
			get { return m_Name; }
		}

        public string DisplayName
        {
            get { return m_DisplayName; }
        }

		public PropertyParams(IComponent owningComponent, IComponent invokingComponent, string name, string displayName, IDictionary defaultValues)
		{
			m_OwningComponent = owningComponent;
			m_InvokingComponent = invokingComponent;
			m_Name = name;
			m_DisplayName = displayName;
			m_DefaultValues = defaultValues;
		}

		public IDictionary DefaultValues
		{
			get { return m_DefaultValues;}
		}

		/// <summary>
		/// Looks up the default by the descriptor's name, so Property must be set first or this
		/// throws; a missing key yields null, not an error.
		/// </summary>
		public object DefaultValue
		{
			get
			{
				if (DefaultValues.Contains(Property.Name))
					return DefaultValues[Property.Name];
				return null;
			}
		}

		public string PropVal
		{
			get { return m_PropVal; }
			set { m_PropVal = value;}
		}

		public PropertyDescriptor Property
		{
			get { return m_Property; }
			set { m_Property = value;}
		}

		/// <summary>
		/// Set the property value but do not log changes
		/// </summary>
		/// <param name="value">the property value</param>
		public void SetValueQuietly(Object value)
		{
			// Write output to the log if the property
			// could not be found in the property descriptors
			if (Property == null)
			{
				if(OwningComponent != null) 
				{
					ContextAgentLogger.LogAction(DesignStringRes.PropertyNotFoundForType(OwningComponent.GetType().ToString()));
				} 
				else
				{
					ContextAgentLogger.LogAction(DesignStringRes.PropertyNotFound);
				}
			}
			// Invoke the Set-Method associated with the property
			else
				Property.SetValue(OwningComponent, value);
		}

		/// <summary>
		/// Get value as a human readable string
		/// </summary>
		/// <param name="value">the value</param>
		/// <returns>a string</returns>
		private string ValueAsString(object value)
		{
			if (value == null)
				return "null";
			//If the value is a string, the result should be quoted
			if(value.GetType() == typeof(string))
				return string.Format("\"{0}\"",(string)value);
			// Components are logged by their designer name rather than their ToString text.
			if (value is IComponent)
				return ContextAgentLogger.ComponentName(value as IComponent);
			return value.ToString();
		}

		/// <summary>
		/// Set the property value and log the change
		/// </summary>
		/// <param name="value">the value</param>
		public void SetValue(Object value)
		{
			//Set value
			SetValueQuietly(value);
			//Log action
			if (Property != null)
				ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(ContextAgentLogger.ComponentName(OwningComponent), Property.DisplayName, ValueAsString(value)));
		}

		/// <summary>
		/// Get the property value
		/// </summary>
		/// <returns>the value</returns>
		public Object GetValue()
		{
			// Throws if Property has not been resolved; callers must check it first.
			return Property.GetValue(OwningComponent);
		}
	}
}
