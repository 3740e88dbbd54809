/*
 * Plain argument holders. One carries a model file's bytes, an app checksum and a database id for
 * the first use of a new model; the other bundles a space, classifier, object, method, variables
 * and result.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using System;

namespace EcoSpaceGenericx
{
    public class OnNewModelIsUsedForFirstTimeArgs : EventArgs {
        public byte[] Modlrfile;
        public string Appchecksum;
        public string DatabaseID;
    }

    public class OnIExternalLateBoundServicePatternCheckArgs
    {
        public EcoSpace es; public Eco.UmlRt.IClassifier classifier; public IObject theobject; public Eco.UmlRt.IMethod method; public Eco.ObjectRepresentation.IModifiableVariableList variableList; public Eco.ObjectRepresentation.IElement result;
    }
}
