/*
 * Runs a dialog that edits six device settings held as string properties on the frmMain instance
 * it is given: model, beep, unit, rate, and the high and low limits. On Load it copies those
 * properties into its combo boxes and text boxes. OK validates the two limit boxes and, only if
 * every check passes, writes all six values back to the parent, calls the parent's DeviceSet() and
 * closes. Cancel closes without writing anything. The two KeyPress handlers filter typing in the
 * limit boxes, and OK repeats the checks that typing alone cannot enforce.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;

namespace AT42X_Software
{
    public class frmDeviceSet : Form
    {
        private ButtonX btnCancel;
        private ButtonX btnOK;
        private ComboBoxEx cmbAper;
        private ComboBoxEx cmbBeep;
        private ComboBoxEx cmbModel;
        private ComboBoxEx cmbTemp;
        private ComboItem comboItem1;
        private ComboItem comboItem14;
        private ComboItem comboItem15;
        private ComboItem comboItem16;
        private ComboItem comboItem2;
        private ComboItem comboItem22;
        private ComboItem comboItem23;
        private ComboItem comboItem24;
        private ComboItem comboItem3;
        private ComboItem comboItem35;
        private ComboItem comboItem36;
        private ComboItem comboItem4;
        private ComboItem comboItem5;
        private ComboItem comboItem6;
        private ComboItem comboItem7;
        private ComboItem comboItem8;
        private LabelX labelX1;
        private LabelX labelX2;
        private LabelX labelX3;
        private LabelX labelX4;
        private LabelX labelX5;
        private LabelX labelX6;
        private TextBoxX txtDown;
        private TextBoxX txtUp;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Serves as both the source of the values shown on Load and the destination of the values
        /// saved by OK. It must be non-null, since neither handler checks it.
        /// </summary>
        private frmMain _parentform;
        public frmDeviceSet(frmMain parentForm)
        {
            InitializeComponent();

            _parentform = parentForm;
        }

        /// <summary>
        /// Leaves the parent's properties untouched, so any edits made in the dialog are discarded.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A minus sign is accepted only once and only as the first character, so "-5" passes
            // while "5-" and "--5" are rejected.
            if (txtDown.Text.IndexOf("-") != -1)
            {
                if (txtDown.Text.IndexOf("-") == 0)
                {
                    if (txtDown.Text.IndexOf("-", 1) != -1)
                    {
                        MessageBox.Show("Data is illegal, please enter again！", "80X Software");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Data is illegal, please enter again！", "80X Software");
                    return;
                }
            }

            // Applies the same minus-sign rule to the High box.
            if (txtUp.Text.IndexOf("-") != -1)
            {
                if (txtUp.Text.IndexOf("-") == 0)
                {
                    if (txtUp.Text.IndexOf("-", 1) != -1)
                    {
                        MessageBox.Show("Data is illegal, please enter again！", "80X Software");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Data is illegal, please enter again！", "80X Software");
                    return;
                }
            }

            // A limit box that is empty or holds no number, such as a lone "-", is illegal too.
            if (!double.TryParse(txtUp.Text, out _) || !double.TryParse(txtDown.Text, out _))
            {
                MessageBox.Show("Data is illegal, please enter again！", "80X Software");
                return;
            }

            // Each unit allows the same span, converted: -200..1800 °C, -328..3272 °F (1800 × 9/5
            // + 32 = 3272) and 73.15..2073.15 K (1800 + 273.15). Only High's maximum and Low's
            // minimum are tested, and High is tested first. An out-of-range box is reset to its
            // limit and the method returns without saving, so the user must press OK again. For
            // example, High 2000 in unit-c becomes "1800.0". A selection that matches no case
            // skips the range check.
            switch (cmbTemp.SelectedItem.ToString())
            {
                case "unit-c":
                    if (double.Parse(txtUp.Text) > 1800.0)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtUp.Text = "1800.0";
                        return;
                    }

                    if (double.Parse(txtDown.Text) < -200.0)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtDown.Text = "-200";
                        return;
                    }

                    break;
                case "unit-f":
                    if (double.Parse(txtUp.Text) > 3272.0)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtUp.Text = "3272.0";
                        return;
                    }

                    if (double.Parse(txtDown.Text) < -328.0)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtDown.Text = "-328.0";
                        return;
                    }

                    break;
                case "unit-k":
                    if (double.Parse(txtUp.Text) > 2073.15)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtUp.Text = "2073.15";
                        return;
                    }

                    if (double.Parse(txtDown.Text) < 73.15)
                    {
                        MessageBox.Show("Data is out of range！", "80X Software");
                        txtDown.Text = "73.15";
                        return;
                    }

                    break;
            }

            // Runs only after all checks pass, and all six properties are assigned before
            // DeviceSet() is called.
            _parentform.ATModel = cmbModel.SelectedItem.ToString();
            _parentform.ATBeep = cmbBeep.SelectedItem.ToString();
            _parentform.ATTemp = cmbTemp.SelectedItem.ToString();
            _parentform.ATAper = cmbAper.SelectedItem.ToString();
            _parentform.ATUp = txtUp.Text;
            _parentform.ATDown = txtDown.Text;
            _parentform.DeviceSet();
            Close();
        }

        /// <summary>
        /// base.Dispose also disposes the controls added to Controls, while components is disposed
        /// here only when it has been created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the parent's current values into the editors. For the DropDownList combos, which
        /// item shows depends on the parent's string matching one of the item texts.
        /// </summary>
        private void frmDeviceSet_Load(object sender, EventArgs e)
        {
            cmbModel.Text = _parentform.ATModel;
            cmbBeep.Text = _parentform.ATBeep;
            cmbTemp.Text = _parentform.ATTemp;
            txtUp.Text = _parentform.ATUp;
            cmbAper.Text = _parentform.ATAper;
            txtDown.Text = _parentform.ATDown;
        }

        /// <summary>
        /// Builds the layout. The combo item texts set here are exactly the strings btnOK_Click
        /// compares in its unit switch and stores on the parent. The DropDownList style keeps the
        /// combos to these items, and the limit boxes get the KeyPress filters.
        /// </summary>
        private void InitializeComponent()
        {
            labelX1 = new LabelX();
            cmbModel = new ComboBoxEx();
            comboItem1 = new ComboItem();
            comboItem2 = new ComboItem();
            comboItem3 = new ComboItem();
            comboItem4 = new ComboItem();
            comboItem5 = new ComboItem();
            comboItem14 = new ComboItem();
            comboItem15 = new ComboItem();
            comboItem16 = new ComboItem();
            cmbBeep = new ComboBoxEx();
            comboItem6 = new ComboItem();
            comboItem7 = new ComboItem();
            labelX2 = new LabelX();
            cmbTemp = new ComboBoxEx();
            comboItem22 = new ComboItem();
            comboItem23 = new ComboItem();
            comboItem24 = new ComboItem();
            labelX4 = new LabelX();
            cmbAper = new ComboBoxEx();
            comboItem35 = new ComboItem();
            comboItem8 = new ComboItem();
            comboItem36 = new ComboItem();
            labelX6 = new LabelX();
            btnOK = new ButtonX();
            labelX3 = new LabelX();
            labelX5 = new LabelX();
            btnCancel = new ButtonX();
            txtDown = new TextBoxX();
            txtUp = new TextBoxX();
            SuspendLayout();
            // 
            // labelX1
            // 
            labelX1.AutoSize = true;
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX1.Location = new Point(12, 23);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(52, 18);
            labelX1.TabIndex = 0;
            labelX1.Text = "Model:";
            labelX1.TextAlignment = StringAlignment.Center;
            // 
            // cmbModel
            // 
            cmbModel.DisplayMember = "Text";
            cmbModel.DrawMode = DrawMode.OwnerDrawFixed;
            cmbModel.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbModel.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            cmbModel.FormattingEnabled = true;
            cmbModel.ItemHeight = 17;
            cmbModel.Items.AddRange(new object[]
            {
                comboItem1, comboItem2, comboItem3, comboItem4, comboItem5, comboItem14, comboItem15, comboItem16
            });
            cmbModel.Location = new Point(97, 22);
            cmbModel.Name = "cmbModel";
            cmbModel.Size = new Size(100, 23);
            cmbModel.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbModel.TabIndex = 1;
            // 
            // comboItem1 .. comboItem16
            // 
            comboItem1.Text = "tc-t";
            comboItem2.Text = "tc-k";
            comboItem3.Text = "tc-j";
            comboItem4.Text = "tc-n";
            comboItem5.Text = "tc-e";
            comboItem14.Text = "tc-s";
            comboItem15.Text = "tc-r";
            comboItem16.Text = "tc-b";
            // 
            // cmbBeep
            // 
            cmbBeep.DisplayMember = "Text";
            cmbBeep.DrawMode = DrawMode.OwnerDrawFixed;
            cmbBeep.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBeep.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            cmbBeep.FormattingEnabled = true;
            cmbBeep.ItemHeight = 17;
            cmbBeep.Items.AddRange(new object[] { comboItem6, comboItem7 });
            cmbBeep.Location = new Point(288, 23);
            cmbBeep.Name = "cmbBeep";
            cmbBeep.Size = new Size(100, 23);
            cmbBeep.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbBeep.TabIndex = 3;
            comboItem6.Text = "OFF";
            comboItem7.Text = "ON";
            // 
            // labelX2
            // 
            labelX2.AutoSize = true;
            labelX2.BackgroundStyle.Class = "";
            labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            labelX2.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX2.Location = new Point(219, 23);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(45, 18);
            labelX2.TabIndex = 2;
            labelX2.Text = "Beep:";
            labelX2.TextAlignment = StringAlignment.Center;
            // 
            // cmbTemp
            // 
            cmbTemp.DisplayMember = "Text";
            cmbTemp.DrawMode = DrawMode.OwnerDrawFixed;
            cmbTemp.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTemp.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            cmbTemp.FormattingEnabled = true;
            cmbTemp.ItemHeight = 17;
            cmbTemp.Items.AddRange(new object[] { comboItem22, comboItem23, comboItem24 });
            cmbTemp.Location = new Point(97, 67);
            cmbTemp.Name = "cmbTemp";
            cmbTemp.Size = new Size(100, 23);
            cmbTemp.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbTemp.TabIndex = 5;
            comboItem22.Text = "unit-c";
            comboItem23.Text = "unit-f";
            comboItem24.Text = "unit-k";
            // 
            // labelX4
            // 
            labelX4.AutoSize = true;
            labelX4.BackgroundStyle.Class = "";
            labelX4.BackgroundStyle.CornerType = eCornerType.Square;
            labelX4.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX4.Location = new Point(12, 70);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(45, 18);
            labelX4.TabIndex = 4;
            labelX4.Text = "Unit:";
            labelX4.TextAlignment = StringAlignment.Center;
            // 
            // cmbAper
            // 
            cmbAper.DisplayMember = "Text";
            cmbAper.DrawMode = DrawMode.OwnerDrawFixed;
            cmbAper.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAper.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            cmbAper.FormattingEnabled = true;
            cmbAper.ItemHeight = 17;
            cmbAper.Items.AddRange(new object[] { comboItem35, comboItem8, comboItem36 });
            cmbAper.Location = new Point(288, 67);
            cmbAper.Name = "cmbAper";
            cmbAper.Size = new Size(100, 23);
            cmbAper.Style = eDotNetBarStyle.StyleManagerControlled;
            cmbAper.TabIndex = 10;
            comboItem35.Text = "slow";
            comboItem8.Text = "med";
            comboItem36.Text = "fast";
            // 
            // labelX6
            // 
            labelX6.AutoSize = true;
            labelX6.BackgroundStyle.Class = "";
            labelX6.BackgroundStyle.CornerType = eCornerType.Square;
            labelX6.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX6.Location = new Point(219, 70);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(45, 18);
            labelX6.TabIndex = 9;
            labelX6.Text = "Rate:";
            labelX6.TextAlignment = StringAlignment.Center;
            // 
            // btnOK
            // 
            btnOK.AccessibleRole = AccessibleRole.PushButton;
            btnOK.ColorTable = eButtonColor.OrangeWithBackground;
            btnOK.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            btnOK.Location = new Point(313, 159);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.Style = eDotNetBarStyle.StyleManagerControlled;
            btnOK.TabIndex = 13;
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            // 
            // labelX3
            // 
            labelX3.BackgroundStyle.Class = "";
            labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            labelX3.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX3.Location = new Point(12, 110);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(75, 23);
            labelX3.TabIndex = 14;
            labelX3.Text = "High:";
            // 
            // labelX5
            // 
            labelX5.BackgroundStyle.Class = "";
            labelX5.BackgroundStyle.CornerType = eCornerType.Square;
            labelX5.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            labelX5.Location = new Point(219, 110);
            labelX5.Name = "labelX5";
            labelX5.Size = new Size(63, 23);
            labelX5.TabIndex = 15;
            labelX5.Text = "Low:";
            // 
            // btnCancel
            // 
            btnCancel.AccessibleRole = AccessibleRole.PushButton;
            btnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            btnCancel.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            btnCancel.Location = new Point(219, 159);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            btnCancel.TabIndex = 18;
            btnCancel.Text = "Cancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // txtDown
            // 
            txtDown.Border.Class = "TextBoxBorder";
            txtDown.Border.CornerType = eCornerType.Square;
            txtDown.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtDown.Location = new Point(288, 110);
            txtDown.Name = "txtDown";
            txtDown.Size = new Size(98, 23);
            txtDown.TabIndex = 19;
            txtDown.KeyPress += txtDown_KeyPress;
            // 
            // txtUp
            // 
            txtUp.Border.Class = "TextBoxBorder";
            txtUp.Border.CornerType = eCornerType.Square;
            txtUp.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            txtUp.Location = new Point(97, 110);
            txtUp.Name = "txtUp";
            txtUp.Size = new Size(98, 23);
            txtUp.TabIndex = 20;
            txtUp.KeyPress += txtUp_KeyPress;
            // 
            // frmDeviceSet
            // 
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(407, 194);
            Controls.Add(txtUp);
            Controls.Add(txtDown);
            Controls.Add(btnCancel);
            Controls.Add(labelX5);
            Controls.Add(labelX3);
            Controls.Add(btnOK);
            Controls.Add(cmbAper);
            Controls.Add(labelX6);
            Controls.Add(cmbTemp);
            Controls.Add(labelX4);
            Controls.Add(cmbBeep);
            Controls.Add(labelX2);
            Controls.Add(cmbModel);
            Controls.Add(labelX1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "frmDeviceSet";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "I-Set";
            Load += frmDeviceSet_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private void txtDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, backspace, '.' and '-' may be typed. KeyPress does not
            // see pasted text, which is why btnOK_Click checks the minus position again.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b' && e.KeyChar != '.' && e.KeyChar != '-')
            {
                e.Handled = true;
            }

            // A point is refused in an empty box. Otherwise it is refused only when the text
            // parses as a number now but would not with the point appended. "12" becomes "12.",
            // which parses, so it is allowed. "1.5" becomes "1.5.", which fails while "1.5"
            // parses, so it is refused. "-" becomes "-.", which fails, but "-" fails too, so the
            // point is allowed.
            if (e.KeyChar == '.')
            {
                if (txtDown.Text.Length <= 0)
                {
                    e.Handled = true;
                }
                else
                {
                    var parses = float.TryParse(txtDown.Text, out _);
                    var parsesWithPoint = float.TryParse(txtDown.Text + e.KeyChar, out _);
                    if (!parsesWithPoint)
                    {
                        if (parses)
                            e.Handled = true;
                        else
                            e.Handled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same filter as txtDown_KeyPress to the High box.
        /// </summary>
        private void txtUp_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b' && e.KeyChar != '.' && e.KeyChar != '-')
            {
                e.Handled = true;
            }

            if (e.KeyChar == '.')
            {
                if (txtUp.Text.Length <= 0)
                {
                    e.Handled = true;
                }
                else
                {
                    var parses = float.TryParse(txtUp.Text, out _);
                    var parsesWithPoint = float.TryParse(txtUp.Text + e.KeyChar, out _);
                    if (!parsesWithPoint)
                    {
                        if (parses)
                            e.Handled = true;
                        else
                            e.Handled = false;
                    }
                }
            }
        }
    }
}
