/*
 * A WPF control that takes one or two columns picked in its view model and looks for the matching
 * model elements. For each column it finds the class whose table-name tag names the column's
 * table, plus any attribute or association end whose column-name tag names the column. It then
 * shows buttons to create the missing class, attribute or association through ModelBuilder.
 * SetEcoSpace must run first: it binds the view model to the first Database object and stores the
 * package, reflector, config and naming flag. Button_LookUpInModel fills the lookup fields,
 * UpdateFunctions sets button visibility from them, and the click handlers pass the same fields
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Eco.ModelLayer;
using Eco.Persistence.Configuration;
using Eco.UmlRt;
using Attribute = Eco.ModelLayer.Attribute;

// ReSharper disable once CheckNamespace
namespace Eco.Modlr.DbReverse
{
    /// <summary>
    /// Interaction logic for ReverseWorker.xaml
    /// </summary>
    public partial class ReverseWorker : UserControl
    {
        DbReverseEcoSpace _dbReverseEcoSpace;
        Package _package;
        DbReflector _reflector;
        SqlDatabaseConfig _sqlDatabaseConfig;
        bool _forceTableColumnNames;
        Database _db;
        /// <summary>
        /// Maps lowercase, bracket-free table names to classes; rebuilt on each lookup.
        /// </summary>
        Dictionary<string, Class> _classesfortables;
        /// <summary>
        /// Results of the last lookup; the click handlers act on these, not on the current view
        /// model selection.
        /// </summary>
        Column _col1, _col2;
        Class _class1, _class2;

        Attribute _a1, _a2;
        AssociationEnd _ae1, _ae2;

        public ReverseWorker()
        {
            InitializeComponent();
        }

        public void SetEcoSpace(DbReverseEcoSpace dbReverseEcoSpace, Package package, DbReflector reflector, SqlDatabaseConfig sqlDatabaseConfig, bool forceTableColumnNames)
        {
            _dbReverseEcoSpace = dbReverseEcoSpace;
            Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.Init(_dbReverseEcoSpace);

            ReverseWorkerWMC.SetEcoSpace(_dbReverseEcoSpace);
            // First() throws when the eco space holds no Database object.
            _db = _dbReverseEcoSpace.GetEcoService<Eco.Services.IExtentService>().AllInstances<Database>().First();
            ReverseWorkerWMC.RootObject = _db;

            _package = package;
            _reflector = reflector;
            _sqlDatabaseConfig = sqlDatabaseConfig;
            _forceTableColumnNames = forceTableColumnNames;
        }

        private void Button_LookUpInModel(object sender, RoutedEventArgs e)
        {
            if (_package != null && ReverseWorkerWMC.ViewModel != null)
            {
                Column vPickedColumn1 = ReverseWorkerWMC.ViewModel.GetOclVariableValueFromName("vPickedColumn1").AsObject as Column;
                Column vPickedColumn2 = ReverseWorkerWMC.ViewModel.GetOclVariableValueFromName("vPickedColumn2").AsObject as Column;

                // A single pick in the second slot is moved to the first, so the class-creation
                // and attribute rules always see it as column 1.
                if (vPickedColumn1 == null && vPickedColumn2 != null)
                {
                    vPickedColumn1 = vPickedColumn2;
                    vPickedColumn2 = null;
                }
                _class1 = null;
                _class2 = null;

                _classesfortables = new Dictionary<string, Class>();
                // Every Class in the package's eco space is scanned, not only the classes inside
                // the package.
                foreach (var m in _package.AsIObject().ServiceProvider.GetEcoService<Eco.Services.IExtentService>().AllInstances<Class>())
                {
                    string tn = m.GetTaggedValue(EcoTaggedValues.TableName.Tag).Trim();
                    if (!string.IsNullOrEmpty(tn))
                    {
                        // The key is lowercased and unbracketed, and "<Name>" becomes the class's
                        // runtime name: "[Customer]" gives "customer".
                        tn = StripBrackets(tn, m.RuntimeName);

                        if (tn.Length > 0)
                        {
                            // When several classes name the same table, the first one found is
                            // kept.
                            if (!_classesfortables.ContainsKey(tn))
                                _classesfortables.Add(tn, m);
                        }
                    }
                }


                if (vPickedColumn1 != null && vPickedColumn1.Table != null)
                {
                    // The table name is lowercased to match the lowercase keys.
                    string n = vPickedColumn1.Table.Name.ToLower();
                    _classesfortables.TryGetValue(n, out _class1);
                }
                if (vPickedColumn2 != null && vPickedColumn2.Table != null)
                {
                    string n = vPickedColumn2.Table.Name.ToLower();
                    _classesfortables.TryGetValue(n, out _class2);
                }

                _col1 = vPickedColumn1;
                _col2 = vPickedColumn2;
                // Without a matching class both finders return null, so the attribute and
                // association fields are cleared.
                _a1 = FindAttribute(vPickedColumn1, _class1);
                _a2 = FindAttribute(vPickedColumn2, _class2);
                _ae1 = FindAssociation(vPickedColumn1, _class1);
                _ae2 = FindAssociation(vPickedColumn2, _class2);
            }
            // This runs even when nothing is looked up, and then it redraws from the previous
            // lookup's fields.
            UpdateFunctions();
        }

        void UpdateFunctions()
        {
            // All buttons start hidden. Create Class shows when column 1 has no class, Add
            // Attribute when its class lacks the attribute, and Add Association when both columns
            // have classes.
            CreateClass1.Visibility = System.Windows.Visibility.Collapsed;
            AddAnAttribute1.Visibility = System.Windows.Visibility.Collapsed;
            AddAnAssociation.Visibility = System.Windows.Visibility.Collapsed;

            if (_col1 != null && _class1 == null)
                CreateClass1.Visibility = System.Windows.Visibility.Visible;

            if (_col1 != null && _class1 != null && _a1 == null)
                AddAnAttribute1.Visibility = System.Windows.Visibility.Visible;

            if (_col1 != null && _class1 != null && _col2 != null && _class2 != null)
                AddAnAssociation.Visibility = System.Windows.Visibility.Visible;
        }

        private Attribute FindAttribute(Column col, Class classm)
        {
            if (classm == null)
                return null;

            foreach (var f in classm.AllFeatures)
            {
                if (f is Attribute)
                {
                    // Inherited features count too. The column-name tag is compared without case,
                    // and "<Name>" stands for the attribute's runtime name.
                    string cln = StripBrackets((f as Attribute).GetTaggedValue(EcoTaggedValues.ColumnName.Tag), f.RuntimeName);
                    if (!string.IsNullOrEmpty(cln))
                    {
                        if (cln.ToLowerInvariant() == col.Name.ToLowerInvariant())
                        {
                            return f as Attribute;
                        }
                    }
                }
            }
            return null;
        }

        private AssociationEnd FindAssociation(Column col, Class classm)
        {
            if (classm == null)
                return null;

            foreach (var ae in classm.AssociationEnd)
            {
                // Only the class's own association ends are checked, matched by their column-name
                // tag.
                string cln = StripBrackets(ae.GetTaggedValue(EcoTaggedValues.ColumnName.Tag), ae.RuntimeName);
                if (!string.IsNullOrEmpty(cln))
                {
                    if (cln.ToLowerInvariant() == col.Name.ToLowerInvariant())
                    {
                        return ae;
                    }
                }
            }
            return null;
        }

        private static string StripBrackets(string v, string fallbackName)
        {
            // Strings shorter than two characters come back unchanged and not lowercased. "[Id]"
            // gives "id", and "[<NAME>]" gives the fallback name in lowercase.
            if (v.Length > 1)
            {
                if (v[v.Length - 1] == ']')
                    v = v.Substring(0, v.Length - 1);
                // The length is checked again because dropping ']' can leave a single character.
                if (v.Length > 1 && v[0] == '[')
                    v = v.Substring(1, v.Length - 1);
                v = v.Trim().ToLowerInvariant();
                if (v == "<name>")
                    v = fallbackName.ToLowerInvariant();
            }
            return v;
        }

        private void AddAnAssociation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ModelBuilder mb = new ModelBuilder();
                // Uses both classes and columns from the last lookup.
                mb.CreateAssociationFromClassesAndColumns(_db, _package, _sqlDatabaseConfig, _reflector, _class1, _col1, _class2, _col2, _forceTableColumnNames);
            }
            catch (Exception ex)
            {
                // Any failure shows its message and stack trace instead of reaching the WPF
                // dispatcher.
                MessageBox.Show(ex.Message + "\n\r\n\r" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds an attribute for the second column and class. UpdateFunctions sets no visibility
        /// rule for this handler's button.
        /// </summary>
        private void AddAnAttribute2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ModelBuilder mb = new ModelBuilder();
                mb.CreateAttributeFromColumn(_db, _package, _sqlDatabaseConfig, _reflector, _class2, _col2, _forceTableColumnNames);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\r\n\r" + ex.StackTrace);
            }
        }

        private void AddAnAttribute1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ModelBuilder mb = new ModelBuilder();
                mb.CreateAttributeFromColumn(_db, _package, _sqlDatabaseConfig, _reflector, _class1, _col1, _forceTableColumnNames);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\r\n\r" + ex.StackTrace);
            }
        }

        private void CreateClass1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ModelBuilder mb = new ModelBuilder();
                // The class is built from the picked column, not from a table object.
                mb.CreateClassFromTable(_db, _package, _sqlDatabaseConfig, _reflector, _col1, _forceTableColumnNames);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\r\n\r" + ex.StackTrace);
            }
        }
    }
}
