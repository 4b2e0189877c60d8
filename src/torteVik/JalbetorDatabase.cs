/*
 * Finds where the channel data lives and opens it as streams. Initialize must run first. It builds
 * a host id from the computer name and MAC address, then calls ReadControlFile. ReadControlFile
 * asks the SOAP service for a control file location, falls back to a fixed one if that fails, and
 * copies its key=value lines into the fields. The Get* methods then open whichever file or URL a
 * key named. The write methods send data tagged with the host id to the service.
 */
using System;
using System.IO;

using System.Net;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter;

using Microsoft.Win32;

using System.Runtime.InteropServices;

namespace torteVik
{
    public class JalbetorDatabase
    {
        /// <summary>
        /// Sent to the service by GetControlFile and shown in Version.
        /// </summary>
        const string g_ClientVersion = "v52";
        const Boolean g_UseWebService = true;
        /// <summary>
        /// Used only when a call to the service in ReadControlFile throws.
        /// </summary>
        const String g_DefaultControlfile = "http://controlfile.example/tortevik/System/control-v52.txt";

        /// <summary>
        /// These fields are set only by ReadControlFile; a key missing from the control file leaves
        /// its field null, and getStream then throws on the StartsWith call.
        /// </summary>
        String m_channelfile;
        String m_NewChannels;
        String m_categoryfile;
        String m_countryfile;
        String m_Welcome;
        String m_Byebye;
        String m_popularfile;
        /// <summary>
        /// Host id in the form "name_mac", e.g. "PC1_001122334455", or "PC1_error" if the MAC
        /// lookup threw.
        /// </summary>
        String m_Computer;
        String m_DatabaseVersion;
        String m_ServerVersion;

        static private Stream GetLocalStream(String filename)
        {
            return new FileStream(filename, FileMode.Open, FileAccess.Read);
        }

        static private Stream GetURLStream(String strURL)
        {
            WebResponse objResponse = null;
            WebRequest objRequest = System.Net.HttpWebRequest.Create(strURL);
            // The timeout is 5000 ms; exceptions from GetResponse reach the caller.
            objRequest.Timeout = 5000;
            objResponse = objRequest.GetResponse();
            Stream response = objResponse.GetResponseStream();

            return response;

        }

        private Stream getStream(String UrlorFile)
        {
            if (UrlorFile.StartsWith("http") || UrlorFile.StartsWith("HTTP"))
                return GetURLStream(UrlorFile);
            else
                return GetLocalStream(UrlorFile);
        }
 
        public JalbetorDatabase()
        {
            // Both stay "undefined" until ReadControlFile replaces them.
            m_ServerVersion = "undefined";
            m_DatabaseVersion = "undefined";
        }

        public String Version
        {
            get
            {
                // Before Initialize this yields "Client:v52, Server:undefined,
                // Database:undefined".
                return ("Client:" + g_ClientVersion +
                ", Server:" + m_ServerVersion +
                ", Database:" + m_DatabaseVersion);
            }
        }

        public String WelcomeMessage
        {
            get { return m_Welcome; }
        }

        public String ByeByeMesage
        {
            get { return m_Byebye; }
        }

        /// <summary>
        /// Each call opens a new stream, and the caller must close it.
        /// </summary>
        public Stream GetChannels()
        {
            return getStream(m_channelfile);
        }

        public Stream GetPopular()
        {
            return getStream(m_popularfile);
        }

        public Stream GetNewlyAdded()
        {
            return getStream(m_NewChannels);
        }

        public Stream GetCategories()
        {
            return getStream(m_categoryfile);
        }

        public Stream GetCountries()
        {
            return getStream(m_countryfile);
        }

        public bool AddNewChannel(string cName, string cUrl, string cCountry, string cCategory, string cDescription, string cComments, string cEmail)
        {
            // Fields are joined with "{", e.g. "name=A{cUrl=u{...{cEmail=e".
            string newchannelstring = "name=" + cName + "{";
            newchannelstring += "cUrl=" + cUrl + "{";
            newchannelstring += "cCountry=" + cCountry + "{";
            newchannelstring += "cCategory=" + cCategory + "{";
            newchannelstring += "cDescription=" + cDescription + "{";
            newchannelstring += "cComments=" + cComments + "{";
            newchannelstring += "cEmail=" + cEmail;
            return WriteHostData("add", newchannelstring);
        }

        public bool AddFavoriteChannel(string channelId)
        {
            // The payload joins the current channel file location and the id with "{".
            return WriteHostData("fav", m_channelfile + "{" + channelId);
        }

        public bool ReportBrokenChannel(string channelId)
        {
            return WriteHostData("broken", m_channelfile + "{" + channelId );
        }

        /// <summary>
        /// Builds a new proxy each call and turns any exception into false; m_Computer is null
        /// unless Initialize ran.
        /// </summary>
        public bool WriteHostData(String DataName, String Data)
        {
            Boolean result = false;
            try
            {
                elnonex.tortevik.Service1 mwService = new elnonex.tortevik.Service1();
                mwService.WriteHostData(m_Computer, DataName, Data);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        static public String GetMACAddress()
        {
            // WMI returns every network adapter configuration; the first IP-enabled one supplies
            // the address.
            System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
            System.Management.ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = String.Empty;
            foreach (System.Management.ManagementObject mo in moc)
            {
                if (MACAddress == String.Empty)  // only return MAC Address from first card
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MacAddress"].ToString();
                }
                // Every enumerated object is disposed, including those after the match.
                mo.Dispose();
            }

            // "00:11:22:33:44:55" becomes "001122334455"; with no IP-enabled adapter the result is
            // the empty string.
            MACAddress = MACAddress.Replace(":","");
            return MACAddress;
        }

        public Boolean Initialize()
        {
            // default welcome
            m_Welcome = "Welcome to elnonex..";

            m_Computer = System.Windows.Forms.SystemInformation.ComputerName;
            string mac = "";

            try { mac = GetMACAddress(); }
            catch { mac = "error"; }

            m_Computer += "_"+mac;

            // Errors opening or reading the control file are not caught, so Initialize either
            // returns true or throws.
            ReadControlFile();
            return true;
        }

        private void ReadControlFile()
        {
            String controlfile = "";
            try
            {
                // If GetControlFile succeeds but Version throws, the catch still replaces the
                // control file with the default.
                elnonex.tortevik.Service1 mwService = new elnonex.tortevik.Service1();
                controlfile = mwService.GetControlFile(m_Computer, g_ClientVersion);
                m_ServerVersion = mwService.Version();
            }
            catch
            {
                controlfile = g_DefaultControlfile;
            }

            Stream strm = getStream(controlfile);
            System.IO.StreamReader sr = new System.IO.StreamReader(strm);
            String fileLine;
            fileLine = sr.ReadLine();
            while (fileLine != null)
            {
                // ignore lines starting with ; (comments)
                if (!fileLine.StartsWith(";"))
                {
                    // Only lines with exactly one '=' are used, so a value containing '=' (e.g. a
                    // URL with a query) makes the line be skipped. Unknown keys are ignored, and a
                    // repeated key overwrites the earlier value.
                    String[] splitLine = fileLine.Split(new Char[] { '=' });
                    if (splitLine.Length == 2)
                    {
                        if (splitLine[0] == "welcome")
                            m_Welcome = splitLine[1];
                        else if (splitLine[0] == "bye")
                            m_Byebye = splitLine[1];
                        else if (splitLine[0] == "channels")
                            m_channelfile = splitLine[1];
                        else if (splitLine[0] == "countries")
                            m_countryfile = splitLine[1];
                        else if (splitLine[0] == "categories")
                            m_categoryfile = splitLine[1];
                        else if (splitLine[0] == "popular")
                            m_popularfile = splitLine[1];
                        else if (splitLine[0] == "version")
                            m_DatabaseVersion = splitLine[1];
                        else if (splitLine[0] == "newlyadded")
                            m_NewChannels = splitLine[1];
                    }
                }
                fileLine = sr.ReadLine();
            }
            // Closing the reader also closes the stream under it.
            sr.Close();
        }
    }
}
