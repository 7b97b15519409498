/*
 * Settings dialog for the Excel export. The constructor shows the assembly version and loads the
 * template path and the auto-fit choice from Settings.Default. Browse fills in the template path,
 * and only OK writes both values back and saves them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using garnoDex;
using lorriLix.Properties;
using Form = System.Windows.Forms.Form;
using TextBox = System.Windows.Forms.TextBox;

namespace lorriLix
{
    public class SettingsForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label5;
        private Label label6;
        private Label label1;
        private TextBox textBox1;
        private Button button3;
        private CheckBox checkBox1;
        private Button button1;
        private Button button2;
        private PictureBox pictureBoxSite;
        private Label labelSite;
        private LinkLabel linkLabelSite;

        public SettingsForm()
        {
            InitializeComponent();

            label5.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
            // An empty box means no template.
            textBox1.Text = Settings.Default.templatePath;
            checkBox1.Checked = Settings.Default.autoFitCol;

            // The form, the logo picture, the site label and the link label are handed to
            // MainFormUtils from garnoDex.
            MainFormUtils utils = new MainFormUtils(this, pictureBoxSite, labelSite, linkLabelSite);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            // The filter accepts .xls, .xlsx and .xlsm files.
            openDialog.Filter = "Excel files (*.xls;*.xlsx;*.xlsm)|*.xls;*.xlsx;*.xlsm";
            // The chosen file only fills the text box; nothing is stored until OK is pressed.
            if (openDialog.ShowDialog() == DialogResult.OK) textBox1.Text = openDialog.FileName;
        }

        /// <summary>
        /// OK saves both choices; Cancel closes the form and keeps the old ones.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Settings.Default.templatePath = textBox1.Text;
            Settings.Default.autoFitCol = checkBox1.Checked;
            // Save persists the user-scoped values, so later reads of Settings.Default, including
            // the next opening of this form, see them.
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
            label5 = new Label();
            label6 = new Label();
            label1 = new Label();
            textBox1 = new TextBox();
            button3 = new Button();
            checkBox1 = new CheckBox();
            button1 = new Button();
            button2 = new Button();
            pictureBoxSite = new PictureBox();
            labelSite = new Label();
            linkLabelSite = new LinkLabel();
            ((System.ComponentModel.ISupportInitialize) pictureBoxSite).BeginInit();
            SuspendLayout();
            // 
            // label5
            // 
            label5.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(15, 10);
            label5.Name = "label5";
            label5.Size = new Size(123, 13);
            label5.TabIndex = 0;
            // 
            // label6
            // 
            label6.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(308, 10);
            label6.Name = "label6";
            label6.Size = new Size(131, 13);
            label6.TabIndex = 1;
            label6.Text = "by Jane Doe";
            label6.TextAlign = ContentAlignment.TopRight;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 40);
            label1.Name = "label1";
            label1.Size = new Size(80, 13);
            label1.TabIndex = 2;
            label1.Text = "Excel template (empty for none):";
            // 
            // textBox1
            // 
            textBox1.Location = new Point(18, 60);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(340, 20);
            textBox1.TabIndex = 3;
            // 
            // button3
            // 
            button3.Location = new Point(364, 58);
            button3.Name = "button3";
            button3.Size = new Size(75, 23);
            button3.TabIndex = 4;
            button3.Text = "Browse...";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(18, 92);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(120, 17);
            checkBox1.TabIndex = 5;
            checkBox1.Text = "Auto-fit columns";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            button1.Location = new Point(18, 130);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 6;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button2
            // 
            button2.Location = new Point(99, 130);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 7;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // pictureBoxSite
            // 
            pictureBoxSite.Cursor = Cursors.Hand;
            pictureBoxSite.Image = Resources.logo230x50;
            pictureBoxSite.Location = new Point(209, 170);
            pictureBoxSite.Name = "pictureBoxSite";
            pictureBoxSite.Size = new Size(230, 50);
            pictureBoxSite.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxSite.TabIndex = 8;
            pictureBoxSite.TabStop = false;
            // 
            // labelSite
            // 
            labelSite.AutoSize = true;
            labelSite.Cursor = Cursors.Hand;
            labelSite.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelSite.Location = new Point(15, 180);
            labelSite.Name = "labelSite";
            labelSite.Size = new Size(121, 17);
            labelSite.TabIndex = 9;
            labelSite.Text = "Get more Revit add-ins";
            // 
            // linkLabelSite
            // 
            linkLabelSite.AutoSize = true;
            linkLabelSite.Cursor = Cursors.Hand;
            linkLabelSite.Location = new Point(15, 200);
            linkLabelSite.Name = "linkLabelSite";
            linkLabelSite.Size = new Size(103, 13);
            linkLabelSite.TabIndex = 10;
            linkLabelSite.TabStop = true;
            linkLabelSite.Text = "http://addins.example";
            // 
            // SettingsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(454, 232);
            Controls.Add(label5);
            Controls.Add(label6);
            Controls.Add(label1);
            Controls.Add(textBox1);
            Controls.Add(button3);
            Controls.Add(checkBox1);
            Controls.Add(button1);
            Controls.Add(button2);
            Controls.Add(pictureBoxSite);
            Controls.Add(labelSite);
            Controls.Add(linkLabelSite);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Export to Excel - Settings / Info";
            ((System.ComponentModel.ISupportInitialize) pictureBoxSite).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
