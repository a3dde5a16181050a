/*
 * Calls rightSLElib.Functions and the PictureSpec FS classes directly, with no form. Expected
 * short dates are built with ToString("d") so the tests follow the current culture wherever the
 * code under test does.
 */
using System;
using System.Drawing;
using solvoVia;
using Xunit;
using F = rightSLElib.Functions;

/// <summary>L14: rightSLElib.Functions; L15: PictureSpec, its FS classes, Days and wmDateRange.</summary>
public class TransformTests
{
    public class Target
    {
        public string Greet(string name, int times) { return new string('!', times) + name; }
    }

    [Fact]
    public void L14_Transform_of_dates_logic_numbers_and_strings()
    {
        var christmas = new DateTime(2026, 12, 25);
        // @D follows the culture's short date. @E always gives day/month/year.
        Assert.Equal(christmas.ToString("d"), F.Transform(christmas, "@D"));
        Assert.Equal("25/12/2026", F.Transform(christmas, "@E"));
        Assert.Equal("T", F.Transform(true, "L"));
        Assert.Equal("N", F.Transform(false, "Y"));
        Assert.Equal("1,234.50", F.Transform(1234.5, "9,999.99"));
        // @Z blanks a zero and drops the leading zero of a fraction. @C appends CR to a positive
        // value, @X appends DB to a negative one, and @B left-aligns. When a value overflows its
        // picture, every position becomes '*': 12345 in three digit positions gives "***".
        Assert.Equal("     ", F.Transform(0.0, "@Z 99.99"));
        Assert.Equal("  .50", F.Transform(0.5, "@Z 99.99"));
        Assert.Equal(" -.50", F.Transform(-0.5, "@Z 99.99"));
        Assert.Equal(" 5 CR", F.Transform(5.0, "@C 99"));
        Assert.Equal("-5 DB", F.Transform(-5.0, "@X 99"));
        Assert.Equal("5  ", F.Transform(5.0, "@B 999"));
        Assert.Equal("***", F.Transform(12345.0, "999"));
        Assert.Equal("(555) 123-4567", F.Transform("5551234567", "@R (999) 999-9999"));
        // The R function inserts the picture's literal characters between the data characters, and
        // ! upper-cases: "ab12" becomes "AB-12".
        Assert.Equal("AB-12", F.Transform("ab12", "@!R AA-99"));
        // @( wraps the parentheses around the whole padded field, while @) puts them tight around
        // the digits.
        Assert.Equal("( 12)", F.Transform(-12.0, "@( 9999"));
        Assert.Equal(" (12)", F.Transform(-12.0, "@) 9999"));
        Assert.Equal("ROBIN", F.Transform("robin", "@!"));
        // A ! in the picture itself upper-cases only its own position.
        Assert.Equal("Abc", F.Transform("abc", "!XX"));
    }

    [Fact]
    public void L14_date_helpers()
    {
        Assert.Equal(new DateTime(2024, 2, 29), F.LastDayofMonth(new DateTime(2024, 2, 10)));
        Assert.Equal(new DateTime(2026, 12, 1), F.FirstDayofMonth(new DateTime(2026, 12, 25)));
        Assert.True(F.IsLeapYear(2000));
        Assert.False(F.IsLeapYear(1900));
        // 1 December 2026 is a Tuesday, and the result 3 matches a Sunday = 1 count for the first
        // day of the month, not for the 25th, which is a Friday.
        Assert.Equal(3, F.FirstDayOfWeek(new DateTime(2026, 12, 25)));
        Assert.Equal(new DateTime(2026, 11, 25), F.DateDec(new DateTime(2026, 12, 25), 30));
        var rect = new rightSLE.Internal.winRect(0, 0, 10, 10);
        // Points on the right and bottom edges count as inside: (10, 10) passes and x = 11 fails.
        Assert.True(F.PointInSide(ref rect, 10, 10));
        Assert.False(F.PointInSide(ref rect, 11, 0));
    }

    [Fact]
    public void L14_CheckMethod_RunDynamicMethod_and_CreateClass()
    {
        // Method names match without regard to case. The string "2" is converted to Greet's int
        // parameter. A wrong argument count surfaces as a SystemException with a fixed message.
        // CreateClass finds IntegerFS from a lower-case name.
        Assert.True(F.CheckMethod(new Target(), "greet"));
        Assert.False(F.CheckMethod(null, "greet"));
        Assert.Equal("!!ann", F.RunDynamicMethod(new Target(), "GREET", new object[] { "ann", "2" }));
        var wrongCount = Assert.Throws<SystemException>(() => F.RunDynamicMethod(new Target(), "Greet", new object[] { "ann" }));
        Assert.Equal("Error invoking Method", wrongCount.Message);
        Assert.IsType<IntegerFS>(F.CreateClass("integerfs"));
    }

    [Fact]
    public void L15_PictureSpec_Transform_Val_and_TypeasString()
    {
        // NumberFS pads to twelve places with two decimals, and MoneyFS(8, 2) pads to eight. On
        // overflow MoneyFS keeps the decimal point and fills the digit places with '*'.
        Assert.Equal("    1,234.50", new NumberFS().Transform("1234.5"));
        Assert.Equal("   12.50", new MoneyFS(8, 2).Transform("12.5"));
        Assert.Equal("**.**", new MoneyFS(5, 2).Transform("123456"));
        Assert.Equal(1234.0, (double)new IntegerFS().Val("1,234"));
        Assert.Equal(new DateTime(2026, 12, 25), (DateTime)new DateFS().Val(new DateTime(2026, 12, 25).ToString("d")));
        Assert.True((bool)new LogicFS().Val("T"));
        Assert.Equal("abc", (string)new StringFS(5).Val("abc"));
        Assert.Equal("NDLC", new NumberFS().TypeasString + new DateFS().TypeasString + new LogicFS().TypeasString + new StringFS(5).TypeasString);
    }

    [Fact]
    public void L15_length_and_type_checks_Days_and_wmDateRange()
    {
        // N and C specs need a length greater than zero, and an unknown type letter is rejected. A
        // date spec takes no decimals, and an integer length of 0 is refused. A lower-case "m"
        // with a length maps to Character.
        Assert.Throws<ApplicationException>(() => new PictureSpec("N"));
        Assert.Throws<ApplicationException>(() => new PictureSpec("C", 0));
        Assert.Throws<ApplicationException>(() => new PictureSpec("Q"));
        Assert.Throws<ApplicationException>(() => new DateFS().Decimals = 2);
        Assert.Throws<ApplicationException>(() => new IntegerFS().Length = 0);
        Assert.Equal(SLEType.Character, new PictureSpec("m", 10).Type);
        // The colour string is parsed as red, green, blue with spaces allowed. A Days made without
        // a colour gets grey 160, 160, 160.
        Assert.Equal(Color.FromArgb(10, 20, 30), new Days("12/24/2026", "Eve", "10, 20,30").Color);
        Assert.Equal(Color.FromArgb(160, 160, 160), new Days(new DateTime(2026, 12, 24), "Eve").Color);
        var range = new wmDateRange("11/01/2026", "12/31/2027");
        Assert.Equal(new DateTime(2027, 12, 31), range.Max);
        Assert.Equal(DateTime.MinValue, new wmDateRange().Min);
    }
}
