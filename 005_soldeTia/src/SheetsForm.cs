/*
 * Shows the given sheets as checkable rows and hands back the ones the user ticked. The
 * constructor adds one row per sheet in list order, and CheckedSheets turns each checked row index
 * back into the sheet at that index, so the sheets list and the rows must stay in the same order
 * and length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;

namespace soldeTia
{
    /// <summary>
    /// Lists the sheets as "number - name", each with a check box. OK closes with DialogResult.OK
    /// and the checked sheets in CheckedSheets; Cancel closes without.
    /// </summary>
    public class SheetsForm : Form
    {
        private List<ViewSheet> sheets;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private CheckedListBox checkedListBox1;
        private Button button1;
        private Button button2;

        public SheetsForm(List<ViewSheet> sheets_)
        {
            InitializeComponent();

            sheets = sheets_;
            foreach (ViewSheet sheet in sheets)
                checkedListBox1.Items.Add(sheet.SheetNumber + " - " + sheet.Name);
        }

        public List<ViewSheet> CheckedSheets
        {
            get { return checkedListBox1.CheckedIndices.Cast<int>().Select(i => sheets[i]).ToList(); }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Closing without setting DialogResult leaves it at Cancel when the form was opened
            // with ShowDialog, so the caller doesn't see OK.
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
            label1.Size = new Size(200, 13);
            label1.TabIndex = 0;
            label1.Text = "Check the sheets on which to replicate it:";
            // 
            // checkedListBox1
            // 
            checkedListBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.Location = new Point(18, 32);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new Size(300, 260);
            checkedListBox1.TabIndex = 1;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.Location = new Point(162, 305);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 2;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button2.Location = new Point(243, 305);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // SheetsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(336, 340);
            Controls.Add(label1);
            Controls.Add(checkedListBox1);
            Controls.Add(button1);
            Controls.Add(button2);
            MinimizeBox = false;
            Name = "SheetsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Replicate on Sheets";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
