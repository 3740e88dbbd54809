/*
 * Replaces the data-contract serializer behaviour on every operation of a WCF contract with this
 * subclass. Its serializers keep object references, so an object reached twice in a graph,
 * including through a cycle, is written once and referenced by id. They also set no practical
 * limit on the number of items in a graph. SetDataContractSerializerBehavior must run on the
 * contract description before the channel or host is opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Xml;

namespace Eco.Wcf.Common
{
    public class EcoWCFPMapperSerializerOperationBehaviour : DataContractSerializerOperationBehavior
    {
        public EcoWCFPMapperSerializerOperationBehaviour(OperationDescription operationDescription)
            : base(operationDescription)
        {
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return CreateDataContractSerializer(type, name, ns, knownTypes);
        }

        static XmlObjectSerializer CreateDataContractSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            // A null known-types list is replaced by an empty one before it is passed to the
            // serializer.
            if (knownTypes == null)
            {
                knownTypes = new List<Type>();
            }
            return new DataContractSerializer(type, name, ns, knownTypes,
                /* maxItemsInObjectGraph */ int.MaxValue,
                 /* ignoreExtensionDataObject */ false,
                 /* preserveObjectReferences */ true,
                /* dataContractSurrogate */ null);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            if (knownTypes == null)
            {
                knownTypes = new List<Type>();
            }
            return new DataContractSerializer(type, name, ns, knownTypes,
                /* maxItemsInObjectGraph */ int.MaxValue,
                 /* ignoreExtensionDataObject */ false,
                 /* preserveObjectReferences */ true,
                /* dataContractSurrogate */ null);
        }

        public static void SetDataContractSerializerBehavior(ContractDescription contractDescription)
        {
            foreach (OperationDescription operationDescription in contractDescription.Operations)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited; the type
                // test also matches this subclass, so calling twice still leaves one behaviour per
                // operation.
                for (int i = operationDescription.Behaviors.Count - 1; i >= 0; i--)
                {
                    if (operationDescription.Behaviors[i] is DataContractSerializerOperationBehavior)
                        operationDescription.Behaviors.RemoveAt(i);
                }
                operationDescription.Behaviors.Add(new EcoWCFPMapperSerializerOperationBehaviour(operationDescription));
            }
        }
    }
}
