/*
 * A script operation tied to one table alias. The alias is fixed at construction and readable
 * only, and the owning script is passed on to the base class.
 */
using System.Transactions;

using Eco.Interfaces;
using Eco.Support;
using Eco.UmlRt;
using Eco.Persistence.Impl;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Evolutor;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Evolutor
{
    public class TBoldTableOperation : TBoldScriptOperation
  {
    public AliasDefinition Alias
    {
      get;
      private set;
    }

    public TBoldTableOperation(TBoldDataBaseEvolutorScript script, AliasDefinition alias) : base(script)
    {
      Alias = alias;
    }
  }
}
