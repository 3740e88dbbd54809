/*
 * Displays model content in a Windows Forms window through an ElementHost. One constructor fills
 * the host with a Grid painted by the diagram's image brush. The other fills it with a
 * WPFClassViewer that renders the class found by id in the current Eco space. In the class view,
 * clicking a cross-reference that points to a diagram swaps the host's child for that diagram's
 * image. Resize events pass the host's current size to the class viewer so it can lay out again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using TelmeVan;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Size = System.Windows.Size;

namespace Eco.Modlr.ModelEditor.Diagrams {
	public class ModelAccessForm : System.Windows.Forms.Form {
		private global::Modlr.ClassRender.WPFClassViewer _WPFClassViewer;
		private System.Windows.Forms.Integration.ElementHost elementHost1;
		/// <summary>
		/// RuntimeName of the displayed class; it is set only when the class is found.
		/// </summary>
		private string _classname;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ModelAccessForm(AbstractDiagram diag) {
			DoubleBuffered = true;
			SuspendLayout();
			InitializeComponent();

			Grid g = new Grid();
			g.Background = global::Modlr.Logic.ModlrLogic.GetImageBrushForDiagram(diag);
			elementHost1.Child = g;
			// In this mode _WPFClassViewer stays null, so the Resize handler does nothing.
			Resize += ModelAccessForm_Resize;
			g.HorizontalAlignment = HorizontalAlignment.Stretch;
			g.VerticalAlignment = VerticalAlignment.Stretch;
			g.Margin = new Thickness(20);
			ResumeLayout();

		}


		public ModelAccessForm(Eco.UmlRt.IClass iclass) {
			DoubleBuffered = true;
			SuspendLayout();
			InitializeComponent();

			_WPFClassViewer = new global::Modlr.ClassRender.WPFClassViewer();
			elementHost1.Child = _WPFClassViewer;

			// The toolbar buttons are updated and the toolbar is then hidden, leaving only the
			// class rendering.
			_WPFClassViewer.ModlrToolbuttons.UpdateButtons();
			_WPFClassViewer.HideToolbar();
			_WPFClassViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
			_WPFClassViewer.VerticalAlignment = VerticalAlignment.Stretch;
			_WPFClassViewer.ScrollViewer.HorizontalAlignment = HorizontalAlignment.Stretch;
			_WPFClassViewer.ScrollViewer.VerticalAlignment = VerticalAlignment.Stretch;
			_WPFClassViewer.ScrollViewer.VerticalContentAlignment = VerticalAlignment.Stretch;
			_WPFClassViewer.ScrollViewer.HorizontalContentAlignment = HorizontalAlignment.Stretch;

			ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams space = global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace();
			if (iclass != null) {
				// The interface class is mapped to its model-layer counterpart by Id. If either
				// one is null, the viewer stays empty and no link handler is attached.
				Eco.ModelLayer.Class foundClass = global::Modlr.Logic.ModlrLogic.FindClassFromId(space, iclass.Id);
				if (foundClass != null) {
					_classname = foundClass.RuntimeName;
					// The initial size is the host's size at this point, which comes from the
					// designer values set in InitializeComponent.
					_WPFClassViewer.Update(space, foundClass.AsIObject(), elementHost1.Width, elementHost1.Height, false);
					_WPFClassViewer.ModlrClassRender.OnCrossRefLinkClick += ModlrClassRender_OnCrossRefLinkClick;
				}
			}
			ResumeLayout();
			Resize += ModelAccessForm_Resize;
		}

		private void ModlrClassRender_OnCrossRefLinkClick(object sender, global::Modlr.ClassRender.ModlrClassRender.OnCrossRefLinkClickEventArgs e) {
			// Only diagram targets are handled; any other clicked item leaves the class view in
			// place.
			if (e.Clicked is AbstractDiagram) {
				Grid g = new Grid { Background = global::Modlr.Logic.ModlrLogic.GetImageBrushForDiagram(e.Clicked as AbstractDiagram) };
				elementHost1.Child = g;
			}
		}

		private void ModelAccessForm_Resize(object sender, EventArgs e) {
			if (_WPFClassViewer != null)
				_WPFClassViewer.Invalidate(new Size(elementHost1.Width, elementHost1.Height));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelAccessForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.AutoSize = true;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(575, 381);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // ModelAccessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 381);
            this.Controls.Add(this.elementHost1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ModelAccessForm";
            this.Text = "ModelAccessForm";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
