using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Core.Extensions;

namespace Microsoft.Maui.Controls;

[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "14.0.1.0")]
[ExcludeFromCodeCoverage]
static partial class ColorAnimationExtensions_SearchBar
{
	public static Task<bool> TextColorTo(this SearchBar element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
	{
		token.ThrowIfCancellationRequested();
		
		ArgumentNullException.ThrowIfNull(element);
		ArgumentNullException.ThrowIfNull(color);
	
		if (element is not ITextStyle)
			throw new ArgumentException("Element must implement ITextStyle", nameof(element));
		
		if (element.TextColor is null)
			element.TextColor = Colors.Transparent;

		var animationCompletionSource = new TaskCompletionSource<bool>();
		try
		{
			var animation = new Animation();
			animation.Add(0, 1, RedAnimation(element, color.Red));
			animation.Add(0, 1, GreenAnimation(element, color.Green));
			animation.Add(0, 1, BlueAnimation(element, color.Blue));
			animation.Add(0, 1, AlphaAnimation(element, color.Alpha));
			animation.Commit(element, nameof(ColorAnimationExtensions_SearchBar.TextColorTo), rate, length, easing, (d, b) => animationCompletionSource.SetResult(true));
		}
		catch (ArgumentException exception)
		{
			Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_SearchBar).FullName}: {exception.Message}");
			animationCompletionSource.SetResult(false);
		}
		
		return animationCompletionSource.Task.WaitAsync(token);
	}

	internal static Animation RedAnimation(SearchBar element, float targetRed) => new(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
	
	internal static Animation GreenAnimation(SearchBar element, float targetGreen) => new(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
	
	internal static Animation BlueAnimation(SearchBar element, float targetBlue) => new(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
	
	internal static Animation AlphaAnimation(SearchBar element, float targetAlpha) => new(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
}

[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "14.0.1.0")]
[ExcludeFromCodeCoverage]
static partial class ColorAnimationExtensions_TimePicker
{
	public static Task<bool> TextColorTo(this TimePicker element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
	{
		token.ThrowIfCancellationRequested();
		
		ArgumentNullException.ThrowIfNull(element);
		ArgumentNullException.ThrowIfNull(color);
	
		if (element is not ITextStyle)
			throw new ArgumentException("Element must implement ITextStyle", nameof(element));
		
		if (element.TextColor is null)
			element.TextColor = Colors.Transparent;

		var animationCompletionSource = new TaskCompletionSource<bool>();
		try
		{
			var animation = new Animation();
			animation.Add(0, 1, RedAnimation(element, color.Red));
			animation.Add(0, 1, GreenAnimation(element, color.Green));
			animation.Add(0, 1, BlueAnimation(element, color.Blue));
			animation.Add(0, 1, AlphaAnimation(element, color.Alpha));
			animation.Commit(element, nameof(ColorAnimationExtensions_TimePicker.TextColorTo), rate, length, easing, (d, b) => animationCompletionSource.SetResult(true));
		}
		catch (ArgumentException exception)
		{
			Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_TimePicker).FullName}: {exception.Message}");
			animationCompletionSource.SetResult(false);
		}
		
		return animationCompletionSource.Task.WaitAsync(token);
	}

	internal static Animation RedAnimation(TimePicker element, float targetRed) => new(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
	
	internal static Animation GreenAnimation(TimePicker element, float targetGreen) => new(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
	
	internal static Animation BlueAnimation(TimePicker element, float targetBlue) => new(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
	
	internal static Animation AlphaAnimation(TimePicker element, float targetAlpha) => new(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
}
