// Stand-in for the X# runtime's functions on runtime values (XSharp.RT.Functions) and its
// start and end steps (XSharp.RT.Functions, XSharp.VO.Functions).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace XSharp.RT
{
    public static class Functions
    {
        /// <summary>The runtime's start step; this stand-in has nothing to set up.</summary>
        public static void InitProcs() { }

        /// <summary>The runtime's end step; this stand-in has nothing to release.</summary>
        public static void ShutdownProcs() { }

        /// <summary>NIL, a blank string, 0, false and the empty date are empty.</summary>
        public static bool Empty(__Usual u) { return u.IsEmpty(); }

        public static bool IsNil(__Usual u) { return u.IsNil; }

        /// <summary>Whether the object has a readable property of that name, in any case.</summary>
        public static bool IsAccess(object o, string cName)
        {
            return o != null && o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Any(p => p.CanRead && string.Equals(p.Name, cName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Str(value [, length [, decimals]]): the number right-aligned in length columns, rounded
        /// to decimals, or asterisks across the field when it does not fit. Without a length a
        /// field of 10 integer columns is used; without decimals a float takes SetDecimal().
        /// </summary>
        public static string Str(params __Usual[] args)
        {
            double n = args[0].AsDouble();
            uint nDec;
            if (args.Length > 2) nDec = (uint)args[2];
            else if (args.Length == 1 && args[0].IsFloat) nDec = XSharp.Core.Functions.SetDecimal();
            else nDec = 0;
            uint nLen = args.Length > 1 ? (uint)args[1] : 10 + (nDec > 0 ? nDec + 1 : 0);
            return Str3(n, nLen, nDec);
        }

        public static string Str3(__Float f, uint nLen, uint nDec)
        {
            double n = Math.Round((double)f, (int)Math.Min(nDec, 15u), MidpointRounding.AwayFromZero);
            string c = n.ToString("F" + nDec, NumberFormatInfo.CurrentInfo);
            return c.Length > nLen ? new string('*', (int)nLen) : c.PadLeft((int)nLen);
        }

        public static string NTrim(__Usual n) { return Str(n).Trim(); }

        /// <summary>Str with the leading blanks filled by zeros.</summary>
        public static string StrZero(__Usual n, __Usual nLen)
        {
            string c = Str(n, nLen, 0);
            string cDigits = c.TrimStart(' ');
            string cZeros = new string('0', c.Length - cDigits.Length);
            return cDigits.StartsWith("-") ? "-" + cZeros + cDigits.Substring(1) : cZeros + cDigits;
        }

        /// <summary>
        /// Text to number: leading blanks, a sign, digits with group separators, the decimal
        /// separator and decimals; reading stops at any other character. " -1,234.50" gives -1234.5.
        /// </summary>
        public static __Usual Val(string c)
        {
            NumberFormatInfo nf = NumberFormatInfo.CurrentInfo;
            c = (c ?? "").TrimStart();
            bool lNegative = c.StartsWith("-");
            if (lNegative || c.StartsWith("+")) c = c.Substring(1);
            var sb = new StringBuilder();
            bool lDecimal = false;
            for (int i = 0; i < c.Length; i++)
            {
                if (char.IsDigit(c[i])) sb.Append(c[i]);
                else if (!lDecimal && string.CompareOrdinal(c, i, nf.NumberDecimalSeparator, 0, nf.NumberDecimalSeparator.Length) == 0)
                {
                    lDecimal = true;
                    sb.Append('.');
                    i += nf.NumberDecimalSeparator.Length - 1;
                }
                else if (string.CompareOrdinal(c, i, nf.NumberGroupSeparator, 0, nf.NumberGroupSeparator.Length) != 0) break;
            }
            double n;
            double.TryParse(sb.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out n);
            if (lNegative) n = -n;
            if (lDecimal) return n;
            return (long)n;
        }

        /// <summary>
        /// The inverse of a picture: text shown through cPicture back to a value of type "C", "D",
        /// "L" or "N" (either case).
        /// </summary>
        public static __Usual Unformat(string cText, string cPicture, string cType)
        {
            cText = cText ?? "";
            cPicture = cPicture ?? "";
            string cFunctions = "", cTemplate = cPicture;
            if (cPicture.StartsWith("@"))
            {
                int nBlank = cPicture.IndexOf(' ');
                cFunctions = nBlank < 0 ? cPicture.Substring(1) : cPicture.Substring(1, nBlank - 1);
                cTemplate = nBlank < 0 ? "" : cPicture.Substring(nBlank + 1);
            }
            switch (cType.ToUpperInvariant())
            {
                case "N":
                    // @E shows the decimals after a ",", as Transform does.
                    string cDecSep = cFunctions.ToUpperInvariant().Contains("E") ? "," : NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    int nKeep = cTemplate.Contains(".") ? cTemplate.Length - cTemplate.IndexOf('.') - 1 : -1;
                    var sb = new StringBuilder(cText.Contains("-") || cText.Contains("(") ? "-" : "");
                    int nDecimals = -1;
                    for (int i = 0; i < cText.Length; i++)
                    {
                        if (char.IsDigit(cText[i]) && (nDecimals < 0 || nKeep < 0 || nDecimals++ < nKeep)) sb.Append(cText[i]);
                        else if (nDecimals < 0 && string.CompareOrdinal(cText, i, cDecSep, 0, cDecSep.Length) == 0)
                        {
                            sb.Append(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                            nDecimals = 0;
                        }
                    }
                    return Val(sb.ToString());
                case "L":
                    string cTrimmed = cText.Trim();
                    return cTrimmed.Length > 0 && "TtYy".IndexOf(cTrimmed[0]) >= 0;
                case "D":
                    if (!cText.Any(char.IsDigit)) return __Date.NullDate();
                    string cFormat = XSharp.Core.Functions.GetDateFormat().Replace("DD", "dd").Replace("YY", "yy");
                    DateTime d;
                    if (DateTime.TryParseExact(cText.Trim(), cFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                        || DateTime.TryParse(cText, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                    {
                        return d;
                    }
                    return __Date.NullDate();
                default:
                    // With @R the template's literals were inserted into the text, so they go.
                    if (cFunctions.ToUpperInvariant().Contains("R") && cTemplate.Length > 0)
                    {
                        var sbChars = new StringBuilder();
                        for (int i = 0; i < cText.Length; i++)
                        {
                            if (i >= cTemplate.Length || "ANX9#!LY".IndexOf(char.ToUpperInvariant(cTemplate[i])) >= 0) sbChars.Append(cText[i]);
                        }
                        return sbChars.ToString();
                    }
                    return cText;
            }
        }

        public static __Usual Min(__Usual a, __Usual b) { return a <= b ? a : b; }

        /// <summary>The whole part of a number, towards zero.</summary>
        public static __Usual Integer(__Usual n) { return (long)Math.Truncate(n.AsDouble()); }

        public static __Float SQrt(__Usual n) { return Math.Sqrt(n.AsDouble()); }

        /// <summary>The value as text, padded with cFill on the right or cut to nLength.</summary>
        public static string Pad(__Usual u, int nLength, string cFill)
        {
            string c = (string)u;
            return c.Length >= nLength ? c.Substring(0, nLength) : c.PadRight(nLength, cFill[0]);
        }

        /// <summary>SubStr(text, start [, count]), 1-based.</summary>
        public static string SubStr(params __Usual[] args)
        {
            uint nCount = args.Length > 2 ? (uint)args[2] : uint.MaxValue;
            return XSharp.Core.Functions.SubStr3((string)args[0], (uint)args[1], nCount);
        }

        public static string StrTran(__Usual c, __Usual cSearch, __Usual cReplace)
        {
            string cFind = (string)cSearch;
            return cFind.Length == 0 ? (string)c : ((string)c).Replace(cFind, (string)cReplace);
        }

        /// <summary>A date from "yyyy/mm/dd" (or "yyyy.mm.dd"); the empty date when it does not parse.</summary>
        public static __Date CToDAnsi(string c)
        {
            DateTime d;
            if (DateTime.TryParseExact(c, new[] { "yyyy/MM/dd", "yyyy.MM.dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                return d;
            }
            return __Date.NullDate();
        }

        /// <summary>The day of the week, 1 for Sunday to 7 for Saturday; 0 for the empty date.</summary>
        public static uint DoW(__Date d)
        {
            return d.IsEmpty ? 0u : (uint)((DateTime)d).DayOfWeek + 1;
        }

        /// <summary>The name of the day of the week in the current culture.</summary>
        public static string CDoW(__Date d)
        {
            return d.IsEmpty ? "" : CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(((DateTime)d).DayOfWeek);
        }
    }
}

namespace XSharp.VO
{
    public static class Functions
    {
        /// <summary>The VO layer's start step; this stand-in has nothing to set up.</summary>
        public static void InitProcs() { }

        /// <summary>The VO layer's end step; this stand-in has nothing to release.</summary>
        public static void ShutdownProcs() { }
    }
}
