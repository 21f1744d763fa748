using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace AT42X_Software
{
    /// <summary>
    /// Main window. It holds the meter settings that frmDeviceSet edits and sends them to the meter.
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// DeviceSet sends each of these strings as it stands after its command word, so they must
        /// be in the meter's own words.
        /// </summary>
        public string ATModel = "tc-k";
        public string ATBeep = "OFF";
        public string ATTemp = "unit-c";
        public string ATAper = "med";
        public string ATUp = "1800.0";
        public string ATDown = "-200";

        private ButtonX btnDeviceSet;
        private readonly string _portName;

        public frmMain(string portName)
        {
            InitializeComponent();

            _portName = portName;
        }

        /// <summary>
        /// Sends the six settings to the meter, one command a line, with the words of the dialog's labels.
        /// </summary>
        public void DeviceSet()
        {
            try
            {
                // The port is opened for each send and closed on leaving this block, so it is
                // never held between sends.
                using (var port = new SerialPort(_portName))
                {
                    port.Open();
                    port.WriteLine("MODEL " + ATModel);
                    port.WriteLine("BEEP " + ATBeep);
                    port.WriteLine("UNIT " + ATTemp);
                    port.WriteLine("RATE " + ATAper);
                    port.WriteLine("HIGH " + ATUp);
                    port.WriteLine("LOW " + ATDown);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a port that cannot be opened, ends here as a message;
                // the caller is not told.
                MessageBox.Show(ex.Message, "80X Software");
            }
        }

        private void btnDeviceSet_Click(object sender, EventArgs e)
        {
            new frmDeviceSet(this).ShowDialog();
        }

        private void InitializeComponent()
        {
            btnDeviceSet = new ButtonX();
            SuspendLayout();
            // 
            // btnDeviceSet
            // 
            btnDeviceSet.AccessibleRole = AccessibleRole.PushButton;
            btnDeviceSet.ColorTable = eButtonColor.OrangeWithBackground;
            btnDeviceSet.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            btnDeviceSet.Location = new Point(12, 12);
            btnDeviceSet.Name = "btnDeviceSet";
            btnDeviceSet.Size = new Size(120, 23);
            btnDeviceSet.Style = eDotNetBarStyle.StyleManagerControlled;
            btnDeviceSet.TabIndex = 0;
            btnDeviceSet.Text = "Device Set";
            btnDeviceSet.Click += btnDeviceSet_Click;
            // 
            // frmMain
            // 
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(300, 80);
            Controls.Add(btnDeviceSet);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "frmMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "80X Software";
            ResumeLayout(false);
        }
    }
}
