using System;
using System.Windows.Forms;
using LANNOTRA;
using Xunit;

public class BleCtrlTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own form, which Dispose
    /// closes afterwards.
    /// </summary>
    readonly Form form = new Form();

    public void Dispose()
    {
        form.Dispose();
    }

    static CIO NewModule()
    {
        return new CIO
        {
            MasterMac = "AA:BB:CC:00:11:22", MasterRSSI = -60, DeviceMac = "11:22:33:44:55:66",
            EnableStatus = 1, Password = "abc", DeviceNum = 7, GroupNum = 3, RFPower = 4
        };
    }

    // Builds the control as a host does and shows it on a form.
    Control Open(CIO io)
    {
        bleCtrl ctrl = new bleCtrl(io, false);
        // Sizes the form to the control, as the example host does.
        form.ClientSize = ctrl.Size;
        form.Controls.Add(ctrl);
        form.Show();
        return ctrl;
    }

    [Fact]
    public void OpeningShowsMasterDeviceAndSettings()
    {
        Control ctrl = Open(NewModule());
        Assert.Equal("AA:BB:CC:00:11:22", ctrl.Controls["lbMasterMac"].Text);
        Assert.Equal("-60", ctrl.Controls["lbMasterRSSI"].Text);
        Assert.Equal("11:22:33:44:55:66", ctrl.Controls["lbDeviceMac"].Text);
        Assert.True(((CheckBox)ctrl.Controls["ckEnPWD"]).Checked);
        Assert.Equal("abc", ctrl.Controls["txtPWD"].Text);
        Assert.Equal("7", ctrl.Controls["txtDeviceNum"].Text);
        Assert.Equal("3", ctrl.Controls["txtGroupNum"].Text);
        Assert.Equal("4 dBm", ctrl.Controls["cboRFPW"].Text);
    }

    [Fact]
    public void RefreshMasterInfoShowsTheNewMasterValues()
    {
        CIO io = NewModule();
        Control ctrl = Open(io);
        io.MasterMac = "AA:BB:CC:99:88:77";
        io.MasterRSSI = -72;
        ((Button)ctrl.Controls["btnRefreshMaster"]).PerformClick();
        Assert.Equal("AA:BB:CC:99:88:77", ctrl.Controls["lbMasterMac"].Text);
        Assert.Equal("-72", ctrl.Controls["lbMasterRSSI"].Text);
    }

    [Fact]
    public void ApplyWritesTheSettingsAndShowsWhatTheModuleHolds()
    {
        CIO io = NewModule();
        // Starting with protection off makes checking the box a real change from 0 to 1.
        io.EnableStatus = 0;
        Control ctrl = Open(io);
        CheckBox enable = (CheckBox)ctrl.Controls["ckEnPWD"];
        Button apply = (Button)ctrl.Controls["btnBLE"];
        enable.Checked = true;
        ctrl.Controls["txtPWD"].Text = "s3cret";
        ctrl.Controls["txtDeviceNum"].Text = "1000";
        ctrl.Controls["txtGroupNum"].Text = "42";
        ((ComboBox)ctrl.Controls["cboRFPW"]).SelectedIndex = 6;
        apply.PerformClick();
        Assert.Equal(1, io.EnableStatus);
        Assert.Equal("s3cret", io.Password);
        Assert.Equal(7, io.DeviceNum);
        Assert.Equal(42, io.GroupNum);
        Assert.Equal(6, io.RFPower);
        Assert.Equal("7", ctrl.Controls["txtDeviceNum"].Text);
        Assert.Equal("42", ctrl.Controls["txtGroupNum"].Text);
        Assert.Equal("-10 dBm", ctrl.Controls["cboRFPW"].Text);

        // Unchecking Enable Password turns protection off; numbers that are not numbers are
        // skipped, and the other settings are still sent.
        enable.Checked = false;
        ctrl.Controls["txtDeviceNum"].Text = "";
        ctrl.Controls["txtGroupNum"].Text = "abc";
        ((ComboBox)ctrl.Controls["cboRFPW"]).SelectedIndex = 2;
        apply.PerformClick();
        Assert.Equal(0, io.EnableStatus);
        Assert.False(enable.Checked);
        Assert.Equal(2, io.RFPower);
        // Neither empty text nor abc is sent, so the module keeps 7 and 42 and the boxes show them
        // again.
        Assert.Equal("7", ctrl.Controls["txtDeviceNum"].Text);
        Assert.Equal("42", ctrl.Controls["txtGroupNum"].Text);
    }
}
