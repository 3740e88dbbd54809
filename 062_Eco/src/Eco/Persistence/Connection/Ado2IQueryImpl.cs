/*
 * Builds on the base query by creating each parameter from the same command it wraps; execution,
 * reading and transaction handling all come from the base.
 */
using System.Data;
using Eco.Persistence;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// Query object for ADO.NET compatible databases
  /// </summary>
  public class Ado2IQueryImpl : AbstractIQueryImpl
  {
    #region Instance variables
    private IDbCommand m_Command;
    #endregion
    public Ado2IQueryImpl(IDbCommand command, AbstractIDatabaseImpl connectionAdapter)
      : base(command, connectionAdapter)
    {
      this.m_Command = command;
    }
    protected override IDataParameter CreateParam(string paramName)
    {
      IDataParameter lParam = m_Command.CreateParameter();
      lParam.ParameterName = paramName;
      return lParam;
    }

  }
}
