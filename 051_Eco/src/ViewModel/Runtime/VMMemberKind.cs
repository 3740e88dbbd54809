/*
 * Enumerates view model member kinds: Attribute, SingleAssociation, ManyAssociation, Action,
 * Attribute_AsExternalId, vCurrent, vSelected and ComboboxPresentation. Each has an explicit
 * number, which stays the same if members are reordered.
 */
using System;

using Eco.Ocl;
using Eco.Handles;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Core;
using Eco.ObjectRepresentation.Implementation;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.Persistence;
using Eco.UmlRt;
using Eco.EcoProgramming.AML;
using Eco.Simulator;
using Eco.Services;
using Eco.GetTextDomain;
using Eco.Arrows;
using Eco.Actions.Runtime;

namespace Eco.ViewModel.Runtime
{
    public enum VMMemberKind
    {
        Attribute = 0,
        SingleAssociation = 1,
        ManyAssociation = 2,
        Action = 3,
        Attribute_AsExternalId = 4,
        vCurrent = 5,
        vSelected = 6,
        ComboboxPresentation = 7
    }

}
