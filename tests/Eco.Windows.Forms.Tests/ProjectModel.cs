// The test's own model, as attributed classes like the example's DemoModel.cs: Project (Name, Budget,
// TotalHours derived by OCL from its tasks' hours) owns 0..* Tasks (Title, Hours, methods Double and Log, a state
// machine Open --Start--> Started --Finish--> Finished whose entry sets Done), and its EcoSpace; ProjectView.spans shows a
// project with its tasks.
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Windows.Forms.Tests
{
  /// <summary>
  /// Both classes are listed as owned elements of this package. ProjectEcoSpace brings the package
  /// in through its IncludeEcoPackage field.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Project))]
  [UmlMetaAttribute("ownedElement", typeof(Task))]
  public abstract class ProjectPackage
  {
    /// <summary>
    /// Both association ends name this class. Task.Project is end 0 and Project.Tasks is end 1.
    /// </summary>
    [UmlElement("Association")]
    public class ProjectProjectTaskTasks
    {
    }
  }

  [UmlElement]
  public class Project : DemoObject
  {
    public Project(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Project(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Name
    {
      // Each accessor passes the same slot number as its UmlElement Index. A new member needs a
      // slot that no other member of the class uses.
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name"); }
    }

    [UmlElement(Index = 1)]
    public int Budget
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Budget"); }
    }

    /// <summary>
    /// Tasks has no setter. The test code fills it by setting Task.Project, and each task then
    /// appears in this list in the order it was linked.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(ProjectPackage.ProjectProjectTaskTasks), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public IEcoList<Task> Tasks
    {
      get { return (IEcoList<Task>)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(IEcoList<Task>)); }
    }

    /// <summary>
    /// TotalHours is computed by OCL as the sum of Hours over Tasks. Tasks of 10 and 6 hours give
    /// 16, and raising the 6 to 9 gives 19. It has no setter because it is derived.
    /// </summary>
    [UmlElement(Index = 3)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "Tasks.Hours->sum")]
    public int TotalHours
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int)); }
    }
  }

  /// <summary>
  /// The Initial state moves to Open with no trigger. Start moves Open to Started, and Finish moves
  /// Started to Finished. Entering Finished sets Done to true, and the current state is kept in
  /// State.
  /// </summary>
  [UmlElement]
  [StateMachine("Progress", "<?xml version=\"1.0\" encoding=\"utf-16\"?><StateMachineTransport><Name>Progress</Name><StateAttribute>State</StateAttribute>"
    + "<Vertexes><VertexTransport><Name>Initial</Name><Kind>InitialState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Open</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Started</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Finished</Name><Kind>FinalState</Kind><Entry>self.Done := true</Entry></VertexTransport></Vertexes>"
    + "<Transitions><TransitionTransport><Source>Initial</Source><Target>Open</Target></TransitionTransport>"
    + "<TransitionTransport><Source>Open</Source><Target>Started</Target><Trigger>Start</Trigger></TransitionTransport>"
    + "<TransitionTransport><Source>Started</Source><Target>Finished</Target><Trigger>Finish</Trigger></TransitionTransport></Transitions></StateMachineTransport>")]
  public class Task : DemoObject
  {
    public Task(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Task(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public string Title
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Title"); }
    }

    [UmlElement(Index = 1)]
    public int Hours
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Hours"); }
    }

    /// <summary>
    /// Task.Project is the 0..1 end, index 0 of the same association. Setting it links the task
    /// into that project's Tasks.
    /// </summary>
    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(ProjectPackage.ProjectProjectTaskTasks), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Project Project
    {
      get { return (Project)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Project)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Project"); }
    }

    [UmlElement(Index = 3)]
    public bool Done
    {
      // In the code shown, Done changes only when the Finished state's entry action runs.
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Done"); }
    }

    /// <summary>
    /// State has no setter. The tagged value marks it as the attribute the state machine writes,
    /// the one named in StateAttribute.
    /// </summary>
    [UmlElement(Index = 4)]
    [UmlTaggedValue("Eco.IsStateAttribute", "True")]
    public string State
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string)); }
    }

    [UmlElement]
    public void Double()
    {
      // Double doubles Hours, so 6 becomes 12.
      Hours *= 2;
    }

    [UmlElement]
    public void Log(int hours)
    {
      // Log adds its argument to Hours, so 12 with Log(3) becomes 15.
      Hours += hours;
    }

    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Start() { AsIObject().Invoke("Start", new object[0]); }

    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Finish() { AsIObject().Invoke("Finish", new object[0]); }
  }

  [EcoSpace]
  public class ProjectEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected ProjectPackage IncludeEcoPackage_Eco_Windows_Forms_Tests_ProjectPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      // This uses the same build-once, lock-guarded type service as the other spaces.
      lock (typeof(ProjectEcoSpace))
        if (typeSystemProvider == null)
          typeSystemProvider = MakeTypeService(typeof(ProjectEcoSpace));
      return typeSystemProvider;
    }
  }
}
