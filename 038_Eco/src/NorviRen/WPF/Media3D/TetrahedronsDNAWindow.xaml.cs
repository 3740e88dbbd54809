/*
 * Shows objects from a result variable as tetrahedrons in 3D and lets the user expand their
 * associations and view-model members into further rows. The constructor collects the non-null
 * objects into _startlist and calls InvalidatedObjects. That call merges the list into the root
 * RelationAndDirection tree held in _start, and ReCreateTetrahedrons then walks the tree to lay
 * out widgets. The right-click menu adds or removes entries in a holder's expandedrelations and
 * expandedvms and then invalidates again, so the whole scene is rebuilt from the tree. The shared
 * _subscriber also calls InvalidatedObjects whenever a subscribed value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using System.Windows.Media;
using Eco.Handles;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using System.Windows.Media.Media3D;

namespace NorviRen.WPF.Media3D
{
    /// <summary>
    /// Interaction logic for TetrahedronsDNAWindow.xaml
    /// </summary>
    public partial class TetrahedronsDNAWindow : Window
    {
        IEcoServiceProvider _sp = null;
        IObjectList _startlist = null;
        /// <summary>
        /// Guards InvalidatedObjects against running again while a refresh is queued. It is set
        /// when a refresh is scheduled and cleared only after that refresh has run.
        /// </summary>
        private bool _invalidatedObjects;

        /// <summary>
        /// Root of the layout tree: its ContentList holds the start objects, and each holder's
        /// expandedrelations branch off from it.
        /// </summary>
        RelationAndDirection _start = new RelationAndDirection();
        EventSubscriber _subscriber = new EventSubscriber();
        public TetrahedronsDNAWindow(IEcoServiceProvider sp, OclVariable theResultVar)
        {
            InitializeComponent();
            _sp = sp;
            this.Width = 800;
            this.Height = 450;
            // The root direction is (1,1,1) scaled to unit length, so each component is about
            // 0.577. The rotation in AddVectorNoInvalidation relies on the owner's direction being
            // a unit vector.
            var v = new Vector3D(1, 1, 1);
            v.Normalize();
            _start.Angle.X = v.X;
            _start.Angle.Y = v.Y;
            _start.Angle.Z = v.Z;

            _startlist = EcoServiceHelper.GetVariableFactoryService(_sp).CreateUntypedObjectList(false);
            if (theResultVar != null && theResultVar.ElementHandle != null && theResultVar.ElementHandle.List != null)
            {
                EcoServiceHelper.GetAsyncSupportService(_sp).PerformTaskNowIfInAsyncThread(() =>
                {
                    // Only items that wrap a non-null IObject that is not IsNull are kept; all
                    // other entries in the result list are skipped.
                    foreach (var item in theResultVar.ElementHandle.List)
                    {
                        var v2 = item as IElementProvider;
                        if ((v2 != null) && v2.Element != null)
                        {
                            var item2 = v2.Element;
                            var item3 = item2 as IObject;
                            if(item3!=null)
                                if (!item3.IsNull())
                                    _startlist.Add(item3);
                        }
                    }
                });

            }
            TetrahedronsUC.OnDoubleClickTetrahedron += TetrahedronsUC_OnDoubleClickTetrahedron;
            TetrahedronsUC.OnRightClickTetrahedron += TetrahedronsUC_OnRightClickTetrahedron;
            Title = "NorviRen Tetrahedrons on resultset";
            // Any notification from subscriptions made through _subscriber leads to a full
            // refresh.
            _subscriber.Receive += (s, e) => InvalidatedObjects();
            InvalidatedObjects();
        }
        /// <summary>
        /// Cancelling first drops the subscriptions made by the previous pass, so they don't pile
        /// up. The merge in RefreshAllAbjects subscribes again to what is currently shown.
        /// </summary>
        private void InvalidatedObjects()
        {
            // A call made while a refresh is already queued is ignored, because the queued refresh
            // will pick up the change.
            if (_invalidatedObjects == true)
                return;
            _subscriber.CancelAllSubscriptions();

            _invalidatedObjects = true;
            var theSpace = EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace() as EcoSpace;

            // If the EcoSpace is no longer active, the window closes on the main thread instead of
            // refreshing.
            if(!theSpace.Active)
            {
                _subscriber.CancelAllSubscriptions();
                EcoServiceHelper.GetAsyncSupportService(theSpace).DispatchTaskToMainThread(() =>
                {
                    Close();
                });
            }
            else
            {
                theSpace.SubscribeToActive(_subscriber.AsISubscriber);

                // _invalidatedObjects is reset only inside this callback, after the refresh, so
                // calls made before it runs are absorbed.
                var displayqueuethis = new DisplayQueueThis((() =>
                {
                    RefreshAllAbjects();
                    _invalidatedObjects = false;
                }));
            }
        }

        /// <summary>
        /// Merges _startlist into the _start tree, subscribing through _subscriber as it goes, and
        /// then schedules a rebuild of the widgets.
        /// </summary>
        private void RefreshAllAbjects()
        {
            if (_startlist != null)
            {
                EcoServiceHelper.GetAsyncSupportService(_sp).PerformTaskNowIfInAsyncThread(() =>
                {
                    _start.MergeObjectsWithHolderInstancesAndRecurse(_startlist, _subscriber.AsISubscriber, null);
                    ReCreateTetrahedrons();
                });
            }
        }

        /// <summary>
        /// Opens an object form for the clicked widget, but only when it refers to a non-null
        /// IObject.
        /// </summary>
        void TetrahedronsUC_OnDoubleClickTetrahedron(object sender, TetrahedronEventArgs e)
        {
            if (e.TetrahedronWidget != null)
                if (e.TetrahedronWidget.Reference is IObject)
                    if (!(e.TetrahedronWidget.Reference as IObject).IsNull())
                    {
                        AutoFormWPF.FactoryShow(e.TetrahedronWidget.Reference as IObject);
                    }
        }

        /// <summary>
        /// Builds a new context menu for the clicked object and opens it. The menu has toggles for
        /// each association end, "follow loaded" actions for 1 to 4 levels, toggles for each view
        /// model of the class, a clear action, the navigation expression and an embedded object
        /// form.
        /// </summary>
        private void TetrahedronsUC_OnRightClickTetrahedron(object sender, TetrahedronEventArgs e)
        {
            if (e.TetrahedronWidget != null)
                if (e.TetrahedronWidget.Reference is IObject)
                    if (!(e.TetrahedronWidget.Reference as IObject).IsNull())
                    {
                        var cm = new ContextMenu();
                        ContextMenu = cm;
                        var c = (e.TetrahedronWidget.Reference as IObject).UmlClass;
                        if (c == null)
                            return;
                        var widget = e.TetrahedronWidget;
                        // The holder behind the widget; every toggle in this menu reads or changes
                        // its expandedrelations and expandedvms.
                        var objectholder = widget.RepresentsObjectHolderAndPossibleRelationInstances;

                        var aelist = new List<IAssociationEnd>();

                        var mi0 = new MenuItem();
                        mi0.Header =
                            new TextBlock()
                            {
                                Text = "Associations for " + c.ModeledName + " select to expand",
                                FontWeight=FontWeights.SemiBold,
                                IsEnabled=false                              
                            };
                        cm.Items.Add(mi0);


                        // index counts every structural feature, not only association ends, so
                        // each end keeps a fixed slot on the circle. For example, an end that is
                        // the third of 6 features gets index 2, a factor of 2/6 and a rotation of
                        // 120 degrees.
                        int index = 0;
                        foreach (var f in c.AllStructuralFeatures)
                        {
                            if (f is IAssociationEnd)
                            {
                                var mi = new MenuItem();
                                var ae = f as IAssociationEnd;
                                // Multiplicity text: an unbounded end shows "Lower..*", such as
                                // "0..*". A bounded end with equal limits shows one number, such
                                // as "1", and other bounded ends show a range, such as "0..1".
                                string multiplicity = ae.Multiplicity.Lower+"..*";

                                if (!ae.Multiplicity.IsUnbounded)
                                {
								    if(ae.Multiplicity.Lower==ae.Multiplicity.Upper)
                                            multiplicity = ae.Multiplicity.Lower.ToString();
								    else
                                            multiplicity = ae.Multiplicity.Lower + ".."+ ae.Multiplicity.Upper;
                                }
                                mi.Header = ae.ModeledName + " " + multiplicity; 
                                cm.Items.Add(mi);
                                aelist.Add(f as IAssociationEnd);
                                mi.IsCheckable = true;

                                // An end already in expandedrelations, keyed by its Name, shows as
                                // checked.
                                if (objectholder.expandedrelations.ContainsKey(ae.Name))
                                    mi.IsChecked = true;

                                // A copy of index is taken so each click handler keeps its own
                                // slot rather than the final value of index.
                                var indexuniqueperloop = index;
                                mi.Click += (s, e2) =>
                                {
                                    if (objectholder != null)
                                    {
                                        bool removeexpanded = objectholder.expandedrelations.ContainsKey((f as IAssociationEnd).Name);
                                        // Clicking an expanded end removes it and rebuilds.
                                        // Clicking one that is not expanded adds a direction
                                        // vector for it, and AddVectorForExpandedRelation then
                                        // invalidates.
                                        if (removeexpanded)//remove
                                        {
                                            objectholder.expandedrelations.Remove((f as IAssociationEnd).Name);
                                            InvalidatedObjects();//one option
                                        }
                                        else if (!removeexpanded)
                                        {
                                            //tetragonaround with angle opposite index
                                            var localtetrawidget = widget.Reference as IObject;

                                            var newtheta = indexuniqueperloop / (double)c.AllStructuralFeatures.Count;
                                            AddVectorForExpandedRelation(widget, objectholder, newtheta, ae, ae.Name, null, null,0);
                                        }
                                    }
                                };
                            }
                            index++;
                        }

                        var sep1 = new Separator();
                        cm.Items.Add(sep1);

                        var followall= new MenuItem();
                        followall.Header = "Follow all relations already loaded";
                        cm.Items.Add(followall);
                        // Each "follow all" action first clears this holder's expansions and then
                        // expands the already loaded relations to the chosen depth, starting from
                        // the widget's position.
                        followall.Click += (s, e3) =>
                            {
                                if (objectholder != null)
                                    objectholder.expandedrelations.Clear();
                                AddAlreadyLoaded(widget,1);
                            };

                        var followall2 = new MenuItem();
                        followall2.Header = "Follow all relations already loaded - 2 levels";
                        cm.Items.Add(followall2);
                        followall2.Click += (s, e3) =>
                        {
                            if (objectholder != null)
                                objectholder.expandedrelations.Clear();
                            AddAlreadyLoaded(widget, 2);
                        };

                        var followall3 = new MenuItem();
                        followall3.Header = "Follow all relations already loaded - 3 levels";
                        cm.Items.Add(followall3);
                        followall3.Click += (s, e3) =>
                        {
                            if (objectholder != null)
                                objectholder.expandedrelations.Clear();
                            AddAlreadyLoaded(widget, 3);
                        };

                        var followall4 = new MenuItem();
                        followall4.Header = "Follow all relations already loaded - 4 levels";
                        cm.Items.Add(followall4);
                        followall4.Click += (s, e3) =>
                        {
                            if (objectholder != null)
                                objectholder.expandedrelations.Clear();
                            AddAlreadyLoaded(widget, 4);
                        };


                        var sep11 = new Separator();
                        cm.Items.Add(sep11);

                        var mi0vm = new MenuItem();
                        mi0vm.Header =
                            new TextBlock()
                            {
                                Text = "ViewModels for " + c.ModeledName + " select to expand",
                                FontWeight = FontWeights.SemiBold,
                                IsEnabled = false
                            };
                        cm.Items.Add(mi0vm);

                        var vmlist = ViewModelDefinitionsInApplication.ViewModelsFromClass(c, EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace() as EcoSpace);
                        foreach (var vmname in vmlist)
                        {
                            var mi = new MenuItem();
                            mi.Header = vmname;
                            cm.Items.Add(mi);
                            mi.IsCheckable = true;

                            // A view model already in expandedvms shows as checked.
                            if (objectholder.expandedvms.Contains(vmname))
                                mi.IsChecked = true;

                            mi.Click += (s, e2) =>
                            {
                                if (objectholder != null)
                                {
                                    bool remove = objectholder.expandedvms.Contains(vmname);
                                    if (remove)//remove
                                    {
                                        // Removing a view model drops every expanded relation that
                                        // was reached through any view-model class, not only this
                                        // one. ToArray takes a snapshot so the dictionary can be
                                        // changed inside the loop.
                                        foreach (var v in objectholder.expandedrelations.ToArray())
                                        {
                                            if (v.Value.VMClassInOrderToReachVars != null)
                                                objectholder.expandedrelations.Remove(v.Key);                                   
                                        }
                                        objectholder.expandedvms.Remove(vmname);
                                        InvalidatedObjects();//one option
                                    }
                                    else if (!remove)
                                    {
                                        //tetragonaround with angle opposite index
                                        var localtetrawidget = widget.Reference as IObject;

                                        // Adds vectors for the view model's association members,
                                        // then records the view-model name so the item shows as
                                        // checked next time.
                                        AddVectorForExpandedVm(widget, objectholder, vmname);
                                        objectholder.expandedvms.Add(vmname);
                                    }
                                }
                            };
                        }

                        var sep12 = new Separator();
                        cm.Items.Add(sep12);
                        //clear expansions
                        var clearall = new MenuItem();
                        clearall.Header = "Clear all expansions";
                        cm.Items.Add(clearall);
                        clearall.Click += (s, e3) =>
                        {
                            // Only expandedrelations is cleared here; expandedvms stays as it is.
                            if (objectholder != null)
                            {
                                objectholder.expandedrelations.Clear();
                                InvalidatedObjects();
                            }
                        };

                        var sep13 = new Separator();
                        cm.Items.Add(sep13);

                        var expressiononhowwegothere = new MenuItem();
                        expressiononhowwegothere.Header = "Expression to get here: " + objectholder.GetExpressionOnHowWeGotHere();
                        cm.Items.Add(expressiononhowwegothere);
                        expressiononhowwegothere.Click += (s, e3) =>
                        {
                            // Exceptions from the clipboard or the message box are ignored, so a
                            // failed copy shows nothing.
                            try
                            {
                                Clipboard.SetText(objectholder.GetExpressionOnHowWeGotHere());
                                MessageBox.Show("Expression added to Clipboard");
                            }
                            catch
                            {
                            }
                        };

                        var sep14 = new Separator();
                        cm.Items.Add(sep14);

                        // The form is used only to build a display grid for the object. Its
                        // content is cleared and the form is closed after the grid has been placed
                        // in the menu as an item header.
                        var taf = new AutoFormWPF();
                        var disp = taf.GetDisplayGrid(e.TetrahedronWidget.Reference as IObject);
                        taf.ModalButtons.Visibility = Visibility.Collapsed;
                        cm.Items.Add(new MenuItem()
                        {
                            Header=new TextBlock()
                            {
                                Text = "ObjectForm for " + c.ModeledName+" "+(e.TetrahedronWidget.Reference as IObject).DefaultStringRepresentation,
                                FontWeight = FontWeights.SemiBold,
                                IsEnabled = false
                            }

                        });
                        taf.Content = null;
                        cm.Items.Add(new MenuItem() { Header=disp});
                        taf.Close();

                        if(cm.Items.Count>0)
                            cm.IsOpen=true;
                    }
        }

        /// <summary>
        /// Runs the expansion through PerformTaskNowIfInAsyncThread and then invalidates once, so
        /// the whole multi-level expansion is shown in a single rebuild.
        /// </summary>
        private void AddAlreadyLoaded(TetrahedronWidget widget, int followloadedlevels)
        {
            EcoServiceHelper.GetAsyncSupportService(_sp).PerformTaskNowIfInAsyncThread(() =>
                {
                    var newobjectholder = widget.RepresentsObjectHolderAndPossibleRelationInstances;
                    AddAlreadyLoadedNoInvalidation(new Point3D(widget.X, widget.Y, widget.Z), newobjectholder, followloadedlevels);
                    InvalidatedObjects();
                });
        }

        private void AddVectorForExpandedVm(TetrahedronWidget widget, ObjectHolderAndPossibleRelationInstances objectholder, string vmname)
        {
            EcoServiceHelper.GetAsyncSupportService(_sp).PerformTaskNowIfInAsyncThread(() =>
            {
                // Builds the named view model rooted at the holder's object and calls
                // EnsureSpanFetch before its members are turned into directions.
                var vmclass = ViewModelHelper.CreateFromViewModel(vmname, EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace() as EcoSpace, objectholder.TheIElement as IObject, true);
                vmclass.ViewModelClass.ViewModel.EnsureSpanFetch();
                AddVectorForExpandedVmMembers(widget,vmclass);

            });
        }

        /// <summary>
        /// Gives each view-model member a slot index/count on the circle, so with 4 members the
        /// second gets 1/4, which is 90 degrees. Only many-associations and non-admin single
        /// associations get a vector, but index still advances for every member.
        /// </summary>
        private void AddVectorForExpandedVmMembers(TetrahedronWidget widget, VMClass vmclass)
        {
            int index = 0;
            foreach (VMAbstractMember item in vmclass.AsDictionary.Values)
            {
                var newtheta = index / (double)vmclass.AsDictionary.Values.Count;

                if (item is VMManyAssociation)
                {
                    AddVectorForExpandedRelation(widget, widget.RepresentsObjectHolderAndPossibleRelationInstances, newtheta, null, item.Name, item.MemberDescriptor, vmclass,0);
                }
                else if (item is VMSingleAssociation)
                {
                    if(!item.IsAdmin)
                        AddVectorForExpandedRelation(widget, widget.RepresentsObjectHolderAndPossibleRelationInstances, newtheta, null, item.Name, item.MemberDescriptor, vmclass,0);
                }
                index++;
            }
        }

        /// <summary>
        /// Adds one direction under the holder and then invalidates so the new row is drawn.
        /// </summary>
        private void AddVectorForExpandedRelation(TetrahedronWidget widget, ObjectHolderAndPossibleRelationInstances objectholder, 
            double factorplaceoncircle, IAssociationEnd ae, string nameOfAEOrVmMember, VMMemberDescriptor member, VMClass vmclass, int followloadedlevels)
        {
            EcoServiceHelper.GetAsyncSupportService(_sp).PerformTaskNowIfInAsyncThread(() =>
            {
                AddVectorNoInvalidation(new Point3D(widget.X, widget.Y, widget.Z), objectholder,  factorplaceoncircle,  ae,  nameOfAEOrVmMember, member, vmclass,followloadedlevels);
                InvalidatedObjects();
            });
        }

        /// <summary>
        /// Adds or replaces one entry in objectholder.expandedrelations without refreshing, so
        /// callers must invalidate afterwards. The direction comes from rotating a unit vector that
        /// is perpendicular to the owner's direction about that direction by 2π times
        /// factorplaceoncircle. Siblings with different factors therefore fan out around the
        /// parent's axis.
        /// </summary>
        public static void AddVectorNoInvalidation(Point3D pointstart, ObjectHolderAndPossibleRelationInstances objectholder, double factorplaceoncircle, IAssociationEnd ae, string nameOfAEOrVmMember, VMMemberDescriptor member, VMClass vmclass,int followloadedlevels)
        {
            var r = new RelationAndDirection() { };

            r.AssociationEnd = ae;

            r.FollowLoadedLevels = followloadedlevels;

            Vector3D vnormal = new Vector3D();
            // Either candidate is perpendicular to the owner's direction (X,Y,Z): (Y,-X,0)·(X,Y,Z)
            // = 0 and (0,-Z,Y)·(X,Y,Z) = 0. For the root (0.577,0.577,0.577), Z<X is false, so the
            // second candidate gives (0,-0.707,0.707) after normalizing.
            if (objectholder.Owner.Angle.Z < objectholder.Owner.Angle.X)
            {
                vnormal.X = objectholder.Owner.Angle.Y;
                vnormal.Y = -objectholder.Owner.Angle.X;
                vnormal.Z = 0;
            }
            else
            {
                vnormal.X = 0;
                vnormal.Y = -objectholder.Owner.Angle.Z;
                vnormal.Z = objectholder.Owner.Angle.Y;
            }
            vnormal.Normalize();

            var theta = 2 * Math.PI * factorplaceoncircle;
            var cosTheta = Math.Cos(theta);
            var sinTheta = Math.Sin(theta);
            var oneMinusCos = 1 - cosTheta;
            Vector3D v = new Vector3D(objectholder.Owner.Angle.X, objectholder.Owner.Angle.Y, objectholder.Owner.Angle.Z);
            // Rodrigues' rotation of vnormal about axis v. Because vnormal is perpendicular to v,
            // the last term is zero. A factor of 0 gives vnormal itself, and a factor of 0.25 (90
            // degrees) gives v × vnormal.
            Vector3D result = vnormal * cosTheta + Vector3D.CrossProduct(v, vnormal) * sinTheta + v * Vector3D.DotProduct(v, vnormal) * oneMinusCos;
            r.Angle = new Point3D(result.X, result.Y, result.Z);

            r.Startpoint = new Point3D(pointstart.X, pointstart.Y, pointstart.Z);

            r.Owner = objectholder;

            // Both branches key the entry by the member name. The view-model branch also stores
            // the descriptor and VMClass, and the view-model toggle in the context menu uses
            // VMClassInOrderToReachVars to find these entries.
            if (member == null)
                r.ExpressionMember = nameOfAEOrVmMember;
            else
            {
                r.ExpressionMember = nameOfAEOrVmMember;
                r.MemberDescriptor = member;
                r.VMClassInOrderToReachVars = vmclass;
            }
            // An existing entry with the same key is removed first, so adding it again replaces it
            // instead of throwing on a duplicate key.
            if (objectholder.expandedrelations.ContainsKey(r.ExpressionMember))
                objectholder.expandedrelations.Remove(r.ExpressionMember);
            objectholder.expandedrelations.Add(r.ExpressionMember, r);
        }
        /// <summary>
        /// Runs on the main thread and builds a complete new widget list from _start before
        /// clearing the control. The old scene therefore stays until the new list is ready.
        /// </summary>
        private void ReCreateTetrahedrons()
        {
            EcoServiceHelper.GetAsyncSupportService(_sp).DispatchTaskToMainThread(() =>
            {
                List<TetrahedronWidget> widgetlist = new List<TetrahedronWidget>();
                DoOneRelationInSpaceAndRecurse(_start, widgetlist);
                TetrahedronsUC.ClearTetrahedronList();
                TetrahedronsUC.AddTetrahedronList(widgetlist);
                TetrahedronsUC.RenderTetrahedronLists();
            });
        }
        /// <summary>
        /// Places the relation's objects in a row along its Angle, two units apart, beginning one
        /// step past Startpoint. For example, Startpoint (0,0,0) and Angle (1,0,0) put three
        /// objects at x = 2, 4 and 6. Each object's expanded relations then start at that object's
        /// position and recurse, so widgetlist collects the whole tree in depth-first order.
        /// </summary>
        static void DoOneRelationInSpaceAndRecurse(RelationAndDirection relationanddirection, List<TetrahedronWidget> widgetlist)
        {
            var currentpoint = relationanddirection.Startpoint;
            var nextpoint = new Point3D();
            nextpoint.X = currentpoint.X + relationanddirection.Angle.X * 2;
            nextpoint.Y = currentpoint.Y + relationanddirection.Angle.Y * 2;
            nextpoint.Z = currentpoint.Z + relationanddirection.Angle.Z * 2;

            foreach (var contentitem in relationanddirection.ContentList.Values)
            {
                var widget = new TetrahedronWidget();
                widget.Color = AutoFormWPF.GetColorBasedOnType(contentitem.TheIElement.UmlType as IClass);

                widgetlist.Add(widget);
                widget.Reference = contentitem.TheIElement;
                widget.RepresentsObjectHolderAndPossibleRelationInstances = contentitem;

                // Stores where the holder was drawn.
                contentitem.LastKnownPoint = nextpoint;

                widget.X = nextpoint.X;
                widget.Y = nextpoint.Y;
                widget.Z = nextpoint.Z;
                nextpoint.X += relationanddirection.Angle.X * 2;
                nextpoint.Y += relationanddirection.Angle.Y * 2;
                nextpoint.Z += relationanddirection.Angle.Z * 2;

                foreach (var item in contentitem.expandedrelations.Values)
                {
                    // Child rows start from the parent widget's position, so moving a parent moves
                    // its whole branch on the next rebuild.
                    item.Startpoint.X = widget.X;
                    item.Startpoint.Y = widget.Y;
                    item.Startpoint.Z = widget.Z;
                    DoOneRelationInSpaceAndRecurse(item, widgetlist);
                }
            }
        }
    }
}
