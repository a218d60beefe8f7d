/*
 * Holds program-wide settings as static fields, together with input checks and a number parser.
 * Both checks upper-case and trim their input before testing it. listlock is the single lock
 * object that guards both webthread lists.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Globalization;

namespace wsprlinux
{
    public static class info
    {
        /// <summary>
        /// Accepts 3 to 8 letters and digits with at least two letters; digits are counted but not
        /// required. For example, "ab12" passes as AB12, and "1234" fails for lack of letters.
        /// </summary>
        public static bool CheckCallsign(string call)
        {
            int numbercount = 0, lettercount = 0;

            call = call.ToUpper().Trim();

            if (call.Length < 3 || call.Length > 8)
                return false;

            foreach (char c in call)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                {
                    if (c >= '0' && c <= '9')
                        numbercount++;

                    if (c >= 'A' && c <= 'Z')
                        lettercount++;
                }
                else
                    return false;
            }
            if (lettercount < 2)
                return false;

            return true;
        }

        /// <summary>
        /// Needs exactly six characters, four letters and two digits in any order: AB12CD passes,
        /// AB12C3 fails.
        /// </summary>
        public static bool CheckQTHloc(string qthloc)
        {
            int numbercount = 0, lettercount = 0;

            qthloc = qthloc.ToUpper().Trim();
            if (qthloc.Length != 6)
                return false;

            foreach (char c in qthloc)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                {
                    if (c >= '0' && c <= '9')
                        numbercount++;

                    if (c >= 'A' && c <= 'Z')
                        lettercount++;
                }
                else
                    return false;
            }

            if (lettercount != 4)
                return false;

            if (numbercount != 2)
                return false;

            return true;
        }

        /// <summary>
        /// Returns 0 for text that does not parse, so 0 and invalid input look the same. "1,5" and
        /// "1.5" both give 1.5; "1,234.5" becomes "1.234.5" and gives 0.
        /// </summary>
        public static double MyToDouble(string s)
        {
            double d = 0;
            try
            {
                s = s.Replace(',', '.');
                d = Convert.ToDouble(s, CultureInfo.InvariantCulture);
            }
            catch
            { };
            return d;
        }

        public static string qrg = "10.1387";
        public static string band = "30";
        public static string callsign = "?";
        public static string friendcallsign = "?";
        public static string mycall = "?";
        public static string qthloc = "?";
        public static int gphsize = 1;
        public static string OSversion = "";
        public static int ostype = 0;
        /// <summary>
        /// Set by serial once the device answers; cleared on silence or port errors.
        /// </summary>
        public static bool modemportopen = false;
        public static string SerialPortname = "/dev/ttyUSB0";
        /// <summary>
        /// Base address of the spot database; the environment variable WSPRNET_URL overrides it.
        /// </summary>
        public static string wsprneturl = Environment.GetEnvironmentVariable("WSPRNET_URL") ?? "http://wsprnet.org";
        public static Object listlock = new Object();
    }
}
