// Example host: puts bleCtrl on a form, linked to the stand-in module of stubs/IOModule.
using System.Windows.Forms;
using LANNOTRA;

static class Program
{
    static void Main()
    {
        CIO io = new CIO
        {
            MasterMac = "AA:BB:CC:00:11:22", MasterRSSI = -60, DeviceMac = "11:22:33:44:55:66",
            EnableStatus = 1, Password = "123456", DeviceNum = 0, GroupNum = 0, RFPower = 4
        };
        bleCtrl ctrl = new bleCtrl(io, false);
        Form form = new Form { Text = "bleCtrl", ClientSize = ctrl.Size };
        form.Controls.Add(ctrl);
        Application.Run(form);
    }
}
