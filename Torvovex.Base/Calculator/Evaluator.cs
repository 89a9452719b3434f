using System.Globalization;

namespace Torvovex.Calculator;

/// <summary>
/// A recursive-descent evaluator of the calculator's expressions: + - × ÷ (also * /), brackets,
/// powers ^, roots √, factorial !, percent %, e, π, log, ln, sin cos tan asin acos atan, unary
/// signs and implied products such as "2π" or "2(3)". Precedence from low to high: sums,
/// products, signs, powers (right-associative, so -2^2 = -4 and 2^3^2 = 512), then ! and %.
/// A function or root takes the signed power that follows it: "sin 90 + 1", "√16".
/// </summary>
public class Evaluator
{
    private readonly string text;
    private readonly string separator;
    private readonly double radiansPerUnit;
    private int pos;

    private Evaluator(string text, double angleFactor, string separator)
    {
        this.text = text;
        this.separator = separator;
        radiansPerUnit = angleFactor * Math.PI / 180;
    }

    /// <summary>
    /// Evaluates text whose decimal separator is separator. angleFactor is the degrees per angle
    /// unit (Unit.Factor). A wrong expression, or a result that is no finite number (1 ÷ 0,
    /// ln of a negative), throws FormatException.
    /// </summary>
    public static double Evaluate(string text, double angleFactor, string separator)
    {
        var evaluator = new Evaluator(text, angleFactor, separator);
        var value = evaluator.Sum();
        evaluator.SkipSpaces();
        if (evaluator.pos < text.Length || !double.IsFinite(value))
            throw new FormatException(text);
        return value;
    }

    private double Sum()
    {
        var value = Product();
        while (true)
        {
            if (Take("+")) value += Product();
            else if (Take("-") || Take("−")) value -= Product();
            else return value;
        }
    }

    private double Product()
    {
        var value = Signed();
        while (true)
        {
            if (Take("*") || Take("×")) value *= Signed();
            else if (Take("/") || Take("÷")) value /= Signed();
            else if (StartsImpliedFactor()) value *= Power();
            else return value;
        }
    }

    private double Signed()
    {
        if (Take("-") || Take("−")) return -Signed();
        if (Take("+")) return Signed();
        return Power();
    }

    private double Power()
    {
        var value = Postfix();
        return Take("^") ? Math.Pow(value, Signed()) : value;
    }

    private double Postfix()
    {
        var value = Operand();
        while (true)
        {
            if (Take("!")) value = Factorial(value);
            else if (Take("%")) value /= 100;
            else return value;
        }
    }

    private double Operand()
    {
        if (Take("("))
        {
            var value = Sum();
            return Take(")") ? value : throw new FormatException(text);
        }
        if (Take("π")) return Math.PI;
        if (Take("√")) return Math.Sqrt(Signed());
        if (Take("asin")) return Math.Asin(Signed()) / radiansPerUnit;
        if (Take("acos")) return Math.Acos(Signed()) / radiansPerUnit;
        if (Take("atan")) return Math.Atan(Signed()) / radiansPerUnit;
        if (Take("sin")) return Math.Sin(Signed() * radiansPerUnit);
        if (Take("cos")) return Math.Cos(Signed() * radiansPerUnit);
        if (Take("tan")) return Math.Tan(Signed() * radiansPerUnit);
        if (Take("log")) return Math.Log10(Signed());
        if (Take("ln")) return Math.Log(Signed());
        if (Take("e")) return Math.E;
        return Number();
    }

    /// <summary>
    /// Digits with at most one decimal separator, and an exponent such as "E+20" as results
    /// of large numbers are written.
    /// </summary>
    private double Number()
    {
        SkipSpaces();
        var start = pos;
        while (pos < text.Length && char.IsAsciiDigit(text[pos])) pos++;
        if (string.CompareOrdinal(text, pos, separator, 0, separator.Length) == 0)
        {
            pos += separator.Length;
            while (pos < text.Length && char.IsAsciiDigit(text[pos])) pos++;
        }
        var number = text[start..pos].Replace(separator, ".");
        if (!number.Any(char.IsAsciiDigit))
            throw new FormatException(text);
        if (pos + 1 < text.Length && text[pos] == 'E')
        {
            var end = pos + 1;
            if (text[end] is '+' or '-') end++;
            var digits = end;
            while (end < text.Length && char.IsAsciiDigit(text[end])) end++;
            if (end > digits)
            {
                number += text[pos..end];
                pos = end;
            }
        }
        return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static double Factorial(double value)
    {
        if (value < 0 || value > 170 || value != Math.Floor(value))
            throw new FormatException(value.ToString(CultureInfo.InvariantCulture));
        var result = 1d;
        for (var i = 2; i <= value; i++) result *= i;
        return result;
    }

    /// <summary>
    /// A bracket, constant, root or function right after a factor multiplies it.
    /// </summary>
    private bool StartsImpliedFactor()
    {
        SkipSpaces();
        return pos < text.Length && (text[pos] is '(' or 'π' or '√' or 'e' or 'l' or 's' or 'c' or 't' or 'a');
    }

    private bool Take(string token)
    {
        SkipSpaces();
        if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
        pos += token.Length;
        return true;
    }

    private void SkipSpaces()
    {
        while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
    }
}
