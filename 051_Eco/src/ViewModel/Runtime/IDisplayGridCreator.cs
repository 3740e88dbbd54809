/*
 * Declares a builder that the view model runtime drives to create a rooted handle, add columns and
 * actions, set handle expressions, connect master and detail classes and report preview mode. It
 * also declares a timer abstraction with an interval, Tick event, Start and Stop.
 */
using System;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Core;
using Eco.Subscription;

namespace Eco.ViewModel.Runtime
{
    public interface IViewDataCreator
    {
        RootedHandle CreateHandle(ViewModel vm, string name);
        void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol);
        void AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol);
        void SetExpressionOnHandle(string exp, ViewModelClass vclass);
        void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail);
        bool GetIsPreview();
    }
    public interface IDispatcherTimerImplementor
    {
      TimeSpan Interval { get; set; }
      event EventHandler Tick;
      void Start();
      void Stop();
    }
}
