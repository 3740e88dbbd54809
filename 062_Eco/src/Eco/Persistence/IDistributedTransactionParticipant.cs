/*
 * Lets a participant enlist in a transaction object supplied by its caller.
 */
using Eco.Persistence.Connection;
using System.Transactions;

namespace Eco.Persistence
{
  public interface IDistributedTransactionParticipant
  {
    void EnlistInTransaction(object transaction);
  }
}
