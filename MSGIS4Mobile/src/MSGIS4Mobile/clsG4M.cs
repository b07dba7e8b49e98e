/*
 * Stores the host application object in Globals.objUstn and shows one reused frmWork, owned by the
 * window whose handle the caller passes in.
 */
using System;
using MicroStationDGN;

namespace MSGIS4Mobile
{
    public class clsG4M
    {
        public frmWork frm = null;
        public void SetAppl(object appl)
        {
            MSGIS4Mobile.Globals.objUstn = appl as Application;
        }

        public Int64 Show(Int64 win)
        {
            if (frm == null)
                frm = new frmWork(  );
            WindowWrapper _mainWindow = new WindowWrapper(((IntPtr)win));
            frm.Show(_mainWindow);
            return 0;
        }
    }
}
