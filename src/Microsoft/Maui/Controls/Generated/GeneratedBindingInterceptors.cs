#pragma warning disable

using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Maui.Markup.Internals;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Internals;
using global::Microsoft.Maui.Controls.Xaml;
using global::System;
using global::System.CodeDom.Compiler;
using global::System.Collections.ObjectModel;
using global::System.ComponentModel;
using global::System.Runtime.CompilerServices;
using global::Torvovex;
using global::Torvovex.Base;
using global::Torvovex.Pages;
using global::Torvovex.Pages.Calculator;
using global::Torvovex.Pages.Chronograph;
using global::Torvovex.Pages.Converter;
using global::Torvovex.Pages.Encryption;
using global::Torvovex.Pages.Feedback;
using global::Torvovex.Pages.Name;
using global::Torvovex.Pages.Plotter;
using global::Torvovex.Pages.QRCode;
using global::Torvovex.Pages.Settings;
using global::Torvovex.Pages.Shortcuts;
using global::Torvovex.Pages.Units;

namespace Microsoft.Maui.Controls.Generated
{

    [GeneratedCode("Microsoft.Maui.Controls.BindingSourceGen, Version=10.0.0.0, Culture=neutral, PublicKeyToken=null", "10.0.0.0")]
    static class GeneratedBindingInterceptors
    {

        static bool ShouldUseSetter(BindingMode mode, BindableProperty bindableProperty)
        {
            return mode == BindingMode.TwoWay || mode == BindingMode.OneWayToSource || (mode == BindingMode.Default && (bindableProperty.DefaultBindingMode == BindingMode.TwoWay || bindableProperty.DefaultBindingMode == BindingMode.OneWayToSource));
        }

        static bool ShouldUseSetter(BindingMode mode)
        {
            return mode == BindingMode.TwoWay || mode == BindingMode.OneWayToSource || mode == BindingMode.Default;
        }
    }
}
