/*
 * Works out role and link names for association ends and turns the model's spans into server-side
 * job definitions. The two name helpers read a tagged value and fall back to a name derived from
 * the model when it holds "<Default>". CreateListOfServerSideJobDefinition selects, by OCL, each
 * span that has execute criteria and copies the criteria into one definition per span, in query
 * order.
 */
using static Eco.UmlRt.UmlTaggedValues;
using Eco.ModelLayer;
using Eco.Support;
using Eco.UmlRt;
using TelmeVan;
using System.Collections.Generic;
using Eco.Handles;

namespace Eco.Modlr.ModelEditor.NoUI
{
  public static class ModlrLogicNoUI
  {
    public static string GetInnerLinkNameFromAE(AssociationEnd assocEnd)
    {
      string StrLocal = assocEnd.GetTaggedValue(EcoTaggedValues.InnerLinkName.Tag);
      // "<Default>" marks an unset override, so the end's effective name is used.
      if (StrLocal != "<Default>")
        return StrLocal;
      return assocEnd.EffectiveName;
    }

    public static string GetLinkRoleNameFromAE(AssociationEnd assocEnd)
    {
      string StrLocal = assocEnd.GetTaggedValue(EcoTaggedValues.LinkRoleName.Tag);
      if (StrLocal != "<Default>")
        return StrLocal;
      StrLocal = assocEnd.Association.Class.RuntimeName;
      // When either participant is a kind of the other, the end's runtime name is prefixed, e.g.
      // end "Parent" with association class "Link" gives "ParentLink".
      if (assocEnd.Participant.IsA(assocEnd.OtherEnd.Participant) || assocEnd.OtherEnd.Participant.IsA(assocEnd.Participant))
        StrLocal = assocEnd.RuntimeName + StrLocal;
      return StrLocal;
    }

    public static AppCompleteGeneric.ServerSideJobDefinition[] CreateListOfServerSideJobDefinition(EcoModelLayerSpace ecoModelLayerSpace)
    {
      IList<Span> spanList = ecoModelLayerSpace.Ocl.Evaluate("Span.allinstances->select(a|a.CriteriaForServerSideExecute->notempty)").GetAsIList<Span>();
      var DefArr = new AppCompleteGeneric.ServerSideJobDefinition[spanList.Count];
      int I = 0;
      foreach (var Sp in spanList)
      {
        DefArr[I] = new AppCompleteGeneric.ServerSideJobDefinition();
        // An empty Interval or MaxAnswers takes the model's initial value: 20 seconds, and -1 for no maximum.
        DefArr[I].Interval = Sp.CriteriaForServerSideExecute.Interval ?? 20;
        DefArr[I].MaxItemsPerBatch = Sp.CriteriaForServerSideExecute.MaxAnswers ?? -1;
        DefArr[I].SelectOcl = Sp.CriteriaForServerSideExecute.PSOcl;
        DefArr[I].ViewModelName = Sp.Name;
        DefArr[I].PreEAL = Sp.CriteriaForServerSideExecute.PreEAL;
        DefArr[I].Blocking = Sp.CriteriaForServerSideExecute.SerializedBlocking;
        DefArr[I].CachedAndAutoUpdated = Sp.CriteriaForServerSideExecute.CachedAndAutoUpdated;
        string VarDef = "";
        foreach (SpanVariable spanVariable in Sp.SpanVariables)
        {
          // Each variable adds "Name:TypeName" plus CRLF; a span without variables yields an empty
          // string.
          VarDef = VarDef + spanVariable.Name + ":" + spanVariable.TypeName + "\r\n";
        }
        DefArr[I].Variables = VarDef;
        I++;
      }
      return DefArr;
    }
  }
}
