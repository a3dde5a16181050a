/*
 * Provides the helpers and the calculator logic behind the rightSLE edit controls. It holds Win32
 * imports and rectangle, size and point structs, date arithmetic, and reflection helpers that
 * find, call or create members by name. It also holds Transform overloads that format dates,
 * logicals, numbers and strings from picture strings. Every Transform overload first passes its
 * picture to PictureParser._TransformTemplate, which turns an "@" function prefix into
 * TransformFunc flags and returns the remaining template. calcSLE opens a modal calculator dialog
 * from a menu item or a double-click and copies its value back into the control. Calculator is a
 * key-driven state machine: DoOperation takes one key at a time and moves operands, the pending
 * operator and the edit and operation levels, while Real8ToString and StringToReal8 convert
 * between doubles and display text through the shared runtime decimal setting.
 */
using System;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Globalization;
using XSharp;
using rightSLE.Internal;

#pragma warning disable 1591

internal static class Module
{
    /// <summary>
    /// Forwards to Functions.InitProcs, whose body is empty.
    /// </summary>
    public static void RunInitProcs()
    {
        rightSLElib.Functions.InitProcs();
    }
}

/// <summary>
/// Holds two symbols, created once when the class is first used, for the names DATERANGE and
/// HOLIDAY.
/// </summary>
internal static class DateSymbols
{
    // Symbols
    internal static readonly __Symbol _daterange = new __Symbol("DATERANGE");
    internal static readonly __Symbol _holiday = new __Symbol("HOLIDAY");
}

namespace rightSLE.Internal
{
    /// <include file="VOWin32APILibrary.xml" path="doc/winRect/*" />
    public struct winRect
    {
        /// <summary>
        /// Fields stay in Left, Top, Right, Bottom order because the struct is passed by reference
        /// to GetWindowRect and SystemParametersInfo, which fill it with the Win32 RECT layout;
        /// reordering them would scramble the values.
        /// </summary>
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public winRect(int l, int t, int r, int b)
        {
            this.Left = l;
            this.Top = t;
            this.Right = r;
            this.Bottom = b;
        }

        public winRect Copy()
        {
            return new winRect(this.Left, this.Top, this.Right, this.Bottom);
        }
    }

    /// <include file="VOWin32APILibrary.xml" path="doc/winSize/*" />
    public struct winSize
    {
        public int Width;
        public int Height;

        public winSize(int cx, int cy)
        {
            Width = cx;
            Height = cy;
        }

        public winSize Copy()
        {
            return new winSize(Width, Height);
        }
    }

    /// <include file="VOWin32APILibrary.xml" path="doc/winPoint/*" />
    public struct winPoint
    {
        public int X;
        public int Y;

        public winPoint(int cx, int cy)
        {
            X = cx;
            Y = cy;
        }

        public winPoint Copy()
        {
            return new winPoint(X, Y);
        }
    }
}

namespace rightSLElib
{
    public static class Functions
    {
        // Functions
        [DllImport("KERNEL32", EntryPoint = "GetLocaleInfoA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int GetLocaleInfo(uint Locale, uint LCType, IntPtr lpLCData, int cchData);

        /// <summary>
        /// The Win32 call fills a 256-byte array, one entry per virtual-key code, so the array
        /// passed must hold at least that many bytes.
        /// </summary>
        [DllImport("USER32", EntryPoint = "GetKeyboardState", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool GetKeyboardState(byte[] lpKeyState);

        /// <summary>
        /// Sends synchronously: it returns only after the target window has handled the message,
        /// unlike PostMessage below, which queues the message and returns at once.
        /// </summary>
        [DllImport("USER32", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern int SendMessage(IntPtr hwnd, uint Msg, uint wParam, int lParam);

        [DllImport("USER32", EntryPoint = "MessageBeep", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool MessageBeep(uint uType);

        /// <summary>
        /// Fills lpRect with the window's bounds in screen coordinates.
        /// </summary>
        [DllImport("USER32", EntryPoint = "GetWindowRect", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool GetWindowRect(IntPtr hwnd, ref winRect lpRect);

        /// <summary>
        /// Moves and resizes in one call; width and height are passed, not right and bottom edges.
        /// </summary>
        [DllImport("USER32", EntryPoint = "MoveWindow", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("USER32", EntryPoint = "SystemParametersInfoA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref winRect pvParam, uint fWinIni);

        [DllImport("USER32", EntryPoint = "PostMessageA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true), SuppressUnmanagedCodeSecurity]
        public static extern bool PostMessage(IntPtr hwnd, uint Msg, uint wParam, int lParam);

        public static DateTime DateDec(DateTime dDate, ushort wValue)
        {
            // The count is a ushort, so it ranges from 0 to 65535 and can only move the date back;
            // a value of 7 moves it one week earlier and keeps the time of day.
            return dDate.AddDays(-Convert.ToDouble(wValue));
        }

        public static DateTime FirstDayofMonth(DateTime dDate)
        {
            // Built from year and month only, so the time of day is dropped and the result's Kind
            // is Unspecified.
            DateTime d = new DateTime(dDate.Year, dDate.Month, 1);
            return d;
        }

        public static DateTime LastDayofMonth(DateTime dDate)
        {
            DateTime dTemp;
            // Adding one month to the first day and stepping back one day lands on the last day of
            // dDate's month whatever its length, including the 29th of a leap-year February.
            dTemp = FirstDayofMonth(dDate);
            dTemp = dTemp.AddMonths(+1);
            return dTemp.AddDays(-1);
        }

        public static bool IsLeapYear(int nYear)
        {
            // Returns true when the year divides by 400, or divides by 4 but not by 100. Tracing:
            // 2000 gives (false || true) && false, so true; 1900 gives (false || true) && true, so
            // false; 1996 gives (false || false) && true, so true.
            return (((nYear % 4) != 0 || (nYear % 100) == 0) && (nYear % 400) != 0) ? false : true;
        }

        public static int FirstDayOfWeek(DateTime dDate)
        {
            DateTime d;
            d = new DateTime(dDate.Year, dDate.Month, 1);
            // DayOfWeek counts Sunday as 0, so this returns 1 for Sunday up to 7 for Saturday, and
            // it reports the first day of dDate's month, not dDate itself.
            return (int)d.DayOfWeek + 1;
        }

        // PointInSide
        public static bool PointInSide(ref winRect rc, int x, int y)
        {
            bool lTemp;
            lTemp = false;
            // All four edges count as inside: a point with x equal to rc.Right or y equal to
            // rc.Bottom returns true. rc is taken by ref but never written.
            if (x < rc.Left)
            {
                lTemp = false;
            }
            else if (y < rc.Top)
            {
                lTemp = false;
            }
            else if (x > rc.Right)
            {
                lTemp = false;
            }
            else if (y > rc.Bottom)
            {
                lTemp = false;
            }
            else
            {
                lTemp = true;
            }
            return lTemp;
        }

        // CheckMethod
        public static bool CheckMethod(object o, string cName)
        {
            Type oType;
            MethodInfo oRet;
            bool lHasMethod;
            if (o != null)
            {
                oType = o.GetType();
                try
                {
                    // Only public instance methods are searched, ignoring case, so a static or
                    // non-public method is reported as absent.
                    oRet = oType.GetMethod(cName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    if (oRet == null)
                    {
                        lHasMethod = false;
                    }
                    else
                    {
                        lHasMethod = true;
                    }
                }
                catch (AmbiguousMatchException)
                {
                    // GetMethod throws this when more than one overload has the name; at least one
                    // method then exists, so the answer is true.
                    lHasMethod = true;
                }
            }
            else
            {
                lHasMethod = false;
            }

            return lHasMethod;
        }

        // RunDynamicMethod
        public static object RunDynamicMethod(object o, string cMethodName, object[] oList)
        {
            Type localType;
            MethodInfo oRet;
            ParameterInfo[] aParms;
            object[] oArgument;
            object o1;
            object uRetVal;

            try
            {
                // The result stays null when o is null or when no public instance method matches
                // cMethodName, ignoring case; neither case throws.
                uRetVal = null;

                if (o != null)
                {
                    localType = o.GetType();
                    oRet = localType.GetMethod(cMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);

                    if (oRet != null)
                    {
                        // get method parameter info
                        aParms = oRet.GetParameters();

                        // Only the parameter count is checked here; types are matched one by one
                        // below. A null oList throws at this line and surfaces as the generic
                        // error at the end.
                        if (aParms.Length != oList.Length)
                        {
                            throw new SystemException(oRet.DeclaringType.ToString() + "." + oRet.Name + ": Method Signatures Don't Match!");
                        }

                        int n, nCount;
                        nCount = oList.Length;
                        oArgument = new object[nCount];
                        for (n = 0; n <= nCount - 1; n++)
                        {
                            try
                            {
                                // An argument whose runtime type already fits the parameter is
                                // passed as is; any other goes through Convert.ChangeType with the
                                // invariant culture, so the string "1.5" becomes the double 1.5 in
                                // every locale. A null element throws on GetType and is reported
                                // as a conversion failure.
                                if (aParms[n].ParameterType.IsAssignableFrom(oList[n].GetType()))
                                {
                                    oArgument[n] = oList[n];
                                }
                                else
                                {
                                    oArgument[n] = Convert.ChangeType(oList[n], aParms[n].ParameterType, CultureInfo.InvariantCulture);
                                }
                            }
                            catch (Exception e)
                            {
                                throw new SystemException(oRet.DeclaringType.ToString() + "." + oRet.Name + ": Argument Conversion Failed", e);
                            }
                        }

                        if (oRet.IsStatic)
                        {
                            o1 = null;
                        }
                        else
                        {
                            o1 = o;
                        }
                        // If the called method throws, Invoke wraps its exception in
                        // TargetInvocationException, which the catch below then replaces.
                        uRetVal = oRet.Invoke(o1, oArgument);
                    }
                }
            }
            catch (Exception)
            {
                // Every exception from the block, including both SystemExceptions built above with
                // their specific messages, is replaced by this one with no inner exception, so
                // callers see only this message.
                throw new SystemException("Error invoking Method");
            }

            return uRetVal;
        }

        // CreateClass
        public static object CreateClass(string cClassName)
        {
            Assembly[] aExternAssy;
            Type[] aAssyTypes;
            Type oClassType = null;
            object uRetVal;
            try
            {
                uRetVal = null;

                // Scans every assembly loaded in the current application domain and each one's
                // public types, comparing only the simple Name case-insensitively, so the
                // namespace plays no part and the first match in load order wins.
                aExternAssy = AppDomain.CurrentDomain.GetAssemblies();
                if (aExternAssy != null && aExternAssy.Length > 0)
                {
                    int i, n;

                    for (n = 0; n <= aExternAssy.Length - 1; n++)
                    {
                        aAssyTypes = aExternAssy[n].GetExportedTypes();
                        if (aAssyTypes != null && aAssyTypes.Length > 0)
                        {
                            for (i = 0; i <= aAssyTypes.Length - 1; i++)
                            {
                                if (String.Compare(cClassName, aAssyTypes[i].Name, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    oClassType = aAssyTypes[i];
                                    // Setting both counters to their array lengths ends the inner
                                    // and outer loops after this pass, acting as a double break
                                    // that keeps the first match.
                                    n = aExternAssy.Length;
                                    i = aAssyTypes.Length;
                                }
                            }
                        }
                    }
                }

                if (oClassType != null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor; without
                    // one, or for an abstract type, it throws and the catch reports a generic
                    // error. When no type matched, null is returned.
                    uRetVal = Activator.CreateInstance(oClassType);
                }
            }
            catch (Exception)
            {
                throw new SystemException("Error Creating Class");
            }

            return uRetVal;
        }

        public static string Transform(DateTime dValue, string cPicture)
        {
            TransformFunc nPicFunc = TransformFunc.None;
            // Only the function flags are used; any template after the "@" prefix is ignored for
            // dates.
            PictureParser._TransformTemplate(cPicture, ref nPicFunc);

            string cDate;
            DateTime e = dValue;
            if (nPicFunc == TransformFunc.Date)
            {
                cDate = e.ToString("d");
            }
            else if (nPicFunc == TransformFunc.British)
            {
                // @E gives day/month/year order, with a four-digit year only when the runtime
                // century setting is on; every other picture, @D included, uses the culture's
                // short date pattern.
                cDate = e.ToString(XSharp.Core.Functions.SetCentury() ? "dd/MM/yyyy" : "dd/MM/yy");
            }
            else
            {
                cDate = e.ToString("d");
            }
            return cDate;
        }

        public static string Transform(bool lValue, string cPicture)
        {
            TransformFunc nPicFunc = TransformFunc.None;
            string c1;

            c1 = PictureParser._TransformTemplate(cPicture, ref nPicFunc);
            // An empty template, as with no picture or a picture holding only function letters,
            // becomes "L" so the value is still shown.
            if (c1 == "")
            {
                c1 = "L";
            }

            StringBuilder sb;
            int n, nLen;
            char c;
            bool l = false;
            nLen = c1.Length;
            sb = new StringBuilder(nLen);
            nLen -= 1;
            for (n = 0; n <= nLen; n++)
            {
                c = c1[n];
                // The first L or Y shows the value as T/F or Y/N, and l records that it has been
                // shown. Any later L becomes a blank, any later Y is copied as a literal letter,
                // and other characters are copied. For example "LL" with true gives "T " and "Y?"
                // with false gives "N?".
                if (c == 'L')
                {
                    sb.Append(l ? ' ' : (lValue ? 'T' : 'F'));
                    l = true;
                }
                else if (c == 'Y' && !l)
                {
                    sb.Append(l ? ' ' : (lValue ? 'Y' : 'N'));
                    l = true;
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static string Transform(double nValue, string cPicture)
        {
            TransformFunc nPicFunc = TransformFunc.None;
            string cPic, cMask;
            int nInt = 0, nDec = 0, nLen;
            string cShow, cTemp;
            bool l;
            char c;
            StringBuilder sb;
            NumberFormatInfo oNumberFormat = NumberFormatInfo.CurrentInfo;
            char cDecSep;
            char cGroupSep;
            bool lParen;
            // Only a one-character separator works here: Convert.ToChar throws when the culture's
            // separator string has any other length.
            cDecSep = Convert.ToChar(oNumberFormat.NumberDecimalSeparator);
            cGroupSep = Convert.ToChar(oNumberFormat.NumberGroupSeparator);

            cPic = PictureParser._TransformTemplate(cPicture, ref nPicFunc);
            // @E swaps separators in the output: a '.' place shows ',' and a ',' place shows '.'.
            lParen = (nPicFunc & TransformFunc.British) == TransformFunc.British;
            if ((nPicFunc & TransformFunc.Date) == TransformFunc.Date)
            {
                // @D builds the digit mask from the runtime date format, each D, M and Y becoming
                // '#', so the date's separators stay as literals.
                cPic = XSharp.Core.Functions.GetDateFormat().ToUpper().Replace('D', '#').Replace('M', '#').Replace('Y', '#');
            }
            if (cPic.Length == 0)
            {
                // With no template the field is 10 digit places wide, or 20 when the value is 1e10
                // or more.
                cPic = new string('#', nValue < 1e10 ? 10 : 20);
            }
            cMask = cPic;
            l = true;
            nLen = cPic.Length - 1;
            // Counts digit places before the first '.' into nInt and after it into nDec; a second
            // '.' counts as one more decimal place, and commas and other literals are not counted.
            // For example "9,999.99" gives nInt 4 and nDec 2.
            for (int n = 0; n <= nLen; n++)
            {
                c = cPic[n];
                if (c == '9' || c == '#')
                {
                    if (l)
                    {
                        nInt += 1;
                    }
                    else
                    {
                        nDec += 1;
                    }
                }
                else if (c == '.')
                {
                    if (l)
                    {
                        l = false;
                    }
                    else
                    {
                        nDec += 1;
                    }
                }
            }
            // Turns the counts into a .NET custom format with one mandatory integer zero, so
            // "9,999.99" becomes "###0.00" and 0.5 prints as "0.50".
            sb = new StringBuilder(nInt + nDec + 1);
            if (nInt != 0)
            {
                sb.Append('#', nInt - 1);
                sb.Append('0');
            }
            if (!l)
            {
                sb.Append('.');
            }
            if (nDec != 0)
            {
                sb.Append('0', nDec);
            }
            cPic = sb.ToString();
            // Str fills its field with asterisks when the value does not fit in nInt + nDec places
            // plus the point, which is how overflow is detected; 1234 under "999" yields "***".
            cTemp = XSharp.RT.Functions.Str(nValue, nInt + nDec + (nDec == 0 ? 0 : 1), nDec);
            if (cTemp.Contains("*"))
            {
                // The overflow display keeps the format's shape with every placeholder turned to
                // '*', so "###0.00" becomes "****.**".
                cPic = cPic.Replace('#', '*').Replace('0', '*');
            }
            // An overflow pattern holds no digit placeholders, so it is shown as it stands.
            cShow = cTemp.Contains("*") ? cPic : nValue.ToString(cPic, CultureInfo.CurrentCulture);
            if ((nPicFunc & TransformFunc.ZeroBlank) == TransformFunc.ZeroBlank)
            {
                if (nValue == 0.0)
                {
                    cShow = new string(' ', cShow.Length);
                }
                else if (Math.Abs(nValue) < 1.0)
                {
                    // With @Z, a value whose magnitude is below one has its leading "0" blanked
                    // but keeps its sign and fraction. For example, "0.50" becomes " .50" and
                    // "-0.50" becomes " -.50".
                    nDec = cShow.IndexOf(cDecSep);
                    // With no decimal places the formatted value has no separator, so a value such
                    // as 0.4 under "999" is blanked entirely, like zero.
                    if (nDec == -1)
                    {
                        cShow = new string(' ', cShow.Length);
                    }
                    else
                    {
                        cShow = cShow.Substring(0, nDec).Replace("0", "").PadLeft(nDec) + cShow.Substring(nDec);
                    }
                }
            }
            // Merges the formatted text into the original mask from right to left. Each '9', '#'
            // or '.' place takes the next character from the end of cShow, and becomes a blank
            // once cShow runs out; other mask characters are copied as literals. For 1234.5 under
            // "9,999.99" the text "1234.50" fills out to "1,234.50".
            nLen = cMask.Length - 1;
            sb = new StringBuilder(nLen + 1);
            nInt = cShow.Length - 1;
            for (nDec = nLen; nDec >= 0; nDec--)
            {
                c = cMask[nDec];
                switch (c)
                {
                    case '9':
                    case '#':
                    case '.':
                        if (nInt >= 0)
                        {
                            if (lParen && c == '.')
                            {
                                sb.Insert(0, ',');
                            }
                            else
                            {
                                // A '.' place takes whatever character sits at that point of
                                // cShow, which is the culture's decimal separator when the digit
                                // counts line up.
                                sb.Insert(0, cShow[nInt]);
                            }
                        }
                        else
                        {
                            sb.Insert(0, ' ');
                        }
                        nInt -= 1;
                        break;
                    case ',':
                        if (nInt >= 0)
                        {
                            // A comma reached while only a leading minus sign remains takes the
                            // sign instead of a separator, so -234 under "9,999" gives " -234"
                            // rather than "-,234".
                            if (nInt == 0 && cShow[nInt] == '-')
                            {
                                sb.Insert(0, cShow[nInt]);
                                nInt -= 1;
                            }
                            else
                            {
                                if (lParen)
                                {
                                    sb.Insert(0, '.');
                                }
                                else
                                {
                                    sb.Insert(0, cGroupSep);
                                }
                            }
                        }
                        else
                        {
                            // Once cShow is used up a comma becomes a blank, so short values show
                            // no stray separators.
                            sb.Insert(0, ' ');
                        }
                        break;
                    default:
                        sb.Insert(0, c);
                        break;
                }
            }
            cShow = sb.ToString();

            // Check for Parentheses or DB and CR
            if (nValue < 0)
            {
                if ((nPicFunc & TransformFunc.ParenLeft) == TransformFunc.ParenLeft)
                {
                    // The parentheses stand for the sign, so the minus sign becomes a blank.
                    // SubStr2 from position 2 drops the first character, which the right-aligned
                    // layout leaves as a blank, so the parentheses keep the field width.
                    cShow = "(" + XSharp.Core.Functions.SubStr2(cShow.Replace('-', ' '), 2u) + ")";
                }
                else if ((nPicFunc & TransformFunc.ParenRight) == TransformFunc.ParenRight)
                {
                    // The minus sign becomes a blank, as with @(.
                    cTemp = cShow.Replace('-', ' ').Trim();
                    // nLen counts leading blanks. With none, the first character is dropped to
                    // make room; otherwise one blank is given up for the "(".
                    nLen = cShow.Length - cTemp.Length;
                    if (nLen == 0)
                    {
                        cTemp = XSharp.Core.Functions.SubStr2(cTemp, 2u);
                    }
                    else
                    {
                        nLen--;
                    }
                    // For -12 under "9999" the merged " -12" trims to "12" with two leading
                    // blanks; one blank is kept and " (12)" is returned.
                    cShow = new string(' ', nLen) + "(" + cTemp + ")";
                }
            }

            // @C adds " CR" only to positive values and @X adds " DB" only to negative ones,
            // widening the field by three characters; zero gets neither.
            if (nValue > 0)
            {
                if ((nPicFunc & TransformFunc.Credit) == TransformFunc.Credit)
                {
                    cShow += " CR";
                }
            }
            else if (nValue < 0)
            {
                if ((nPicFunc & TransformFunc.Debit) == TransformFunc.Debit)
                {
                    cShow += " DB";
                }
            }

            // Check for Left Justified or pad to length
            if ((nPicFunc & TransformFunc.Left) == TransformFunc.Left)
            {
                // @B moves the text to the left but keeps its width, the leading blanks moving to
                // the end.
                cShow = cShow.TrimStart().PadRight(cShow.Length);
            }

            return cShow;
        }

        public static string Transform(string c, string cPicture)
        {
            TransformFunc nPicFunc = TransformFunc.None;
            string cPic;

            cPic = PictureParser._TransformTemplate(cPicture, ref nPicFunc);
            // @! uppercases the whole input before the template is applied, while a '!' place in
            // the template uppercases only its own character.
            if ((nPicFunc & TransformFunc.Upper) == TransformFunc.Upper)
            {
                c = c.ToUpper();
            }

            int nLen;
            string cRet, cTemp;
            int n, n2;
            nLen = cPic.Length;
            // With no template the input comes back as it is, apart from @!, and its length is not
            // adjusted.
            if (nLen == 0)
            {
                cRet = c;
            }
            else
            {
                // The input is padded with blanks to the template length so that every template
                // position has a character to read; SubStr3 positions are one-based, so n and n2
                // start at 1.
                c = XSharp.RT.Functions.Pad((__Usual)c, nLen, " ");
                cRet = "";
                n2 = 1;
                for (n = 1; n <= nLen; n++)
                {
                    cTemp = XSharp.Core.Functions.SubStr3(cPic, (uint)n, 1u);
                    if (cTemp == "!")
                    {
                        cRet += XSharp.Core.Functions.SubStr3(c, (uint)n2, 1u).ToUpper();
                        n2++;
                    }
                    else if (XSharp.Core.Functions.Instr(cTemp, "ANX9#"))
                    {
                        cRet += XSharp.Core.Functions.SubStr3(c, (uint)n2, 1u);
                        n2++;
                    }
                    else
                    {
                        // For "12345" and template "99-999", @R gives "12-345"; without @R the '-'
                        // takes the place of the '3', giving "12-45 ".
                        cRet += cTemp;
                        // Literal characters in the template overwrite the matching input
                        // character, so the input index also advances. With @R, alone or with other
                        // functions, the literal is inserted and no input is consumed.
                        if ((nPicFunc & TransformFunc.NonTemplate) != TransformFunc.NonTemplate)
                        {
                            n2++;
                        }
                    }
                }
            }
            return cRet;
        }

        public static void InitProcs()
        {
        }

        public static void ShutdownProcs()
        {
        }

        /// <summary>
        /// 45 is the Windows virtual-key code for the Insert key.
        /// </summary>
        public static int VK_INSERT = 45;
    }

    internal static class PictureParser
    {
        /// <exclude />
        internal static string _TransformTemplate(string cPicture, ref TransformFunc nPicFunc)
        {
            int n, nLen;
            char c;
            string cRet;

            cRet = "";
            // cPicture must not be null, since its Length is read at once.
            nLen = cPicture.Length;
            // nPicFunc is reset first, so no flags carry over from the value the caller passed in.
            nPicFunc = TransformFunc.None;
            // A picture counts as a function list only when it starts with "@" and has more
            // characters; a lone "@" is returned as a one-character template.
            if (cPicture.Length > 1 && cPicture[0] == '@')
            {
                for (n = 1; n <= nLen - 1; n++)
                {
                    c = cPicture[n];
                    // The first blank ends the function letters and everything after it is the
                    // template, so "@Z 999.99" sets ZeroBlank and returns "999.99". With no blank,
                    // or a blank at the very end, the template is empty.
                    if (Char.IsWhiteSpace(c))
                    {
                        if (n + 1 < nLen)
                        {
                            cRet = cPicture.Substring(n + 1);
                        }
                        break;
                    }
                    else if (c == 'B')
                    {
                        nPicFunc |= TransformFunc.Left;
                    }
                    else if (c == 'C')
                    {
                        nPicFunc |= TransformFunc.Credit;
                    }
                    else if (c == 'D')
                    {
                        nPicFunc |= TransformFunc.Date;
                    }
                    else if (c == 'E')
                    {
                        nPicFunc |= TransformFunc.British;
                    }
                    else if (c == 'R')
                    {
                        nPicFunc |= TransformFunc.NonTemplate;
                    }
                    else if (c == 'X')
                    {
                        nPicFunc |= TransformFunc.Debit;
                    }
                    else if (c == 'Z')
                    {
                        nPicFunc |= TransformFunc.ZeroBlank;
                    }
                    else if (c == '(')
                    {
                        nPicFunc |= TransformFunc.ParenLeft;
                    }
                    else if (c == ')')
                    {
                        nPicFunc |= TransformFunc.ParenRight;
                    }
                    else if (c == '!')
                    {
                        // Letters other than those handled above are skipped without error, and a
                        // repeated letter just sets its flag again.
                        nPicFunc |= TransformFunc.Upper;
                    }
                }
            }
            else
            {
                // Without an "@" prefix the whole picture is the template and no flags are set.
                cRet = cPicture;
            }

            return cRet;
        }
    }
}

namespace solvoVia
{
    // class: calcSLE
    public class calcSLE : rightSLE
    {
        /// <summary>
        /// Registers the calculator both as a menu entry and on a left double-click; both routes
        /// end in HandleButton.
        /// </summary>
        public calcSLE()
        {
            this.AddMenuItems(calcSLEMenuClick, rightSLEStrings.Calculator);
            this.MouseDoubleClick += HandleMouseDoubleClick;
        }

        // Methods
        /// <exclude />
        public void calcSLEMenuClick(object o, EventArgs e)
        {
            try
            {
                //
                // get menu item text
                //
                System.Windows.Forms.MenuItem cItem = (System.Windows.Forms.MenuItem)o;
                // The caption is compared case-insensitively with the same string used to create
                // the item, so only the calculator entry opens the dialog. A sender that is not a
                // MenuItem fails the cast, and the empty catch swallows it.
                string cText = cItem.Text.ToUpper();
                if (cText == rightSLEStrings.Calculator.ToUpper())
                {
                    this.HandleButton();
                }
            }
            catch
            {
            }
        }

        /// <exclude />
        public override void HandleButton()
        {
            this.showCalcDialog();
        }

        /// <exclude />
        public void HandleMouseDoubleClick(object o, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.HandleButton();
            }
        }

        /// <exclude />
        public void showCalcDialog()
        {
            string cTemp;
            dlgPopupCalc oDlg = new dlgPopupCalc(Owner, this);
            // SetOrigin gets the dialog before ShowDialog, which blocks until the dialog closes.
            this.SetOrigin(oDlg);
            oDlg.ShowDialog();

            //
            // Restore the focus to the rightsle edit control
            //
            this.Focus();

            //
            // Update the value of the rightsle edit control
            //
            if (!XSharp.RT.Functions.Empty((__Usual)oDlg.Value))
            {
                // An empty dialog value leaves the control untouched. Otherwise the text goes
                // through oEditString when one exists, so its decimal position can set __CurPos,
                // or else straight into Text.
                if (oEditString != null)
                {
                    cTemp = oDlg.Value;
                    oEditString.Text = cTemp;
                    __CurPos = oEditString.DecimalPos;
                }
                else
                {
                    cTemp = oDlg.Value;
                    Text = cTemp;
                }
                // Modified is set only when a value was copied in.
                this.Modified = true;
            }
            // The dialog is disposed after its Value has been read, since a form shown with
            // ShowDialog is not disposed when it closes.
            oDlg.Dispose();
        }
    }

    // class: pbCalcSLE
    public class pbCalcSLE : calcSLE
    {
        // Methods
        /// <exclude />
        public pbCalcSLE()
        {
            this.AssignImage("rsle_CALCUP");
        }
    }

    // class: Calculator
    public class Calculator
    {
        // Fields
        /// <exclude />
        protected string sValue;
        /// <exclude />
        protected double Operand1;
        /// <exclude />
        protected double Operand2;
        /// <exclude />
        protected double Result;
        /// <exclude />
        protected int nDecimals;
        /// <exclude />
        protected string sOP1;
        /// <exclude />
        protected int nEditLevel;
        /// <exclude />
        protected int nOpLevel;
        /// <exclude />
        protected bool OldFixed;
        /// <exclude />
        protected double fMemory;
        /// <exclude />
        protected object oOwner;
        /// <exclude />
        protected bool lError;
        /// <exclude />
        protected bool lEnter;
        /// <exclude />
        protected bool lSessionChange;
        /// <exclude />
        protected string cDecSep;

        // Constructors
        /// <exclude />
        public Calculator()
        {
            // fMemory is set here and not in initcalc, so clearing the calculator keeps the
            // memory.
            fMemory = 0;
            // initcalc sets the state the rest of the class relies on: nOpLevel 1 means no
            // operator is pending and 2 means sOP1 waits for a second operand, while nEditLevel 0
            // means the display holds a result.
            this.initcalc();
            //
            // Determine Character used as decimal separator
            //
            NumberFormatInfo oNumberFormat = NumberFormatInfo.CurrentInfo;
            cDecSep = oNumberFormat.NumberDecimalSeparator;
        }

        // Properties.
        /// <exclude />
        public string Text
        {
            get
            {
                return sValue;
            }
            set
            {
                sValue = value;
            }
        }

        /// <exclude />
        public int EditLevel
        {
            set
            {
                nEditLevel = value;
            }
        }

        /// <exclude />
        public double Memory
        {
            get
            {
                return fMemory;
            }
            set
            {
                fMemory = value;
            }
        }

        /// <exclude />
        public string MemoryText
        {
            get
            {
                string cTemp;

                cTemp = "M=" + XSharp.Core.Functions.Right(XSharp.Core.Functions.Space(18u) + this.Real8ToString(fMemory), 18u);
                return cTemp;
            }
        }

        // Methods
        /// <exclude />
        public bool AutoClear()
        {
            bool lCleared;

            // nEditLevel is 0 after each result or operator key, so the first call afterwards
            // empties the display, returns to editing, clears any error and returns true; later
            // calls return false until the next result.
            if (nEditLevel == 0)
            {
                sValue = "";
                nEditLevel = 1;
                lError = false;
                lCleared = true;
            }
            else
            {
                lCleared = false;
            }

            return lCleared;
        }

        /// <exclude />
        public bool FinalCheck()
        {
            // When an operator is pending this performs it as if "=" were pressed; otherwise it
            // changes nothing and returns false.
            if ("^%*+/-".IndexOf(sOP1) > -1 && (nOpLevel == 2))
            {
                this.DoOperation("=");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <exclude />
        public void BClear()
        {
            this.initcalc();
            // Leaves the display at "0." with edit level 0, so the next AutoClear replaces it; the
            // memory is kept.
            sValue = "0.";
            nEditLevel = 0;
        }

        /// <exclude />
        public void BMemClear()
        {
            fMemory = 0;
            this.DoOperation("");                   //Calls Display()
        }

        /// <exclude />
        public void BMemPlus(string cDisplay)
        {
            double fTempMem;

            // The display is read back through StringToReal8, which returns 0 while an error is
            // latched, leaving memory unchanged. A sum of exactly zero goes through BMemClear,
            // which stores the same zero and refreshes.
            fTempMem = this.StringToReal8(cDisplay);
            fMemory = fMemory + fTempMem;
            if (fMemory == 0.0)
            {
                this.BMemClear();
            }
            else
            {
                this.DoOperation("");               //Calls Display()
            }
        }

        /// <exclude />
        public void BMemMinus(string cDisplay)
        {
            double fTempMem;

            fTempMem = this.StringToReal8(cDisplay);
            fMemory = fMemory - fTempMem;
            if (fMemory == 0.0)
            {
                this.BMemClear();
            }
            else
            {
                this.DoOperation("");               //Calls Display()
            }
        }

        /// <exclude />
        public void BMemTimes(string cDisplay)
        {
            double fTempMem;

            fTempMem = this.StringToReal8(cDisplay);
            fMemory = fMemory * fTempMem;
            if (fMemory == 0.0)
            {
                this.BMemClear();
            }
            else
            {
                this.DoOperation("");               //Calls Display()
            }
        }

        /// <exclude />
        public string BMemRecall()
        {
            string cTemp;

            // MemoryText is "M=" followed by an 18-character right-aligned field, so taking from
            // position 3 returns only the padded number; a memory of 5 gives sixteen blanks and
            // "5.".
            cTemp = XSharp.Core.Functions.SubStr2(this.MemoryText, 3u);
            this.DoOperation("");                   //Calls Display()
            return cTemp;
        }

        /// <exclude />
        public void DoOperation(string sKey)
        {
            // While an error is latched every key, "C" included, is ignored and no flags change;
            // BClear or initcalc called directly, or AutoClear, resets it.
            if (lError)
            {
            }
            else
            {
                // String.IndexOf returns 0 for an empty string, so without this check an empty key
                // would match "Cc" and clear the calculator.
                if (sKey.Length == 0)
                {
                    // An empty key only refreshes: it matches no operation.
                }
                else if ("Cc".IndexOf(sKey) > -1)
                {
                    this.BClear();
                }
                else if ("S".IndexOf(sKey) > -1 && (nOpLevel == 1))
                {
                    Operand1 = this.StringToReal8(sValue);
                    // S replaces the operand being edited by its square root and keeps the level,
                    // so any pending operator survives.
                    Result = (double)XSharp.RT.Functions.SQrt((__Usual)Operand1);
                    sValue = this.Real8ToString(Result);
                    nEditLevel = 0;
                    nOpLevel = 1;
                }
                else if ("S".IndexOf(sKey) > -1 && (nOpLevel == 2))
                {
                    Operand2 = this.StringToReal8(sValue);
                    Result = (double)XSharp.RT.Functions.SQrt((__Usual)Operand2);
                    sValue = this.Real8ToString(Result);
                    nEditLevel = 0;
                    nOpLevel = 2;
                }
                else if ("I".IndexOf(sKey) > -1 && (nOpLevel == 1))
                {
                    Operand1 = this.StringToReal8(sValue);
                    Result = this.MyDiv(1, Operand1);
                    sValue = this.Real8ToString(Result);
                    nEditLevel = 0;
                    nOpLevel = 1;
                }
                else if ("I".IndexOf(sKey) > -1 && (nOpLevel == 2))
                {
                    Operand2 = this.StringToReal8(sValue);
                    Result = this.MyDiv(1, Operand2);
                    sValue = this.Real8ToString(Result);
                    nEditLevel = 0;
                    nOpLevel = 2;
                }
                else if ("^%*+/-".IndexOf(sKey) > -1 && (nOpLevel == 1))
                {
                    // At level 1 an operator key stores the display as Operand1 and waits for the
                    // second operand.
                    nOpLevel = 2;
                    nEditLevel = 0;
                    sOP1 = sKey;
                    Operand1 = this.StringToReal8(sValue);
                }
                else if ("=".IndexOf(sKey) > -1 && (nOpLevel == 1))
                {
                    // = at level 1 repeats sOP1 with Operand1 and the display; on a fresh
                    // calculator sOP1 is "+" and Operand1 is 0, so 7 = just shows 7.
                    string cTemp;
                    Operand2 = this.StringToReal8(sValue);
                    if (sOP1 == "%")
                    {
                        Result = Operand2 * (Operand1 / 100.0);
                    }
                    else if (sOP1 == "^")
                    {
                        Result = System.Math.Pow(Operand1, Operand2);
                    }
                    else if (sOP1 == "+")
                    {
                        Result = Operand1 + Operand2;
                    }
                    else if (sOP1 == "/")
                    {
                        Result = this.MyDiv(Operand1, Operand2);
                    }
                    else if (sOP1 == "-")
                    {
                        Result = Operand1 - Operand2;
                    }
                    else if (sOP1 == "*")
                    {
                        Result = Operand1 * Operand2;
                    }
                    cTemp = this.Real8ToString(Result);
                    sValue = cTemp;
                    // Reading the result back from its text keeps Operand1 equal to the shown,
                    // rounded value.
                    Operand1 = this.StringToReal8(sValue);
                    nEditLevel = 0;
                    nOpLevel = 1;
                }
                else if ("=".IndexOf(sKey) > -1 && (nOpLevel == 2))
                {
                    // = at level 2 completes the pending operation but leaves Operand1 as the
                    // first operand: after 2 + 3 = shows 5, another = gives 2 + 5 = 7, and from
                    // then on the level-1 branch gives 7 + 7 = 14.
                    string cTemp;
                    Operand2 = this.StringToReal8(sValue);
                    // With % pending the result is the entry times Operand1 percent, so 50 % 8 =
                    // gives 4.
                    if (sOP1 == "%")
                    {
                        Result = Operand2 * (Operand1 / 100.0);
                    }
                    else if (sOP1 == "^")
                    {
                        Result = System.Math.Pow(Operand1, Operand2);
                    }
                    else if (sOP1 == "+")
                    {
                        Result = Operand1 + Operand2;
                    }
                    else if (sOP1 == "/")
                    {
                        Result = this.MyDiv(Operand1, Operand2);
                    }
                    else if (sOP1 == "-")
                    {
                        Result = Operand1 - Operand2;
                    }
                    else if (sOP1 == "*")
                    {
                        Result = Operand1 * Operand2;
                    }
                    cTemp = this.Real8ToString(Result);
                    sValue = cTemp;
                    nEditLevel = 0;
                    nOpLevel = 1;
                }
                else if ("+/-*".IndexOf(sKey) > -1 && (nOpLevel == 2))
                {
                    Operand2 = this.StringToReal8(sValue);
                    if (sOP1 == "%")
                    {
                        Result = Operand2 * (Operand1 / 100.0);
                    }
                    else if (sOP1 == "^")
                    {
                        Result = System.Math.Pow(Operand1, Operand2);
                    }
                    else if (sOP1 == "+")
                    {
                        Result = Operand1 + Operand2;
                    }
                    else if (sOP1 == "/")
                    {
                        Result = this.MyDiv(Operand1, Operand2);
                    }
                    else if (sOP1 == "-")
                    {
                        Result = Operand1 - Operand2;
                    }
                    else if (sOP1 == "*")
                    {
                        Result = Operand1 * Operand2;
                    }
                    sValue = this.Real8ToString(Result);
                    Operand1 = this.StringToReal8(sValue);
                    nEditLevel = 0;
                    nOpLevel = 2;
                    sOP1 = sKey;
                }
                else if ("%".IndexOf(sKey) > -1 && (nOpLevel == 2))
                {
                    // % with an operator pending first turns the entry into that percentage of
                    // Operand1: 200 + 10 % gives Operand2 20 and shows 220.
                    Operand2 = Operand1 / 100.0 * this.StringToReal8(sValue);
                    if (sOP1 == "%")
                    {
                        Result = Operand2 * (Operand1 / 100.0);
                    }
                    else if (sOP1 == "^")
                    {
                        Result = System.Math.Pow(Operand1, Operand2);
                    }
                    else if (sOP1 == "+")
                    {
                        Result = Operand1 + Operand2;
                    }
                    else if (sOP1 == "/")
                    {
                        Result = this.MyDiv(Operand1, Operand2);
                    }
                    else if (sOP1 == "-")
                    {
                        Result = Operand1 - Operand2;
                    }
                    else if (sOP1 == "*")
                    {
                        Result = Operand1 * Operand2;
                    }
                    sValue = this.Real8ToString(Result);
                    nEditLevel = 0;
                    nOpLevel = 1;
                }
                // Only "=" keeps lEnter set, which ProcessEnter reads; an empty key also keeps it,
                // since IndexOf of an empty string is 0.
                if (!("=".IndexOf(sKey) > -1))
                {
                    lEnter = false;
                }
                // Every key handled without a latched error, even an empty refresh, marks the
                // session as changed for ProcessEnter.
                lSessionChange = true;
            }
        }

        /// <exclude />
        public string Real8ToString(double fFloatVal)
        {
            string cMath;
            uint nLen, nDecimals;
            double fTemp;

            cMath = "";
            // nLen is the width of the integer part plus one for the point, and nDecimals is what
            // remains of an 18-character field: 123.456 gives "123", nLen 4 and 14 decimals; -5.5
            // gives "-5", nLen 3 and 15.
            nLen = (uint)XSharp.Core.Functions.LTrim(XSharp.RT.Functions.Str3((__Float)XSharp.RT.Functions.Integer((__Usual)fFloatVal), 15u, 0u)).Length + 1;
            nDecimals = 18 - nLen;

            fTemp = Math.Abs(fFloatVal);

            // Beyond 15 integer digits the value is refused and the error latched, and DoOperation
            // then ignores every later key.
            if (fTemp > 999999999999999.0)
            {
                // Set up error handling
                lError = true;
            }

            if (lError)
            {
                // The levels are reset so that the next AutoClear empties the "Error" display and
                // clears the latch.
                cMath = "Error";
                nEditLevel = 0;
                nOpLevel = 1;
            }
            else
            {
                if (nDecimals != 0)
                {
                    cMath = XSharp.Core.Functions.LTrim(XSharp.RT.Functions.Str3((__Float)fFloatVal, 18u, nDecimals));
                }
                else
                {
                    cMath = XSharp.Core.Functions.LTrim(XSharp.RT.Functions.Str3((__Float)fFloatVal, 15u, 0u));
                }
                if (cMath.IndexOf(".") > -1)
                {
                    // Strips trailing zeros one at a time, stopping at the first other character,
                    // so "2.5000" becomes "2.5" and a whole number keeps its point, 5 giving "5.";
                    // nDecimals ends as the number of fraction digits left.
                    while (XSharp.Core.Functions.Right(cMath, 1u) == "0")
                    {
                        nDecimals = (uint)cMath.Length - XSharp.Core.Functions.At(".", cMath);
                        if (nDecimals > 0 && XSharp.Core.Functions.Right(cMath, 1u) == "0")
                        {
                            cMath = XSharp.Core.Functions.SubStr3(cMath, 1u, (uint)(cMath.Length - 1));
                            nDecimals--;
                        }
                    }
                }
                // Sets the runtime decimal setting to that count; StringToReal8 only ever raises
                // it.
                XSharp.Core.Functions.SetDecimal(nDecimals);
            }
            return cMath;
        }

        /// <exclude />
        public void initcalc()
        {
            Operand1 = 0;
            Operand2 = 0;
            Result = 0;
            nDecimals = 2;
            sOP1 = "+";
            // Starts at edit level 1, so AutoClear does nothing until a result has been shown.
            nEditLevel = 1;
            nOpLevel = 1;
            sValue = "";
            lError = false;
            lSessionChange = false;
            // SetFixed returns the earlier setting, kept in OldFixed, as fixed-decimal output is
            // turned off; scientific notation is turned off as well.
            OldFixed = XSharp.Core.Functions.SetFixed(false);

            XSharp.Core.Functions.SetScience(false);
        }

        /// <exclude />
        public double MyDiv(double fInXVal, double fInYVal)
        {
            double fDivResult;

            // Division by zero latches the error and returns 0, which Real8ToString then shows as
            // "Error".
            if (fInYVal == 0.0)
            {
                lError = true;
                fDivResult = 0.0;
            }
            else
            {
                fDivResult = (fInXVal / fInYVal);
            }
            return fDivResult;
        }

        /// <exclude />
        public bool ProcessEnter()
        {
            bool lProcessed;

            // Enter acts as = only when the last key was not =, a key has been handled since
            // initcalc, and an operator is pending; it then sets lEnter. Otherwise lEnter is
            // cleared and false is returned.
            if ((!lEnter) && (lSessionChange) && (nOpLevel > 1))
            {
                this.DoOperation("=");
                lEnter = true;
                lProcessed = true;
            }
            else
            {
                lEnter = false;
                lProcessed = false;
            }
            return lProcessed;
        }

        /// <exclude />
        public double StringToReal8(string sDisplay)
        {
            double fStringVal;
            uint nDecPlaces;

            fStringVal = 0.0;
            // While an error is latched the text is not read and 0 is returned.
            if (!lError)
            {
                if (sDisplay.IndexOf(".") > -1)
                {
                    // At is one-based, so "12.345" gives 6 - 3 = 3 decimal places, and the runtime
                    // decimal setting is raised to at least that.
                    nDecPlaces = (uint)sDisplay.Length - XSharp.Core.Functions.At(".", sDisplay);     // grab decimals
                    if (nDecPlaces > XSharp.Core.Functions.SetDecimal())
                    {
                        XSharp.Core.Functions.SetDecimal(nDecPlaces);
                    }
                }

                // Unformat reads the text as a number ("n") against a picture of 18 integer and 6
                // decimal places.
                fStringVal = (double)(__Float)XSharp.RT.Functions.Unformat(sDisplay, "999999999999999999.999999", "n");
            }
            return fStringVal;
        }
    }
}
