/*
 * Drives the calculator page through the shared Host and checks the expression evaluator directly.
 * Keys taps each key in turn and keeps only the page printed after the last tap. The keypad test
 * builds an expression, checks the result shown in the entry, then checks that the history holds
 * it and can give it back. The theory calls Evaluator.Evaluate with "," as the decimal separator
 * and an angle factor. Every row whose expected value is NaN must throw FormatException.
 */
using Torvovex.Calculator;

namespace Torvovex.Tests;

public class CalculatorTests
{
    /// <summary>
    /// Angle factors passed to Evaluate. With Radian = 180/π ≈ 57.30, sin90 is expected to give sin
    /// of 90 radians, ≈ 0.894, and with Degree = 1 it gives 1.
    /// </summary>
    private const double Degree = 1, Radian = 180 / Math.PI;

    /// <summary>
    /// Taps the keys one after another and returns the page after the last one.
    /// </summary>
    private static string Keys(params string[] keys)
    {
        var page = "";
        foreach (var key in keys)
            page = Host.Run("tap " + key);
        return page;
    }

    [Fact]
    public void KeypadCalculatesAndKeepsTheHistory()
    {
        Host.Home();
        Host.Run("tap Taschenrechner");
        // AC clears the entry first. 7×(2+3) = 7×5 = 35, and the trailing "\n" makes the match
        // exact, so a line such as "Entry: 350" would fail.
        Assert.Contains("Entry: 35\n", Keys("AC", "7", "×", "(", "2", "+", "3", ")", "="));
        Assert.Contains("Entry: Ungültiger Ausdruck\n", Keys("3", "+", "="));
        var history = Host.Run("tap history.png");
        // A history row prints as "- expression | result |". The incomplete "3+" from the previous
        // step must not have been kept.
        Assert.Contains("- 7×(2+3) | 35 |", history);
        Assert.DoesNotContain("3+ |", history);
        // Tapping a row's result puts its expression back into the entry.
        Assert.Contains("Entry: 7×(2+3)\n", Host.Run("tap 35"));
        Host.Run("tap history.png");
        // After clearing, no list row line, which starts "\n- ", may remain.
        Assert.DoesNotContain("\n- ", Host.Run("tap Löschen"));
        // The app is shared by all tests, so each test leaves it on the main page.
        Host.Home();
    }

    /// <summary>
    /// The evaluator's rules; NaN as expected value means a wrong expression.
    /// </summary>
    [Theory]
    // precedence and associativity
    [InlineData("1+2×3", Degree, 7)]
    [InlineData("7×(2+3)", Degree, 35)]
    [InlineData("10-2-3", Degree, 5)]
    [InlineData("8÷4÷2", Degree, 1)]
    [InlineData("2^3^2", Degree, 512)]
    [InlineData("2(3)+2π", Degree, 6 + 2 * Math.PI)]
    // unary minus
    [InlineData("-3^2", Degree, -9)]
    [InlineData("2×-3", Degree, -6)]
    [InlineData("2^-1", Degree, 0.5)]
    [InlineData("--3", Degree, 3)]
    // functions, constants, decimal separator
    [InlineData("sin90", Degree, 1)]
    [InlineData("sin90", Radian, 0.8939966636005579)]
    [InlineData("asin1", Degree, 90)]
    [InlineData("cos 0+1", Degree, 2)]
    [InlineData("5!", Degree, 120)]
    [InlineData("2^10", Degree, 1024)]
    [InlineData("√16+9", Degree, 13)]
    [InlineData("50%", Degree, 0.5)]
    [InlineData("log100+ln e", Degree, 3)]
    [InlineData("1,5×2", Degree, 3)]
    // errors
    [InlineData("3+", Degree, double.NaN)]
    [InlineData("(1+2", Degree, double.NaN)]
    [InlineData("1÷0", Degree, double.NaN)]
    [InlineData("√-4", Degree, double.NaN)]
    [InlineData("3,5!", Degree, double.NaN)]
    [InlineData("1,2,3", Degree, double.NaN)]
    public void EvaluatorRules(string expression, double angleFactor, double expected)
    {
        // NaN marks an expression that must be refused. Any other row must match to 10 decimal
        // places, which absorbs rounding in results such as 6 + 2π.
        if (double.IsNaN(expected))
            Assert.Throws<FormatException>(() => Evaluator.Evaluate(expression, angleFactor, ","));
        else
            Assert.Equal(expected, Evaluator.Evaluate(expression, angleFactor, ","), 10);
    }
}
