using System.Collections;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.AutoContainers
{
  /// <summary>
  /// Hands out the auto containers (forms showing one element) of the application: the one open
  /// for an element, else a new one from the first registered factory that matches the element's
  /// type. With no matching factory there is no container (null).
  /// </summary>
  public sealed class AutoContainerService : IAutoContainerService
  {
    private static readonly AutoContainerService s_Instance = new AutoContainerService();
    private readonly ArrayList m_Factories = new ArrayList();
    private readonly Dictionary<IElement, IAutoContainer> m_Containers = new Dictionary<IElement, IAutoContainer>();

    /// <summary>The WinForms auto form is the container of every class unless a factory added later matches first.</summary>
    private AutoContainerService()
    {
      m_Factories.Add(new Eco.Windows.Forms.AutoFormFactory());
    }

    public static AutoContainerService Instance
    {
      get { return s_Instance; }
    }

    public IAutoContainer RetrieveContainer(IElement element, AutoContainerArgs autoContainerArgs)
    {
      IAutoContainer container;
      if (element != null && m_Containers.TryGetValue(element, out container) && !container.IsDisposed)
        return container;
      return CreateContainer(element, autoContainerArgs);
    }

    public IAutoContainer CreateContainer(IElement element, AutoContainerArgs autoContainerArgs)
    {
      if (element == null)
        return null;
      foreach (IAutoContainerFactory factory in m_Factories)
      {
        if (factory.Matches(element.UmlType))
        {
          IAutoContainer container = factory.AutoContainer;
          container.BuildControls(element, autoContainerArgs);
          RegisterContainerForElement(container, element);
          return container;
        }
      }
      return null;
    }

    public void RegisterContainerForElement(IAutoContainer container, IElement element)
    {
      m_Containers[element] = container;
    }

    public void UnregisterContainer(IAutoContainer container)
    {
      foreach (KeyValuePair<IElement, IAutoContainer> pair in new List<KeyValuePair<IElement, IAutoContainer>>(m_Containers))
        if (pair.Value == container)
          m_Containers.Remove(pair.Key);
    }

    public void AddFactory(IAutoContainerFactory autoContainerFactory)
    {
      m_Factories.Insert(0, autoContainerFactory);
    }

    public bool RemoveFactory(IAutoContainerFactory autoContainerFactory)
    {
      bool had = m_Factories.Contains(autoContainerFactory);
      m_Factories.Remove(autoContainerFactory);
      return had;
    }

    public ArrayList RegisteredFactories()
    {
      return (ArrayList)m_Factories.Clone();
    }

    public void RemoveAllContainers()
    {
      m_Containers.Clear();
    }
  }
}
