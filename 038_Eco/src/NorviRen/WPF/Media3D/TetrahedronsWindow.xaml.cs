/*
 * Hosts the tetrahedron control together with an editable list of expression rows, each holding
 * OCL for a source list, X, Y, Z and an optional color. Edit buttons open an OCL editor for one
 * field of a row, typed by the element class of the row's list. Draw evaluates every row on a
 * background task, filling each row's widget list under its lock. It then switches to the main
 * thread to register the active rows' lists with the control and render them. Double-clicking a
 * tetrahedron opens an auto form for the object it was built from.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.WPF;

namespace NorviRen.WPF.Media3D
{
	/// <summary>
	/// Interaction logic for TetrahedronsWindow.xaml
	/// </summary>
	public partial class TetrahedronsWindow : Window
	{
		// Members
		private IEcoServiceProvider _sp;
		/// <summary>
		/// Bound to the ListBox as its items source; it starts with one active row.
		/// </summary>
		ObservableCollection<TetrahedronExpression> _list;
		
		public TetrahedronsWindow(IEcoServiceProvider sp)
		{
			this.InitializeComponent();
			_sp = sp;
			this.Width = 800;
			this.Height = 450;
			_list = new ObservableCollection<TetrahedronExpression>();
			_list.Add(new TetrahedronExpression() { Active = true });
			ListBox.ItemsSource = _list;

			// Only double-clicks are handled here; the control's right-click event has no
			// subscriber in this window.
			this.TetrahedronsUC.OnDoubleClickTetrahedron += new EventHandler<TetrahedronEventArgs>(TetrahedronsUC_OnDoubleClickTetrahedron);
			this.Title = "NorviRen Tetrahedrons";
		}

		void TetrahedronsUC_OnDoubleClickTetrahedron(object sender, TetrahedronEventArgs e)
		{
			if (e.TetrahedronWidget == null) return;
			// Reference holds the source object set during Draw; anything that is not an IObject
			// is ignored.
			if (!(e.TetrahedronWidget.Reference is IObject)) return;
			AutoFormWPF.FactoryShow(e.TetrahedronWidget.Reference as IObject);
		}

		private void ButtonAddExpression_Click(object sender, RoutedEventArgs e)
		{
			_list.Add(new TetrahedronExpression());
		}

		private void Button_EditOcl(object sender, RoutedEventArgs e)
		{
			if (sender is Button)
			{
				// Each row's buttons share this handler: the button's DataContext is the row, and
				// its Tag names the field to edit.
				TetrahedronExpression te = (sender as Button).DataContext as TetrahedronExpression;
				if (te == null)
					return;

				DefaultEcoSpace es = _sp.GetEcoSpaceService() as DefaultEcoSpace;
				IClassifier doubleType = es.TypeSystem.GetClassifierByType(typeof(double));
				IClassifier stringType = es.TypeSystem.GetClassifierByType(typeof(string));

				// The list expression's type, computed without a context object, supplies the
				// editor's context class. That class is the element type when the list expression
				// is a collection of class instances, and null otherwise.
				IClassifier exprType = _sp.GetOclTypeService().ExpressionType(te.ListExpression, null, false);

				IClass listType = null;
				if (exprType is ICollectionType)
				{
					var virt = (exprType as ICollectionType).ElementType;
					listType = virt as IClass;
				}

				var feDataStructure = new OCLEditorWPF();
				string whatWasClicked = (sender as Button).Tag as string;
				// X, Y and Z are edited as double expressions, C as a string expression, and L
				// with no result type; any other Tag does nothing. A field changes only when the
				// dialog is confirmed.
				if (whatWasClicked == "X")
				{
					feDataStructure.Init(es, listType, OclEditorKind.ocl, te.X, null, doubleType);
					if (feDataStructure.ShowDialog().Value)
					{
						te.X = feDataStructure.GetUpdatedExpression();
					}
				}
				else if (whatWasClicked == "Y")
				{
					feDataStructure.Init(es, listType, OclEditorKind.ocl, te.Y, null, doubleType);
					if (feDataStructure.ShowDialog().Value)
					{
						te.Y = feDataStructure.GetUpdatedExpression(); 
					}
				}
				else if (whatWasClicked == "Z")
				{
					feDataStructure.Init(es, listType, OclEditorKind.ocl, te.Z, null, doubleType);
					if (feDataStructure.ShowDialog().Value)
					{
						te.Z = feDataStructure.GetUpdatedExpression(); 
					}
				}
				else if (whatWasClicked == "L")
				{
					feDataStructure.Init(es, listType, OclEditorKind.ocl, te.ListExpression, null);
					if (feDataStructure.ShowDialog().Value)
					{
						te.ListExpression = feDataStructure.GetUpdatedExpression();
					}
				}
				else if (whatWasClicked == "C")
				{
					feDataStructure.Init(es, listType, OclEditorKind.ocl, te.ColorExpression, null, stringType);
					if (feDataStructure.ShowDialog().Value)
					{
						te.ColorExpression = feDataStructure.GetUpdatedExpression();
					}
				}
			}
		}


		private void ButtonDraw_Click(object sender, RoutedEventArgs e)
		{
			if (CheckOkExpressions())
			{
				// A copy, so rows added while the task runs do not alter the collection it
				// enumerates. Widget lists are created here first, so each row already has the
				// lock object that the control also takes.
				var snapshot = new List<TetrahedronExpression>(_list);
				foreach (TetrahedronExpression te in snapshot)
					if (te.Widgetlist == null)
						te.Widgetlist = new List<TetrahedronWidget>();
				_sp.GetAsyncSupportService()
				   .PerformTaskAsync(()=>
				                     	{
				                     		foreach (TetrahedronExpression te in snapshot)
				                     		{
				                     			if (te.Widgetlist == null)
				                     				te.Widgetlist = new List<TetrahedronWidget>();
				                     			// Same lock as
				                     			// Tetrahedrons3DUC.RenderTetrahedronLists, which
				                     			// keeps a render from reading this list while it is
				                     			// cleared and refilled.
				                     			lock (te.Widgetlist)
				                     			{
				                     				// Inactive rows are emptied too, and they are also
				                     				// left out at registration below.
				                     				te.Widgetlist.Clear();
				 
				                     				if (te.Active)
				                     				{
				                     					try
				                     					{
				                     						var os = _sp.GetOclService();
				                     						// Evaluated with no context object. If the result is
				                     						// not an IObjectList, the loop throws and the catch
				                     						// abandons this row.
				                     						var sourceList = os.Evaluate(null, te.ListExpression) as IObjectList;
				                     						foreach (IObjectInstance o1 in sourceList)
				                     						{
				                     							var tetra = new TetrahedronWidget();
				                     							object ox = os.Evaluate(o1, te.X).AsObject;
				                     							object oy = os.Evaluate(o1, te.Y).AsObject;
				                     							object oz = os.Evaluate(o1, te.Z).AsObject;
				                     							tetra.X = System.Convert.ToDouble(ox);
				                     							tetra.Y = System.Convert.ToDouble(oy);
				                     							tetra.Z = System.Convert.ToDouble(oz);

				                     							// Without a color expression, the color comes from
				                     							// the object's UML class.
				                     							if (!string.IsNullOrEmpty(te.ColorExpression))
				                     								tetra.Color = Tetrahedrons3DUC.StringToColor(os.Evaluate(o1, te.ColorExpression).GetValue<string>());
				                     							else
				                     								tetra.Color = AutoFormWPF.GetColorBasedOnType(o1.UmlClass);
				                     							

				                     							te.Widgetlist.Add(tetra);
				                     							tetra.Reference = o1;
				                     						}
				                     					}
				                     					catch (Exception)
				                     					{
				                     						// Any failure skips the rest of this row but keeps
				                     						// the widgets added before it; later rows are still
				                     						// evaluated.
				                     						continue;
				                     					}
				                     				}
				                     			}
				                     		}
				                     		// Registration and rendering change WPF elements, so
				                     		// they run on the main thread after every row has been
				                     		// evaluated.
				                     		_sp.GetAsyncSupportService()
				                     			.DispatchTaskToMainThread( () =>
				                     				{
				                     					this.TetrahedronsUC.ClearTetrahedronList();
															// Enumerates the live collection rather than the
															// snapshot, reading Active again; rows without a
															// widget list are skipped.
															foreach (TetrahedronExpression te in _list)
				                     						{
				                     							if (te.Active && te.Widgetlist != null)
				                     							{
				                     								this.TetrahedronsUC.AddTetrahedronList(te.Widgetlist);
				                     							}
				                     						}
				                     						this.TetrahedronsUC.RenderTetrahedronLists();
				                     				});
				                     	});
			}
		}

		private bool CheckOkExpressions()
		{
			return true;
		}
	}
}
