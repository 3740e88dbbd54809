/*
 * Opens the OCL expression editor as a modal dialog from a property grid and writes the edited
 * text back into the property. EditValue gets a static context from the edited instance and builds
 * a caption from the property name and the wrapped object. When the object sits inside a span, it
 * also finds that span. It then hands the text, editor kind, variables, expected type and OCL
 * context to ModlrLogic.BringUpOCLEditor, taking each from a virtual hook. Subclasses override
 * those hooks to set an expected type or extra variables, and GetTriggerVariablesImpl builds
 * variables from a method trigger's input parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.WPF;
using ParameterDirectionKind = Eco.ModelLayer.ParameterDirectionKind;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// General OclEditorWakeup class for Modlr
	/// Maps the parameters of a MethodTrigger's method to trigger variables
	/// Also, you can inherit and override to get exact variablelist and expectedtype
	/// </summary>
	public class OclEditorWakeup_Modlr : UITypeEditor
	{
		public OclEditorWakeup_Modlr()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// When provider is null the value is returned untouched and no editor opens; otherwise a
		/// null context throws before anything else runs.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				if (context == null) throw new ArgumentNullException("context");
				IStaticContext staticContext = GetStaticContext(context);
				
				// The dialog caption starts as the property's display name, for example "Name",
				// and gets the wrapped object's default string appended when the instance is an
				// EcoObjectWrapper.
				string fieldName = context.PropertyDescriptor.DisplayName ;
              Modlr.ModelEditor.Wrappers.EcoObjectWrapper ecoObjectWrapper = context.Instance as Modlr.ModelEditor.Wrappers.EcoObjectWrapper;
              TelmeVan.Span currentSpan = null;
              if (ecoObjectWrapper != null)
              {
                  fieldName = fieldName + " " + (ecoObjectWrapper).AsIObject.DefaultStringRepresentation;
                  if ((ecoObjectWrapper).AsIObject != null)
                  {
                      var el = (ecoObjectWrapper).AsIObject.AsObject;
                      // A column nested under a span-nesting element takes that element's owning
                      // span; this check runs second, so it decides when both checks match.
                      if (el is TelmeVan.SpanNestingBase) currentSpan = (el as TelmeVan.SpanNestingBase).OwningSpan;
                      if (el is TelmeVan.Column && (el as TelmeVan.Column).SpanNestingBase !=null) currentSpan = (el as TelmeVan.Column).SpanNestingBase.OwningSpan;
                  }

              }

              // The callback closes over value, so each result it applies is stored in the
              // property, raises a component change and also becomes the value compared below.
              var result = Modlr.Logic.ModlrLogic.BringUpOCLEditor(fieldName, GetOclEditorKind(staticContext, context), value as string,
				                             staticContext, staticContext.VariableList,
                                             ExpectedType(staticContext.TypeSystem, context),GetOclContext(staticContext), currentSpan, 
								             delegate(string res) { value=res;
                                                                                context.PropertyDescriptor.SetValue(context.Instance, value);
                                                                                context.OnComponentChanged();});
              // After the editor returns, its result is written again only when it differs from
              // the last applied text, so an unchanged result causes no extra change notification.
              if(result != value as string)
              {
                value = result;
                context.PropertyDescriptor.SetValue(context.Instance, value);
                context.OnComponentChanged();
              }
			}
			return value;
		}

		/// <summary>
		/// The default needs the edited instance to implement IHasStaticContext and throws
		/// InvalidOperationException when it does not.
		/// </summary>
		protected virtual IStaticContext GetStaticContext(ITypeDescriptorContext context)
		{
			IHasStaticContext staticContextProvider = context.Instance as IHasStaticContext;
			if (staticContextProvider == null)
				throw new InvalidOperationException("must implement IHasStaticContext");
			return staticContextProvider.GetStaticContext();
		}

		/// <summary>
		/// Plain OCL is the default editor kind; subclasses return another kind to change the
		/// editor's mode.
		/// </summary>
		protected virtual OclEditorKind GetOclEditorKind(IStaticContext staticContext, ITypeDescriptorContext context)
		{
			return OclEditorKind.ocl;
		}

		/// <summary>
		/// The OCL context classifier defaults to the static context's UML type.
		/// </summary>
		protected virtual IClassifier GetOclContext(IStaticContext staticContext)
		{
			return staticContext.StaticUmlType;
		}

		protected virtual ITypeService GetTypeServiceFromContext(IStaticContext staticContext, ITypeDescriptorContext context)
		{
			return staticContext.OclTypeService;
		}

		/// <summary>
		/// Set to null unless need distinct expected type like bool, string...
		/// Therefore use in inheriting classes...
		/// </summary>
		protected virtual IClassifier ExpectedType(IEcoTypeSystem typeSystem, ITypeDescriptorContext context)
		{
			return null;
		}


		/// <summary>
		/// The default implementation maps the parameters of a MethodTrigger's method to trigger variables
		/// </summary>
		protected IExternalVariableList GetTriggerVariablesImpl(ITypeDescriptorContext context)
		{
			// Returns null unless the instance is a TransitionWrapper whose object is a
			// MethodTrigger with a method set.
			if (context.Instance is TransitionWrapper)
			{
				MethodTrigger ctx = (context.Instance as TransitionWrapper).EcoObject as MethodTrigger;
				if (ctx != null && ctx.Method != null)
				{
					ITypeSystemService typeSystemService;
					Modlr.Logic.ModlrLogic.ModelToTypeSystem(out typeSystemService);
					IVariableFactoryService factory = typeSystemService.StaticEcoServices.GetEcoService<IVariableFactoryService>();
					IModifiableVariableList vl = factory.CreateVariableList();
					foreach (Parameter p in ctx.Method.Parameter)
					{
						// Out and Return parameters are skipped, so only parameters of the other
						// kinds become variables, named after the parameter.
						if (p.Kind != ParameterDirectionKind.Out && p.Kind != ParameterDirectionKind.Return)
						{
							string typeName = p.Type.Name;
							var typeDictionary =
								ctx.AsIObject().ServiceProvider.GetEcoService<TypeDictionary>();
							// A parameter's type name is first looked up as a common name in the
							// TypeDictionary and mapped through its CLR type; when no entry or
							// type is found, the classifier is looked up by the raw name instead.
							TypeDictionaryEntry typeEntry = typeDictionary.GetTypeByCommonName(typeName);
							IClassifier type;
							if (typeEntry != null && typeEntry.Type != null)
								type = typeSystemService.TypeSystem.GetClassifierByType(typeEntry.Type);
							else
								type = typeSystemService.TypeSystem.GetClassifierByName(typeName);
							vl.Add(p.Name, type);
						}
					}

					return vl;
				}
			}
			return null;
		}
	}
}
