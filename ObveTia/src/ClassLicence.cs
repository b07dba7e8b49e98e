/*
 * Checks a product licence against the WebLic web service and keeps the result in public fields
 * that calling forms read. GetData first collects product, company, user, machine and domain
 * details from an assembly and the environment. The CheckLicens overloads then settle on a licence
 * code (argument, current field or the frmLic dialog), call HasLicence, and pull statusKode,
 * Special and LicenseNumber out of the reply with plain tag searches. A nonzero LicenseNumber
 * marks a held licence, which HeartBeat rechecks and FreeLicense or the finalizer hands back.
 * Codes are stored per product name under the LicenseKeys registry key, in HKLM with HKCU as
 * fallback.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Management;
using System.Xml;
using System.Web;
using Microsoft.Win32;
using ObveTia.WebLic;

namespace ObveTia
{
    public class ClassLicence
    {
        /// <summary>
        /// Text from the service or from errors; CheckLicensData appends to it rather than clearing
        /// it, so text from earlier calls stays.
        /// </summary>
        public string message = "";
        /// <summary>
        /// Set to "BUSY" while a check runs, then to "OK", "NOT FOUND", a not-found note or the
        /// service messages; HeartBeat reads it before calling the service.
        /// </summary>
        public string licensStatus = "";
        public string Special = "";
        /// <summary>
        /// Set to the current time each time a check ends with licensStatus "OK".
        /// </summary>
        public DateTime CheckOutTime = DateTime.MinValue;
        /// <summary>
        /// Parsed from the reply's code tag; nonzero means a licence is held and must be freed
        /// through FreeLicByCode.
        /// </summary>
        long LicenseNumber = 0;
        /// <summary>
        /// Created on first use by whichever check runs first and then reused by all later calls.
        /// </summary>
        WebLic.WebLic ws1 = null;

        public string Product = "";
        string UserName = "";
        string Company = "";
        string ComputerName = "";
        string LogonServer = "";
        string Domain = "";
        string Version = "";

        public string LacCode = "";        
        /// <summary>
        /// Last parsed status tag; 1 means valid, and ShowError uses the value to choose its
        /// prompt.
        /// </summary>
        public long statusKode = 0;
        IWin32Window m_win = null;

        #region lacCode
        /// <summary>
        /// Saves under the current Product name, so Product should be filled (GetData or
        /// CheckLicens) before saveToRegistry is true.
        /// </summary>
        public void SetLacCode(string strLac, bool saveToRegistry)
        {
            LacCode = strLac;
            if (saveToRegistry)
                WriteLacCode(strLac, Product);
        }
        public void SetLacCode(string strLac, string strProd, bool saveToRegistry)
        {
            LacCode = strLac;
            if (saveToRegistry)
                WriteLacCode(strLac, strProd);
        }
        #endregion

        #region getdata
        /// <summary>
        /// Returns an empty string on success or an error text naming the last step reached, held
        /// in trin, so callers must check the result rather than catch.
        /// </summary>
        public string GetData(Assembly aAssembly)
        {
            string trin = "";
            try
            {
                trin = "Get ammeblyname";
                AssemblyName assemblyName = aAssembly.GetName();
                // Version is always sent as 1.0, whatever the assembly version is.
                this.Version = "1.0";
                trin = "Set prod & comp";
                {
                    trin = "Set prod";
                    // GetCustomAttribute gives null when the attribute is absent; reading Product
                    // then throws and the catch reports the "Check prod" step.
                    AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(aAssembly, typeof(AssemblyProductAttribute));
                    trin = "Check prod";
                    // A product already set, for instance by CheckLicens with a ProductCode, is
                    // kept.
                    if (this.Product.Length == 0)
                        this.Product = product.Product.ToString();
                    trin = "Set comp";
                    AssemblyCompanyAttribute company = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(aAssembly, typeof(AssemblyCompanyAttribute));
                    this.Company = company.Company.ToString();
                }
                trin = "Set machinename";
                this.ComputerName = Environment.MachineName;
                trin = "Set username";
                this.UserName = Environment.UserName;
                trin = "Set computername";
                this.ComputerName = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToString();
                trin = "Set loginserver";
                this.LogonServer = Environment.GetEnvironmentVariable("logonserver");
                trin = "Set domain";
                this.Domain = GetWorkgroupName();

                return "";
            }
            catch (Exception ex)
            {
                return "Error in objLic.GetData " + ex.Message + " (" + trin + ")";
            }
        }
        /// <summary>
        /// Returns a label for the logon server, or for the workgroup or domain when LOGONSERVER is
        /// empty.
        /// </summary>
        private string GetWorkgroupName()
        {
            string ret = "Unknown";
            // Backslashes become underscores, so a LOGONSERVER of \\SRV01 gives "Logon: __SRV01";
            // a missing variable gives an empty string.
            ret = (Environment.GetEnvironmentVariable("LOGONSERVER") ?? "").Replace("\\","_");

            if (ret != "")
                ret = "Logon: " + ret;
            else
            {
                try
                {
                    // If this WMI query fails, ret stays the empty string from above.
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("Win32_ComputerSystem"));
                    foreach (System.Management.ManagementObject queryObj in searcher.Get())
                    {
                        if (!(bool)queryObj["partofdomain"])
                        {
                            ret = string.Format("Workgroup: {0} ", queryObj["workgroup"]);
                        }
                        else
                        {
                            // Both branches read the workgroup property; only the label differs
                            // with partofdomain.
                            ret = string.Format("Domain: {0} ", queryObj["workgroup"]);
                        }
                    }
                }
                catch
                { }
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Check if lac is valid
        /// </summary>
        /// <param name="strLac">Licens code</param>
        /// <param name="ProdName">Programname</param>
        public bool CheckLac(string strLac, string ProdName)
        {
            try
            {
                if (ws1 == null)
                    ws1 = new WebLic.WebLic();

                // Only product and code are sent here, with the other fields empty; statusKode is
                // updated as a side effect.
                string ret = ws1.HasLicence(ProdName, "", "", "", "", "", strLac, 1, true);

                GetXmlTag(ret, "status", ref statusKode);
                if (statusKode == 1) return true;

                return false;
            }
            catch (Exception ex)
            {
                // Service failures are shown to the user and count as an invalid code.
                MessageBox.Show("Error checking license - " + ex.Message);
                return false;
            }
        }

        public bool CheckLac(string strLac)
        {
            try
            {
                if (ws1 == null)
                {
                    ws1 = new WebLic.WebLic();
                }

                // Sends the details gathered by GetData, so GetData should run first or the fields
                // are empty strings.
                string ret = ws1.HasLicence(this.Product, this.Company, this.Version, this.UserName, this.ComputerName, this.Domain, strLac, 1, true);
                GetXmlTag(ret, "status", ref statusKode);

                message = GetXmlTag(ret, "message");
                if (statusKode == 1)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error checking license " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Check licens
        /// </summary>
        /// <returns>TRUE if licens is OK</returns>
        public bool HeartBeat()
        {
            try
            {
                // A check in progress counts as licensed, so a heartbeat during CheckLicens never
                // blocks.
                if (this.licensStatus == "BUSY") return true;
                if (this.licensStatus == "NO") return false;  // Licens conflict
                
                // LicenseNumber is nonzero only after a check found a code, so with no held
                // licence the heartbeat reports success without calling the service.
                if (this.LicenseNumber != 0)
                {
                    if (ws1 == null)
                    {
                        ws1 = new WebLic.WebLic();
                    }
                    string ret = ws1.HasLicence(this.Product, this.Company, this.Version, this.UserName, this.ComputerName, this.Domain, this.LacCode, 1, false);

                    GetXmlTag(ret, "status", ref statusKode);
                    // Success needs status 1 and a numeric code tag; the code parsed here replaces
                    // LicenseNumber.
                    if (statusKode == 1 && GetXmlTag(ret, "code", ref this.LicenseNumber))
                        return true;

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(ret);
                    // Shows each message element under the reply's first node, one box per
                    // element.
                    foreach (XmlNode node in doc.FirstChild.SelectNodes("message"))
                        MessageBox.Show(node.InnerText);

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return true;
            }
        }

        #region ShowError
        /// <summary>
        /// Returns true only when the user chose to enter a code and then left the dialog without
        /// OK; for example status 10 or 30 prompts for a code, while 25 only shows the contact
        /// text.
        /// </summary>
        public bool ShowError(string msg)
        {
            if (statusKode < 20 || statusKode == 30)
            {
                if (MessageBox.Show(msg + "\nEnter licensecode?", "Error checking license", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    frmLic frm = new frmLic(this);
                    if (frm.ShowDialog() != DialogResult.OK)
                        return true;
                }
            }
            else
                MessageBox.Show(msg + "\nContact ObveTia.dk", "Error checking license");
            
            return false;
        }
        #endregion
        #region CheckEnterLac
        /// <summary>
        /// Returns false for a null assembly or when the user cancels the dialog; the dialog opens
        /// only when there is no code or CheckLac rejects it.
        /// </summary>
        public bool CheckEnterLac(Assembly aAssembly, IWin32Window win)
        {
            m_win = win;
            if (aAssembly != null)
            {
                this.GetData(aAssembly);
                if (this.LacCode == "" || !this.CheckLac(this.LacCode))
                {
                    
                    frmLic frm = new frmLic(this);
                    if(frm.ShowDialog(win) != DialogResult.OK)
                        return false;
                }
                return true;
            }
            return false;
        }
        #endregion


        #region GetXmlTag
        /// <summary>
        /// Finds the first &lt;tag&gt; and returns the text up to the next closing tag of any name;
        /// for "&lt;r&gt;&lt;status&gt;1&lt;/status&gt;&lt;/r&gt;" and "status", pos is 3, the rest
        /// becomes "1&lt;/status&gt;&lt;/r&gt;" and the result is "1".
        /// </summary>
        private string GetXmlTag(string xml, string tag)
        {
            int pos = xml.IndexOf("<" + tag + ">");
            // A tag at index 0 or absent gives an empty string, and so does an empty value, where
            // "</" sits at index 0.
            if (pos > 0)
            {
                xml = xml.Substring(pos).Replace("<" + tag + ">","");
                pos = xml.IndexOf("</");
                if (pos > 0)
                {
                    return xml.Substring(0, pos);
                }
            }
            return "";
        }
        /// <summary>
        /// Same search as above, then parses the text as a long; ret is overwritten by TryParse
        /// even when it returns false.
        /// </summary>
        private bool GetXmlTag(string xml, string tag, ref long ret)
        {
            int pos = xml.IndexOf("<" + tag + ">");
            if (pos > 0)
            {
                xml = xml.Substring(pos).Replace("<" + tag + ">", "");
                pos = xml.IndexOf("</");
                if (pos > 0)
                {
                    xml = xml.Substring(0, pos);
                    if (long.TryParse(xml, out ret))
                        return true;
                }
            }
            return false;
        }
        #endregion

        #region CheckLicens
        /// <summary>
        /// Shared core of both CheckLicens overloads: settles the code, calls the service, and sets
        /// licensStatus, LicenseNumber, Special and CheckOutTime.
        /// </summary>
        private bool CheckLicensData(bool noMsgBox, string strLac, bool bShowError)
        {
            string trin = "";
            try
            {
                licensStatus = "BUSY";

                trin = "Check lac";
                // An empty strLac keeps whatever LacCode is already set, for instance from
                // SetLacCode.
                if (strLac.Length > 0)
                    this.LacCode = strLac;

                // A code the service rejects is cleared so the dialog or the not-found path below
                // takes over.
                if ((this.LacCode != "" && !this.CheckLac(this.LacCode)))
                    this.LacCode = "";

                if (this.LacCode == "")
                {
                    // With noMsgBox true no dialog is shown and a missing code simply fails.
                    if (!noMsgBox)
                    {
                        frmLic frm = new frmLic(this);
                        if (frm.ShowDialog() != DialogResult.OK)
                        {
                            licensStatus = "License code not found";
                            return false;
                        }
                    }
                    else
                    {
                        licensStatus = "Licence code not found";
                        return false;
                    }
                }

                string ret = "";
                trin = "Create service";
                if (ws1 == null)
                {
                    ws1 = new WebLic.WebLic();
                }

                trin = "Call service";
                // Unlike CheckLac, the last argument is false here; the same call is made by
                // HeartBeat.
                ret = ws1.HasLicence(this.Product, this.Company, this.Version, this.UserName, this.ComputerName, this.Domain, this.LacCode, 1, false);

                trin = "Get values";
                this.Special = GetXmlTag(ret, "special");

                GetXmlTag(ret, "status", ref statusKode);

                // Matched in lower case, so the text is found whatever its case in the reply.
                if (ret.ToLower().IndexOf("ikke fundet") >= 0)
                {
                    trin = "Handle ikke fundet";
                    licensStatus = "NOT FOUND";
                    // Only status 10 offers the code dialog in this branch.
                    if (statusKode == 10)
                    {
                        if (!noMsgBox)
                        {
                            frmLic frm = new frmLic(this);
                            if (frm.ShowDialog() == DialogResult.OK)
                            {
                                this.CheckOutTime = DateTime.Now;
                                licensStatus = "OK";
                            }
                        }
                    }
                }
                else
                {
                    trin = "Find code";
                    // A numeric code tag is the only way this method returns true without an
                    // exception.
                    if (GetXmlTag(ret, "code", ref this.LicenseNumber))
                    {
                        trin = "Return";
                        licensStatus = "OK";
                        this.CheckOutTime = DateTime.Now;
                        return true;
                    }
                }


                trin = "Handle errors";
                // Every message element is shown when bShowError is set and is always collected
                // into message, which also becomes licensStatus.
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(ret);
                foreach (XmlNode node in doc.FirstChild.SelectNodes("message"))
                {
                    if (bShowError)
                        System.Windows.Forms.MessageBox.Show(node.InnerText);
                    message += node.InnerText + "\n";
                }
                licensStatus = message;
                return false;
            }
            catch (Exception ex)
            {
                message += "error " + ex.Message + " (" + trin + ")";
                licensStatus = "OK";
                return true;
            }
        }

        /// <summary>
        /// Sets LacCode to strLac even when it is empty, so this overload ignores any code set
        /// earlier and asks for one when strLac is empty.
        /// </summary>
        public bool CheckLicens(Assembly aAssembly, bool noMsgBox, string strLac, bool bShowError) 
        {
            try
            {
                licensStatus = "BUSY";
                if (aAssembly != null)
                    this.GetData(aAssembly);

                this.LacCode = strLac;
                return CheckLicensData(noMsgBox, strLac, bShowError);

            }
            catch (Exception ex)
            {
                licensStatus = "OK";
                return true;
            }
        }
        /// <summary>
        /// Unlike the overload above, keeps an earlier LacCode when strLac is empty; GetData's
        /// result lands in message, empty on success.
        /// </summary>
        public bool CheckLicens(string ProductCode, Assembly aAssembly, bool noMsgBox, string strLac, bool bShowError) 
        {
            string trin = "";
            try
            {
                licensStatus = "BUSY";
                trin = "Check assembly";
                if (aAssembly != null)
                    message = this.GetData(aAssembly);

                // Set after GetData, so a non-empty ProductCode wins over the assembly's product
                // attribute.
                if (ProductCode != "")
                    this.Product = ProductCode;

                return CheckLicensData(noMsgBox, strLac, bShowError);
            }
            catch (Exception ex)
            {
                licensStatus = "OK";
                message = "Error " + ex.Message + " (" + trin + " : " + message + ")";
                return true;
            }
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Hands a held licence back when the object is collected; errors are ignored because
        /// nothing can report them here.
        /// </summary>
        ~ClassLicence()
        {
            try
            {
                if (ws1 != null && this.LicenseNumber != 0)
                {
                    ws1.FreeLicByCode(this.LicenseNumber);
                    LicenseNumber = 0;
                }
            }
            catch 
            {
            }
        }
        #endregion

        #region Free license
        /// <summary>
        /// Clearing licensStatus and LicenseNumber makes later HeartBeat calls return true without
        /// contacting the service.
        /// </summary>
        public void FreeLicense()
        {
            try
            {
                if (ws1 != null && this.LicenseNumber != 0)
                {
                    ws1.FreeLicByCode(this.LicenseNumber);
                    LicenseNumber = 0;
                    licensStatus = "";
                }
            }
            catch 
            {
            }
        }
        #endregion

        #region read/writelaccode
        public string ReadLacCode(string prod)
        {
            string strLac = "";
            return ReadLacCodeWithMessage(prod, ref strLac);
        }
        /// <summary>
        /// Looks in HKLM first and falls back to HKCU when the code found there is shorter than 6
        /// characters; message reports the last key opened and what was found.
        /// </summary>
        public string ReadLacCodeWithMessage(string prod, ref string message)
        {
            try
            {
                string strLac = "";
                message = "Open HKLM//SOFTWARE\\ObveTia\\LicenseKeys";
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ObveTia\\LicenseKeys", false);
                if (key != null)
                {
                    try
                    {
                        string[] valueNames = key.GetValueNames();

                        foreach (string sVal in valueNames)
                        {
                            // Value names are compared case-insensitively, so a value saved as
                            // "prod" matches "PROD"; the last match wins.
                            if (sVal.ToUpper() == prod.ToUpper())
                            {
                                strLac = key.GetValue(prod).ToString().Trim();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        message += " error: " + ex;
                    }
                    finally
                    {
                        key.Close();
                    }
                }
                // An HKLM code of 6 or more characters is returned as is and message stays at the
                // HKLM text.
                if (strLac.Length < 6)
                {
                    message = "Open HKCU//SOFTWARE\\ObveTia\\LicenseKeys";
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\ObveTia\\LicenseKeys", false);
                    if (key != null)
                    {
                        try
                        {
                            string[] valueNames = key.GetValueNames();

                            foreach (string sVal in valueNames)
                            {
                                if (sVal.ToUpper() == prod.ToUpper())
                                {
                                    strLac = key.GetValue(prod).ToString().Trim();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            message += " error: " + ex;
                        }
                        finally
                        {
                            key.Close();
                        }
                    }

                    // Only an 8-character code is reported as found; any other length is shown
                    // after the key text.
                    if (strLac.Length == 8)
                        message = "Found code: " + strLac;
                    else
                        message += " - got code: " + strLac;
                }
                return strLac;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Tries HKLM first; if that throws or gives no key, the value goes under HKCU instead, and
        /// the key is closed in every case.
        /// </summary>
        private void WriteLacCode(string strLac, string Prod)
        {
            RegistryKey key = null;
            try
            {
                key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ObveTia\\LicenseKeys");
            }
            catch { }
            if (key == null)
            {
                key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\ObveTia\\LicenseKeys");
                if (key == null)
                    MessageBox.Show("Unable to create key in registry!");
            }
            if (key != null)
            {
                try
                {
                    key.SetValue(Prod, strLac);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    key.Close();
                }
            }
        }
        #endregion
    }
}
