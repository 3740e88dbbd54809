/*
 * Describes one member of a view model class: its name, expression, kind, type and flags, all
 * filled in through property setters by VMClassDescriptor's Add methods. Dispose breaks the link
 * to the target descriptor, disposing that descriptor unless the association is marked recursive.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class VMMemberDescriptor : IDisposable
    {
        IClassifier _memberType;

        public string Name { get; set; }
        public string Expression { get; set; }
        public NullRowMode NullRowModeIfManyAssociation { get; set; }

        public VMMemberKind VMMemberKind { get; set; }
        public VMClassDescriptor TargetDescriptorForAssociation { get; set; }
        public bool ReadOnly { get; set; }

        public IClassifier MemberType
        {
            get {
                return _memberType;
            }
            set
            {
                _memberType = value;
            }
        }

        public bool AllowNull { get; set; }

        public string NameOfSupportedAttributeWhenAsExternalId { get; set; }
        public bool IsRecurseAssociation { get; set; }
        public string HasMetricImperialConversion { get; internal set; }

        public void Dispose()
        {
            // The type test also works as a null check; a recursive association is only unlinked,
            // so a descriptor reached again through it is not disposed from here.
            if (TargetDescriptorForAssociation is VMClassDescriptor)
            {
                if (!IsRecurseAssociation)
                    TargetDescriptorForAssociation.Dispose();
                TargetDescriptorForAssociation = null;
            }

            _memberType = null;
        }
    }
}
