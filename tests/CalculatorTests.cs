using solvoVia;
using Xunit;

public class CalculatorTests
{
    [Fact]
    public void Adds_on_equals()
    {
        var calc = new Calculator();
        calc.Text = "12";
        calc.DoOperation("+");
        calc.Text = "3";
        calc.DoOperation("=");
        Assert.Equal("15.", calc.Text);
    }
}
