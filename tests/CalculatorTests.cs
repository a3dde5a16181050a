/*
 * Checks the Calculator on its own, without a form. Keys are fed in order: operator letters go to
 * DoOperation, and everything else is assigned to Text as the number being entered. After the
 * keys, the display text is read back, or the memory and Enter methods are called directly.
 */
using solvoVia;
using Xunit;

/// <summary>L9: the Calculator behind the popup and inline calculators.</summary>
public class CalculatorTests
{
    static string Run(params string[] keys)
    {
        var calc = new Calculator();
        foreach (string key in keys)
        {
            // string.Contains matches substrings, so any key found inside that string, the empty
            // string included, goes to DoOperation. Number keys never match, because the string
            // holds no digits.
            if ("+-*/^%=SIC".Contains(key)) calc.DoOperation(key); else calc.Text = key;
        }
        return calc.Text;
    }

    [Theory]
    [InlineData("15.", new[] { "12", "+", "3", "=" })]
    [InlineData("9.", new[] { "12", "-", "3", "=" })]
    [InlineData("3.5", new[] { "7", "/", "2", "=" })]
    [InlineData("42.", new[] { "7", "*", "6", "=" })]
    [InlineData("1024.", new[] { "2", "^", "10", "=" })]
    [InlineData("30.", new[] { "200", "%", "15", "=" })]
    [InlineData("220.", new[] { "200", "+", "10", "%" })]
    [InlineData("20.", new[] { "2", "+", "3", "*", "4", "=" })]
    [InlineData("4.", new[] { "16", "S" })]
    [InlineData("0.25", new[] { "4", "I" })]
    [InlineData("0.", new[] { "4", "+", "C" })]
    public void Operations(string expected, string[] keys)
    {
        Assert.Equal(expected, Run(keys));
    }

    [Fact]
    public void Divide_by_zero_and_overflow_show_Error_until_cleared()
    {
        var calc = new Calculator();
        calc.Text = "5";
        calc.DoOperation("/");
        calc.Text = "0";
        calc.DoOperation("=");
        Assert.Equal("Error", calc.Text);
        // C leaves "Error" in place; only BClear resets the display, to "0.".
        calc.DoOperation("C");
        Assert.Equal("Error", calc.Text);
        calc.BClear();
        Assert.Equal("0.", calc.Text);
        // The product, 9999999999999990, is too long for the display and gives "Error".
        Assert.Equal("Error", Run("999999999999999", "*", "10", "="));
    }

    [Fact]
    public void Memory_keys_keep_the_pending_operation()
    {
        var calc = new Calculator();
        calc.Text = "5";
        calc.DoOperation("+");
        calc.Text = "3";
        // The memory goes 3, then times 4 gives 12, then minus 2 gives 10. Meanwhile the pending 5
        // + 3 still gives 8 at "=".
        calc.BMemPlus("3");
        calc.BMemTimes("4");
        calc.BMemMinus("2");
        Assert.Equal("10.", calc.BMemRecall().Trim());
        calc.DoOperation("=");
        Assert.Equal("8.", calc.Text);
        // 10 - 10 brings the memory to exactly 0.0, and MemoryText then starts with "M=".
        calc.BMemMinus("10");
        Assert.Equal("M=", calc.MemoryText.Trim().Substring(0, 2));
        Assert.Equal(0.0, calc.Memory);
    }

    [Fact]
    public void Enter_completes_a_pending_operation_once()
    {
        var calc = new Calculator();
        calc.Text = "7";
        calc.DoOperation("*");
        calc.Text = "6";
        Assert.True(calc.ProcessEnter());
        Assert.Equal("42.", calc.Text);
        // The first Enter completes the pending multiply. With nothing pending, the second Enter
        // returns false.
        Assert.False(calc.ProcessEnter());
    }
}
