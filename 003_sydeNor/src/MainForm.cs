/*
 * Builds size variants of the text label selected in the Revit Family Editor, driven by a Windows
 * Forms dialog. The constructor checks the document and selection, works out base name prefixes
 * from the current family type and text type, and puts the source size in row 0 of grid dg1 in
 * bold. The Add buttons and direct size edits add or change rows, while the prefix boxes and radio
 * buttons rebuild or unlock the name columns. button1_Click then runs one transaction that copies
 * the label for each extra row, gives each copy its own text type and family type, and ties each
 * label's visibility to a Yes/No parameter so that each family type shows only its own label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using garnoDex;
using sydeNor.Properties;
using Settings = sydeNor.Properties.Settings;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Binding = System.Windows.Forms.Binding;
using Form = System.Windows.Forms.Form;
using TextBox = System.Windows.Forms.TextBox;

namespace sydeNor
{
    /// <summary>
    /// Grid columns are reached by index: 0 is the family type name, 1 the text type name, 2 the
    /// size in display units stored as text, and 3 the remove icon. The source row is recognised
    /// only because its DefaultCellStyle is the sourceStyle instance.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Background colour given to a name column while it is read-only in prefix mode.
        /// </summary>
        private Color disabledColor;
        private string appName = "ObdeVex";
        /// <summary>
        /// button1_Click looks up each Yes/No visibility parameter as this prefix plus a family
        /// type name. Its final pass also treats every parameter whose name starts with this prefix
        /// as one of those switches.
        /// </summary>
        private string paramPrefix = "VISIBILITY_";
        private UIDocument uidoc;
        private Document doc;
        private FamilyManager fManager;
        /// <summary>
        /// Text put before the size in column 1. The constructor sets it and textBox2 replaces it
        /// whenever that box changes.
        /// </summary>
        private string baseTextTypeName;
        private string baseFamilyTypeName;
        private double baseSize;
        /// <summary>
        /// Compared by reference to mark the source row, which can't be removed, gets no hover
        /// colour and is renamed in place rather than copied.
        /// </summary>
        private DataGridViewCellStyle sourceStyle;
        /// <summary>
        /// Column 2 text saved by CellBeginEdit so that CellEndEdit can restore it when the new
        /// value is rejected.
        /// </summary>
        private string oldCellValue;
        private TextElement textElem;
        private ElementId selId;
        private TextElementType textType;
        /// <summary>
        /// unitSuffix ends generated names and numFormat formats the sizes, for example " mm" with
        /// "0.0", or an inch mark with "0.00".
        /// </summary>
        private string unitSuffix;
        private string numFormat;
        private bool isInches;

        /// <summary>
        /// Unit used to convert grid sizes to and from Revit internal units. It is only ever
        /// millimetres or decimal inches.
        /// </summary>
        private DisplayUnitType dut;

        private System.ComponentModel.IContainer components = null;
        private Label label6;
        private Label label5;
        private LinkLabel linkLabelSite;
        private Label labelSite;
        private PictureBox pictureBoxSite;
        private Button button1;
        private DataGridView dg1;
        private Button button2;
        private Label label1;
        private GroupBox groupBox1;
        private Label label8;
        private NumericUpDown numericUpDown2;
        private Label label9;
        private Label label10;
        private Button button4;
        private Label label3;
        private NumericUpDown numericUpDown1;
        private Label label2;
        private TextBox textBox1;
        private TextBox textBox2;
        private GroupBox groupBox2;
        private RadioButton radioButton2;
        private Label label13;
        private RadioButton radioButton1;
        private GroupBox groupBox3;
        private Label label11;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private Label label7;
        private Label label12;
        private DataGridViewTextBoxColumn FamilyTypeName;
        private DataGridViewTextBoxColumn TextTypeName;
        private DataGridViewTextBoxColumn TextSize;
        private DataGridViewImageColumn RemoveButton;

        public MainForm(UIDocument uidoc_)
        {
            InitializeComponent();

            disabledColor = Color.FromArgb(235, 235, 235);

            uidoc = uidoc_;
            doc = uidoc.Document;

            // Metric length units all map to millimetres, and any other display unit, feet and
            // inches for example, maps to decimal inches. A project shown in metres therefore
            // still lists its sizes in mm.
            DisplayUnitType ut = doc.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            switch (ut)
            {
                case DisplayUnitType.DUT_MILLIMETERS:
                case DisplayUnitType.DUT_METERS:
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                case DisplayUnitType.DUT_CENTIMETERS:
                case DisplayUnitType.DUT_DECIMETERS:
                    dut = DisplayUnitType.DUT_MILLIMETERS;
                    isInches = false;
                    break;

                default:
                    dut = DisplayUnitType.DUT_DECIMAL_INCHES;
                    isInches = true;
                    break;
            }

            // Inch mode needs two decimals and a 0.01 floor. The 0.02 default steps go into the
            // settings that the step boxes are bound to, which replaces the metric values set by
            // InitializeComponent.
            if (isInches)
            {
                unitSuffix = "\"";
                numFormat = "0.00";
                label3.Text = "in";
                label8.Text = "in";
                numericUpDown1.Minimum = 0.01M;
                numericUpDown1.DecimalPlaces = 2;
                numericUpDown1.Increment = 0.01M;
                Settings.Default.step1 = 0.02M;
                numericUpDown2.Minimum = 0.01M;
                numericUpDown2.DecimalPlaces = 2;
                numericUpDown2.Increment = 0.01M;
                Settings.Default.step2 = 0.02M;
                // Replaces the mm header set by InitializeComponent.
                dg1.Columns[2].HeaderText = "Text Size (in)";
            }
            else
            {
                // Metric mode keeps the designer's single decimal, with a 0.1 minimum and
                // increment for the step boxes.
                unitSuffix = " mm";
                Settings.Default.step1 = 0.5M;
                Settings.Default.step2 = 0.5M;
                numFormat = "0.0";
            }

            oldCellValue = "";

            MainFormUtils utils = new MainFormUtils(this, pictureBoxSite, labelSite, linkLabelSite);

            // check if file is family
            if (!doc.IsFamilyDocument)
            {
                MessageBox.Show("This tool is meant to be used in the Family Editor.", appName + " - Error");
                // Closing is put off until the Load event, so when the form is shown it closes
                // again at once and the grid is never set up.
                Load += (s, e) => Close();
                return;
            }

            // check if at least one text el is selected
            if (uidoc.Selection.GetElementIds().Count == 0)
            {
                MessageBox.Show("Please select the desired label before starting the plug-in.",
                    appName + " - Error");
                Load += (s, e) => Close();
                return;
            }

            // Only the first selected element is used. If it is not a TextElement the dialog
            // closes, even when other selected elements are labels.
            selId = uidoc.Selection.GetElementIds().First();
            if (doc.GetElement(selId) is TextElement)
                textElem = doc.GetElement(selId) as TextElement;
            else
            {
                MessageBox.Show("Please select the desired label before starting the plug-in.",
                    appName + " Error");
                Load += (s, e) => Close();
                return;
            }

            textType = textElem.Symbol;

            fManager = doc.FamilyManager;

            textBox1.Text = @"new";

            try
            {
                // Names one character long or shorter give an empty prefix. Otherwise the prefix
                // is the text before the first digit, so "Type 2.5 mm" gives "Type ", and a name
                // with no digit is kept whole with a space added, so "Standard" gives "Standard ".
                if (fManager.CurrentType.Name.Count() > 1)
                {
                    if (fManager.CurrentType.Name.IndexOfAny("0123456789".ToCharArray()) == -1)
                        baseFamilyTypeName = fManager.CurrentType.Name + " ";
                    else
                        baseFamilyTypeName = fManager.CurrentType.Name.Substring(0,
                            fManager.CurrentType.Name.IndexOfAny("0123456789".ToCharArray()));
                }
                else
                {
                    baseFamilyTypeName = "";
                }
            }
            catch
            {
                baseFamilyTypeName = "";
            }

            textBox2.Text = @"new";

            // The text type prefix follows the same digit rule, so "Label 3.5mm" gives "Label ".
            if (textType.Name.IndexOfAny("0123456789".ToCharArray()) == -1)
                baseTextTypeName = textType.Name + " ";
            else
                baseTextTypeName = textType.Name.Substring(0, textType.Name.IndexOfAny("0123456789".ToCharArray()));

            baseSize = textType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();

            // Row 0 holds the source size converted from internal feet, so a 2.5 mm text type
            // shows "2.5". Its name cells start out empty and are filled when textBox1 and
            // textBox2 are set further down, because their TextChanged handlers rebuild every row.
            dg1.Rows.Add();
            dg1.Rows[0].Cells[2].Value =
                UnitUtils.ConvertFromInternalUnits(
                        textType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble(), dut)
                    .ToString(numFormat);
            sourceStyle = new DataGridViewCellStyle();
            sourceStyle.Font = new Font(dg1.Font, FontStyle.Bold);
            // A null NullValue keeps the image column from showing a default picture, so the
            // source row has no remove icon.
            sourceStyle.NullValue = null;
            dg1.Rows[0].DefaultCellStyle = sourceStyle;
            dg1.Rows[0].Cells[3].Value = null;

            textBox1.Text = baseFamilyTypeName;
            textBox2.Text = baseTextTypeName;

            // Checking radioButton1 and radioButton3 unchecks radioButton2 and radioButton4, which
            // the designer had checked. That fires their handlers, which lock both name columns
            // and rebuild the names, so the dialog opens in prefix mode.
            radioButton1.Checked = true;
            radioButton2.Checked = false;
            radioButton3.Checked = true;
            radioButton4.Checked = false;
        }

        /// <summary>
        /// Parses each row's column 2 text and returns the index of the first row within 0.0001 of
        /// size, or -1 if none is that close.
        /// </summary>
        private int CheckSizeExists(double size)
        {
            foreach (DataGridViewRow r in dg1.Rows)
            {
                if (Math.Abs(double.Parse(r.Cells[2].Value.ToString()) - size) < 0.0001) return r.Index;
            }

            return -1;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // A row count of one or less means only the source row exists.
            if (dg1.RowCount <= 1)
            {
                MessageBox.Show("Please add at least one new text size beforehand.", appName + " - Error");
            }
            else
            {
                using (Transaction t = new Transaction(doc))
                {
                    // Used inside the loop to reuse an existing text type with the row's name
                    // instead of duplicating one.
                    var tTypes = new FilteredElementCollector(doc).OfClass(typeof(TextElementType));

                    t.Start("Multize Tags plug-in");

                    // A family with no types gets one here, so there is a current type to remember
                    // and restore.
                    if (fManager.CurrentType == null)
                    {
                        fManager.NewType("myNewType");
                    }

                    // Rows for new sizes switch the current type, and this type is restored for
                    // the source row and after the loop.
                    FamilyType oldCurrentType = fManager.CurrentType;

                    List<FamilyParameter> famparams = new List<FamilyParameter>();

                    foreach (DataGridViewRow r in dg1.Rows)
                    {
                        // Each non-source row copies the selected label at zero offset, so every
                        // copy sits on top of the original and only the visibility parameters
                        // decide which one shows.
                        if (r.DefaultCellStyle != sourceStyle)
                        {
                            Element duplicatedLabel = doc.GetElement(ElementTransformUtils
                                .CopyElement(doc, selId, XYZ.Zero).First());

                            ElementType duplTextType = null;
                            bool textTypeExists = false;

                            foreach (Element rt in tTypes)
                            {
                                if (rt.Name == r.Cells[1].Value.ToString())
                                {
                                    duplTextType = rt as ElementType;
                                    textTypeExists = true;
                                    break;
                                }
                            }

                            // A new text type is duplicated from the source type, so it keeps the
                            // source's other settings. Its size is then set from column 2
                            // converted to internal units, for example "3.5" mm becomes 3.5/304.8
                            // ft.
                            if (!textTypeExists)
                                duplTextType = textType.Duplicate(r.Cells[1].Value.ToString());

                            duplTextType.get_Parameter(BuiltInParameter.TEXT_SIZE)
                                .Set(UnitUtils.ConvertToInternalUnits(double.Parse(r.Cells[2].Value.ToString()), dut));

                            duplicatedLabel.ChangeTypeId(duplTextType.Id);

                            bool currentTypeAlreadyExists = false;

                            // The family type is found by its column 0 name and made current, or
                            // created if missing. fManager.Set below writes to whichever type is
                            // current.
                            foreach (FamilyType rt in fManager.Types)
                            {
                                if (rt.Name == r.Cells[0].Value.ToString())
                                {
                                    fManager.CurrentType = rt;
                                    currentTypeAlreadyExists = true;
                                    break;
                                }
                            }

                            if (!currentTypeAlreadyExists)
                                fManager.NewType(r.Cells[0].Value.ToString());

                            // get or create parameter
                            FamilyParameter param = null;
                            bool paramExists = false;
                            foreach (FamilyParameter f in fManager.Parameters)
                            {
                                if (f.Definition.Name == paramPrefix + r.Cells[0].Value.ToString())
                                {
                                    param = f;
                                    paramExists = true;
                                    break;
                                }
                            }

                            // New switches are Yes/No type parameters, not instance ones, in the
                            // Graphics group. Each is turned off here for the current type, and
                            // the final pass sets the real values.
                            if (!paramExists)
                                param = fManager.AddParameter(paramPrefix + r.Cells[0].Value.ToString(),
                                    BuiltInParameterGroup.PG_GRAPHICS, ParameterType.YesNo, false);

                            fManager.Set(param, 0);

                            // Binds the copy's visibility to the row's switch, so the switch shows
                            // or hides that copy alone.
                            fManager.AssociateElementParameterToFamilyParameter(
                                duplicatedLabel.get_Parameter(BuiltInParameter.ALL_MODEL_VISIBILITY), param);

                            famparams.Add(param);
                        }
                        else
                        {
                            // The source row works on the remembered type, so its parameter,
                            // rename and label binding all apply to the original type.
                            fManager.CurrentType = oldCurrentType;

                            FamilyParameter param = null;
                            bool paramExists = false;
                            foreach (FamilyParameter f in fManager.Parameters)
                            {
                                if (f.Definition.Name == paramPrefix + r.Cells[0].Value.ToString())
                                {
                                    param = f;
                                    paramExists = true;
                                    break;
                                }
                            }

                            if (!paramExists)
                                param = fManager.AddParameter(paramPrefix + r.Cells[0].Value.ToString(),
                                    BuiltInParameterGroup.PG_GRAPHICS, ParameterType.YesNo, false);

                            fManager.Set(param, 0);

                            // A rename can throw, for example when another type already has that
                            // name. The source switch would then never match the type's name, so
                            // nothing is created and the dialog stays open for another name.
                            if (fManager.CurrentType.Name != r.Cells[0].Value.ToString())
                            {
                                try
                                {
                                    fManager.RenameCurrentType(r.Cells[0].Value.ToString());
                                }
                                catch
                                {
                                    MessageBox.Show("The current family type can't be renamed to " + r.Cells[0].Value +
                                        ": the name is empty or already in use.", appName + " - Error");
                                    return;
                                }
                            }

                            // The source text type is renamed and resized in place rather than
                            // duplicated. The size is written only when it differs exactly from
                            // the converted value.
                            if (textType.Name != r.Cells[1].Value.ToString())
                                textType.Name = r.Cells[1].Value.ToString();

                            if (textType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble() != UnitUtils
                                    .ConvertToInternalUnits(double.Parse(r.Cells[2].Value.ToString()), dut))
                                textType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(UnitUtils.ConvertToInternalUnits(
                                    double.Parse(r.Cells[2].Value.ToString()), dut));

                            // The original label's visibility is bound to the source row's switch.
                            fManager.AssociateElementParameterToFamilyParameter(
                                doc.GetElement(selId).get_Parameter(BuiltInParameter.ALL_MODEL_VISIBILITY), param);
                            famparams.Insert(0, param);
                        }
                    }

                    // Each family type in turn gets a value of 1 for only the prefixed parameter
                    // whose name is the prefix plus its own name, and 0 for all the others. For
                    // example, in type "A 3.5 mm" the parameter VISIBILITY_A 3.5 mm is 1 and
                    // VISIBILITY_A 2.5 mm is 0. A type with no matching parameter has every label
                    // hidden. The earlier rename makes the source type's name match its parameter.
                    foreach (FamilyType r in fManager.Types)
                    {
                        fManager.CurrentType = r;

                        foreach (FamilyParameter fp in fManager.Parameters)
                        {
                            if (fp.Definition.Name.StartsWith(paramPrefix))
                            {
                                if (fp.Definition.Name == paramPrefix + r.Name)
                                    fManager.Set(fp, 1);
                                else
                                    fManager.Set(fp, 0);
                            }
                        }
                    }

                    // Puts back the type that was current when the button was clicked before
                    // committing.
                    fManager.CurrentType = oldCurrentType;

                    t.Commit();
                }

                Close();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            int focusedRowIndex;
            if (dg1.CurrentRow != null)
                focusedRowIndex = dg1.CurrentRow.Index;
            else
                focusedRowIndex = 0;

            // The new size is the focused row's size plus the step, so 2.5 with a 0.5 step gives
            // 3. With no current row, row 0 is used.
            double newSize = double.Parse(dg1.Rows[focusedRowIndex].Cells[2].Value.ToString()) +
                             decimal.ToDouble(numericUpDown1.Value);

            int existingRowIndex = CheckSizeExists(newSize);

            // A size already in the grid is not added again, and the selection moves to the row
            // that has it.
            if (existingRowIndex != -1)
            {
                dg1.CurrentCell = dg1.Rows[existingRowIndex].Cells[2];
            }
            else
            {
                int newIndex = dg1.Rows.Add();
                // The names use the double's default text, "3 mm" for example, while column 2 gets
                // numFormat text, "3.0" for example. Any later name rebuild uses the column 2
                // text.
                dg1.Rows[newIndex].Cells[0].Value = baseFamilyTypeName + newSize + unitSuffix;
                dg1.Rows[newIndex].Cells[1].Value = baseTextTypeName + newSize + unitSuffix;
                dg1.Rows[newIndex].Cells[2].Value = newSize.ToString(numFormat);
                dg1.Rows[newIndex].Cells[3].Value = Resources.removeicon;
                dg1.CurrentCell = dg1.Rows[newIndex].Cells[2];
                // Sorting puts larger sizes first and can move the new row, so scrolling uses
                // CurrentCell's row index after the sort.
                dg1.Sort(dg1.Columns[2], System.ComponentModel.ListSortDirection.Descending);
                dg1.FirstDisplayedScrollingRowIndex = dg1.CurrentCell.RowIndex;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            int focusedRowIndex;
            if (dg1.CurrentRow != null)
                focusedRowIndex = dg1.CurrentRow.Index;
            else
                focusedRowIndex = 0;

            // A result of zero or below is ignored, so 0.5 minus a 0.5 step adds nothing.
            double newSize = double.Parse(dg1.Rows[focusedRowIndex].Cells[2].Value.ToString()) -
                             decimal.ToDouble(numericUpDown2.Value);
            if (newSize <= 0) return;

            int existingRowIndex = CheckSizeExists(newSize);


            if (existingRowIndex != -1)
            {
                dg1.CurrentCell = dg1.Rows[existingRowIndex].Cells[2];
            }
            else
            {
                int newIndex = dg1.Rows.Add();
                dg1.Rows[newIndex].Cells[0].Value = baseFamilyTypeName + newSize + unitSuffix;
                dg1.Rows[newIndex].Cells[1].Value = baseTextTypeName + newSize + unitSuffix;
                dg1.Rows[newIndex].Cells[2].Value = newSize.ToString(numFormat);
                dg1.Rows[newIndex].Cells[3].Value = Resources.removeicon;
                dg1.CurrentCell = dg1.Rows[newIndex].Cells[2];
                dg1.Sort(dg1.Columns[2], System.ComponentModel.ListSortDirection.Descending);
                dg1.FirstDisplayedScrollingRowIndex = dg1.CurrentCell.RowIndex;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            UpdateFamilyName();
        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            UpdateTextName();
        }

        private void UpdateTextName()
        {
            // Rebuilds column 1 of every row from the prefix, the size text and the suffix, which
            // replaces any names typed by hand. "Label ", "3.0" and " mm" give "Label 3.0 mm". A
            // row whose cell throws is left as it is.
            baseTextTypeName = textBox2.Text;
            foreach (DataGridViewRow row in dg1.Rows)
            {
                try
                {
                    row.Cells[1].Value = baseTextTypeName + row.Cells[2].Value.ToString() + unitSuffix;
                }
                catch
                {
                    // Ignore
                }
            }
        }

        private void UpdateFamilyName()
        {
            // Same rebuild for column 0, using the family type prefix from textBox1.
            baseFamilyTypeName = textBox1.Text;
            foreach (DataGridViewRow row in dg1.Rows)
            {
                try
                {
                    row.Cells[0].Value = baseFamilyTypeName + row.Cells[2].Value.ToString() + unitSuffix;
                }
                catch
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Only the manual options have handlers. Picking the prefix option unchecks them, which
        /// runs the else branch.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton2.Checked)
            {
                dg1.Columns[1].ReadOnly = false;
                dg1.Columns[1].DefaultCellStyle.BackColor = Color.White;
                label13.Enabled = false;
                textBox2.Enabled = false;
            }
            else
            {
                // Going back to prefix mode locks the column and rebuilds its names, which
                // discards any manual edits.
                dg1.Columns[1].ReadOnly = true;
                dg1.Columns[1].DefaultCellStyle.BackColor = disabledColor;
                UpdateTextName();
                label13.Enabled = true;
                textBox2.Enabled = true;
            }
        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton4.Checked)
            {
                dg1.Columns[0].ReadOnly = false;
                dg1.Columns[0].DefaultCellStyle.BackColor = Color.White;
                label11.Enabled = false;
                textBox1.Enabled = false;
            }
            else
            {
                dg1.Columns[0].ReadOnly = true;
                dg1.Columns[0].DefaultCellStyle.BackColor = disabledColor;
                UpdateFamilyName();
                label11.Enabled = true;
                textBox1.Enabled = true;
            }
        }

        private void dg1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Hover colour for the remove cell on every row except the source row.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0 && dg1.Rows[e.RowIndex].DefaultCellStyle != sourceStyle)
            {
                dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.AliceBlue;
            }
        }

        private void dg1_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 3 && e.RowIndex >= 0 && dg1.Rows[e.RowIndex].DefaultCellStyle != sourceStyle)
            {
                dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
            }
        }

        private void dg1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                // The source row can't be removed, and the row that is removed is the grid's
                // current row.
                if (dg1.Rows[e.RowIndex].DefaultCellStyle != sourceStyle)
                    dg1.Rows.Remove(dg1.CurrentRow);
            }
        }

        /// <summary>
        /// Selection is kept off the image column by moving it to the size cell of the same row.
        /// </summary>
        private void dg1_SelectionChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in dg1.Rows)
            {
                if (r.Cells[3].Selected)
                {
                    r.Cells[3].Selected = false;
                    r.Cells[2].Selected = true;
                }
            }
        }

        private void dg1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only size edits are checked. Name edits in manual mode are kept as typed.
            if (e.ColumnIndex != 2) return;
            // An edit that leaves the value unchanged does nothing. Text that is not a number, a
            // size that is not positive and a size that another row already has are reverted to
            // the value saved in CellBeginEdit.
            if (dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == oldCellValue) return;

            double result;
            // The count is above one when another row has the same size, because the edited row
            // always matches itself. With rows 3.0 and 2.5, changing 2.5 to "3" gives a count of 2
            // and the edit is reverted.
            if (!double.TryParse(dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out result) ||
                result <= 0 || dg1.Rows.Cast<DataGridViewRow>().Count(r =>
                    Math.Abs(double.Parse(r.Cells[2].Value.ToString()) - result) < 0.0001) > 1)
            {
                dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = oldCellValue;
            }
            else
            {
                try
                {
                    // Puts the accepted number back in numFormat, so "3" becomes "3.0".
                    dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value =
                        result.ToString(numFormat);
                }
                catch
                {
                    // ignore
                }

                // The list is sorted again with larger sizes first, and names are rebuilt only for
                // the columns in prefix mode: radioButton3 controls family names and radioButton1
                // controls text names.
                dg1.Sort(dg1.Columns[2], System.ComponentModel.ListSortDirection.Descending);
                if (radioButton3.Checked) UpdateFamilyName();
                if (radioButton1.Checked) UpdateTextName();
            }
        }

        private void dg1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Saved for every column, but only CellEndEdit on column 2 reads it back.
            oldCellValue = dg1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        private void dg1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Compares the two cell values with AlphanumComparatorFast. Setting Handled skips the
            // grid's default comparison.
            AlphanumComparatorFast comparer = new AlphanumComparatorFast();
            e.SortResult = comparer.Compare(e.CellValue1, e.CellValue2);
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. The step boxes are bound to the settings
        /// step1 and step2 with OnPropertyChanged updates. The constructor runs after this and
        /// changes the minimums, decimals, unit labels and size header for inch mode.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            label6 = new Label();
            label5 = new Label();
            linkLabelSite = new LinkLabel();
            labelSite = new Label();
            button1 = new Button();
            dg1 = new DataGridView();
            button2 = new Button();
            label1 = new Label();
            groupBox1 = new GroupBox();
            label8 = new Label();
            numericUpDown2 = new NumericUpDown();
            label9 = new Label();
            label10 = new Label();
            button4 = new Button();
            label3 = new Label();
            numericUpDown1 = new NumericUpDown();
            label2 = new Label();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            groupBox2 = new GroupBox();
            radioButton2 = new RadioButton();
            label13 = new Label();
            radioButton1 = new RadioButton();
            groupBox3 = new GroupBox();
            label11 = new Label();
            radioButton4 = new RadioButton();
            radioButton3 = new RadioButton();
            dataGridViewImageColumn1 = new DataGridViewImageColumn();
            pictureBoxSite = new PictureBox();
            label7 = new Label();
            label12 = new Label();
            FamilyTypeName = new DataGridViewTextBoxColumn();
            TextTypeName = new DataGridViewTextBoxColumn();
            TextSize = new DataGridViewTextBoxColumn();
            RemoveButton = new DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize) dg1).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) numericUpDown2).BeginInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown1).BeginInit();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBoxSite).BeginInit();
            SuspendLayout();
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label6.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(438, 10);
            label6.Margin = new Padding(2, 0, 2, 0);
            label6.Name = "label6";
            label6.Size = new Size(131, 13);
            label6.TabIndex = 2;
            label6.Text = "by Jane Doe";
            label6.TextAlign = ContentAlignment.TopRight;
            label6.UseCompatibleTextRendering = true;
            // 
            // label5
            // 
            label5.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(15, 10);
            label5.Margin = new Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new Size(123, 13);
            label5.TabIndex = 4;
            label5.Text = "v1.1, July 2021";
            label5.UseCompatibleTextRendering = true;
            // 
            // linkLabelSite
            // 
            linkLabelSite.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            linkLabelSite.AutoSize = true;
            linkLabelSite.Cursor = Cursors.Hand;
            linkLabelSite.Location = new Point(446, 526);
            linkLabelSite.Name = "linkLabelSite";
            linkLabelSite.Size = new Size(103, 13);
            linkLabelSite.TabIndex = 25;
            linkLabelSite.TabStop = true;
            linkLabelSite.Text = "http://addins.example";
            // 
            // labelSite
            // 
            labelSite.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelSite.AutoSize = true;
            labelSite.Cursor = Cursors.Hand;
            labelSite.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelSite.Location = new Point(445, 508);
            labelSite.Margin = new Padding(2, 0, 2, 0);
            labelSite.Name = "labelSite";
            labelSite.Size = new Size(121, 17);
            labelSite.TabIndex = 24;
            labelSite.Text = "Get more Revit add-ins";
            labelSite.TextAlign = ContentAlignment.MiddleLeft;
            labelSite.UseCompatibleTextRendering = true;
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            button1.Location = new Point(15, 499);
            button1.Name = "button1";
            button1.Size = new Size(165, 50);
            button1.TabIndex = 27;
            button1.Text = "Create new sizes";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // dg1
            // 
            dg1.AllowUserToAddRows = false;
            dg1.AllowUserToDeleteRows = false;
            dg1.AllowUserToResizeRows = false;
            dg1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dg1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dg1.Columns.AddRange(new DataGridViewColumn[] {FamilyTypeName, TextTypeName, TextSize, RemoveButton});
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                0);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dg1.DefaultCellStyle = dataGridViewCellStyle1;
            dg1.Location = new Point(18, 134);
            dg1.Name = "dg1";
            dg1.RowHeadersVisible = false;
            dg1.Size = new Size(548, 248);
            dg1.TabIndex = 31;
            dg1.CellBeginEdit += dg1_CellBeginEdit;
            dg1.CellEndEdit += dg1_CellEndEdit;
            dg1.CellMouseClick += dg1_CellMouseClick;
            dg1.CellMouseLeave += dg1_CellMouseLeave;
            dg1.CellMouseMove += dg1_CellMouseMove;
            dg1.SelectionChanged += dg1_SelectionChanged;
            dg1.SortCompare += dg1_SortCompare;
            // 
            // button2
            // 
            button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button2.Location = new Point(278, 15);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 32;
            button2.Text = "Add";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(16, 20);
            label1.Name = "label1";
            label1.Size = new Size(85, 13);
            label1.TabIndex = 34;
            label1.Text = "Add bigger size: ";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(numericUpDown2);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(button4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(numericUpDown1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(button2);
            groupBox1.Location = new Point(18, 395);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(364, 73);
            groupBox1.TabIndex = 35;
            groupBox1.TabStop = false;
            groupBox1.Text = "Add sizes";
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label8.AutoSize = true;
            label8.Location = new Point(229, 45);
            label8.Name = "label8";
            label8.Size = new Size(23, 13);
            label8.TabIndex = 42;
            label8.Text = "mm";
            // 
            // numericUpDown2
            // 
            numericUpDown2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            numericUpDown2.DataBindings.Add(new Binding("Value", Settings.Default, "step2", true,
                DataSourceUpdateMode.OnPropertyChanged));
            numericUpDown2.DecimalPlaces = 1;
            numericUpDown2.Increment = new decimal(new int[] {1, 0, 0, 65536});
            numericUpDown2.Location = new Point(177, 43);
            numericUpDown2.Minimum = new decimal(new int[] {1, 0, 0, 65536});
            numericUpDown2.Name = "numericUpDown2";
            numericUpDown2.Size = new Size(46, 20);
            numericUpDown2.TabIndex = 41;
            numericUpDown2.Value = Settings.Default.step2;
            // 
            // label9
            // 
            label9.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label9.AutoSize = true;
            label9.Location = new Point(131, 45);
            label9.Name = "label9";
            label9.Size = new Size(41, 13);
            label9.TabIndex = 40;
            label9.Text = "Step:  -";
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label10.AutoSize = true;
            label10.Location = new Point(16, 45);
            label10.Name = "label10";
            label10.Size = new Size(88, 13);
            label10.TabIndex = 39;
            label10.Text = "Add smaller size: ";
            // 
            // button4
            // 
            button4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button4.Location = new Point(278, 40);
            button4.Name = "button4";
            button4.Size = new Size(75, 23);
            button4.TabIndex = 38;
            button4.Text = "Add";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new Point(229, 20);
            label3.Name = "label3";
            label3.Size = new Size(23, 13);
            label3.TabIndex = 37;
            label3.Text = "mm";
            // 
            // numericUpDown1
            // 
            numericUpDown1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            numericUpDown1.DataBindings.Add(new Binding("Value", Settings.Default, "step1", true,
                DataSourceUpdateMode.OnPropertyChanged));
            numericUpDown1.DecimalPlaces = 1;
            numericUpDown1.Increment = new decimal(new int[] {1, 0, 0, 65536});
            numericUpDown1.Location = new Point(177, 18);
            numericUpDown1.Minimum = new decimal(new int[] {1, 0, 0, 65536});
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new Size(46, 20);
            numericUpDown1.TabIndex = 36;
            numericUpDown1.Value = Settings.Default.step1;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new Point(131, 20);
            label2.Name = "label2";
            label2.Size = new Size(44, 13);
            label2.TabIndex = 35;
            label2.Text = "Step:  +";
            // 
            // textBox1
            // 
            textBox1.Location = new Point(192, 20);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(70, 20);
            textBox1.TabIndex = 37;
            textBox1.TextChanged += textBox1_TextChanged;
            // 
            // textBox2
            // 
            textBox2.Location = new Point(184, 20);
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(70, 20);
            textBox2.TabIndex = 41;
            textBox2.TextChanged += textBox2_TextChanged;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(radioButton2);
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(radioButton1);
            groupBox2.Controls.Add(textBox2);
            groupBox2.Location = new Point(302, 32);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(264, 72);
            groupBox2.TabIndex = 45;
            groupBox2.TabStop = false;
            groupBox2.Text = "Text types naming";
            // 
            // radioButton2
            // 
            radioButton2.AutoSize = true;
            radioButton2.Checked = true;
            radioButton2.Location = new Point(19, 44);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(166, 17);
            radioButton2.TabIndex = 46;
            radioButton2.TabStop = true;
            radioButton2.Text = "Manual editing in spreadsheet";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.CheckedChanged += radioButton2_CheckedChanged;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(142, 23);
            label13.Name = "label13";
            label13.Size = new Size(36, 13);
            label13.TabIndex = 45;
            label13.Text = "Prefix:";
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Location = new Point(19, 21);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(101, 17);
            radioButton1.TabIndex = 44;
            radioButton1.Text = "Prefix + text size";
            radioButton1.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label11);
            groupBox3.Controls.Add(radioButton4);
            groupBox3.Controls.Add(radioButton3);
            groupBox3.Controls.Add(textBox1);
            groupBox3.Location = new Point(18, 32);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(272, 72);
            groupBox3.TabIndex = 46;
            groupBox3.TabStop = false;
            groupBox3.Text = "Family types naming";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(151, 23);
            label11.Name = "label11";
            label11.Size = new Size(36, 13);
            label11.TabIndex = 47;
            label11.Text = "Prefix:";
            // 
            // radioButton4
            // 
            radioButton4.AutoSize = true;
            radioButton4.Checked = true;
            radioButton4.Location = new Point(19, 44);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new Size(166, 17);
            radioButton4.TabIndex = 47;
            radioButton4.TabStop = true;
            radioButton4.Text = "Manual editing in spreadsheet";
            radioButton4.UseVisualStyleBackColor = true;
            radioButton4.CheckedChanged += radioButton4_CheckedChanged;
            // 
            // radioButton3
            // 
            radioButton3.AutoSize = true;
            radioButton3.Location = new Point(19, 21);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(101, 17);
            radioButton3.TabIndex = 47;
            radioButton3.Text = "Prefix + text size";
            radioButton3.UseVisualStyleBackColor = true;
            // 
            // dataGridViewImageColumn1
            // 
            dataGridViewImageColumn1.HeaderText = "Remove line";
            dataGridViewImageColumn1.Image = Resources.removeicon;
            dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            dataGridViewImageColumn1.Width = 75;
            // 
            // pictureBoxSite
            // 
            pictureBoxSite.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pictureBoxSite.BackColor = Color.Transparent;
            pictureBoxSite.Cursor = Cursors.Hand;
            pictureBoxSite.Image = Resources.logo230x50;
            pictureBoxSite.InitialImage = null;
            pictureBoxSite.Location = new Point(339, 499);
            pictureBoxSite.Name = "pictureBoxSite";
            pictureBoxSite.Size = new Size(230, 50);
            pictureBoxSite.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxSite.TabIndex = 23;
            pictureBoxSite.TabStop = false;
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label7.AutoSize = true;
            label7.Location = new Point(15, 477);
            label7.Name = "label7";
            label7.Size = new Size(263, 13);
            label7.TabIndex = 28;
            label7.Text = "Tip: You can edit text sizes directly in the spreadsheet.";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(17, 114);
            label12.Name = "label12";
            label12.Size = new Size(179, 13);
            label12.TabIndex = 47;
            label12.Text = "New text sizes preview spreadsheet:";
            // 
            // FamilyTypeName
            // 
            FamilyTypeName.HeaderText = "Family Type Name";
            FamilyTypeName.Name = "FamilyTypeName";
            FamilyTypeName.SortMode = DataGridViewColumnSortMode.NotSortable;
            FamilyTypeName.Width = 200;
            // 
            // TextTypeName
            // 
            TextTypeName.HeaderText = "Text Type Name";
            TextTypeName.Name = "TextTypeName";
            TextTypeName.SortMode = DataGridViewColumnSortMode.NotSortable;
            TextTypeName.Width = 150;
            // 
            // TextSize
            // 
            dataGridViewCellStyle2.NullValue = null;
            TextSize.DefaultCellStyle = dataGridViewCellStyle2;
            TextSize.HeaderText = "Text Size (mm)";
            TextSize.Name = "TextSize";
            TextSize.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // RemoveButton
            // 
            RemoveButton.HeaderText = "Remove line";
            RemoveButton.Name = "RemoveButton";
            RemoveButton.ToolTipText = "Click to remove line";
            RemoveButton.Width = 75;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(584, 561);
            Controls.Add(label12);
            Controls.Add(groupBox3);
            Controls.Add(groupBox1);
            Controls.Add(dg1);
            Controls.Add(label7);
            Controls.Add(button1);
            Controls.Add(linkLabelSite);
            Controls.Add(labelSite);
            Controls.Add(pictureBoxSite);
            Controls.Add(label5);
            Controls.Add(label6);
            Controls.Add(groupBox2);
            Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            KeyPreview = true;
            Margin = new Padding(2);
            MinimizeBox = false;
            MinimumSize = new Size(600, 400);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Auto Multisize Labels";
            ((System.ComponentModel.ISupportInitialize) dg1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) numericUpDown2).EndInit();
            ((System.ComponentModel.ISupportInitialize) numericUpDown1).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBoxSite).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
