/*
 * Keeps debug settings as a stack of key/value pairs; the newest push of a key shadows older ones
 * until it is popped, and every lookup goes through GetValue's top-down scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eco.Services
{
	public class DebugSettingsStack
	{
		Stack<KeyValuePair<String, Object>> settingsStack = new Stack<KeyValuePair<string, object>>();
		public const string FeatureIndexSetting = "FeatureIndex";
		public const string SubscriberSetting = "Subscriber";
		public const string WrapperIDsToShow = "WrapperIDsToShow";
		public const string ShowWrapperSummary = "ShowWrapperSummary";
		public const string ShowOclDetails = "ShowOclDetails";
		public const string CollectEcoSpaceDetails = "CollectEcoSpaceDetails";
		public const string ShowEcoSpaceDerivedMembers = "ShowEcoSpaceDerivedMembers";
		public const string ShowObjectDetails = "ShowObjectDetails";
		public const string ShowSubscriptionsDetails = "ShowSubscriptionsDetails";
		public const string ObjectFilter = "ObjectFilter";

		public void Push(KeyValuePair<String, Object> keyValuePair)
		{
			settingsStack.Push(keyValuePair);
		}

		public void Push(String key, Object value)
		{
			Push(new KeyValuePair<string, object>(key, value));
		}

		public KeyValuePair<String, Object> Pop()
		{
			return settingsStack.Pop();
		}

		public Object GetValue(String key)
		{
			// Stack<T> enumerates from top to bottom: after Push("X", 1) then Push("X", 2),
			// GetValue("X") returns 2, and after one Pop it returns 1.
			foreach (KeyValuePair<String, Object> loopVar in settingsStack)
			{
				if (loopVar.Key == key)
				{
					return loopVar.Value;
				}
			}

			return null;
		}

		public bool GetBoolValue(string key)
		{
			// A missing key and a value that is not a bool both give false.
			var v = GetValue(key) as bool?;
			return v ?? false;
		}


		public Object this[String key]
		{
			get { return GetValue(key); }
			// Setter undefined
		}

		/// <summary>
		/// A key pushed with a null value counts as absent.
		/// </summary>
		public bool Contains(String key)
		{
			return GetValue(key) != null;
		}

		public DebugSettingsStack Clone()
		{
			DebugSettingsStack newStack = new DebugSettingsStack();
			// Reverse yields bottom to top, so pushing in that order rebuilds the same stack; the
			// value objects are shared with the source, not copied.
			foreach (KeyValuePair<string, object> obj in settingsStack.Reverse())
				newStack.Push(obj);
			return newStack;
		}

	}

}
