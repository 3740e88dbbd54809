/*
 * Tests the run-time WinForms controls in real, shown windows, over the demo Person/Car model, the
 * Project/Task model and the Counter model. Each test makes an active space, binds a
 * ViewModelUserControl, auto form or builder to an object through handles, and shows it. It then
 * alternates changes, made in code or through the controls, with Pump or DisplayQueue.DisplayAll,
 * so queued display updates reach the controls or the objects before the asserts run. Tests over
 * named view models first call ViewModelDefinitionsInApplication.Init on the space. Screenshot is
 * shared with StatePageBuilderTests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Eco.AutoContainers;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WinForms;
using Eco.Windows.Forms;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Windows.Forms.Tests
{
  /// <summary>The run-time WinForms UI (047) over the example model, in windows shown under Xvfb.</summary>
  public class RunTimeUITests
  {
    /// <summary>
    /// Returns an active demo space with the view model definitions already initialised, ready for
    /// the Person/Car tests.
    /// </summary>
    private static DemoEcoSpace NewSpace()
    {
      var es = new DemoEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      return es;
    }

    private static Form Show(Control content)
    {
      // The content fills the whole 480x320 client area. After showing, one Pump runs so the
      // controls have handles and the first display pass is done. The caller disposes the form.
      var form = new Form { ClientSize = new Size(480, 320) };
      content.Bounds = new Rectangle(0, 0, 480, 320);
      form.Controls.Add(content);
      form.Show();
      Pump();
      return form;
    }

    /// <summary>Runs the display queue and the message loop once (what the idle handler does).</summary>
    private static void Pump()
    {
      // The display pass and the message loop run three times in turn. Work that one step queues
      // for the other is therefore done before a test asserts.
      for (int i = 0; i < 3; i++)
      {
        DisplayQueue.DisplayAll();
        Application.DoEvents();
      }
    }

    /// <summary>Saves a picture of the window when ECO_SCREENSHOTS names a folder.</summary>
    internal static void Screenshot(Control c, string name)
    {
      string dir = Environment.GetEnvironmentVariable("ECO_SCREENSHOTS");
      // When the variable is unset or empty, no picture is taken and the test runs unchanged.
      if (string.IsNullOrEmpty(dir))
        return;
      using (var bmp = new Bitmap(c.Width, c.Height))
      {
        using (var g = Graphics.FromImage(bmp))
          g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, c.Size);
        bmp.Save(System.IO.Path.Combine(dir, name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
      }
    }

    [Fact]
    public void ViewModelUserControlShowsTheObjectAndWritesAnEditBack()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      new Car(es) { Plate = "XYZ 9" }.Owner = ann;
      var uc = new ViewModelUserControl { ViewModelName = "PersonView" };
      // With OnPropertyChanged, each change to a bound control's value is written to the object at
      // once. That is why setting name.Text later is enough to change ann.Name.
      uc.DefaultDataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
      uc.SetEcoSpace(es);
      uc.SetElement(ann);
      // Mono's bindings write back only from controls whose handle is created: the form is shown
      using (Form form = Show(uc))
      {
        Screenshot(form, "ViewModelUserControl");

        var name = uc.TableLayoutPanel.Controls.OfType<TextBox>().Single(t => t.Name == "Name");
        Assert.Equal("Ann", name.Text);
        var grid = uc.TableLayoutPanel.Controls.OfType<DataGridView>().Single();
        Assert.Equal(2, grid.Rows.Count);
        Assert.Equal("ABC 123", grid.Rows[0].Cells["Plate"].Value);

        name.Text = "Anna";
        DisplayQueue.DisplayAll();
        Assert.Equal("Anna", ann.Name);

        // the grid's current row is the current object of the nesting
        grid.CurrentCell = grid.Rows[1].Cells[0];
        DisplayQueue.DisplayAll();
        // Picks the nesting whose ModelName is Cars. Current returns that nesting's current
        // element, here row 1, the car XYZ 9.
        var cars = uc.ViewModel.AllViewModelClasses.Values.Single(c => c.ModelName == "Cars");
        Assert.Equal("XYZ 9", ((Car)uc.Current(cars).AsObject).Plate);
      }
    }

    /// <summary>
    /// Makes project Bridge with a budget of 1500 and two tasks: Plan with 10 hours and Build with
    /// 6. Tasks[0] is Plan and Tasks[1] is Build, and TotalHours starts at 16.
    /// </summary>
    private static Project NewProject(out ProjectEcoSpace es)
    {
      es = new ProjectEcoSpace();
      es.Active = true;
      ViewModelDefinitionsInApplication.Init(es);
      var project = new Project(es) { Name = "Bridge", Budget = 1500 };
      new Task(es) { Title = "Plan", Hours = 10, Project = project };
      new Task(es) { Title = "Build", Hours = 6, Project = project };
      return project;
    }

    /// <summary>
    /// The fields follow the object: a change made in code shows after the display queue runs, and the
    /// read-only derived total follows a change in code and an edit in the grid.
    /// </summary>
    [Fact]
    public void FieldsFollowTheObject()
    {
      ProjectEcoSpace es;
      var project = NewProject(out es);
      var uc = new ViewModelUserControl { ViewModelName = "ProjectView" };
      uc.SetEcoSpace(es);
      uc.SetElement(project);
      using (Form form = Show(uc))
      {
        var budget = uc.TableLayoutPanel.Controls.OfType<TextBox>().Single(t => t.Name == "Budget");
        var total = uc.TableLayoutPanel.Controls.OfType<TextBox>().Single(t => t.Name == "TotalHours");
        Assert.Equal(new[] { "1500", "16" }, new[] { budget.Text, total.Text });

        project.Budget = 1600;
        project.Tasks[1].Hours = 9;
        Pump();
        // The budget becomes 1600 and Build goes to 9 hours, so the total is 10 + 9 = 19.
        Assert.Equal(new[] { "1600", "19" }, new[] { budget.Text, total.Text });

        var grid = uc.TableLayoutPanel.Controls.OfType<DataGridView>().Single();
        // Editing Plan's Hours cell writes 12 to the object, so the total becomes 12 + 9 = 21.
        grid.Rows[0].Cells["Hours"].Value = 12;
        Pump();
        Screenshot(form, "FieldsFollowTheObject");
        Assert.Equal(12, project.Tasks[0].Hours);
        Assert.Equal("21", total.Text);
      }
    }

    private static void DoubleClick(Control c)
    {
      // OnDoubleClick is protected on Control, so it is called through reflection. This raises
      // DoubleClick the way a user would, with no mouse involved.
      typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
      Pump();
    }

    /// <summary>A double click on a row of a view model's grid opens the row's auto form; its method buttons follow their can-call queries and call the method with a typed parameter.</summary>
    [Fact]
    public void DoubleClickOnARowOpensItsAutoForm()
    {
      ProjectEcoSpace es;
      var project = NewProject(out es);
      var uc = new ViewModelUserControl { ViewModelName = "ProjectView" };
      uc.SetEcoSpace(es);
      uc.SetElement(project);
      using (Form form = Show(uc))
      {
        var grid = uc.TableLayoutPanel.Controls.OfType<DataGridView>().Single();
        // Row 1 becomes the current row, so the double click opens the auto form for Build.
        grid.CurrentCell = grid.Rows[1].Cells[0];
        Pump();
        DoubleClick(grid);
        // The hosting window is a plain Form, so the only AutoForm open is the one the double
        // click just opened. The using block closes it.
        using (var auto = Application.OpenForms.OfType<AutoForm>().Single())
        {
          Screenshot(auto, "AutoForm");
          Assert.Equal("Task", auto.Text);
          Assert.Equal("Build", auto.Tabs.TabPages[0].Controls.OfType<TextBox>().First().Text);
          var methods = auto.Tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Methods");
          auto.Tabs.SelectedTab = methods;
          Pump();
          // Finds a method button by its text across all the method panels on the Methods tab.
          Func<string, Button> button = name => methods.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == name);
          // Finish is offered once Start has changed the state
          Assert.False(button("Finish").Enabled);
          button("Start").PerformClick();
          Pump();
          // Start moved the task out of Open, so Start can no longer be called.
          Assert.False(button("Start").Enabled);
          button("Double").PerformClick();
          // Double takes Build from 6 hours to 12.
          Assert.Equal(12, project.Tasks[1].Hours);
          // the buttons follow their can-call queries, and a typed parameter reaches its method
          var log = button("Log").Parent.Controls.OfType<Panel>().Single().Controls.OfType<Panel>().Single().Controls.OfType<TextBox>().Single();
          Assert.Equal("0", log.Text);
          log.Text = "3";
          Pump();
          button("Log").PerformClick();
          // Log(3) takes 12 hours to 15. The task is now Started, so Finish becomes callable.
          Assert.Equal(15, project.Tasks[1].Hours);
          Assert.True(button("Finish").Enabled);
          button("Finish").PerformClick();
          Pump();
          Screenshot(auto, "AutoFormMethods");
          // Finished has no outgoing transition, so Finish is disabled after it fires.
          Assert.False(button("Finish").Enabled);
        }
      }
    }

    /// <summary>The auto form of an object has a tab per multilink; a double click there opens the linked object's auto form.</summary>
    [Fact]
    public void MultilinkTabOpensTheLinkedObjectsAutoForm()
    {
      ProjectEcoSpace es;
      var project = NewProject(out es);
      var args = new AutoContainerArgs(es);
      // RetrieveContainer builds the auto container for the project, and it is cast to AutoForm.
      // Show(args) shows it and Pump brings its fields up to date.
      var projectForm = (AutoForm)AutoContainerService.Instance.RetrieveContainer(project.AsIObject(), args);
      projectForm.Show(args);
      Pump();
      using (projectForm)
      {
        var tasks = projectForm.Tabs.TabPages.OfType<MultilinkBuilder.MultilinkTabPage>().Single();
        Assert.Equal("Tasks", tasks.Text);
        projectForm.Tabs.SelectedTab = tasks;
        Pump();
        Screenshot(projectForm, "AutoFormMultilink");
        var grid = tasks.Controls.OfType<DataGridView>().Single();
        Assert.Equal(2, grid.Rows.Count);
        // No row was chosen, so the current row is row 0, Plan. Plan's auto form is the one that
        // opens.
        DoubleClick(grid);
        // The project's own form is left out, so Single finds the task form.
        using (var taskForm = Application.OpenForms.OfType<AutoForm>().Single(f => f != projectForm))
          Assert.Equal("Plan", taskForm.Tabs.TabPages[0].Controls.OfType<TextBox>().First().Text);
      }
    }

    /// <summary>The auto form's fields follow the object: a trigger fired on its States tab and a change made in code.</summary>
    [Fact]
    public void AutoFormsFieldsFollowTheObject()
    {
      ProjectEcoSpace es;
      var task = NewProject(out es).Tasks[0];
      var args = new AutoContainerArgs(es);
      using (var form = (AutoForm)AutoContainerService.Instance.RetrieveContainer(task.AsIObject(), args))
      {
        form.Show(args);
        TabPage states = form.Tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "States");
        form.Tabs.SelectedTab = states;
        Pump();
        // Start is fired in code and Finish through the States tab. Entering Finished sets Done,
        // which shows as the checked box.
        task.Start();
        Pump();
        states.Controls.OfType<Panel>().Single().Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Finish").PerformClick();
        form.Tabs.SelectedIndex = 0;
        task.Hours = 7;
        Pump();
        Screenshot(form, "AutoFormFollows");
        var fields = form.Tabs.TabPages[0].Controls;
        Assert.True(fields.OfType<CheckBox>().Single().Checked);
        // The text boxes on the first tab show Title, Hours and State in that order. Hours holds
        // the 7 set in code.
        Assert.Equal(new[] { "Plan", "7", "Finished" }, fields.OfType<TextBox>().Select(t => t.Text).ToArray());
      }
    }

    /// <summary>The auto form shows a derived member (beside a multilink tab) and follows a change of a part.</summary>
    [Fact]
    public void AutoFormShowsADerivedMember()
    {
      ProjectEcoSpace es;
      var project = NewProject(out es);
      var args = new AutoContainerArgs(es);
      using (var form = (AutoForm)AutoContainerService.Instance.RetrieveContainer(project.AsIObject(), args))
      {
        form.Show(args);
        Pump();
        // Tasks is shown on its own tab, so the last text box on the first tab is the derived
        // TotalHours.
        var total = form.Tabs.TabPages[0].Controls.OfType<TextBox>().Last();
        Assert.Equal("16", total.Text);
        project.Tasks[1].Hours = 9;
        Pump();
        Screenshot(form, "AutoFormDerived");
        Assert.Equal("19", total.Text);
      }
    }

    /// <summary>A method panel over an empty cursor draws: the trigger's can-call query has no object to ask.</summary>
    [Fact]
    public void MethodPanelOverAnEmptyCursor()
    {
      ProjectEcoSpace es;
      var project = NewProject(out es);
      // Emptying Tasks leaves the grid with no rows, so the cursor has no current object.
      project.Tasks.Clear();
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Project" };
      rh.SetElement(project);
      var tasks = new ExpressionHandle { RootHandle = rh, Expression = "self.Tasks" };
      var host = new Panel();
      var grid = new DataGridView { DataSource = tasks, Dock = DockStyle.Bottom };
      host.Controls.Add(grid);
      // The cursor follows the grid's currency manager over the tasks expression. This is the
      // handle the method panel asks.
      var cursor = new CurrencyManagerHandle { RootHandle = tasks, BindingContext = grid };
      MethodCallBuilder.BuildControls(host, es, cursor, (IClass)es.TypeSystem.GetClassifierByName("Task"), new AutoContainerArgs(es));
      using (Form form = Show(host))
      {
        Screenshot(form, "MethodPanelOverAnEmptyCursor");
        Assert.False(host.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Finish").Enabled);
      }
    }

    [Fact]
    public void CurrencyManagerHandleFollowsTheCurrentRowOfABoundGrid()
    {
      var es = NewSpace();
      new Person(es) { Name = "Ann" };
      new Person(es) { Name = "Bo" };
      // The tests expect allInstances to list Ann before Bo, so row 0 is Ann.
      var all = new ExpressionHandle { Expression = "Person.allInstances" };
      all.RootHandle = new ReferenceHandle { EcoSpace = es };
      var grid = new DataGridView { DataSource = all };
      var cursor = new CurrencyManagerHandle { RootHandle = all, BindingContext = grid };
      using (Form form = Show(grid))
      {
        Assert.Equal("Ann", ((Person)cursor.Element.AsObject).Name);
        grid.CurrentCell = grid.Rows[1].Cells[0];
        DisplayQueue.DisplayAll();
        Assert.Equal(1, cursor.Position);
        Assert.Equal("Bo", ((Person)cursor.Element.AsObject).Name);
        // The static CurrentElement reads the grid's current row directly and agrees with the
        // cursor.
        Assert.Equal("Bo", ((Person)CurrencyManagerHandle.CurrentElement(grid).AsObject).Name);
      }
    }

    [Fact]
    public void CurrencyManagerHandleFollowsTheGridItIsMovedTo()
    {
      var es = NewSpace();
      new Person(es) { Name = "Ann" };
      new Person(es) { Name = "Bo" };
      var all = new ExpressionHandle { Expression = "Person.allInstances" };
      all.RootHandle = new ReferenceHandle { EcoSpace = es };
      var first = new DataGridView { DataSource = all, Dock = DockStyle.Left };
      // the second grid has a currency manager of its own
      var second = new DataGridView { DataSource = all, Dock = DockStyle.Right, BindingContext = new BindingContext() };
      var host = new Panel();
      host.Controls.Add(first);
      host.Controls.Add(second);
      var cursor = new CurrencyManagerHandle { RootHandle = all, BindingContext = first };
      using (Form form = Show(host))
      {
        Assert.Equal("Ann", ((Person)cursor.Element.AsObject).Name);
        cursor.BindingContext = second;
        second.CurrentCell = second.Rows[1].Cells[0];
        DisplayQueue.DisplayAll();
        Assert.Equal("Bo", ((Person)cursor.Element.AsObject).Name);
      }
    }

    [Fact]
    public void MethodCallBuilderBuildsAButtonWithItsParameterAndCallsTheMethod()
    {
      var es = new CounterEcoSpace();
      es.Active = true;
      var counter = new Counter(es);
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Counter" };
      rh.SetElement(counter);
      var host = new Panel { Width = 400, Height = 200 };
      // Counter has the single method Add, so the host gets one method panel holding a single
      // button.
      MethodCallBuilder.BuildControls(host, es, rh, (IClass)es.TypeSystem.GetClassifierByName("Counter"), new AutoContainerArgs(es));
      using (Form form = Show(host))
      {
        var methodPanel = host.Controls.OfType<Panel>().Single();
        var button = methodPanel.Controls.OfType<Button>().Single();
        Assert.Equal("Add", button.Text);
        Assert.True(button.Enabled);
        var parameterPanel = methodPanel.Controls.OfType<Panel>().Single().Controls.OfType<Panel>().Single();
        Assert.Equal("step", parameterPanel.Controls.OfType<Label>().Single().Text);
        var step = parameterPanel.Controls.OfType<TextBox>().Single();
        Assert.Equal("0", step.Text);
        step.Text = "5";
        // Pumping makes sure the typed 5 has reached the parameter before the click. Add(5) on a
        // new counter then gives 5.
        Pump();
        Screenshot(form, "MethodCallBuilder");
        button.PerformClick();
        Assert.Equal(5, counter.Count);
      }
    }

    [Fact]
    public void MultilinkBuilderBuildsAGridOfTheLinkWithItsButtons()
    {
      var es = NewSpace();
      var ann = new Person(es) { Name = "Ann" };
      new Car(es) { Plate = "ABC 123" }.Owner = ann;
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Person" };
      rh.SetElement(ann);
      IClass person = (IClass)es.TypeSystem.GetClassifierByName("Person");
      // The Cars association end is found by name among Person's structural features.
      IModelElement carsEnd = person.AllStructuralFeatures.Cast<IStructuralFeature>().Single(f => f.Name == "Cars");
      var page = new MultilinkBuilder.MultilinkTabPage { Width = 400, Height = 260 };
      var tabs = new TabControl();
      tabs.TabPages.Add(page);
      tabs.SelectedIndexChanged += page.SelectedIndexChanged;
      MultilinkBuilder.BuildControls(page, rh, carsEnd, new AutoContainerArgs(es));
      // The handler is also called once by hand, so the page is built without waiting for the tab
      // selection to change.
      page.SelectedIndexChanged(tabs, EventArgs.Empty);
      using (Form form = Show(tabs))
      {
        Screenshot(form, "MultilinkBuilder");
        Assert.Equal("Cars", page.Text);
        var grid = page.Controls.OfType<DataGridView>().Single();
        Assert.Equal(1, grid.Rows.Count);
        var buttons = page.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Select(b => b.Text).ToArray();
        Assert.Equal(new[] { "Delete", "Unlink", "Add" }, buttons);

        // Delete works on the grid's current row
        page.Controls.OfType<Panel>().Single().Controls.OfType<Button>().First().PerformClick();
        Pump();
        Assert.Empty(ann.Cars);
      }
    }

    [Fact]
    public void OclEditorChecksTheExpressionAgainstTheModel()
    {
      var es = NewSpace();
      var rh = new ReferenceHandle { EcoSpace = es, StaticValueTypeName = "Person" };
      var eh = new ExpressionHandle { RootHandle = rh, Expression = "self.Name" };
      string statusOfBroken = null;
      // ShowEditor returns only after the editor closes, so a timer drives it. Every 50 ms it
      // checks whether the editor is open, then stops itself, records the status for a broken
      // expression, sets a valid one and accepts.
      var timer = new Timer { Interval = 50 };
      timer.Tick += delegate
      {
        var editor = Application.OpenForms.OfType<OclEditor>().FirstOrDefault();
        if (editor == null)
          return;
        timer.Stop();
        Screenshot(editor, "OclEditor");
        editor.OclExpr = "self.Nme";
        statusOfBroken = editor.Status;
        editor.OclExpr = "self.Cars->size";
        editor.AcceptButton.PerformClick();
      };
      timer.Start();
      // Accepting returns true and writes the editor's expression back to the handle.
      Assert.True(OclEditorSupport.ShowEditor("Expression", eh));
      Assert.Equal("self.Cars->size", eh.Expression);
      Assert.Contains("Nme", statusOfBroken);
    }
  }
}
