/*
 * Lets a user link an object to the DataContext's IObjRefInformation by dropping an
 * ExternalIdRefList onto the control, or drag that object out again from a ball element. All reads
 * and writes go through SelfRef, which also stores the object's external id so that a lost
 * reference can be looked up again while the eco space is active. Setting SelfRef raises
 * PropertyChanged and refreshes the text in DraggedSelfPres. The stored id string is exposed for
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Handles;
using System.Windows.Input;

namespace NorviRen.WPF
{
  public partial class GreenDotObjRefUC : UserControl, INotifyPropertyChanged
  {
    Point _ballMouseDownPos;

    string _selfRefLastKnownIdString; // invarians = this is non-empty whan SelfRef is not Eco.ObjectRepresentation.EcoObjectExtensions.IsNull()  

    public GreenDotObjRefUC()
    {
      InitializeComponent();
      RefreshSelfPresentation();
    }

    /// <summary>
    /// Only the first dropped entry that resolves to an IObject through the service provider
    /// becomes SelfRef. Later entries are ignored, and nothing happens without an
    /// IObjRefInformation that has a service provider.
    /// </summary>
    private void StackPanel_Drop(object sender, DragEventArgs e)
    {
      var data = e.Data.GetData(typeof(ExternalIdRefList)) as ExternalIdRefList;
      if (data == null) return;
      if (DataContext is IObjRefInformation)
      {
        IObjRefInformation oinfo = DataContext as IObjRefInformation;
        if (oinfo.SP != null)
          foreach (ExternalIdRef extrefitem in data)
          {
            IElement item = extrefitem.AsIElement(oinfo.SP);
            if(item is IObject)
            {
              SelfRef = (item as IObject);
              return;
            }
          }
      }
    }

    /// <summary>
    /// Reports Link for every drag over the panel; Drop itself decides whether the data is usable.
    /// </summary>
    private void StackPanel_DragOver(object sender, DragEventArgs e)
    {
      e.Effects = DragDropEffects.Link;
    }

    // gray-green ball dragging ...

    void DragToBall_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // Remembers where the press happened so PreviewMouseMove can measure the drag distance, and
      // captures the mouse so moves keep arriving while the button is held.
      _ballMouseDownPos = e.GetPosition(this);
      (sender as FrameworkElement).CaptureMouse();
    }

    void DragToBall_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      (sender as FrameworkElement).ReleaseMouseCapture();
    }

    void DragToBall_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.LeftButton == MouseButtonState.Pressed)
      {
        var curPos = e.GetPosition(this);
        if (Math.Abs(curPos.X - _ballMouseDownPos.X) > 1 || Math.Abs(curPos.Y - _ballMouseDownPos.Y) > 1)  // small drag distance means drag-threshold has been reached
        {
          (sender as FrameworkElement).ReleaseMouseCapture();
          var iobj = SelfRef;
          if (iobj != null)
          {
            // Wraps the object in an ExternalIdRefList, the same type Drop accepts, so another
            // instance of this control can receive it.
            var dragdropeffect = DragDrop.DoDragDrop((sender as FrameworkElement), new ExternalIdRefList(iobj), DragDropEffects.Move | DragDropEffects.Link);
          }
        }
      }
    }

    public void RefreshSelfPresentation()
    {
      // Builds the label from the external id, default string, class name and a deleted flag; with
      // no object it shows a prompt instead.
      if (SelfRef != null)
        DraggedSelfPres.Text = "self=" + SelfRef.ExternalId() + " : " + SelfRef.DefaultStringRepresentation + " : " + SelfRef.UmlClass.Name + "  " +  (SelfRef.Deleted ? "(Deleted)" : "");
      else
        DraggedSelfPres.Text = "Drag object here to assign self. ";
    }

    public IObject SelfRef
    {
      get
      {
        var oinfo = DataContext as IObjRefInformation;
        if (oinfo != null && oinfo.SP != null)
        {
          // When the info holds no reference but an id was stored earlier, and it is not the
          // $null$ marker, and the eco space is an active DefaultEcoSpace, the object is looked up
          // again by id and written back.
          if (oinfo.SelfRef == null && !string.IsNullOrEmpty(_selfRefLastKnownIdString) && _selfRefLastKnownIdString != "$null$" && EcoServiceHelper.GetEcoSpaceService(oinfo.SP) is DefaultEcoSpace && (EcoServiceHelper.GetEcoSpaceService(oinfo.SP) as DefaultEcoSpace).Active)
          { // ha id but no ref  -  try and get the ref (auto fixup)
            var alwaysfreshobj = oinfo.SP.GetExternalIdService().ObjectForId(_selfRefLastKnownIdString);  // background GC:ed
            if (oinfo.SelfRef != alwaysfreshobj)
              oinfo.SelfRef = alwaysfreshobj;
          }
          return oinfo.SelfRef;
        }
        // Without an IObjRefInformation DataContext that has a service provider, there is no
        // reference.
        return null;
      }
      set
      {
        // Setting is silently ignored, notifications included, unless the DataContext is an
        // IObjRefInformation with a service provider.
        if (DataContext is IObjRefInformation)
        {
          var oinfo = DataContext as IObjRefInformation;
          if (oinfo.SP != null)
          {
            if (oinfo.SelfRef != value) // intentional do not use EcoObjectExtensions.IsNull= optimization
              oinfo.SelfRef = value;
            Notify("SelfRef");
            Notify("SelfPresentation");
            RefreshSelfPresentation();
            // set the id and keep it saved ...
            if (value != null && !Eco.ObjectRepresentation.EcoObjectExtensions.IsNull(value) && !value.Deleted)
            {
              _selfRefLastKnownIdString = value.ExternalId();
            }
            else
            {
              // Null, eco-null or deleted values store the $null$ marker, which keeps the getter's
              // lookup from restoring an old object.
              _selfRefLastKnownIdString = "$null$";
            }
          }
        }
      }
    }

    private void Notify(string attrib)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(attrib));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    // XAML serializer => 
    public string GetSelfRefAsString()
    {
      // Returns the last known external id, the $null$ marker, or null if SelfRef was never set.
      return _selfRefLastKnownIdString;
    }
  }

  /// <summary>
  /// Event arguments that carry an untyped AbstractDiagram value, which may be left null.
  /// </summary>
  public class EventArgsMaybeWithAbstractDiagram : EventArgs
  {
    public object AbstractDiagram;
  }
}
