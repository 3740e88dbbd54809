namespace Eco.ModelLayer
{
	using System;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	
	/// <summary>
	/// The Core package defines the core meta-classes for a UML model.
	/// </summary>
	[Eco.UmlCodeAttributes.ChecksumAttribute(-1040773497)]
	[Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="53de5792-155a-445c-b668-c074ce7f3df8")]
	[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
	[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", "Core")]
	[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Attribute))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.AssociationEnd))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Datatype))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Class))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.BehavioralFeature))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.StructuralFeature))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Feature))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Constructor))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.EnumValue))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Classifier))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.MdrSuper))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Parameter))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.ModelElement))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Method))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Enumeration))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Association))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Constraint))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Interface))]
	[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
	public abstract class CorePackage
	{
		
		protected CorePackage()
		{
		}
		
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0242fbcc-e38a-4fb1-98c5-c2c75b4ee377")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_3
		{
			
			public A_3()
			{
			}
		}
		
		/// <summary>
		/// Defines that the interfaces that a class implements.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0d21364c-067e-47af-8ae4-643e7051c66c")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ClassImplementedByInterfaceImplements
		{
			
			public ClassImplementedByInterfaceImplements()
			{
			}
		}
		
		/// <summary>
		/// The constraints of a class.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1d6acd3b-0cde-453a-814f-f14ff5574935")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_8
		{
			
			public A_8()
			{
			}
		}
		
		/// <summary>
		/// All inherited attributes, operations and methods of a class.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1f23fb5d-cd9a-499c-937c-4249ca6e864f")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures
		{
			
			public ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures()
			{
			}
		}
		
		/// <summary>
		/// Element that inherits.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="25d98b38-8677-46eb-8a23-058d7136f033")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ClassClassEffectiveSuperClassClassEffectiveSuperClass
		{
			
			public ClassClassEffectiveSuperClassClassEffectiveSuperClass()
			{
			}
		}
		
		/// <summary>
		/// The interfaces that are implemented by a class.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2d8f3e33-80f3-42a7-85d1-d640195af29e")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_7
		{
			
			public A_7()
			{
			}
		}
		
		/// <summary>
		/// The one or more association elements that comprise the association.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3809a5c0-658b-4f52-9f8c-a4c5ee1577c7")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_5
		{
			
			public A_5()
			{
			}
		}
		
		/// <summary>
		/// The package that owns the element, if any.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="4bbef55a-673e-4ac2-91a2-85a54b85e653")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class PackageOwningPackageModelElementModelElementOwningPackage
		{
			
			public PackageOwningPackageModelElementModelElementOwningPackage()
			{
			}
		}
		
		/// <summary>
		/// TaggedValues, filtered so that only those that are owned directly by the element and not inherited via a classifier are included. (To obtain all tagged values, including inherited ones, use InheritedTaggedValues.).
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5d84f123-14f4-45e5-aefc-fe52ea0dd3a8")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class TaggedValueFilteredTVsModelElementModelElement2
		{
			
			public TaggedValueFilteredTVsModelElementModelElement2()
			{
			}
		}
		
		/// <summary>
		/// A constraint can act as a guard for zero or more Transitions.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="68b18dac-5f22-44ae-a35c-7c54309e30f0")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ConstraintConstraintsTransitionTransitions
		{
			
			public ConstraintConstraintsTransitionTransitions()
			{
			}
		}
		
		/// <summary>
		/// Association between the Comment and the ModelElements to which it applies.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="83d048f4-7eb0-4657-a0fb-9eb6d5f3932f")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_4
		{
			
			public A_4()
			{
			}
		}
		
		/// <summary>
		/// The attributes, operations or methods owned and all inherited ones by a class or other classifier.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="84962e35-8010-45cb-933d-87376f694a6b")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ModelElementAllFeaturesClassClassAllFeatures
		{
			
			public ModelElementAllFeaturesClassClassAllFeatures()
			{
			}
		}
		
		/// <summary>
		/// A pseudotable containing the unique values of an enumeration.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8f1779ea-851d-4800-81f5-c317662c468e")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class EnumValueEnumValuesEnumerationEnumeration
		{
			
			public EnumValueEnumValuesEnumerationEnumeration()
			{
			}
		}
		
		/// <summary>
		/// Association between structural features and the classifier that types them.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="926e8b71-8aef-4b8f-ab3e-e8d72ce141f9")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_2
		{
			
			public A_2()
			{
			}
		}
		
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="a944ad7a-e2ad-4965-b915-e5e20bc547a7")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_1
		{
			
			public A_1()
			{
			}
		}
		
		/// <summary>
		/// The search hierarchy of superClasses for attributes, operations and methods (including itself).
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c1f83d57-1db3-4af8-9185-e298784997b0")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ClassAllSuperClassesAndSelfClassRootClass
		{
			
			public ClassAllSuperClassesAndSelfClassRootClass()
			{
			}
		}
		
		/// <summary>
		/// The classifiers that an association connects.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c7ddda03-187d-44cb-b58a-ca24c60880dc")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class Association_1
		{
			
			public Association_1()
			{
			}
		}
		
		/// <summary>
		/// A generalization relationship between child and parent model elements.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d2757eab-f3f9-4c09-92f6-9253320b1928")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class Generalization
		{
			
			public Generalization()
			{
			}
		}
		
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e3fc467c-e505-4769-9197-3e27799bf4d6")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class A_6
		{
			
			public A_6()
			{
			}
		}
		
		/// <summary>
		/// Specifies the return type of a BehavioralFeature.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f085ccaa-68ee-481d-9fbc-7f9dc7180910")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class ReturnParameterOf
		{
			
			public ReturnParameterOf()
			{
			}
		}
		
		/// <summary>
		/// Abstracts the type features that are constrained.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="feee0422-a87e-4923-9e7d-60e543a42511")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public class AttributeConstrainedTargetConstraintConstrainedBy
		{
			
			public AttributeConstrainedTargetConstraintConstrainedBy()
			{
			}
		}
	}
}
