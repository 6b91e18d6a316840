/*
 * A Windows Forms control for viewing and editing the BLE settings of a device reached through a
 * CIO handle. On construction it reads the master MAC and RSSI, the device MAC, and the device
 * settings through BLEProtocol calls, and fills each field only when its call returns 0. Apply
 * writes the edited values back, calls UpdateBLE_Config, and reads the settings again so the form
 * shows what the device reports. Each protocol call gets a new CmdDebug record named after its
 * command.
 */
using System;
using System.Windows.Forms;

// 使用 IOModule dll
using LANNOTRA;
using System.Reflection;
using System.Drawing;

namespace LANNOTRA
{
    public class bleCtrl : UserControl
    {
        // Used to find out whether if OffLine
        private bool OffLineFlag = false;

        bool actived = false;
        /// <summary>
        /// Maps a device status to a check state: 0 gives false and 1 gives true. Any other status
        /// throws IndexOutOfRangeException when GetDeviceInfo indexes this array.
        /// </summary>
        bool[] BoolOpt = { false, true };

        private System.ComponentModel.IContainer components = null;
        public String assemName = String.Empty;
        public String assemVer = String.Empty;
        public String protoVer = String.Empty;

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The handle passed to every BLEProtocol call. The constructor sets it before any read
        /// runs.
        /// </summary>
        CIO gIO;

        /// <summary>   
        /// The background color of 0/Disable for combo box group. 
        /// </summary>
        private System.Drawing.Color offColor;
        /// <summary>  
        /// The background color of 1/Enable for combo box group.     
        /// </summary>
        private System.Drawing.Color onColor;
        /// <summary>   
        ///The character color of 0/Disable for combo box group. 
        /// </summary>
        private System.Drawing.Color offForeColor;
        /// <summary>  
        /// The character color of 1/Enable for combo box group.     
        /// </summary>
        private System.Drawing.Color onForeColor;

        private Label lbMasterMac;
        private Label lbTemperature;
        private Label lbHi;
        private Label lbAlarmMode;
        private Label lbSensitivity;
        private Label lbSec;
        private Label label1;
        private Button btnBLE;
        private Label lbAC;
        private Label lbDeviceMac;
        private TextBox txtPWD;
        private CheckBox ckEnPWD;
        private TextBox txtDeviceNum;
        private TextBox txtGroupNum;
        private Label label3;
        private Label label5;
        private Label label4;
        private ComboBox cboRFPW;
        private Label lbMasterRSSI;
        private Button btnRefreshMaster;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMasterMac = new System.Windows.Forms.Label();
            this.lbTemperature = new System.Windows.Forms.Label();
            this.lbHi = new System.Windows.Forms.Label();
            this.lbAlarmMode = new System.Windows.Forms.Label();
            this.lbSensitivity = new System.Windows.Forms.Label();
            this.lbSec = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnBLE = new System.Windows.Forms.Button();
            this.lbAC = new System.Windows.Forms.Label();
            this.lbDeviceMac = new System.Windows.Forms.Label();
            this.txtPWD = new System.Windows.Forms.TextBox();
            this.ckEnPWD = new System.Windows.Forms.CheckBox();
            this.txtDeviceNum = new System.Windows.Forms.TextBox();
            this.txtGroupNum = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cboRFPW = new System.Windows.Forms.ComboBox();
            this.lbMasterRSSI = new System.Windows.Forms.Label();
            this.btnRefreshMaster = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbMasterMac
            // 
            this.lbMasterMac.BackColor = System.Drawing.Color.DimGray;
            this.lbMasterMac.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMasterMac.ForeColor = System.Drawing.Color.White;
            this.lbMasterMac.Location = new System.Drawing.Point(154, 21);
            this.lbMasterMac.Name = "lbMasterMac";
            this.lbMasterMac.Size = new System.Drawing.Size(140, 20);
            this.lbMasterMac.Text = "0";
            this.lbMasterMac.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbTemperature
            // 
            this.lbTemperature.Location = new System.Drawing.Point(3, 21);
            this.lbTemperature.Name = "lbTemperature";
            this.lbTemperature.Size = new System.Drawing.Size(145, 20);
            this.lbTemperature.Text = "Master MAC Address";
            // 
            // lbHi
            // 
            this.lbHi.Location = new System.Drawing.Point(5, 136);
            this.lbHi.Name = "lbHi";
            this.lbHi.Size = new System.Drawing.Size(145, 20);
            this.lbHi.Text = "Device MAC Address";
            // 
            // lbAlarmMode
            // 
            this.lbAlarmMode.Location = new System.Drawing.Point(3, 52);
            this.lbAlarmMode.Name = "lbAlarmMode";
            this.lbAlarmMode.Size = new System.Drawing.Size(145, 20);
            this.lbAlarmMode.Text = "Master RSSI";
            // 
            // lbSensitivity
            // 
            this.lbSensitivity.Location = new System.Drawing.Point(5, 274);
            this.lbSensitivity.Name = "lbSensitivity";
            this.lbSensitivity.Size = new System.Drawing.Size(121, 20);
            this.lbSensitivity.Text = "RF Power";
            // 
            // lbSec
            // 
            this.lbSec.Location = new System.Drawing.Point(315, 207);
            this.lbSec.Name = "lbSec";
            this.lbSec.Size = new System.Drawing.Size(147, 20);
            this.lbSec.Text = "0 ~ 999, Default = 0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(315, 172);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Max. 6 chars";
            // 
            // btnBLE
            // 
            this.btnBLE.Location = new System.Drawing.Point(156, 310);
            this.btnBLE.Name = "btnBLE";
            this.btnBLE.Size = new System.Drawing.Size(140, 28);
            this.btnBLE.TabIndex = 201;
            this.btnBLE.Text = "Apply";
            this.btnBLE.Click += new System.EventHandler(this.btnBLE_Click);
            // 
            // lbAC
            // 
            this.lbAC.Location = new System.Drawing.Point(5, 204);
            this.lbAC.Name = "lbAC";
            this.lbAC.Size = new System.Drawing.Size(116, 20);
            this.lbAC.Text = "Device Number";
            // 
            // lbDeviceMac
            // 
            this.lbDeviceMac.BackColor = System.Drawing.Color.DimGray;
            this.lbDeviceMac.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbDeviceMac.ForeColor = System.Drawing.Color.White;
            this.lbDeviceMac.Location = new System.Drawing.Point(156, 136);
            this.lbDeviceMac.Name = "lbDeviceMac";
            this.lbDeviceMac.Size = new System.Drawing.Size(140, 20);
            this.lbDeviceMac.Text = "0";
            this.lbDeviceMac.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtPWD
            // 
            this.txtPWD.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtPWD.Location = new System.Drawing.Point(156, 170);
            this.txtPWD.Name = "txtPWD";
            this.txtPWD.Size = new System.Drawing.Size(140, 24);
            this.txtPWD.TabIndex = 230;
            // 
            // ckEnPWD
            // 
            this.ckEnPWD.Location = new System.Drawing.Point(5, 170);
            this.ckEnPWD.Name = "ckEnPWD";
            this.ckEnPWD.Size = new System.Drawing.Size(143, 18);
            this.ckEnPWD.TabIndex = 231;
            this.ckEnPWD.Text = "Enable Password";
            // 
            // txtDeviceNum
            // 
            this.txtDeviceNum.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtDeviceNum.Location = new System.Drawing.Point(156, 204);
            this.txtDeviceNum.Name = "txtDeviceNum";
            this.txtDeviceNum.Size = new System.Drawing.Size(140, 24);
            this.txtDeviceNum.TabIndex = 232;
            // 
            // txtGroupNum
            // 
            this.txtGroupNum.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtGroupNum.Location = new System.Drawing.Point(156, 238);
            this.txtGroupNum.Name = "txtGroupNum";
            this.txtGroupNum.Size = new System.Drawing.Size(140, 24);
            this.txtGroupNum.TabIndex = 234;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 238);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 20);
            this.label3.Text = "Group Number";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(315, 274);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 20);
            this.label5.Text = " Default = 4 dBm";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(315, 238);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(147, 20);
            this.label4.Text = "0 ~ 999, Default = 0";
            // 
            // cboRFPW
            // 
            this.cboRFPW.Items.Add("0 dBm");
            this.cboRFPW.Items.Add("1 dBm");
            this.cboRFPW.Items.Add("2 dBm");
            this.cboRFPW.Items.Add("3 dBm");
            this.cboRFPW.Items.Add("4 dBm");
            this.cboRFPW.Items.Add("-5 dBm");
            this.cboRFPW.Items.Add("-10 dBm");
            this.cboRFPW.Items.Add("-15 dBm");
            this.cboRFPW.Items.Add("-20 dBm");
            this.cboRFPW.Location = new System.Drawing.Point(156, 272);
            this.cboRFPW.Name = "cboRFPW";
            this.cboRFPW.Size = new System.Drawing.Size(140, 23);
            this.cboRFPW.TabIndex = 243;
            // 
            // lbMasterRSSI
            // 
            this.lbMasterRSSI.BackColor = System.Drawing.Color.DimGray;
            this.lbMasterRSSI.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbMasterRSSI.ForeColor = System.Drawing.Color.White;
            this.lbMasterRSSI.Location = new System.Drawing.Point(154, 50);
            this.lbMasterRSSI.Name = "lbMasterRSSI";
            this.lbMasterRSSI.Size = new System.Drawing.Size(140, 20);
            this.lbMasterRSSI.Text = "0";
            this.lbMasterRSSI.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnRefreshMaster
            // 
            this.btnRefreshMaster.Location = new System.Drawing.Point(154, 81);
            this.btnRefreshMaster.Name = "btnRefreshMaster";
            this.btnRefreshMaster.Size = new System.Drawing.Size(140, 28);
            this.btnRefreshMaster.TabIndex = 246;
            this.btnRefreshMaster.Text = "Refresh Master Info.";
            this.btnRefreshMaster.Click += new System.EventHandler(this.btnRefreshMaster_Click);
            // 
            // bleCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnRefreshMaster);
            this.Controls.Add(this.lbMasterRSSI);
            this.Controls.Add(this.cboRFPW);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtGroupNum);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDeviceNum);
            this.Controls.Add(this.ckEnPWD);
            this.Controls.Add(this.txtPWD);
            this.Controls.Add(this.lbAC);
            this.Controls.Add(this.btnBLE);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSec);
            this.Controls.Add(this.lbSensitivity);
            this.Controls.Add(this.lbAlarmMode);
            this.Controls.Add(this.lbHi);
            this.Controls.Add(this.lbTemperature);
            this.Controls.Add(this.lbDeviceMac);
            this.Controls.Add(this.lbMasterMac);
            this.Name = "bleCtrl";
            this.Size = new System.Drawing.Size(487, 359);
            this.ResumeLayout(false);

        }






        #endregion

        /// <summary>
        /// Reads the MAC first and then the RSSI. Only the RSSI call's code is returned, so a
        /// failed MAC read followed by a good RSSI read returns 0, and the MAC label keeps its old
        /// text.
        /// </summary>
        public short GetMasterInfo()
        {
            Int16 err = 0;
            Int16 rssi = 0;
            String MAC = String.Empty;

            // To record value of this reading
            CmdDebug dlog = new CmdDebug("GetMasterMacAddress");
            err = BLEProtocol.GetBLE_Master_MAC(gIO, ref dlog, ref MAC);
            if (err == 0)
            {
                lbMasterMac.Text = MAC;
            }

            dlog = new CmdDebug("GetMacRSSI");
            err = BLEProtocol.GetBLE_RSSI(gIO, ref dlog, ref rssi);

            if (err == 0)
            {
                lbMasterRSSI.Text = rssi.ToString();
            }
            return err;
        }

        public short GetDeviceMac()
        {
            Int16 err = 0;
            String MAC = String.Empty;


            // To record value of this reading
            CmdDebug dlog = new CmdDebug("GetDeviceMacAddress");
            // On a non-zero code the label keeps its previous text, which is "0" on first load.
            err = BLEProtocol.GetBLE_Device_MAC(gIO, ref dlog, ref MAC);
            if (err == 0)
            {
                lbDeviceMac.Text = MAC;
            }
            return err;
        }

        /// <summary>
        /// Runs five independent reads, and a failure in one does not stop the others. err is
        /// overwritten each time, so only the RF power read's code is returned.
        /// </summary>
        public short GetDeviceInfo()
        {
            Int16 err = 0;
            Int16 enableStatus = 0, number = 0, rfPower = 0;
            String password = String.Empty;

            CmdDebug dlog = new CmdDebug("GetBLE_EnStatus");
            err = BLEProtocol.GetBLE_EnableStatus(gIO, ref dlog, ref enableStatus);
            if (err == 0)
                ckEnPWD.Checked = BoolOpt[enableStatus];

            dlog = new CmdDebug("GetPWD");
            err = BLEProtocol.GetBLE_Password(gIO, ref dlog, ref password);
            if (err == 0)
                txtPWD.Text = password;

            dlog = new CmdDebug("GetDeviceNum");
            err = BLEProtocol.GetBLE_Device_Num(gIO, ref dlog, ref number);
            if (err == 0)
                txtDeviceNum.Text = number.ToString();

            dlog = new CmdDebug("GetGroupNum");
            // number still holds the device number from the previous read. If this call fails,
            // txtGroupNum is left untouched rather than filled with that value.
            err = BLEProtocol.GetBLE_Group_Num(gIO, ref dlog, ref number);
            if (err == 0)
                txtGroupNum.Text = number.ToString();

            dlog = new CmdDebug("GetRFPower");
            err = BLEProtocol.GetBLE_FR_Power(gIO, ref dlog, ref rfPower);
            // rfPower becomes the list index with no range check; a value outside 0..8 throws
            // ArgumentOutOfRangeException.
            if (err == 0)
                cboRFPW.SelectedIndex = rfPower;

            return err;

        }


        /// <summary>
        /// The order matters. gIO must be set and InitializeComponent must run before the reads,
        /// because the reads call through gIO and write into the controls. The reads' return codes
        /// are ignored, so any field whose read fails keeps its default text.
        /// </summary>
        public bleCtrl(CIO io, bool ifOffline)
        {
            Assembly assem = Assembly.GetExecutingAssembly();

            AssemblyName assemName1 = assem.GetName();
            assemName = assemName1.Name;

            assemVer = assemName1.Version.ToString();
            
            gIO = io;
            OffLineFlag = ifOffline;

            InitializeComponent();


            GetMasterInfo();
            GetDeviceMac();
            GetDeviceInfo();
        }

        /// <summary>
        /// Refreshes only the master MAC and RSSI, not the device fields.
        /// </summary>
        private void btnRefreshMaster_Click(object sender, EventArgs e)
        {
            GetMasterInfo();
        }

        private void btnBLE_Click(object sender, EventArgs e)
        {
            Int16 err = 0;

            //To record value of this reading
            CmdDebug dlog = new CmdDebug("SetBLE_EnStatus");

            // Unchecking the box sends 0 and no password, turning password protection off.
            if (ckEnPWD.Checked)
            {
                // The password is sent only after the enable command returns 0.
                err = BLEProtocol.SetBLE_EnableStatus(gIO, ref dlog, 1);

                if (err == 0)
                {
                    dlog = new CmdDebug("GetPWD");
                    err = BLEProtocol.SetBLE_Device_Password(gIO, ref dlog, txtPWD.Text);
                }
            }
            else
                err = BLEProtocol.SetBLE_EnableStatus(gIO, ref dlog, 0);

            dlog = new CmdDebug("SetDeviceNum");
            // Empty or non-numeric text, or a value outside -32768..32767, is not sent; the later
            // settings still are, and the read-back shows the number the device keeps.
            if (Int16.TryParse(txtDeviceNum.Text, out Int16 deviceNum))
                err = BLEProtocol.SetBLE_Device_Num(gIO, ref dlog, deviceNum);

            dlog = new CmdDebug("SetGroupNum");
            if (Int16.TryParse(txtGroupNum.Text, out Int16 groupNum))
                err = BLEProtocol.SetBLE_Group_Num(gIO, ref dlog, groupNum);

            dlog = new CmdDebug("SetRFPower");
            // The list index is sent, not the dBm value. Indexes 0 to 4 stand for 0 to 4 dBm, and
            // 5 to 8 stand for -5 to -20 dBm, so choosing "-10 dBm" sends 6. With no item
            // selected, the index is -1 and -1 is sent.
            err = BLEProtocol.SetBLE_FR_Power(gIO, ref dlog, (short)cboRFPW.SelectedIndex);

            dlog = new CmdDebug("UpdateBLE");
            // Runs after every set command, whether or not they returned 0.
            err = BLEProtocol.UpdateBLE_Config(gIO, ref dlog);

            // Reading back refreshes the fields with the values the device reports after the
            // update. Entries that were not sent get overwritten here.
            GetDeviceInfo();
        }



    }
}
