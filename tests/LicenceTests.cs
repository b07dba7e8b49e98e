/*
 * Tests ClassLicence's checks, its status fields and the dialogs it opens, in a setup where every
 * code is refused and the refusal names no licence server. The dialogs, the message boxes and the
 * frmLic code prompt are answered through UI.Run and UI.Press handlers. Each test builds its own
 * ClassLicence, so fields such as statusKode and licensStatus only need setting within a test.
 */
using System.Linq;
using System.Windows.Forms;
using ObveTia;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        [Fact]
        public void CheckLicensIsRefusedWithoutCode()
        {
            ClassLicence lic = new ClassLicence();
            // With the third argument true, this call runs outside any UI helper, unlike the false
            // case further down, which must press Cancel; the call returns false, sets the status
            // text and leaves LacCode empty.
            Assert.False(lic.CheckLicens(typeof(ClassLicence).Assembly, true, "", false));
            Assert.Equal("Licence code not found", lic.licensStatus);
            Assert.Equal("", lic.LacCode);
        }

        [Fact]
        public void CheckLicensRefusesAGivenCodeAndDropsIt()
        {
            ClassLicence lic = new ClassLicence();
            // The overload that starts with a product name refuses even a non-empty code, clears
            // LacCode instead of keeping it, and leaves statusKode at 0.
            Assert.False(lic.CheckLicens("G4M", typeof(ClassLicence).Assembly, true, "ABCD1234", false));
            Assert.Equal("Licence code not found", lic.licensStatus);
            Assert.Equal("", lic.LacCode);
            Assert.Equal(0, lic.statusKode);
        }

        [Fact]
        public void CheckLacIsRefusedWithTheServerMessage()
        {
            ClassLicence lic = new ClassLicence();
            // CheckLac stores the refusal text in message; the overload with a product name must
            // refuse the same code too.
            Assert.False(lic.CheckLac("ABCD1234"));
            Assert.Equal("Licence refused: no licence server", lic.message);
            Assert.False(lic.CheckLac("ABCD1234", "G4M"));
        }

        [Fact]
        public void HeartBeatAndFreeLicenseWithoutCheckedOutLicence()
        {
            ClassLicence lic = new ClassLicence();
            // HeartBeat is true on a fresh instance and false once licensStatus reads NO;
            // FreeLicense must leave that status as it is.
            Assert.True(lic.HeartBeat());
            lic.licensStatus = "NO";
            Assert.False(lic.HeartBeat());
            lic.FreeLicense();
            Assert.Equal("NO", lic.licensStatus);
        }

        [Fact]
        public void ShowErrorOffersTheCodeDialog()
        {
            ClassLicence lic = new ClassLicence();
            // The handler answers Yes to the question box, which opens frmLic, and then cancels
            // frmLic; ShowError still returns true, and both the question and a text starting with
            // Licence: were shown.
            var seen = UI.Run(() => Assert.True(lic.ShowError("no licence")),
                f => f is frmLic ? UI.Click(f, "Cancel") : UI.Click(f, "Yes"));
            Assert.Contains(seen, s => s.Contains("Enter licensecode?"));
            Assert.Contains(seen, s => s.StartsWith("Licence:"));

            // With statusKode 20 the handler answers nothing, ShowError returns false and only the
            // contact message is expected.
            lic.statusKode = 20;
            seen = UI.Run(() => Assert.False(lic.ShowError("no licence")), f => false);
            Assert.Contains(seen, s => s.Contains("Contact ObveTia.dk"));
        }

        [Fact]
        public void CheckLicensWithDialogCancelled()
        {
            ClassLicence lic = new ClassLicence();
            // With the third argument false the code dialog appears and is cancelled; the status
            // on this path is spelled License, not Licence.
            UI.Press(() => Assert.False(lic.CheckLicens(typeof(ClassLicence).Assembly, false, "", false)), "Cancel");
            Assert.Equal("License code not found", lic.licensStatus);
            // CheckEnterLac with a null second argument must show at least one dialog before
            // Cancel ends it.
            Assert.False(UI.Press(() => lic.CheckEnterLac(typeof(ClassLicence).Assembly, null), "Cancel").Count == 0);
        }

        [Fact]
        public void CodeKeptInRegistry()
        {
            ClassLicence lic = new ClassLicence();
            // With the flag true the code is stored under the product name as well as in LacCode;
            // the read with a message reports opening the HKLM key, and an unknown product reads
            // back as an empty string.
            lic.SetLacCode("QWER5678", "G4MTEST", true);
            Assert.Equal("QWER5678", lic.LacCode);
            Assert.Equal("QWER5678", lic.ReadLacCode("G4MTEST"));
            string msg = "";
            Assert.Equal("QWER5678", lic.ReadLacCodeWithMessage("G4MTEST", ref msg));
            Assert.StartsWith("Open HKLM", msg);
            Assert.Equal("", lic.ReadLacCode("NOSUCHPRODUCT"));
        }

        [Fact]
        public void FrmLicOkWithRefusedCodeStaysOpen()
        {
            ClassLicence lic = new ClassLicence();
            DialogResult res = DialogResult.None;
            Form dlg = null;
            // The handler first types a code into frmLic and presses OK, then handles the refusal
            // box by closing it and cancelling frmLic while it is still visible, so ShowDialog
            // returns Cancel.
            var seen = UI.Run(() => res = new frmLic(lic).ShowDialog(), f =>
            {
                if (f is frmLic)
                {
                    dlg = f;
                    UI.Find<TextBox>(f, "txtCode").Text = "BAD12345";
                    return UI.Click(f, "OK");
                }
                // The refusal is shown and the dialog stays open until Cancel.
                f.Close();
                return dlg.Visible && UI.Click(dlg, "Cancel");
            });
            Assert.Equal(DialogResult.Cancel, res);
            Assert.Contains(seen, s => s.Contains("Licence refused: no licence server"));
            // A refused code must not be kept in LacCode.
            Assert.Equal("", lic.LacCode);
        }
    }
}
