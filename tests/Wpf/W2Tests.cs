/*
 * Repeats the core Transform, reflection and PictureSpec checks against the WPF library, so both
 * builds must give the same results for the same inputs.
 */
using System;
using rightSLE_WPF;
using solvoVia.wpf;
using Xunit;

/// <summary>W2: rightSLE_WPF.Functions and the WPF PictureSpec with its FS classes.</summary>
public class W2Tests
{
    public class Target
    {
        public string Greet(string name, int times) { return new string('!', times) + name; }
    }

    [Fact]
    public void W2_Transform_and_dynamic_calls()
    {
        Assert.Equal("(555) 123-4567", Functions.Transform("5551234567", "@R (999) 999-9999"));
        Assert.Equal("( 12)", Functions.Transform(-12.0, "@( 9999"));
        Assert.Equal(" (12)", Functions.Transform(-12.0, "@) 9999"));
        Assert.Equal("ROBIN", Functions.Transform("robin", "@!"));
        Assert.Equal("1,234.50", Functions.Transform(1234.5, "9,999.99"));
        Assert.Equal(" -.50", Functions.Transform(-0.5, "@Z 99.99"));
        Assert.Equal("T", Functions.Transform(true, "L"));
        Assert.Equal(new DateTime(2026, 12, 25).ToString("d"), Functions.Transform(new DateTime(2026, 12, 25), "@D"));
        Assert.True(Functions.CheckMethod(new Target(), "greet"));
        Assert.Equal("!!ann", Functions.RunDynamicMethod(new Target(), "Greet", new object[] { "ann", "2" }));
        // Here the short name "Target" resolves to the class nested in W2Tests.
        Assert.IsType<W2Tests.Target>(Functions.CreateClass("Target"));
    }

    [Fact]
    public void W2_PictureSpec_Transform_Val_and_checks()
    {
        var spec = new NumberFS();
        // Transform accepts input that already has grouping, and Val strips the grouping back out,
        // so 1,234.50 round-trips to 1234.5.
        Assert.Equal("    1,234.50", (string)spec.Transform("1,234.5"));
        Assert.Equal(1234.5, (double)spec.Val("1,234.50"));
        Assert.Equal(new DateTime(2026, 12, 25), (DateTime)new DateFS().Val(new DateTime(2026, 12, 25).ToString("d")));
        // An N spec with a length of 0 is refused.
        Assert.Throws<ApplicationException>(() => new PictureSpec("N", 0));
        Assert.Throws<ApplicationException>(() => new PictureSpec("Q"));
    }
}
