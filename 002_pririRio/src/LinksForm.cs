/*
 * Dialog that edits where one chosen link is visible. The constructor lists the names of the given
 * elements and selects the first one, which fires the selection handler. That handler rebuilds the
 * views list and the check boxes together. OK compares each check with the link's current hidden
 * state and hides or unhides it per view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using View = Autodesk.Revit.DB.View;

namespace pririRio
{
    /// <summary>
    /// Lists the links; for the picked one, the views where it can be hidden, checked where it is
    /// visible. OK hides or unhides it per view in one Transaction and closes with DialogResult.OK.
    /// </summary>
    public class LinksForm : Form
    {
        private Document doc;
        private List<Element> links;
        /// <summary>
        /// Item i of checkedListBox1 always stands for views[i], because both are rebuilt together
        /// on each pick.
        /// </summary>
        private List<View> views;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private ListBox listBox1;
        private Label label2;
        private CheckedListBox checkedListBox1;
        private Button button1;
        private Button button2;

        public LinksForm(Document doc_, List<Element> links_)
        {
            InitializeComponent();

            doc = doc_;
            links = links_;
            foreach (Element link in links) listBox1.Items.Add(link.Name);
            // Setting the index raises SelectedIndexChanged, so views is filled before OK can be
            // clicked. links must hold at least one element for index 0 to exist.
            listBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// Picking a link refreshes the views and their checks; unapplied checks are dropped.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Element link = links[listBox1.SelectedIndex];
            views = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(v => !v.IsTemplate && link.CanBeHidden(v)).ToList();

            checkedListBox1.Items.Clear();
            // A view starts checked when the link is not hidden in it.
            foreach (View v in views) checkedListBox1.Items.Add(v.Name, !link.IsHidden(v));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Element link = links[listBox1.SelectedIndex];
            List<ElementId> ids = new List<ElementId> { link.Id };

            using (Transaction t = new Transaction(doc))
            {
                t.Start("Link visibility");
                for (int i = 0; i < views.Count; i++)
                {
                    bool visible = checkedListBox1.GetItemChecked(i);
                    // Only views whose check differs from the current state change. For example, a
                    // checked view where the link is hidden gets UnhideElements, while a checked
                    // view where it is already visible is left alone.
                    if (visible && link.IsHidden(views[i])) views[i].UnhideElements(ids);
                    else if (!visible && !link.IsHidden(views[i])) views[i].HideElements(ids);
                }
                t.Commit();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Cancel closes without touching the document, and DialogResult is not set to OK.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            listBox1 = new ListBox();
            label2 = new Label();
            checkedListBox1 = new CheckedListBox();
            button1 = new Button();
            button2 = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 12);
            label1.Name = "label1";
            label1.Size = new Size(60, 13);
            label1.TabIndex = 0;
            label1.Text = "Select the link:";
            // 
            // listBox1
            // 
            listBox1.Location = new Point(18, 32);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(300, 95);
            listBox1.TabIndex = 1;
            listBox1.SelectedIndexChanged += listBox1_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(15, 140);
            label2.Name = "label2";
            label2.Size = new Size(200, 13);
            label2.TabIndex = 2;
            label2.Text = "Check the views where the link is visible:";
            // 
            // checkedListBox1
            // 
            checkedListBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.Location = new Point(18, 160);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new Size(300, 230);
            checkedListBox1.TabIndex = 3;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.Location = new Point(162, 405);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 4;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.Location = new Point(243, 405);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 5;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // LinksForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(336, 440);
            Controls.Add(label1);
            Controls.Add(listBox1);
            Controls.Add(label2);
            Controls.Add(checkedListBox1);
            Controls.Add(button1);
            Controls.Add(button2);
            MinimizeBox = false;
            Name = "LinksForm";
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
