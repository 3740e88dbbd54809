/*
 * Static extension classes let ECO model-layer types such as StateMachine, Class, Attribute and
 * Transition reach TelmeVan objects through association ends resolved by OtherEndExtenderHelper.
 * Each class works the same way. A public accessor first calls its private EnsureMemberIndex,
 * which on first use gets an index from GetMemberIndexOfOtherEnd and stores it in a static
 * memberIndex. The accessor then passes that index to GetSingleLink, SetSingleLink or
 * GetMultiLink. Single-valued ends get a Get/Set pair; multi-valued ends get only a getter
 * returning an IEcoList, and every class keeps its own cache.
 */
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For a StateMachine, reads or replaces the one AttributeStateDiagram on the end found with
    /// the number 19.
    /// </summary>
    public static class StateMachine_AttributeStateDiagram_Extender {
      #region Extension Members
      /// <summary>
      /// Resolves memberIndex lazily. The obj is used only for the lookup, so whichever
      /// StateMachine is passed first decides the index that every later call reuses, whatever the
      /// receiver.
      /// </summary>
      private static void EnsureMemberIndex(StateMachine obj) {
        // -1 marks an index not yet resolved. If the helper itself returned -1, this test would
        // stay true and the lookup would run again on the next call.
        if ((memberIndex == -1)) {
          // The number is passed together with the receiver and the target type.
          // StructuralFeature_PlacedClass_Extender also passes 19, but with another receiver and
          // type, so the number alone does not pick the end.
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.AttributeStateDiagram), 19);
        }
      }
      
      /// <summary>
      /// C# has no extension properties, so the single-valued end is exposed as a Get/Set method
      /// pair; the getter returns what GetSingleLink yields for the cached index.
      /// </summary>
      public static TelmeVan.AttributeStateDiagram GetAttributeStateDiagram(this StateMachine obj) {
        // Must run before the helper call, or the -1 sentinel would be passed as the member index
        // on first use.
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetSingleLink<TelmeVan.AttributeStateDiagram>(obj, memberIndex);
      }
      
      /// <summary>
      /// Writes through the same cached index the getter reads, so both methods act on one
      /// association end.
      /// </summary>
      public static void SetAttributeStateDiagram(this StateMachine obj, TelmeVan.AttributeStateDiagram newValue) {
        EnsureMemberIndex(obj);
        Eco.ObjectRepresentation.OtherEndExtenderHelper.SetSingleLink<TelmeVan.AttributeStateDiagram>(obj, memberIndex, newValue);
      }
      #endregion
      
      #region Static Fields
      /// <summary>
      /// One value per extender class, shared by all receivers and written only by
      /// EnsureMemberIndex; it starts at -1 so the first accessor call triggers the lookup.
      /// </summary>
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Reaches Span through the end numbered 51. Class_DuckTypedBy_Extender reaches the same type
    /// through 61, so each keeps its own index.
    /// </summary>
    public static class Class_Span_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.Span), 51);
        }
      }
      
      /// <summary>
      /// The end is multi-valued, so the result is the list from GetMultiLink; this class offers no
      /// setter to replace the list as a whole.
      /// </summary>
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.Span> Span(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.Span>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Mirrors the StateMachine extender for Attribute receivers, using 18 instead of 19. It has a
    /// separate cache, so resolving one of the two does not resolve the other.
    /// </summary>
    public static class Attribute_AttributeStateDiagram_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Attribute obj) {
        if ((memberIndex == -1)) {
          // Same target type as the StateMachine extender but a different number, giving a
          // different end on a different receiver type.
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.AttributeStateDiagram), 18);
        }
      }
      
      public static TelmeVan.AttributeStateDiagram GetAttributeStateDiagram(this Attribute obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetSingleLink<TelmeVan.AttributeStateDiagram>(obj, memberIndex);
      }
      
      public static void SetAttributeStateDiagram(this Attribute obj, TelmeVan.AttributeStateDiagram newValue) {
        EnsureMemberIndex(obj);
        Eco.ObjectRepresentation.OtherEndExtenderHelper.SetSingleLink<TelmeVan.AttributeStateDiagram>(obj, memberIndex, newValue);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Transition_TransitionTarget_Extender also passes 14 with a Transition receiver, but it
    /// targets TransitionTarget rather than TransitionSource, and each class caches its own result.
    /// </summary>
    public static class Transition_TransitionSource_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Transition obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.TransitionSource), 14);
        }
      }
      
      /// <summary>
      /// Returns all TransitionSource objects on this end as an IEcoList; the list may be empty,
      /// since nothing here requires a link to exist.
      /// </summary>
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.TransitionSource> TransitionSource(this Transition obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.TransitionSource>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// StructuralFeature, BehavioralFeature and Class each reach PlacedClass with their own number
    /// (19, 18, 17) and their own cache, so three separate lookups happen.
    /// </summary>
    public static class StructuralFeature_PlacedClass_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(StructuralFeature obj) {
        if ((memberIndex == -1)) {
          // 19 again, as in the StateMachine extender, but combined with PlacedClass it gives a
          // different end.
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.PlacedClass), 19);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedClass> PlacedClass(this StructuralFeature obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.PlacedClass>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// The BehavioralFeature counterpart of the StructuralFeature extender, with 18 as its number.
    /// </summary>
    public static class BehavioralFeature_PlacedClass_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(BehavioralFeature obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.PlacedClass), 18);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedClass> PlacedClass(this BehavioralFeature obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.PlacedClass>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For a Class, lists the Nesting objects on the end found with 31.
    /// </summary>
    public static class Class_Nesting_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.Nesting), 31);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.Nesting> Nesting(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.Nesting>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// The Class receiver of PlacedClass, resolved with 17, separate from the two feature-based
    /// extenders.
    /// </summary>
    public static class Class_PlacedClass_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.PlacedClass), 17);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.PlacedClass> PlacedClass(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.PlacedClass>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For an AssociationEnd, lists the AssociationEndConnection objects on the end resolved with
    /// 15.
    /// </summary>
    public static class AssociationEnd_AssociationEndConnection_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(AssociationEnd obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.AssociationEndConnection), 15);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.AssociationEndConnection> AssociationEndConnection(this AssociationEnd obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.AssociationEndConnection>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Same pattern for an Association, resolving AssociationConnection with 13; it shares no state
    /// with the AssociationEnd extender.
    /// </summary>
    public static class Association_AssociationConnection_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Association obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.AssociationConnection), 13);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.AssociationConnection> AssociationConnection(this Association obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.AssociationConnection>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Pairs with Transition_TransitionSource_Extender: same receiver and the same number 14, but a
    /// different target type and a separate memberIndex.
    /// </summary>
    public static class Transition_TransitionTarget_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Transition obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.TransitionTarget), 14);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.TransitionTarget> TransitionTarget(this Transition obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.TransitionTarget>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// ClassActions and DropAction both return ClassAction lists from a Class, but through
    /// different numbers (53 and 51), so they read two separate ends.
    /// </summary>
    public static class Class_ClassActions_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.ClassAction), 53);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.ClassAction> ClassActions(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.ClassAction>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    public static class Class_DropAction_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          // 51 also appears in Class_Span_Extender. The target types differ (ClassAction vs Span),
          // and each class stores its own index.
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.ClassAction), 51);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.ClassAction> DropAction(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.ClassAction>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Returns Span instances through end 61, distinct from the end Class_Span_Extender resolves
    /// with 51, even though the element type is the same.
    /// </summary>
    public static class Class_DuckTypedBy_Extender {
      #region Extension Members
      /// <summary>
      /// The third lookup that targets Span: Class uses 51 and 61, and
      /// Constraint_OptedOutInSpan_Extender uses 56.
      /// </summary>
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.Span), 61);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.Span> DuckTypedBy(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.Span>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For any ModelElement, reads or replaces its single ModelDocumentation link on the end found
    /// with 3.
    /// </summary>
    public static class ModelElement_ModelDocumentation_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(ModelElement obj) {
        if ((memberIndex == -1)) {
          // The receiver type here is ModelElement, so the first ModelElement passed decides the
          // index cached for all later receivers of this extender.
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.ModelDocumentation), 3);
        }
      }
      
      public static TelmeVan.ModelDocumentation GetModelDocumentation(this ModelElement obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetSingleLink<TelmeVan.ModelDocumentation>(obj, memberIndex);
      }
      
      /// <summary>
      /// Uses the same cached index as GetModelDocumentation.
      /// </summary>
      public static void SetModelDocumentation(this ModelElement obj, TelmeVan.ModelDocumentation newValue) {
        EnsureMemberIndex(obj);
        Eco.ObjectRepresentation.OtherEndExtenderHelper.SetSingleLink<TelmeVan.ModelDocumentation>(obj, memberIndex, newValue);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Here the method name (PartOfStep) differs from the target type (VACStep). The link is
    /// single-valued and resolved with 29.
    /// </summary>
    public static class Vertex_PartOfStep_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Vertex obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.VACStep), 29);
        }
      }
      
      /// <summary>
      /// Returns whatever GetSingleLink yields for this Vertex; this code adds no null check of its
      /// own.
      /// </summary>
      public static TelmeVan.VACStep GetPartOfStep(this Vertex obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetSingleLink<TelmeVan.VACStep>(obj, memberIndex);
      }
      
      public static void SetPartOfStep(this Vertex obj, TelmeVan.VACStep newValue) {
        EnsureMemberIndex(obj);
        Eco.ObjectRepresentation.OtherEndExtenderHelper.SetSingleLink<TelmeVan.VACStep>(obj, memberIndex, newValue);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For a Constraint, lists the Span objects on the end resolved with 56, an end separate from
    /// both Class-to-Span lookups.
    /// </summary>
    public static class Constraint_OptedOutInSpan_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Constraint obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.Span), 56);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.Span> OptedOutInSpan(this Constraint obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.Span>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// For a ModelElement, lists CatalogEntryImplementation objects on the end resolved with 5.
    /// </summary>
    public static class ModelElement_CatalogNames_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(ModelElement obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.CatalogEntryImplementation), 5);
        }
      }
      
      public static Eco.ObjectImplementation.IEcoList<TelmeVan.CatalogEntryImplementation> CatalogNames(this ModelElement obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMultiLink<TelmeVan.CatalogEntryImplementation>(obj, memberIndex);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
namespace Eco {
  namespace ModelLayer {
    /// <summary>
    /// Also passes 5, but with a Class receiver and a Category target, and as a single-valued
    /// Get/Set pair instead of a list.
    /// </summary>
    public static class Class_Category_Extender {
      #region Extension Members
      private static void EnsureMemberIndex(Class obj) {
        if ((memberIndex == -1)) {
          memberIndex = Eco.ObjectRepresentation.OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(TelmeVan.Category), 5);
        }
      }
      
      public static TelmeVan.Category GetCategory(this Class obj) {
        EnsureMemberIndex(obj);
        return Eco.ObjectRepresentation.OtherEndExtenderHelper.GetSingleLink<TelmeVan.Category>(obj, memberIndex);
      }
      
      /// <summary>
      /// Replaces the Category link through the index shared with GetCategory; EnsureMemberIndex
      /// runs first, so it can be called before any read.
      /// </summary>
      public static void SetCategory(this Class obj, TelmeVan.Category newValue) {
        EnsureMemberIndex(obj);
        Eco.ObjectRepresentation.OtherEndExtenderHelper.SetSingleLink<TelmeVan.Category>(obj, memberIndex, newValue);
      }
      #endregion
      
      #region Static Fields
      private static int memberIndex = -1;
      #endregion
    }
  }
}
