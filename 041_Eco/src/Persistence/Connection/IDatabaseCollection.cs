/*
 * Gives access to several databases by name and lists those names. It also supplies the
 * transaction manager, which itself takes such a collection.
 */
using Eco.Persistence.Configuration;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.Persistence.Connection {
    public interface IDatabaseCollection:IEnumerable {
        IDatabase GetDatabase(String name);
        IList<string> GetNames();
        ITransactionManager TransactionManager { get; }
    }
}
