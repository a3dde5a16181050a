// Stand-in for the X# runtime (XSharp.Core, XSharp.RT and XSharp.VO), which no package registry serves.
// It holds only the types and members that this project calls, written from those callers.
using System;
using System.Globalization;
using System.Reflection;

namespace XSharp
{
    /// <summary>The dialects a program can be compiled for; the program sets it at start-up.</summary>
    public enum XSharpDialect { Core, Vulcan }

    /// <summary>Runtime settings that a program's start-up code sets.</summary>
    public static class RuntimeState
    {
        public static Module AppModule { get; set; }
        public static bool CompilerOptionOVF { get; set; }
        public static bool CompilerOptionVO11 { get; set; }
        public static bool CompilerOptionVO13 { get; set; }
        public static bool CompilerOptionFox2 { get; set; }
        public static XSharpDialect Dialect { get; set; }
    }

    /// <summary>A symbol: an upper-case name.</summary>
    public struct __Symbol
    {
        private readonly string name;
        public __Symbol(string cName) { name = cName.ToUpperInvariant(); }
        public override string ToString() { return name; }
    }

    /// <summary>A pointer to a zero-terminated ANSI string, passed where an IntPtr is expected.</summary>
    public struct __Psz
    {
        private readonly IntPtr address;
        public __Psz(IntPtr p) { address = p; }
        public static implicit operator IntPtr(__Psz p) { return p.address; }
    }

    /// <summary>A floating point number.</summary>
    public struct __Float
    {
        private readonly double value;
        public __Float(double n) { value = n; }
        public static implicit operator double(__Float f) { return f.value; }
        public static implicit operator __Float(double n) { return new __Float(n); }
    }

    /// <summary>A date; the default value is the empty (null) date.</summary>
    public struct __Date
    {
        private readonly DateTime value;
        public __Date(DateTime d) { value = d.Date; }
        public bool IsEmpty { get { return value == DateTime.MinValue; } }
        public static __Date NullDate() { return default(__Date); }
        public static implicit operator __Date(DateTime d) { return new __Date(d); }
        public static explicit operator DateTime(__Date d) { return d.value; }
        public static __Date operator +(__Date d, long nDays) { return d.IsEmpty ? d : new __Date(d.value.AddDays(nDays)); }
        public override string ToString() { return IsEmpty ? "" : value.ToString("d"); }
    }

    /// <summary>
    /// A value of any of the runtime's types: nothing (NIL), a string, a whole or floating number,
    /// a logic or a date.
    /// </summary>
    public struct __Usual
    {
        private readonly object value;
        private __Usual(object o) { value = o; }

        public bool IsNil { get { return value == null; } }
        internal bool IsFloat { get { return value is double; } }

        public static object ToObject(__Usual u)
        {
            return u.value is __Date d ? (d.IsEmpty ? (object)null : (DateTime)d) : u.value;
        }

        public static implicit operator __Usual(string s) { return new __Usual(s); }
        public static implicit operator __Usual(int n) { return new __Usual((long)n); }
        public static implicit operator __Usual(uint n) { return new __Usual((long)n); }
        public static implicit operator __Usual(long n) { return new __Usual(n); }
        public static implicit operator __Usual(double n) { return new __Usual(n); }
        public static implicit operator __Usual(__Float n) { return new __Usual((double)n); }
        public static implicit operator __Usual(bool l) { return new __Usual(l); }
        public static implicit operator __Usual(__Date d) { return new __Usual(d); }
        public static implicit operator __Usual(DateTime d) { return new __Usual((__Date)d); }

        public static explicit operator string(__Usual u) { return u.value == null ? "" : u.value is string s ? s : u.ToString(); }
        public static explicit operator double(__Usual u) { return u.AsDouble(); }
        public static explicit operator __Float(__Usual u) { return new __Float(u.AsDouble()); }
        public static explicit operator int(__Usual u) { return (int)u.AsDouble(); }
        public static explicit operator uint(__Usual u) { return (uint)u.AsDouble(); }
        public static explicit operator bool(__Usual u) { return u.value is bool l && l; }
        public static explicit operator __Date(__Usual u) { return u.value is __Date d ? d : default(__Date); }
        public static explicit operator DateTime(__Usual u) { return (DateTime)(__Date)u; }

        /// <summary>
        /// Both sides go through AsDouble, so even two strings compare by the number Val reads from
        /// them, and a date, a logic or NIL counts as 0. X# itself compares two string usuals as
        /// strings.
        /// </summary>
        public static bool operator <(__Usual a, __Usual b) { return a.AsDouble() < b.AsDouble(); }
        public static bool operator >(__Usual a, __Usual b) { return a.AsDouble() > b.AsDouble(); }
        public static bool operator <=(__Usual a, __Usual b) { return a.AsDouble() <= b.AsDouble(); }
        public static bool operator >=(__Usual a, __Usual b) { return a.AsDouble() >= b.AsDouble(); }

        internal double AsDouble()
        {
            if (value is long n) return n;
            if (value is double f) return f;
            if (value is string s) return (double)RT.Functions.Val(s);
            return 0;
        }

        internal bool IsEmpty()
        {
            switch (value)
            {
                case null: return true;
                case string s: return s.Trim(' ', '\t', '\r', '\n').Length == 0;
                case long n: return n == 0;
                case double f: return f == 0;
                case bool l: return !l;
                case __Date d: return d.IsEmpty;
                default: return false;
            }
        }

        public override string ToString()
        {
            if (value is double f) return f.ToString(CultureInfo.InvariantCulture);
            if (value is long n) return n.ToString(CultureInfo.InvariantCulture);
            if (value is bool l) return l ? "T" : "F";
            return value == null ? "NIL" : value.ToString();
        }
    }
}
