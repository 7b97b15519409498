/*
 * Settings dialog for three angles in degrees. The constructor copies the stored double values
 * into three up-down boxes as decimals. OK converts them back to double, saves Settings.Default
 * and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixneNex.Properties;
using Form = System.Windows.Forms.Form;

namespace ixneNex
{
    public class SettingsForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label3;
        private NumericUpDown numericUpDown1;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown3;
        private Button button1;
        private Button button2;

        public SettingsForm()
        {
            InitializeComponent();

            // Value throws outside the Minimum and Maximum set in InitializeComponent, so the
            // stored angles must lie between -360 and 360; the defaults 90, -90 and 180 do.
            numericUpDown1.Value = (decimal) Settings.Default.angle1;
            numericUpDown2.Value = (decimal) Settings.Default.angle2;
            numericUpDown3.Value = (decimal) Settings.Default.angle3;
        }

        /// <summary>
        /// OK saves the three angles; Cancel closes the form and keeps the old ones.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The boxes show one decimal place, so a box showing 45.5 is stored as the double
            // 45.5.
            Settings.Default.angle1 = decimal.ToDouble(numericUpDown1.Value);
            Settings.Default.angle2 = decimal.ToDouble(numericUpDown2.Value);
            Settings.Default.angle3 = decimal.ToDouble(numericUpDown3.Value);
            // Save persists the user-scoped angles for later sessions.
            Settings.Default.Save();
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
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
            label2 = new Label();
            label3 = new Label();
            numericUpDown1 = new NumericUpDown();
            numericUpDown2 = new NumericUpDown();
            numericUpDown3 = new NumericUpDown();
            button1 = new Button();
            button2 = new Button();
            ((System.ComponentModel.ISupportInitialize) numericUpDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown2).BeginInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown3).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 22);
            label1.Name = "label1";
            label1.Size = new Size(140, 13);
            label1.TabIndex = 0;
            label1.Text = "SoldeRo shortcut 1 angle (degrees):";
            // 
            // numericUpDown1
            // 
            numericUpDown1.DecimalPlaces = 1;
            numericUpDown1.Location = new Point(200, 20);
            numericUpDown1.Maximum = 360;
            numericUpDown1.Minimum = -360;
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(70, 20);
            numericUpDown1.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(15, 52);
            label2.Name = "label2";
            label2.Size = new Size(140, 13);
            label2.TabIndex = 2;
            label2.Text = "SoldeRo shortcut 2 angle (degrees):";
            // 
            // numericUpDown2
            // 
            numericUpDown2.DecimalPlaces = 1;
            numericUpDown2.Location = new Point(200, 50);
            numericUpDown2.Maximum = 360;
            numericUpDown2.Minimum = -360;
            numericUpDown2.Name = "numericUpDown2";
            numericUpDown2.Size = new Size(70, 20);
            numericUpDown2.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(15, 82);
            label3.Name = "label3";
            label3.Size = new Size(140, 13);
            label3.TabIndex = 4;
            label3.Text = "SoldeRo shortcut 3 angle (degrees):";
            // 
            // numericUpDown3
            // 
            numericUpDown3.DecimalPlaces = 1;
            numericUpDown3.Location = new Point(200, 80);
            numericUpDown3.Maximum = 360;
            numericUpDown3.Minimum = -360;
            numericUpDown3.Name = "numericUpDown3";
            numericUpDown3.Size = new Size(70, 20);
            numericUpDown3.TabIndex = 5;
            // 
            // button1
            // 
            button1.Location = new Point(114, 115);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 6;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button2
            // 
            button2.Location = new Point(195, 115);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 7;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // SettingsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(290, 152);
            Controls.Add(label1);
            Controls.Add(numericUpDown1);
            Controls.Add(label2);
            Controls.Add(numericUpDown2);
            Controls.Add(label3);
            Controls.Add(numericUpDown3);
            Controls.Add(button1);
            Controls.Add(button2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SoldeRo settings";
            ((System.ComponentModel.ISupportInitialize) numericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown2).EndInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
