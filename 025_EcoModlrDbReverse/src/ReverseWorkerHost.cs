/*
 * A WinForms window that shows a ReverseWorker inside an ElementHost. The parameterized
 * constructor first builds the designer layout through this(), then passes its arguments to the
 * hosted control's SetEcoSpace.
 */
using Eco.Persistence.Configuration;
using System.Windows.Forms;
using Eco.ModelLayer;

// ReSharper disable once CheckNamespace
namespace Eco.Modlr.DbReverse
{
    public partial class ReverseWorkerHost : Form
    {
        public ReverseWorkerHost()
        {
            InitializeComponent();
        }

        public ReverseWorkerHost(DbReverseEcoSpace dbReverseEcoSpace, Package package, DbReflector reflector, SqlDatabaseConfig sqlDatabaseConfig, bool forceTableColumnNames)
            : this()
        {
            // If the hosted child is not a ReverseWorker, the arguments are dropped without
            // notice.
            ReverseWorker rw = elementHost1.Child as ReverseWorker;
            if (rw != null)
                rw.SetEcoSpace(dbReverseEcoSpace, package, reflector, sqlDatabaseConfig, forceTableColumnNames);
        }

    }
}
