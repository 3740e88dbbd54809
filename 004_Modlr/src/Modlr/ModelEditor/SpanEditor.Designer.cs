using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Eco.Handles;
using Eco.Services;
using Eco.WPF;

namespace Modlr.ModelEditor
{
    partial class SpanEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Eco.Handles.OclColumn oclColumn1 = new Eco.Handles.OclColumn();
            Eco.Handles.OclColumn oclColumn2 = new Eco.Handles.OclColumn();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpanEditor));
            this.rhRoot = new Eco.Handles.ReferenceHandle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbCateg = new System.Windows.Forms.CheckBox();
            this.buttonActionCrossRef = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonActions = new System.Windows.Forms.Button();
            this.buttonNewSpan = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.ehSpan = new Eco.Handles.ExpressionHandle();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.rhRoot)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ehSpan)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rhRoot
            // 
            this.rhRoot.AddDefaultPropertiesSkipDelayedFetch = false;
            this.rhRoot.AddDefaultPropertiesSkipDerived = false;
            this.rhRoot.EcoSpaceTypeName = "ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams";
            this.rhRoot.FilterPredicateCallback = null;
            this.rhRoot.RefName = null;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.cbCateg);
            this.panel1.Controls.Add(this.buttonActionCrossRef);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.buttonActions);
            this.panel1.Controls.Add(this.buttonNewSpan);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(971, 31);
            this.panel1.TabIndex = 1;
            // 
            // cbCateg
            // 
            this.cbCateg.AutoSize = true;
            this.cbCateg.Checked = true;
            this.cbCateg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCateg.Location = new System.Drawing.Point(491, 6);
            this.cbCateg.Name = "cbCateg";
            this.cbCateg.Size = new System.Drawing.Size(54, 17);
            this.cbCateg.TabIndex = 7;
            this.cbCateg.Text = "Categ";
            this.cbCateg.UseVisualStyleBackColor = true;
            this.cbCateg.CheckedChanged += new System.EventHandler(this.cbCateg_CheckedChanged);
            // 
            // buttonActionCrossRef
            // 
            this.buttonActionCrossRef.Location = new System.Drawing.Point(860, 2);
            this.buttonActionCrossRef.Name = "buttonActionCrossRef";
            this.buttonActionCrossRef.Size = new System.Drawing.Size(99, 23);
            this.buttonActionCrossRef.TabIndex = 6;
            this.buttonActionCrossRef.Text = "Action CrossRef";
            this.buttonActionCrossRef.UseVisualStyleBackColor = true;
            this.buttonActionCrossRef.Click += new System.EventHandler(this.buttonActionCrossRef_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(755, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(99, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "New Editor";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonActions
            // 
            this.buttonActions.Location = new System.Drawing.Point(650, 2);
            this.buttonActions.Name = "buttonActions";
            this.buttonActions.Size = new System.Drawing.Size(99, 23);
            this.buttonActions.TabIndex = 4;
            this.buttonActions.Text = "Action definitions";
            this.buttonActions.UseVisualStyleBackColor = true;
            this.buttonActions.Click += new System.EventHandler(this.buttonActions_Click);
            // 
            // buttonNewSpan
            // 
            this.buttonNewSpan.Location = new System.Drawing.Point(545, 2);
            this.buttonNewSpan.Name = "buttonNewSpan";
            this.buttonNewSpan.Size = new System.Drawing.Size(99, 23);
            this.buttonNewSpan.TabIndex = 2;
            this.buttonNewSpan.Text = "Add ViewModel";
            this.buttonNewSpan.UseVisualStyleBackColor = true;
            this.buttonNewSpan.Click += new System.EventHandler(this.buttonNewSpan_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "ViewModel under edit:";
            // 
            // comboBox1
            // 
            this.comboBox1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBox1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBox1.DataSource = this.ehSpan;
            this.comboBox1.DisplayMember = "DisplayNameWithCateg";
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(122, 4);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(363, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // ehSpan
            // 
            this.ehSpan.AddDefaultProperties = false;
            this.ehSpan.AddDefaultPropertiesSkipDelayedFetch = false;
            this.ehSpan.AddDefaultPropertiesSkipDerived = false;
            this.ehSpan.AddSelfColumn = true;
            oclColumn1.Expression = "self.PresentationName+\' : \'+self.Class.Name";
            oclColumn1.Name = "DisplayNameWithCateg";
            oclColumn1.TypeName = "n/a";
            oclColumn2.Expression = "self.Name+\' : \'+self.Class.Name";
            oclColumn2.Name = "DisplayNameNoCateg";
            oclColumn2.TypeName = "n/a";
            this.ehSpan.Columns.AddRange(new Eco.Handles.AbstractColumn[] {
            oclColumn1,
            oclColumn2});
            this.ehSpan.Expression = "Span.allInstances->orderby(x|x.PresentationName)";
            this.ehSpan.FilterPredicateCallback = null;
            this.ehSpan.RefName = null;
            this.ehSpan.RootHandle = this.rhRoot;
            // 
            // elementHost1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.elementHost1, 2);
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(3, 40);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(971, 513);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost";
            this.elementHost1.Child = null;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this.elementHost1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(977, 576);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // SpanEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(977, 576);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SpanEditor";
            this.Text = "ViewModel editor";
            this.Activated += new System.EventHandler(this.SpanEditor_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpanEditor_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SpanEditor_FormClosed);
            this.Load += new System.EventHandler(this.SpanEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rhRoot)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ehSpan)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Eco.Handles.ReferenceHandle rhRoot;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Label label1;
        private ComboBox comboBox1;
        private ExpressionHandle ehSpan;
        private Button buttonNewSpan;
        private Button buttonActions;
        private Button button1;
        private Button buttonActionCrossRef;
        private CheckBox cbCateg;

    }
}
