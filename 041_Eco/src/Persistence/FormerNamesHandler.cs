/*
 * Records renames of classes and members in both directions, so a lookup by either the current or
 * the former name finds the other. Class names are keyed by the plain name, and member names by
 * "class.member" built with memberFormatMask from the class name passed in. Keys compare with the
 * default case-sensitive string comparer.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Eco.Persistence
{

    public sealed class FormerNamesHandler
    {
        /// <summary>
        /// Creates the list for name1 on first use; adding the same pair again stores it again, so
        /// lookups can return duplicates.
        /// </summary>
        private void InternalAddFormerClassName(string name1, string name2)
        {
            List<string> currentNames;
            if (!ClassNames.TryGetValue(name1, out currentNames))
            {
                currentNames = new List<string>();
                ClassNames[name1] = currentNames;
            }
            currentNames.Add(name2);
            return;
        }

        /// <summary>
        /// Example: AddFormerClassName("Order","Purchase") makes FormerClassNames("Order") return
        /// ["Purchase"] and FormerClassNames("Purchase") return ["Order"].
        /// </summary>
        public void AddFormerClassName(string className, string formerName)
        {
            InternalAddFormerClassName(className, formerName);
            InternalAddFormerClassName(formerName, className);
        }

        private const string memberFormatMask = "{0}.{1}";

        private void InternalAddFormerMemberName(string className, string memberName1, string memberName2)
        {
            List<string> currentNames;
            string currentName = String.Format(memberFormatMask, className, memberName1);
            if (!MemberNames.TryGetValue(currentName, out currentNames))
            {
                currentNames = new List<string>();
                MemberNames[String.Format(memberFormatMask, className, memberName1)] = currentNames;
            }
            currentNames.Add(memberName2);
            return;
        }

        /// <summary>
        /// Example: AddFormerMemberName("Order","Total","Sum") stores under the keys "Order.Total"
        /// and "Order.Sum", both under the same class name.
        /// </summary>
        public void AddFormerMemberName(string className, string memberName, string formerName)
        {
            InternalAddFormerMemberName(className, memberName, formerName);
            InternalAddFormerMemberName(className, formerName, memberName);
        }

        /// <summary>
        /// Returns a new list, so callers may change it without touching stored names; an unknown
        /// name gives an empty list.
        /// </summary>
        public IList<string> FormerClassNames(string className)
        {
            List<string> result = new List<string>();
            List<string> names;
            if (ClassNames.TryGetValue(className, out names))
                result.AddRange(names.ToArray());
            return result;
        }

        public IList<string> FormerMemberNames(string className, string memberName)
        {
            List<string> names;
            List<string> result = new List<string>();
            string fullName = String.Format(memberFormatMask, className, memberName);
            if (MemberNames.TryGetValue(fullName, out names))
                result.AddRange(names.ToArray());
            return result;
        }

        Dictionary<string, List<string>> ClassNames = new Dictionary<string, List<string>>();
        Dictionary<string, List<string>> MemberNames = new Dictionary<string, List<string>>();
    }
}
