// Stand-in for the Windows platform host: starts the app through its own MauiProgram, plays the platform's
// window, handlers and dialogs on one UI thread, and runs the typed commands (show, tap, type, slide, menu,
// drag, back, action, quit), printing the page in front after each.
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Torvovex.Host;

public sealed class HostSession
{
    static readonly BindablePropertyKey isFocusedKey = VisualElement.IsFocusedPropertyKey;
    const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    readonly StringBuilder output = new();
    readonly TextReader? input;
    readonly TextWriter? echo;
    readonly object runLock = new();
    Queue<string> answers = new();
    HostDispatcher dispatcher = null!;
    HostAppActions appActions = null!;
    IMauiContext context = null!;
    Window window = null!;
    VisualElement? focused;

    /// <summary>What the start printed: the first page.</summary>
    public string StartOutput { get; private set; } = "";

    /// <summary>True once `quit` sent the app to sleep.</summary>
    public bool Ended { get; private set; }

    /// <summary>Echo answers read from the input (when the input is not a terminal).</summary>
    public bool EchoInput { get; set; }

    HostSession(TextReader? input, TextWriter? echo) => (this.input, this.echo) = (input, echo);

    /// <summary>Starts the app on a new UI thread with its data in <paramref name="dataFolder"/>. Alerts and
    /// prompts take their answers from Run's answers, then from <paramref name="input"/>; everything printed
    /// also goes to <paramref name="echo"/>.</summary>
    public static HostSession Start(string[] args, string dataFolder, TextReader? input = null, TextWriter? echo = null)
    {
        var session = new HostSession(input, echo);
        Exception? failure = null;
        using var ready = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            try { session.Boot(args, dataFolder); }
            catch (Exception ex) { failure = ex; }
            finally { ready.Set(); }
            if (failure == null)
                while (true) session.dispatcher.RunOne(TimeSpan.FromSeconds(1), session.EnsureHandlers);
        }) { IsBackground = true, Name = "UI", CurrentCulture = CultureInfo.CurrentCulture, CurrentUICulture = CultureInfo.CurrentUICulture };
        thread.Start();
        ready.Wait();
        if (failure != null) throw new InvalidOperationException("The app did not start:\n" + session.output, failure);
        lock (session.output)
        {
            session.StartOutput = session.output.ToString();
            session.output.Clear();
        }
        return session;
    }

    /// <summary>Runs one command line and returns everything printed since the last Run (ending with the page
    /// in front). <paramref name="answers"/> answer the alerts and prompts the command raises, in order.</summary>
    public string Run(string commandLine, params string[] answers)
    {
        lock (runLock)
        {
            if (Ended) return "! the app has ended\n";
            using var done = new ManualResetEventSlim();
            var baseline = HostDispatcher.Busy();
            dispatcher.Dispatch(() =>
            {
                this.answers = new Queue<string>(answers);
                try
                {
                    Command(commandLine.Trim());
                    dispatcher.RunUntilIdle(baseline, EnsureHandlers);
                    if (this.answers.Count > 0) Print("! unused answers: " + string.Join(", ", this.answers));
                    if (!Ended) PrintPage();
                }
                catch (Exception ex) { Error(ex); }
                finally { done.Set(); }
            });
            done.Wait();
            lock (output)
            {
                var text = output.ToString();
                output.Clear();
                return text;
            }
        }
    }

    void Boot(string[] args, string dataFolder)
    {
        Microsoft.Windows.AppLifecycle.AppInstance.Arguments = args;
        dispatcher = new HostDispatcher(Thread.CurrentThread, Error);
        SynchronizationContext.SetSynchronizationContext(new HostSynchronizationContext(dispatcher));
        DispatcherProvider.SetCurrent(dispatcher);
        appActions = HostEssentials.Install(dataFolder, typeof(MauiProgram).Assembly, Print);

        var mauiApp = MauiProgram.CreateMauiApp();
        context = new MauiContext(new HostServices(mauiApp.Services, this));
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        window = (Window)app.CreateWindow(new ActivationState(context));
        var windowHandler = new HostWindowHandler();
        windowHandler.SetMauiContext(context);
        window.Handler = windowHandler;
        EnsureHandlers();
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        dispatcher.RunUntilIdle(HostDispatcher.Busy(), EnsureHandlers);
        PrintPage();
    }

    // ---- output, errors and answers

    void Print(string line)
    {
        lock (output) output.AppendLine(line);
        echo?.WriteLine(line);
        echo?.Flush();
    }

    void Error(Exception ex)
    {
        if (ex is TargetInvocationException { InnerException: { } inner }) ex = inner;
        Print("! error: " + string.Join("\n", ex.ToString().Split('\n').Take(6)));
    }

    /// <summary>The next answer: from Run's answers, else a line of the input; null if there is none.</summary>
    string? Answer()
    {
        bool queued = answers.Count > 0;
        string? answer = queued ? answers.Dequeue() : input?.ReadLine();
        if (queued || EchoInput || input == null) Print("> " + (answer ?? "(no answer)"));
        return answer?.Trim();
    }

    Task<bool> Alert(Page page, AlertArguments a)
    {
        Print("Alert: " + a.Title);
        if (!string.IsNullOrEmpty(a.Message)) Print("  " + a.Message);
        Print("  " + string.Join(" ", new[] { a.Accept, a.Cancel }.Where(b => b != null).Select(b => $"[{b}]")));
        var answer = Answer();
        return Task.FromResult(a.Accept != null && answer != null &&
            (answer.ToLowerInvariant() is "yes" or "y" or "ja" or "j" || answer.Equals(a.Accept, StringComparison.OrdinalIgnoreCase)));
    }

    Task<string?> Prompt(Page page, PromptArguments a)
    {
        Print("Prompt: " + a.Title);
        if (!string.IsNullOrEmpty(a.Message)) Print("  " + a.Message);
        if (!string.IsNullOrEmpty(a.InitialValue)) Print("  (" + a.InitialValue + ")");
        Print($"  [{a.Accept}] [{a.Cancel}]");
        var answer = Answer();
        // An empty or missing answer gives null, the value MAUI returns for Cancel, so an accepted
        // empty text cannot be entered here, unlike a platform prompt, which returns the empty
        // text.
        return Task.FromResult(string.IsNullOrEmpty(answer) ? null : answer);
    }

    Task<string?> ActionSheet(Page page, ActionSheetArguments a)
    {
        var buttons = (a.Destruction == null ? a.Buttons : a.Buttons.Prepend(a.Destruction)).ToList();
        Print("Choice: " + a.Title);
        for (int i = 0; i < buttons.Count; i++) Print($"  {i + 1}. {buttons[i]}");
        if (a.Cancel != null) Print($"  [{a.Cancel}]");
        var answer = Answer();
        if (int.TryParse(answer, out int n) && n >= 1 && n <= buttons.Count) return Task.FromResult<string?>(buttons[n - 1]);
        return Task.FromResult(buttons.FirstOrDefault(b => b.Equals(answer, StringComparison.OrdinalIgnoreCase)) ?? a.Cancel);
    }

    // ---- window, pages and handlers

    /// <summary>The page in front: the top modal page, else the shell's (or navigation page's) current page.</summary>
    Page Front() => Inner(window.Navigation.ModalStack.LastOrDefault() ?? window.Page!);

    static Page Inner(Page page) => page switch
    {
        Shell shell => shell.CurrentPage ?? shell,
        NavigationPage nav => Inner(nav.CurrentPage),
        FlyoutPage flyout => Inner(flyout.Detail),
        TabbedPage tabs => Inner(tabs.CurrentPage),
        _ => page,
    };

    /// <summary>Gives the window's page and every page in front a stand-in handler, as a platform does when
    /// it shows them; without one MAUI keeps alerts pending.</summary>
    void EnsureHandlers()
    {
        if (window == null) return;
        // Leaving a page takes the focus from its entry, so a later tap focuses it again.
        if (focused != null && PageReader.PageOf(focused) != Front()) Focus(null);
        foreach (var page in new[] { window.Page }.Concat(window.Navigation.ModalStack).Where(p => p != null))
            foreach (var p in new[] { page!, Inner(page!) })
                if (p.Handler == null)
                {
                    var handler = new HostViewHandler();
                    handler.SetMauiContext(context);
                    p.Handler = handler;
                }
    }

    void PrintPage()
    {
        var page = Front();
        Print("# " + page.Title);
        var toolbar = PageReader.Toolbar(page).Where(n => n.Line != null).ToList();
        if (toolbar.Count > 0) Print("Toolbar: " + string.Join(" | ", toolbar.Select(n => n.Line)));
        foreach (var node in PageReader.Read(page).Where(n => n.Line != null)) Print(node.Line!);
        Print("");
    }

    // ---- commands

    void Command(string line)
    {
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line[..space], arg = space < 0 ? "" : line[(space + 1)..].Trim();
        switch (cmd)
        {
            case "" or "show": break;
            case "tap": if (Find(arg) is { } node) Tap(node); break;
            case "type" when Pair(arg) is var (label, value): TypeInto(label, value); break;
            case "slide": Slide(arg); break;
            case "menu" when Pair(arg) is var (row, item): Menu(row, item); break;
            case "drag" when Pair(arg) is var (row, target): Drag(row, target); break;
            case "back": Back(); break;
            case "action": Action(arg); break;
            case "quit": Quit(); break;
            default: Print("! commands: show, tap TEXT, type LABEL = VALUE, slide VALUE, menu ROW = ITEM, drag ROW = ROW2, back, action ID, quit"); break;
        }
    }

    /// <summary>Splits "NAME = VALUE" at the last " = ", as labels may hold one ("Fläche A = a²").</summary>
    (string, string)? Pair(string arg)
    {
        int eq = arg.LastIndexOf(" = ") is int spaced and >= 0 ? spaced + 1 : arg.IndexOf('=');
        if (eq >= 0) return (arg[..eq].Trim(), arg[(eq + 1)..].Trim());
        Print("! expected: NAME = VALUE");
        return null;
    }

    PageReader.Node? Find(string text, Func<PageReader.Node, bool>? filter = null)
    {
        var page = Front();
        var node = PageReader.Toolbar(page).Concat(PageReader.Read(page))
            .FirstOrDefault(n => (filter == null || filter(n)) && n.Names.Any(name => PageReader.Matches(name, text)));
        if (node == null) Print("! not found: " + text);
        return node;
    }

    void Tap(PageReader.Node node)
    {
        switch (node.Element)
        {
            case VisualElement { IsEnabled: false, Parent: { } parent }:
                // A disabled control takes no input: the tap reaches the views around it.
                if (!TapGesture(parent, false)) Print("! disabled: " + node.Names.FirstOrDefault());
                break;
            case Microsoft.Maui.Controls.MenuItem { IsEnabled: false }: Print("! disabled: " + node.Names.FirstOrDefault()); break;
            case Microsoft.Maui.Controls.MenuItem item: ((IMenuItemController)item).Activate(); break;
            case Button button: button.SendClicked(); break;
            case ImageButton button: button.SendClicked(); break;
            case CheckBox box: box.IsChecked = !box.IsChecked; break;
            case RadioButton radio: radio.IsChecked = true; break;
            case Switch toggle: toggle.IsToggled = !toggle.IsToggled; break;
            case InputView entry: Focus(entry); break;
            default:
                if (!TapGesture(node.Element, true)) Print("! nothing to tap: " + node.Names.FirstOrDefault());
                break;
        }
    }

    /// <summary>Fires the nearest tap recognizer (on the element, inside it if <paramref name="inside"/>, or
    /// around it), else selects the list row the element is in.</summary>
    bool TapGesture(Element element, bool inside)
    {
        var (view, tap) = PageReader.Nearest(element, v => v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(), inside);
        if (tap != null)
            typeof(TapGestureRecognizer).GetMethod("SendTapped", Internal)!.Invoke(tap, [view, null]);
        else if (PageReader.RowOf(element) is ({ } row, SelectableItemsView list) && list.SelectionMode != SelectionMode.None)
            list.SelectedItem = row.BindingContext;
        else
            return false;
        return true;
    }

    void Focus(VisualElement? element)
    {
        // Focus here is only the IsFocused value set through its key; no platform control gets
        // keyboard focus.
        if (focused != null && focused != element) focused.SetValue(isFocusedKey, false);
        focused = element;
        element?.SetValue(isFocusedKey, true);
    }

    void TypeInto(string label, string value)
    {
        if (Find(label, n => n.Element is InputView) is not { Element: InputView entry }) return;
        if (entry.IsReadOnly || !entry.IsEnabled) { Print("! read-only: " + label); return; }
        Focus(entry);
        // The whole value arrives in one Text change, not keystroke by keystroke as on a platform,
        // and only an Entry gets Completed.
        entry.Text = value;
        (entry as Entry)?.SendCompleted();
        Focus(null);
    }

    void Slide(string value)
    {
        var slider = PageReader.Read(Front()).Select(n => n.Element).OfType<Slider>().FirstOrDefault();
        if (slider == null) { Print("! no slider"); return; }
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double v)) { Print("! not a number: " + value); return; }
        ((ISlider)slider).DragStarted();
        // The slider jumps to the value in one change between DragStarted and DragCompleted, where
        // a real drag reports a series of values.
        slider.Value = v;
        ((ISlider)slider).DragCompleted();
    }

    void Menu(string row, string item)
    {
        if (Find(row) is not { } node) return;
        var items = PageReader.MenuItems(node.Element);
        var chosen = items.FirstOrDefault(i => PageReader.Matches(i.Text, item) || PageReader.Matches(PageReader.MenuName(i), item));
        if (chosen is SwipeItem swipe) ((Microsoft.Maui.ISwipeItem)swipe).OnInvoked();
        else if (chosen != null) ((IMenuItemController)chosen).Activate();
        else Print($"! no menu item {item}; menu: {string.Join(", ", items.Select(PageReader.MenuName))}");
    }

    void Drag(string row, string target)
    {
        if (Find(row) is not { } from || Find(target) is not { } to) return;
        var (source, drag) = PageReader.Nearest(PageReader.RowOf(from.Element).Row ?? from.Element, v => v.GestureRecognizers.OfType<DragGestureRecognizer>().FirstOrDefault());
        var (_, drop) = PageReader.Nearest(PageReader.RowOf(to.Element).Row ?? to.Element, v => v.GestureRecognizers.OfType<DropGestureRecognizer>().FirstOrDefault());
        if (drag == null || drop == null) { Print("! cannot drag " + row + " onto " + target); return; }
        var start = (DragStartingEventArgs)typeof(DragGestureRecognizer).GetMethod("SendDragStarting", Internal)!.Invoke(drag, [source, null, null])!;
        if (start.Cancel) return;
        typeof(DropGestureRecognizer).GetMethod("SendDragOver", Internal)!.Invoke(drop, [new DragEventArgs(start.Data)]);
        // The drop follows a single DragOver, and the drag recognizer's DropCompleted is not
        // raised here, unlike a platform drag, which raises it once the drop ends.
        typeof(DropGestureRecognizer).GetMethod("SendDrop", Internal)!.Invoke(drop, [new DropEventArgs((DataPackageView)Activator.CreateInstance(typeof(DataPackageView), Internal, null, [start.Data], null)!)]);
    }

    void Back()
    {
        var page = Front();
        if (page.SendBackButtonPressed()) return;
        if (window.Navigation.ModalStack.Count > 0) _ = window.Navigation.PopModalAsync();
        else if (window.Page is Shell shell && shell.Navigation.NavigationStack.Count > 1) _ = shell.GoToAsync("..");
        else Print("! nothing to go back to");
    }

    void Action(string id)
    {
        if (id == "" || !appActions.Fire(id))
            Print((id == "" ? "" : "! no app action " + id + "; ") + "actions: " + string.Join(", ", appActions.Actions.Select(a => $"{a.Id} ({a.Title})")));
    }

    void Quit()
    {
        Focus(null);
        ((IWindow)window).Deactivated();
        ((IWindow)window).Stopped();
        ((IWindow)window).Destroying();
        // Quit runs the window's lifecycle up to Destroying, but the process and the UI thread
        // keep running; Ended only makes later Run calls refuse.
        dispatcher.RunUntilIdle(HostDispatcher.Busy(), EnsureHandlers, quietMs: 300);
        Ended = true;
        Print("(the app sleeps and its window closes; bye)");
    }

    // ---- MAUI's services with the host's dialogs

    sealed class HostServices(IServiceProvider inner, HostSession host) : IServiceProvider, IKeyedServiceProvider
    {
        public object? GetService(Type serviceType) => inner.GetService(serviceType);

        /// <summary>
        /// Dialog requests are answered by this session's own methods, which print the dialog and
        /// return an already finished task built from a queued answer or an input line, whereas
        /// MAUI on Windows shows a dialog and completes the task when the user closes it.
        /// </summary>
        public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>(host.Alert),
            "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string?>>(host.Prompt),
            "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string?>>(host.ActionSheet),
            _ => (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} {serviceKey}");
    }

    sealed class HostViewHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, HostViewHandler>())
    {
        /// <summary>
        /// The mapper is empty and the platform view is a bare object, so property changes reach no
        /// control, unlike MAUI's Windows handlers, which build WinUI controls and map each
        /// property onto them.
        /// </summary>
        protected override object CreatePlatformView() => new();
    }

    sealed class HostWindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, HostWindowHandler>())
    {
        /// <summary>
        /// Likewise, this window handler creates no native window.
        /// </summary>
        protected override object CreatePlatformElement() => new();
    }
}
