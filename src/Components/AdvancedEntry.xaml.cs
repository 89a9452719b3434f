/*
 * Extends the MAUI Entry with bindable options that act on the WinUI TextBox behind it. Each time
 * the handler changes, OnElementChanged looks up that TextBox. When ShowBorder is false it removes
 * the TextBox's padding, border and background, and in every case it hooks the TextBox's Loaded
 * event. Control_Loaded then gives the TextBox keyboard focus if AlwaysFocused is set.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;
using Colors = Microsoft.UI.Colors;
using SolidColorBrush = Microsoft.UI.Xaml.Media.SolidColorBrush;
using Thickness = Microsoft.UI.Xaml.Thickness;

namespace Torvovex.Components
{
    public class AdvancedEntry : Entry
    {
        /// <summary>
        /// Defaults to true, so the platform border stays unless a caller turns it off. It is read
        /// only inside OnElementChanged, so a change made after the handler is attached takes
        /// effect at the next handler change.
        /// </summary>
        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(
                nameof(ShowBorder),
                typeof(bool),
                typeof(AdvancedEntry),
                defaultValue: true);

        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }
        public static readonly BindableProperty AlwaysFocusedProperty =
            BindableProperty.Create(
                nameof(AlwaysFocused),
                typeof(bool),
                typeof(AdvancedEntry),
                defaultValue: false);

        public bool AlwaysFocused
        {
            get => (bool)GetValue(AlwaysFocusedProperty);
            set => SetValue(AlwaysFocusedProperty, value);
        }

        /// <summary>
        /// Whether the on-screen keyboard may show; this control itself does not read it.
        /// </summary>
        public static readonly BindableProperty ShowKeyboardProperty =
            BindableProperty.Create(
                nameof(ShowKeyboard),
                typeof(bool),
                typeof(AdvancedEntry),
                defaultValue: true);

        public bool ShowKeyboard
        {
            get => (bool)GetValue(ShowKeyboardProperty);
            set => SetValue(ShowKeyboardProperty, value);
        }

        public AdvancedEntry()
        {
            // ハンドラー再作成時（ライフサイクル）にも再適用
            HandlerChanged += OnElementChanged;
        }

        /// <summary>
        /// Null when no handler is attached or its platform view is not a WinUI TextBox, which is
        /// why both handlers below check it or null-propagate it.
        /// </summary>
        private Microsoft.UI.Xaml.Controls.TextBox? Control =>
            (Handler as Microsoft.Maui.IElementHandler)?.PlatformView as Microsoft.UI.Xaml.Controls.TextBox;

        private void OnElementChanged(object? sender, EventArgs e)
        {
            if (Control is null) return;

            // ★ TextBox の表示を初期化（枠線・フォーカス下線 to 透明）
            if (!ShowBorder)
            {
                Control.Padding = new Thickness(0, 0, 0, 0);
                Control.BorderThickness = new Thickness(0);
                // The direct properties set only the resting look; these keyed theme resources are
                // what the TextBox uses in its focused and pointer-over states, so without them
                // the border and background would come back there.
                Control.Resources["TextControlBorderThemeThickness"] = new Thickness(0);
                Control.Resources["TextControlBorderThemeThicknessFocused"] = new Thickness(0);
                Control.Background = new SolidColorBrush(Colors.Transparent);
                Control.Resources["TextControlBackgroundPointerOver"] = new SolidColorBrush(Colors.Transparent);
                Control.Resources["TextControlBackgroundFocused"] = new SolidColorBrush(Colors.Transparent);
            }

            // ★ 表示タイミングで確実にフォーカスを当てる保険
            Control.Loaded += Control_Loaded;
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // AlwaysFocused is read each time the TextBox loads, not when the property is set, so
            // turning it on later has no effect until the next Loaded.
            if (AlwaysFocused)
            {
                Control?.Focus(FocusState.Keyboard);
            }
        }
    }
}
