// The short example that does the host's part. MicroStation is not rebuilt: this creates the
// stand-in Application on a design file and hands it to the add-in, as the host does.
//   Host.exe [design.dgn]          the GeoSync window (clsG4M.SetAppl and Show)
//   Host.exe old [design.dgn]      the old sync window, frmOldWork
//   Host.exe licence               ClassLicence.CheckLicens on this assembly
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MSGIS4Mobile;
using ObveTia;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Contains("licence"))
        {
            ClassLicence lic = new ClassLicence();
            lic.CheckLicens(typeof(Program).Assembly, false, "", true);
            Console.WriteLine("licensStatus: " + lic.licensStatus);
            Console.WriteLine("message: " + lic.message);
            return;
        }
        string dgn = Path.GetFullPath(args.FirstOrDefault(a => a != "old") ?? "example.dgn");
        clsG4M g4m = new clsG4M();
        g4m.SetAppl(new MicroStationDGN.Application(dgn));
        if (args.Contains("old"))
        {
            frmOldWork old = new frmOldWork();
            // Exit hides the window (the host keeps its add-in loaded); here that ends the example.
            old.VisibleChanged += (s, e) => { if (!old.Visible) Application.ExitThread(); };
            Application.Run(old);
            return;
        }
        // The host hands over its main window's handle, which owns the add-in's window.
        Form main = new Form();
        g4m.Show((long)main.Handle);
        Application.Run(g4m.frm);
    }
}
