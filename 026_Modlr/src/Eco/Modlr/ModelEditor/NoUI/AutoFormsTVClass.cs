/*
 * Defines the AutoFormClass tagged value, whose text may be one of five names, and converts a
 * class's tagged values to the matching AutoFormsTVClassEnum member. Comparison ignores letter
 * case. Any other text raises ArgumentOutOfRangeException with a message that gives the tag, the
 * allowed values and the actual text. One shared instance is created on first use of Singleton.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Support;
using static Eco.UmlRt.UmlTaggedValues;

namespace Eco.Modlr.ModelEditor.NoUI
{
    public class AutoFormsTVClass : EnumTV
    {
        public const string Skip = "Skip";
        public const string DocumentOnly = "DocumentOnly";
        public const string SeekerOnly = "SeekerOnly";
        public const string DocumentAndSeeker = "DocumentAndSeeker";
        public const string ValueStorePattern = "ValueStorePattern";

        public override string Tag { get { return "AutoFormClass"; } }
        public override IEnumerable<string> AllValues
        {
            get
            {

                // Returns a new array on each read, in the same order in which GetValue tests the
                // values.
                return new string[] { Skip, DocumentOnly, SeekerOnly, DocumentAndSeeker, ValueStorePattern };
            }
        }

        public AutoFormsTVClassEnum GetValue(ITaggedValueCollection taggedValues)
        {
            if (taggedValues == null)
                throw new ArgumentNullException("taggedValues");

            // The tag text is read once and compared against each constant in turn; the first
            // case-insensitive match decides the result.
            string value = taggedValues.ValueForTag(Tag);
            if (EcoSupport.CaseIndependentEqual(value, Skip))
                return AutoFormsTVClassEnum.Skip;
            if (EcoSupport.CaseIndependentEqual(value, DocumentOnly))
                return AutoFormsTVClassEnum.DocumentOnly;
            if (EcoSupport.CaseIndependentEqual(value, SeekerOnly))
                return AutoFormsTVClassEnum.SeekerOnly;
            if (EcoSupport.CaseIndependentEqual(value, DocumentAndSeeker))
                return AutoFormsTVClassEnum.DocumentAndSeeker;
            if (EcoSupport.CaseIndependentEqual(value, ValueStorePattern))
                return AutoFormsTVClassEnum.ValueStorePattern;

            throw new ArgumentOutOfRangeException("value", 
                string.Format("{0} must be in {1}, actual value was {2}", 
                Tag, FormatAllValues(), value));
        }

        #region Singleton
        static AutoFormsTVClass _singleton;
        public static AutoFormsTVClass Singleton
        {
            get
            {
                // Created on first access; later reads return the same instance.
                if (_singleton == null)
                {
                    _singleton = new AutoFormsTVClass();
                }
                return _singleton;

            }
        }
        #endregion //Singleton

    }
}
