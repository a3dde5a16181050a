/*
 * Declares USER32 entry points, reflection helpers that find, call or create objects by a name
 * compared without case, and Transform overloads that render a date, logical, number or string
 * through a picture. Each Transform overload first passes its picture to _TransformTemplate. That
 * method turns an optional leading "@" function string into TransformFunc flags and returns the
 * template that follows. The overload then builds text from the value, the template and the flags.
 * RunDynamicMethod and CreateClass turn any failure into a SystemException with a fixed message.
 */
#pragma warning disable 1591
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using rightSLE.Internal;

namespace rightSLE_WPF {

    public static class Functions {

        /// <summary>
        /// winRect goes by ref, so the native call writes the edges straight into the caller's
        /// struct in field order.
        /// </summary>
        [DllImport("USER32", EntryPoint = "GetWindowRect", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool GetWindowRect(IntPtr hwnd, ref winRect lpRect);

        [DllImport("USER32", EntryPoint = "MoveWindow", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("USER32", EntryPoint = "SystemParametersInfoA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref winRect pvParam, uint fWinIni);

        [DllImport("USER32", EntryPoint = "GetKeyboardState", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("USER32", EntryPoint = "SendMessageA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern int SendMessage(IntPtr hwnd, uint Msg, uint wParam, int lParam);

        [DllImport("USER32", EntryPoint = "MessageBeep", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool MessageBeep(uint uType);

        [DllImport("USER32", EntryPoint = "PostMessageA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Auto)]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool PostMessage(IntPtr hwnd, uint Msg, uint wParam, int lParam);

        /// <summary>
        /// A null o gives false. Overloaded names make GetMethod throw AmbiguousMatchException,
        /// which still proves the name exists, so that case counts as found.
        /// </summary>
        public static bool CheckMethod(object o, string cName) {
            bool Result;

            if (o != null) {
                Type oType;

                oType = o.GetType();            // Get the Class 
                try {
                    Result = (oType.GetMethod(cName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null);
                } catch (AmbiguousMatchException) {
                    Result = true;
                }
            } else {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Matches arguments to parameters by position and count only. Each argument is passed as
        /// is when its type fits, and otherwise converted with Convert.ChangeType under the
        /// invariant culture, so Foo(double) given "3.5" gets 3.5 whatever the current culture. A
        /// null o or an unknown name returns null. Every failure is caught by the outer handler and
        /// rethrown as "Error invoking Method" without an inner exception; this covers a count
        /// mismatch, a null argument, an overloaded name and an exception from the method itself.
        /// </summary>
        public static object RunDynamicMethod(object o, string cMethodName, object[] oList) {
            Type oType;
            int nCounter, nMax;
            object oResult, oInvokeObject;
            MethodInfo oInfo;
            ParameterInfo[] oParms;
            object[] oValues;

            try {
                oResult = null;
                oValues = null;
                if (o != null) {

                    oType = o.GetType();            // Get the Class 
                    oInfo = oType.GetMethod(cMethodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

                    if (oInfo != null) {

                        oParms = oInfo.GetParameters();
                        if (oParms.Length != oList.Length) {
                            throw new SystemException(oInfo.DeclaringType.ToString() + "." + oInfo.Name + ": Method Signatures Don't Match!");
                        }

                        nMax = oList.Length;
                        oValues = new object[nMax];
                        for (nCounter = 0; nCounter <= nMax - 1; nCounter++) {
                            try {
                                if (oParms[nCounter].ParameterType.IsAssignableFrom(oList[nCounter].GetType())) {
                                    oValues[nCounter] = oList[nCounter];
                                } else {
                                    oValues[nCounter] = Convert.ChangeType(oList[nCounter], oParms[nCounter].ParameterType, CultureInfo.InvariantCulture);
                                }
                            } catch (Exception oInner) {
                                throw new SystemException(oInfo.DeclaringType.ToString() + "." + oInfo.Name + ": Argument Conversion Failed", oInner);
                            }
                        }
                        if (oInfo.IsStatic) {
                            oInvokeObject = null;
                        } else {
                            oInvokeObject = o;
                        }
                        oResult = oInfo.Invoke(oInvokeObject, oValues);
                    }
                }
            } catch (Exception) {
                throw new SystemException("Error invoking Method");
            }

            return oResult;
        }

        /// <summary>
        /// Compares cClassName with each exported type's simple name, not its namespace-qualified
        /// one, across all loaded assemblies. The first match is created through its parameterless
        /// constructor, and no match returns null. Any exception becomes "Error Creating Class",
        /// whether it comes from GetExportedTypes or from a type without a public parameterless
        /// constructor.
        /// </summary>
        public static object CreateClass(string cClassName) {
            object oResult;
            Assembly[] oAssemblies;
            Type[] oTypes;
            int aCounter, tCounter;
            Type oType = null;

            try {

                oResult = null;

                oAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (oAssemblies.Length > 0) {
                    for (aCounter = 0; aCounter <= oAssemblies.Length - 1; aCounter++) {
                        oTypes = oAssemblies[aCounter].GetExportedTypes();
                        if (oTypes.Length > 0) {
                            for (tCounter = 0; tCounter <= oTypes.Length - 1; tCounter++) {
                                if (String.Compare(cClassName, oTypes[tCounter].Name, StringComparison.OrdinalIgnoreCase) == 0) {
                                    oType = oTypes[tCounter];
                                    // Setting both counters past their ends stops the inner loop
                                    // and, after the outer increment, the outer one too, so the
                                    // first match wins.
                                    aCounter = oAssemblies.Length;
                                    tCounter = oTypes.Length;
                                }
                            }
                        }
                    }
                }

                if (oType != null) {
                    oResult = Activator.CreateInstance(oType);
                }

            } catch (Exception) {

                throw new SystemException("Error Creating Class");

            }

            return oResult;
        }

        public static string Transform(DateTime dValue, string cPicture) {
            string cResult;
            TransformFunc nPicFunc = TransformFunc.None;
            DateTime tValue;

            _TransformTemplate(cPicture, ref nPicFunc);
            tValue = dValue;

            switch (nPicFunc) {
                case TransformFunc.Date:
                    cResult = tValue.ToString("d");
                    break;
                case TransformFunc.British:
                    string cDateFmt;
                    if (XSharp.Core.Functions.SetCentury()) {
                        cDateFmt = "dd/MM/yyyy";
                    } else {
                        cDateFmt = "dd/MM/yy";
                    }
                    cResult = tValue.ToString(cDateFmt);
                    break;
                default:
                    cResult = tValue.ToString("d");
                    break;
            }

            return cResult;
        }

        public static string Transform(bool lValue, string cPicture) {
            string cResult;
            string cValue;
            StringBuilder sb;
            int nLen, nCounter;
            char c;
            bool lAppended = false;
            TransformFunc nPicFunc = TransformFunc.None;

            cValue = _TransformTemplate(cPicture, ref nPicFunc);
            if (String.IsNullOrEmpty(cValue)) {
                cValue = "L";
            }

            nLen = cValue.Length;
            sb = new StringBuilder(nLen);
            nLen--;
            for (nCounter = 0; nCounter <= nLen; nCounter++) {
                c = cValue[nCounter];
                if (c == 'L') {
                    sb.Append(lAppended ? ' ' : (lValue ? 'T' : 'F'));
                    lAppended = true;
                } else if (c == 'Y' && !lAppended) {
                    sb.Append(lAppended ? ' ' : (lValue ? 'Y' : 'N'));
                    lAppended = true;
                } else {
                    sb.Append(c);
                }
            }
            cResult = sb.ToString();

            return cResult;
        }

        public static string Transform(double nValue, string cPicture) {
            int nDecP = 0, nDecF = 0;
            string cMask, cString, cTemplate;
            StringBuilder sb;
            bool lDigits;
            char cSeparator;
            char cDecimal;
            char cNode;
            TransformFunc nPicFunc = TransformFunc.None;
            bool lBritish;
            string cNumber;
            int nCounter, nLen, nPos;

            NumberFormatInfo nfi;
            nfi = NumberFormatInfo.CurrentInfo;

            // Convert.ToChar needs a one-character string, so a culture whose decimal or group
            // separator is longer makes this throw FormatException.
            cDecimal   = Convert.ToChar(nfi.NumberDecimalSeparator);
            cSeparator = Convert.ToChar(nfi.NumberGroupSeparator);

            cMask = _TransformTemplate(cPicture, ref nPicFunc);
            lBritish = ((nPicFunc & TransformFunc.British) == TransformFunc.British);
            if ((nPicFunc & TransformFunc.Date) == TransformFunc.Date) {
                // @D takes the date format as the template, with its day, month and year letters
                // as digit places, so "dd/mm/yyyy" becomes "##/##/####".
                cMask = XSharp.Core.Functions.GetDateFormat().ToUpper().Replace('D', '#').Replace('M', '#').Replace('Y', '#');
            }
            if (String.IsNullOrEmpty(cMask)) {
                // With no template, values below 10,000,000,000 get 10 digit places and larger
                // ones get 20; every negative value gets 10.
                cMask = new String('#', nValue < 10000000000 ? 10 : 20);
            }
            cTemplate = cMask;

            lDigits = true;
            nLen = cMask.Length - 1;
            // nDecF counts digit places before the first '.', and nDecP counts those after it;
            // each further '.' adds a decimal place, and commas and literals count for nothing.
            // "9,999,999.99" gives 7 and 2.
            for (nCounter = 0; nCounter <= nLen; nCounter++) {
                cNode = cMask[nCounter];
                if (cNode == '9' || cNode == '#') {
                    if (lDigits) {
                        nDecF++;
                    } else {
                        nDecP++;
                    }
                } else if (cNode == '.') {
                    if (lDigits) {
                        lDigits = false;
                    } else {
                        nDecP++;
                    }
                }
            }

            // The pattern forces one integer digit, fixes the decimals and leaves out grouping,
            // which the merge adds back; 7 and 2 give "######0.00".
            sb = new StringBuilder(nDecF + nDecP + 1);
            if (nDecF != 0) {
                sb.Append('#', nDecF - 1);
                sb.Append('0');
            }
            if (!lDigits) {
                sb.Append('.');
            }
            if (nDecP != 0) {
                sb.Append('0', nDecP);
            }
            cMask = sb.ToString();
            // Str at the full width, plus one for the point when there are decimals, is used only
            // to test whether the value fits. A '*' in its text marks overflow, and then every
            // digit place becomes '*', so "######0.00" turns into "*******.**".
            cString = XSharp.RT.Functions.Str(nValue, nDecF + nDecP + (nDecP == 0 ? 0 : 1), nDecP);
            if (cString.Contains("*")) {
                cMask = cMask.Replace('#', '*').Replace('0', '*');
                // An overflow mask holds no digit placeholders, so it is shown as it stands.
                cString = cMask;
            } else {
                // The pattern's '.' becomes the current culture's decimal separator, which is why
                // @Z searches for cDecimal.
                cString = nValue.ToString(cMask, CultureInfo.CurrentCulture);
            }

            if ((nPicFunc & TransformFunc.ZeroBlank) == TransformFunc.ZeroBlank) {
                if (nValue == 0) {
                    cString = new String(' ', cString.Length);
                } else if (Math.Abs(nValue) < 1) {
                    // Under @Z, fractions lose the leading "0" but keep the sign and the decimal
                    // part; for example, "0.50" becomes " .50" and "-0.50" becomes " -.50".
                    nPos = cString.IndexOf(cDecimal);
                    // An integer template rounds 0.4 to "0", which leaves no separator, so the
                    // text is blanked as it is for zero.
                    if (nPos == -1) {
                        cString = new String(' ', cString.Length);
                    } else {
                        cString = cString.Substring(0, nPos).Replace("0", "").PadLeft(nPos) + cString.Substring(nPos);
                    }
                }
            }

            // Each '9', '#' or '.' in the template takes the next character from the right of the
            // text, or a blank once the text runs out; other characters are copied. Template
            // "9,999.99" turns 1234.5, formatted as "1234.50", into "1,234.50", and turns 5 into "
            // 5.00".
            nLen = cTemplate.Length - 1;
            sb = new StringBuilder(nLen + 1);
            nPos = cString.Length - 1;
            for (nCounter = nLen; nCounter >= 0; nCounter--) {
                cNode = cTemplate[nCounter];
                if (cNode == '9' || cNode == '#' || cNode == '.') {
                    if (nPos >= 0) {
                        // Under @E the template's point shows ',' and its commas show '.'. The
                        // point's slot still uses up the text's own separator.
                        if (lBritish && cNode == '.') {
                            sb.Insert(0, ',');
                        } else {
                            sb.Insert(0, cString[nPos]);
                        }
                    } else {
                        sb.Insert(0, ' ');
                    }
                    nPos--;
                } else if (cNode == ',') {
                    if (nPos >= 0) {
                        if (nPos == 0 && cString[nPos] == '-') {
                            sb.Insert(0, cString[nPos]);
                            nPos--;
                        } else {
                            if (lBritish) {
                                sb.Insert(0, '.');
                            } else {
                                sb.Insert(0, cSeparator);
                            }
                        }
                    } else {
                        sb.Insert(0, ' ');
                    }
                } else {
                    sb.Insert(0, cNode);
                }
            }

            cString = sb.ToString();
            if (nValue < 0) {
                if ((nPicFunc & TransformFunc.ParenLeft) == TransformFunc.ParenLeft) {
                    // @( stands for the sign, so the minus sign becomes a blank; the first
                    // character, then a blank, is replaced with '(' and ')' closes the value.
                    cString = "(" + XSharp.RT.Functions.SubStr(cString.Replace('-', ' '), 2) + ")";
                } else if ((nPicFunc & TransformFunc.ParenRight) == TransformFunc.ParenRight) {
                    cNumber = cString.Replace('-', ' ').Trim();
                    // @) drops the minus sign and keeps the leading padding except for one blank,
                    // which the '(' takes. With no padding, the first character is dropped instead.
                    nLen = cString.Length - cNumber.Length;
                    // Example: "  -12" trims to "12" with nLen 3, since the replaced minus counts
                    // as padding, so the result is "  (12)".
                    if (nLen == 0) {
                        cNumber = XSharp.RT.Functions.SubStr(cNumber, 2);
                    } else {
                        nLen--;
                    }
                    cString = new String(' ', nLen) + "(" + cNumber + ")";
                }
            }

            // Zero gets no suffix; @C marks only positive values and @X only negative ones.
            if (nValue > 0) {
                if ((nPicFunc & TransformFunc.Credit) == TransformFunc.Credit) {
                    cString = cString + " CR";
                }
            } else if (nValue < 0) {
                if ((nPicFunc & TransformFunc.Debit) == TransformFunc.Debit) {
                    cString = cString + " DB";
                }
            }

            if ((nPicFunc & TransformFunc.Left) == TransformFunc.Left) {
                // TrimStart with an empty array strips leading white space, and padding back to
                // the old length moves it to the end, so "    5.00" becomes "5.00    ".
                cString = cString.TrimStart(new char[0]).PadRight(cString.Length);
            }

            return cString;
        }

        /// <summary>
        /// @! upper-cases the whole value first, and an empty template returns the value as is.
        /// Otherwise the value is padded with blanks to the template length and walked one-based.
        /// '!' takes the next character upper-cased, 'A', 'N', 'X', '9' and '#' take it unchecked,
        /// and other template characters are written as literals.
        /// </summary>
        public static string Transform(string cValue, string cPicture) {
            string cMask, cString;
            TransformFunc nPicFunc = TransformFunc.None;
            int nIndex, i, nLength;
            string cNode;

            cMask = _TransformTemplate(cPicture, ref nPicFunc);
            if ((nPicFunc & TransformFunc.Upper) == TransformFunc.Upper) {
                cValue = cValue.ToUpper();
            }

            nLength = cMask.Length;
            if (nLength == 0) {
                cString = cValue;
            } else {
                cValue = XSharp.RT.Functions.Pad(cValue, nLength, " ");
                cString = "";

                nIndex = 1;
                for (i = 1; i <= nLength; i++) {
                    cNode = XSharp.RT.Functions.SubStr(cMask, i, 1);
                    if (cNode == "!") {
                        cString = cString + XSharp.RT.Functions.SubStr(cValue, nIndex, 1).ToUpper();
                        nIndex += 1;
                    } else if (XSharp.Core.Functions.Instr(cNode, "ANX9#")) {             // A = Alpha, N = Numeric, X = AlphaNumeric, 9 = Numerics, # = Numeric and Blanks
                        cString = cString + XSharp.RT.Functions.SubStr(cValue, nIndex, 1);
                        nIndex += 1;
                    } else {
                        cString = cString + cNode;
                        // Without @R a literal covers the value character at its place, which is
                        // skipped; with @R the literal is inserted. Template "99-99" with "1234"
                        // gives "12-4 " without @R and "12-34" with it.
                        if ((nPicFunc & TransformFunc.NonTemplate) != TransformFunc.NonTemplate) {
                            nIndex += 1;
                        }
                    }
                }
            }
            return cString;
        }

        internal static string _TransformTemplate(string cPicture, ref TransformFunc nPicFunc) {
            char cNode;
            int nMask, i;
            string cResult = "";

            nMask = cPicture.Length;
            nPicFunc = TransformFunc.None;			// none

            if (nMask > 1 && cPicture[0] == '@') {
                for (i = 1; i <= nMask - 1; i++) {
                    cNode = cPicture[i];
                    if (Char.IsWhiteSpace(cNode)) {
                        if (i + 1 < nMask) {
                            cResult = cPicture.Substring(i + 1);
                        }
                        break;
                    } else if (cNode == 'B') {                        // @B
                        nPicFunc |= TransformFunc.Left; // leftjustify on
                    } else if (cNode == 'C') {                        // @C
                        nPicFunc |= TransformFunc.Credit; // CR
                    } else if (cNode == 'E') {
                        nPicFunc |= TransformFunc.British;       // @E
                    } else if (cNode == 'R') {
                        nPicFunc |= TransformFunc.NonTemplate;   // @R
                    } else if (cNode == 'X') {                        // @X
                        nPicFunc |= TransformFunc.Debit;	// DB
                    } else if (cNode == 'Z') {                        // @Z
                        nPicFunc |= TransformFunc.ZeroBlank;	// zero is blank
                    } else if (cNode == '(') {                        // @(
                        nPicFunc |= TransformFunc.ParenLeft;     // negative left
                    } else if (cNode == ')') {                        // @)
                        nPicFunc |= TransformFunc.ParenRight;	// negative right
                    } else if (cNode == 'D') {                        // @D
                        nPicFunc |= TransformFunc.Date;
                    } else if (cNode == '!') {                        // @!
                        nPicFunc |= TransformFunc.Upper;
                    }
                }
            } else {
                cResult = cPicture;
            }
            return (cResult);
        }

        public static uint VK_INSERT = 45;

    }
}
