namespace Eco.ViewModel.Runtime
{
  /// <summary>
  /// Used by the runtime to determine which issues exists when RequiresExternalWECPOFUIComponent is true
  /// Make sure you also implement IExternalWECPOFUIComponent
  /// </summary>
  public interface IExternalWECPOFUIComponent
  {
    /// <summary>
    /// Project managemant not done
    /// Foldernames for XAML and DLLs etc..
    /// </summary>
    /// <returns></returns>
    string TheRequirementsToShowDeveloperInDesignTime();

    /// <summary>
    /// The developer implements anything needed to get the rendering right here based on the context of the ViewModelColumn
    /// Can be anything, but it is mainly intended for setting up the "*EcoPresenter classes (MindFusion etc...)
    /// Used both in runtime DesignTime (Studio3)
    /// </summary>
    /// <param name="vmc"></param>
    void InstallYourSelf(ViewModelColumn vmc, bool isDesignTime);
  }

}
