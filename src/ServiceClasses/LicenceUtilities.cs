/*
 * Reads a licence record from a file under the roaming application-data folder, checks that its
 * tail matches a fingerprint of this machine, and fills Licensee and LicenseKey only when it does.
 * All of this runs in the constructor, so a missing file, short text or mismatch leaves Licensee
 * empty, which IsNameEmpty reports. The fingerprint joins MD5 hex digests of the documents folder
 * path, OS version string and processor count with an identifier read through a management query.
 * KeyValueNode is a separate name/value node linked to its parent.
 */
using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Player.ServiceClasses
{   
    public class LicenseValidator
    {
        public string Licensee = "";
 
        public string LicenseKey = "";

        public LicenseValidator()
        {
            var myAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Licensee = "";

            if (File.Exists(myAppFolder + Helpers.DecryptString("I47lSoPMcQd5SbojQj/wwbh9vrgBySMu")))
            {
                StreamReader SourceFile = new StreamReader(myAppFolder + Helpers.DecryptString("I47lSoPMcQd5SbojQj/wwbh9vrgBySMu"));
                string txtLicence = SourceFile.ReadToEnd();
                SourceFile.Close();

                txtLicence = Helpers.DecodeBase64(txtLicence, Encoding.Unicode);

                // Each of the three digests below is 32 hex characters, so strPlatform is 96
                // characters plus the identifier's length.
                if (txtLicence.Length > 128)
                {
                    string strMachineKey = ComputeMd5Hex(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    string strWin = ComputeMd5Hex(Environment.OSVersion.VersionString);
                    string strProcCount = ComputeMd5Hex(Environment.ProcessorCount.ToString());
                    string strPlatform = strMachineKey + strWin + strProcCount + GetPrimaryIdentifier();

                    if (txtLicence.Substring(txtLicence.Length - strPlatform.Length, strPlatform.Length) == strPlatform)
                    {
                        // The fingerprint is removed first, then a further 32-character segment
                        // before it, leaving the text that holds the encoded name and the key.
                        txtLicence = txtLicence.Substring(0, txtLicence.Length - strPlatform.Length);
                        txtLicence = txtLicence.Substring(0, txtLicence.Length - 32);

                        // Extract the licensee and the license key
                        var myCode = txtLicence.Split(new char[] { ':' });

                        Licensee = Helpers.DecodeBase64(myCode[0], Encoding.Unicode);
                        LicenseKey = myCode[1];
                    }
                }
            }
        }

        /// <summary>
        /// Only lowercase 'a' to 'f' map to 10 to 15; digits parse to 0 to 9, and any other
        /// character, uppercase included, gives 0 because TryParse leaves n at 0.
        /// </summary>
        public int HexDigitValue(char str)
        {
            if (str == 'a')
            {
                return 10;
            }
            else if (str == 'b')
            {
                return 11;
            }
            else if (str == 'c')
            {
                return 12;
            }
            else if (str == 'd')
            {
                return 13;
            }
            else if (str == 'e')
            {
                return 14;
            }
            else if (str == 'f')
            {
                return 15;
            }
            else
            {
                int n = 0;
                Int32.TryParse(str.ToString(), out n);
                return n;
            }
        }

        /// <summary>
        /// Any length but 192 returns 159. Otherwise the last 32 characters are dropped, leaving
        /// 160. For example, '2' at 128 and 'a' at 127 give ch1 = 80 and ch2 = 120. The method
        /// returns 160 if the characters there match, else 313.
        /// </summary>
        public int VerifyChecksum(string str)
        {
            if (str.Length != 192)
            {
                return 159;
            }

            str = str.Substring(0, str.Length - 32);

            char c0 = str[128];
            char c1 = str[127];

            // ch1 ranges from 15 to 90 and ch2 at most 150, so both indexes stay inside the 160
            // characters.
            int ch1 = 90 - (HexDigitValue(c0) * 5);
            int ch2 = ch1 + (HexDigitValue(c1) * 4);

            char c2 = str[ch1];
            char c3 = str[ch2];

            if (c2 != c3) return str.Length * 2 - 7;
            return str.Length;
        }
 
        public string ComputeMd5Hex(string str)
        {
            using ( var md5 = MD5.Create() )
            {
                // Encoding.Default depends on the system code page, so the same input may hash
                // differently on other machines.
                var bytes = md5.ComputeHash(Encoding.Default.GetBytes(str));

                var hash = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                    hash.Append(bytes[i].ToString("x2"));

                return hash.ToString();
            }
        }

        public static string GetHardwareFingerprint()
        {
            string sys = "";

            sys += Helpers.DecryptString("3KZSFeWtX2M=") + GetQueryString(Helpers.DecryptString("BQ7NIdM8QfqBc282ri+zLg=="), Helpers.DecryptString("E3+JZt/5KNM="));
            sys += Helpers.DecryptString("3BI0S40atEs=") + GetQueryString(Helpers.DecryptString("w1bayfxzfewqf9rPzaSlJw=="), Helpers.DecryptString("tBvcqkmAF+ZE99ftggVPZQ=="));
            sys += Helpers.DecryptString("XpUzJO9u96Q=") + GetQueryString(Helpers.DecryptString("bDJC2NsR/UXfUrVTp6Oc1s6lvmCfdAtu"), Helpers.DecryptString("MQKNZbwJCrQwmrgsOXsq8g=="));

            return sys;
        }

        private static string GetQueryString(string request, string data)
        {
            string result = "";
            // Each result's value is followed by ';'. Objects whose property cannot be read are
            // skipped, and no results give an empty string.
            var searcher = new ManagementObjectSearcher(Helpers.DecryptString("DuD45pEhJBshu535eN6r4g==") + request);

            foreach( var process in searcher.Get() ) {
                try {
                    result += process[data].ToString() + ";";
                } catch {   
                }   
            };

            return result;
        }

        public static string GetPrimaryIdentifier()
        {
            var mos = new ManagementObjectSearcher(Helpers.DecryptString("DuD45pEhJBv8iY1Vli+tfvZZLxx1LzpEPA8oZfMPlXo="));

            // Returns the first readable value; if none is found, a fixed fallback string is
            // returned instead.
            foreach( var process in mos.Get() ) { 
                try {
                    return process[Helpers.DecryptString("E3+JZt/5KNM=")].ToString();
                } catch { }
            }
            return Helpers.DecryptString("ejrbEmR66X8=");
        }

        public Boolean IsNameEmpty
        {
            get
            {
                // A name made only of whitespace also counts as empty.
                return ("" == Licensee.Trim());
            }
        }
    }

    public class KeyValueNode
    {
        public KeyValueNode Parent;
        public string Name = "";
        public string Value = "";
    }
}
