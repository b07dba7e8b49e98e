// Stand-in for the licence web service (ObveTia.WebLic). The real licence server is not
// rebuilt: this stand-in refuses every licence, so the check in ClassLicence stays in force.
namespace ObveTia.WebLic
{
    public class WebLic
    {
        /// <summary>
        /// Always answers with a refusal, in the XML form ClassLicence reads.
        /// </summary>
        public string HasLicence(string product, string company, string version, string userName, string computerName, string domain, string lacCode, int count, bool checkOnly)
        {
            return "<licence><status>0</status><message>Licence refused: no licence server</message></licence>";
        }

        public void FreeLicByCode(long code)
        {
        }
    }
}
