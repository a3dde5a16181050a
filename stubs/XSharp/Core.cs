// Stand-in for the X# runtime's string, date and settings functions (XSharp.Core.Functions).
// Positions are 1-based, as in the runtime.
using System;
using System.Globalization;

namespace XSharp.Core
{
    public static class Functions
    {
        private static uint nDecimals = 2;
        private static bool lFixed;
        private static bool lScience;

        public static string Left(string c, uint nCount)
        {
            return nCount >= c.Length ? c : c.Substring(0, (int)nCount);
        }

        public static string Right(string c, uint nCount)
        {
            return nCount >= c.Length ? c : c.Substring(c.Length - (int)nCount);
        }

        /// <summary>From position nStart to the end; "" past the end.</summary>
        public static string SubStr2(string c, uint nStart)
        {
            return SubStr3(c, nStart, uint.MaxValue);
        }

        /// <summary>nCount characters from position nStart; position 0 counts as 1.</summary>
        public static string SubStr3(string c, uint nStart, uint nCount)
        {
            int nFrom = nStart == 0 ? 0 : (int)nStart - 1;
            if (c == null || nFrom >= c.Length) return "";
            return c.Substring(nFrom, (int)Math.Min(nCount, (uint)(c.Length - nFrom)));
        }

        public static string Space(uint nCount) { return new string(' ', (int)nCount); }

        public static string Replicate(string c, uint nCount)
        {
            return new System.Text.StringBuilder(c.Length * (int)nCount).Insert(0, c, (int)nCount).ToString();
        }

        public static string LTrim(string c) { return c.TrimStart(' '); }

        public static string Upper(string c) { return c.ToUpper(); }

        /// <summary>The 1-based position of cSearch in cTarget, 0 when absent.</summary>
        public static uint At(string cSearch, string cTarget)
        {
            return cSearch.Length == 0 ? 0u : (uint)(cTarget.IndexOf(cSearch, StringComparison.Ordinal) + 1);
        }

        /// <summary>Whether cSearch is contained in cTarget.</summary>
        public static bool Instr(string cSearch, string cTarget) { return At(cSearch, cTarget) > 0; }

        public static uint AscW(string c) { return c.Length == 0 ? 0u : c[0]; }

        public static string ChrW(uint nChar) { return ((char)nChar).ToString(); }

        /// <summary>The current culture's short date pattern written as "MM/DD/YYYY".</summary>
        public static string GetDateFormat()
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
            {
                char u = char.ToUpperInvariant(c);
                if (u == 'D' || u == 'M' || u == 'Y')
                {
                    sb.Append(u);
                }
                else if (!char.IsLetter(c) && c != '\'')
                {
                    sb.Append(c);
                }
            }
            string cFormat = sb.ToString();
            // Day and month always take two digits.
            while (cFormat.Contains("DDD")) cFormat = cFormat.Replace("DDD", "DD");
            while (cFormat.Contains("MMM")) cFormat = cFormat.Replace("MMM", "MM");
            if (!cFormat.Contains("DD")) cFormat = cFormat.Replace("D", "DD");
            if (!cFormat.Contains("MM")) cFormat = cFormat.Replace("M", "MM");
            return cFormat;
        }

        /// <summary>Whether dates show the century, i.e. a four-digit year.</summary>
        public static bool SetCentury() { return GetDateFormat().Contains("YYYY"); }

        public static uint SetDecimal() { return nDecimals; }

        public static uint SetDecimal(uint nNew)
        {
            uint nOld = nDecimals;
            nDecimals = nNew;
            return nOld;
        }

        public static bool SetFixed(bool lNew)
        {
            bool lOld = lFixed;
            lFixed = lNew;
            return lOld;
        }

        public static bool SetScience(bool lNew)
        {
            bool lOld = lScience;
            lScience = lNew;
            return lOld;
        }

        /// <summary>Seconds since midnight, to the hundredth.</summary>
        public static double Seconds()
        {
            return Math.Round(DateTime.Now.TimeOfDay.TotalSeconds, 2);
        }

        /// <summary>The time of day as "hh:mm:ss".</summary>
        public static string Time()
        {
            return DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
