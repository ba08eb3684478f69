// Stand-in for the Android device and host: runs the MAUI app headless, feeds taps and typing, prints what it shows.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using traintracker;

namespace Device;

/// <summary>The device: a main thread with a dispatcher loop, the app on it, and the user's commands.</summary>
public sealed class HeadlessDevice : IDisposable
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static readonly Tee tee = new(Console.Out);
    static bool teeSet;
    readonly LoopDispatcher loop = new();
    readonly ConditionalWeakTable<Element, List<Row>> rowCache = new();
    IMauiContext context;

    /// <summary>How long the loop runs after each command before its output is returned.</summary>
    public TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(300);
    /// <summary>Longest wait for the main thread to take a command (an app that blocks it shows as BUSY).</summary>
    public TimeSpan Busy { get; set; } = TimeSpan.FromSeconds(60);
    public MauiApp MauiApp { get; private set; }
    public Application App { get; private set; }
    public Window Window { get; private set; }
    /// <summary>True once the app called Application.Quit() (or the user typed quit).</summary>
    public bool HasQuit { get; private set; }
    public event Action Quit;
    /// <summary>Every line printed to the console while the host runs, from any thread.</summary>
    public static event Action<string> Output { add => tee.Line += value; remove => tee.Line -= value; }

    /// <summary>The page on top: the top of the modal stack, else the shell's current page.</summary>
    public Page TopPage => Window?.Navigation.ModalStack.LastOrDefault() ?? (Window?.Page is Shell s ? s.CurrentPage : Window?.Page);

    /// <summary>Starts the main thread and launches the app; returns once the main page is shown and Loaded.</summary>
    public IReadOnlyList<string> Start()
    {
        lock (tee) if (!teeSet) { Console.SetOut(tee); teeSet = true; }
        if (loop.Started) throw new InvalidOperationException("the device is already started; Restart() relaunches the app");
        var thread = new Thread(() => loop.Run()) { Name = "main", IsBackground = true };
        thread.Start();
        // As on a phone, the screen stands a moment before the first command: the clock ticks and the start search runs.
        return Do(Launch, TimeSpan.FromSeconds(1.5));
    }

    /// <summary>Closes the app and launches it anew (a fresh App, shell and MainPage), for tests.</summary>
    public IReadOnlyList<string> Restart() => Do(() => { Close(); Launch(); }, Settle);

    public IReadOnlyList<string> Execute(string commandLine)
    {
        var parts = (commandLine ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string Arg(int i) => parts.Length > i ? parts[i] : "";
        switch (parts.Length == 0 ? "" : parts[0].ToLowerInvariant())
        {
            case "": return Array.Empty<string>();
            case "show": return Show();
            case "type": return Type(Arg(1), Arg(2));
            case "click": return Click(commandLine.Trim()[5..].Trim());
            case "tap": return Tap(Arg(1), int.TryParse(Arg(2), out var n) ? n : -1);
            case "wait": return Wait(double.TryParse(Arg(1), NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 0);
            case "quit": return Do(() => { Say("QUIT"); SetQuit(); }, TimeSpan.Zero);
            default: return Do(() => Say("? commands: show | type NAME TEXT | click NAME|TEXT | tap LIST N | wait S | quit"), TimeSpan.Zero);
        }
    }

    public IReadOnlyList<string> Show() => Do(() => { foreach (var l in Describe(TopPage)) Say(l); }, TimeSpan.Zero);

    public IReadOnlyList<string> Type(string name, string text) => Do(() =>
    {
        var page = TopPage;
        var input = Walk(page).FirstOrDefault(e => e.StyleId == name && e is InputView);
        if (input == null) Say($"? no entry {name} on {page?.GetType().Name}");
        else if (!Visible(input) || !((VisualElement)input).IsEnabled) Say($"? {name} is hidden or disabled");
        else ((InputView)input).Text = text;
    }, Settle);

    public IReadOnlyList<string> Click(string nameOrText) => Do(() =>
    {
        var page = TopPage;
        var all = Walk(page).Concat(Lists(page).Where(Visible).SelectMany(l => Rows(l).SelectMany(r => Walk(r.View))))
            .Where(e => e is Button or ImageButton).Cast<View>().ToList();
        View Find(IEnumerable<View> v) => v.FirstOrDefault(e => e.StyleId == nameOrText) ?? v.FirstOrDefault(e => (e as Button)?.Text?.Trim() == nameOrText)
             ?? v.FirstOrDefault(e => string.Equals((e as Button)?.Text?.Trim(), nameOrText, StringComparison.OrdinalIgnoreCase));
        var b = Find(all.Where(Visible)) ?? Find(all);
        if (b == null) Say($"? no button {nameOrText} on {page?.GetType().Name}");
        else Press(b);
    }, Settle);

    public IReadOnlyList<string> Tap(string listName, int n) => Do(() =>
    {
        var page = TopPage;
        var list = Named(Lists(page)).FirstOrDefault(x => x.Name == listName).List;
        var rows = list == null ? null : Rows(list);
        if (list == null) Say($"? no list {listName} on {page?.GetType().Name}");
        else if (!Visible(list)) Say($"? {listName} is hidden");
        else if (n < 0 || n >= rows.Count) Say($"? {listName} has no row {n} ({rows.Count} rows)");
        else if (list is ListView lv) lv.NotifyRowTapped(n, rows[n].Root as Cell);
        else if (Walk(rows[n].View).FirstOrDefault(e => e is ImageButton or Button) is View b) Press(b);
        else if (list is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None) sv.SelectedItem = rows[n].Item;
    }, Settle);

    /// <summary>Lets the given seconds pass while the main thread runs timers and awaits.</summary>
    public IReadOnlyList<string> Wait(double seconds) => Do(() => { }, TimeSpan.FromSeconds(Math.Max(0, seconds)));

    public void Dispose() => loop.Stop();

    // ---- running work on the main thread and collecting what it prints ----

    IReadOnlyList<string> Do(Action onMain, TimeSpan settle)
    {
        var lines = new List<string>();
        tee.Capture(lines, true);
        try
        {
            if (!loop.Invoke(onMain, Busy)) Say("BUSY: the main thread did not take the command");
            if (settle > TimeSpan.Zero) Thread.Sleep(settle);
        }
        finally { tee.Capture(lines, false); }
        lock (lines) return lines.ToArray();
    }

    static void Say(string line) => Console.WriteLine(line);

    // ---- launching the app as Android does ----

    void Launch()
    {
        HasQuit = false;
        DispatcherProvider.SetCurrent(loop);
        SynchronizationContext.SetSynchronizationContext(loop);
        typeof(MainThread).GetMethod("SetCustomImplementation", Any)?.Invoke(null, new object[] { (Func<bool>)(() => loop.IsOnLoop), (Action<Action>)(a => loop.Dispatch(a)) });
        typeof(Preferences).GetMethod("SetDefault", Any)?.Invoke(null, new object[] { MemoryPreferences.Shared });

        MauiApp = MauiProgram.CreateMauiApp();
        context = new MauiContext(new HostServices(MauiApp.Services, this));
        App = (Application)MauiApp.Services.GetRequiredService<IApplication>();
        App.Handler = new HostHandler(context, this);
        Window = (Window)((IApplication)App).CreateWindow(null);
        Window.Handler = new HostHandler(context, this);
        var alerts = typeof(Window).GetProperty("AlertManager", Any)?.GetValue(Window);
        alerts?.GetType().GetMethod("Subscribe", Any, System.Type.EmptyTypes)?.Invoke(alerts, null);
        Window.ModalPushed += (_, e) => { ShowPage(e.Modal); NavigatedTo(e.Modal); };
        Window.ModalPopped += (_, e) => { Call(e.Modal, "SendUnloaded"); ShowPage(TopPage); };

        ((IWindow)Window).Created();
        if (Window.Page is Shell shell)
        {
            shell.Handler = new HostHandler(context, this);
            (shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController)?.GetOrCreateContent(); // MainPage via DI; MAUI raises its Loaded
        }
        if (TopPage is Page page && page.Handler == null) page.Handler = new HostHandler(context, this);
        ((IWindow)Window).Activated();
        ShowPage(TopPage);
    }

    void ShowPage(Page page)
    {
        if (page == null) return;
        if (page.Handler == null) page.Handler = new HostHandler(context, this);
        if (typeof(VisualElement).GetProperty("IsLoadedFired", Any)?.GetValue(page) is not true) Call(page, "SendLoaded");
    }

    /// <summary>A platform raises NavigatedTo once a pushed page is shown; that flushes the alerts the page asked for before.</summary>
    static void NavigatedTo(Page page)
    {
        if (typeof(Page).GetProperty("HasNavigatedTo", Any)?.GetValue(page) is not false) return;
        var ctor = typeof(NavigatedToEventArgs).GetConstructors(Any).OrderBy(c => c.GetParameters().Length).First();
        var args = ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        typeof(Page).GetMethod("SendNavigatedTo", Any, new[] { typeof(NavigatedToEventArgs) })?.Invoke(page, new[] { args });
    }

    void Close()
    {
        if (Window == null) return;
        var old = Window;
        Window = null;
        try
        {
            foreach (var p in old.Navigation.ModalStack.Reverse()) Call(p, "SendUnloaded");
            ((IWindow)old).Deactivated();
            ((IWindow)old).Stopped();
            ((IWindow)old).Destroying();
        }
        catch (Exception ex) { Console.Error.WriteLine("closing the old app: " + ex); }
    }

    internal void SetQuit()
    {
        if (HasQuit) return;
        HasQuit = true;
        Quit?.Invoke();
    }

    static void Call(object target, string method) => target?.GetType().GetMethod(method, Any, System.Type.EmptyTypes)?.Invoke(target, null);

    // ---- what the page shows ----

    static IEnumerable<Element> Walk(Element e)
    {
        if (e == null) yield break;
        yield return e;
        if (e is ListView or ItemsView) yield break;
        foreach (var c in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>())
            foreach (var d in Walk(c)) yield return d;
    }

    static IEnumerable<View> Lists(Page page) => Walk(page).Where(e => e is ListView or ItemsView).Cast<View>();

    static IEnumerable<(string Name, View List)> Named(IEnumerable<View> lists)
    {
        int unnamed = 0;
        foreach (var l in lists) yield return (string.IsNullOrEmpty(l.StyleId) ? "list" + ++unnamed : l.StyleId, l);
    }

    /// <summary>Shown only if it and every parent up to the page are visible.</summary>
    static bool Visible(Element e)
    {
        for (; e != null && e is not Page; e = e.Parent)
            if (e is VisualElement v && !v.IsVisible) return false;
        return true;
    }

    IEnumerable<string> Describe(Page page)
    {
        if (page == null) { yield return "PAGE (none)"; yield break; }
        yield return $"PAGE {page.GetType().Name}" + (string.IsNullOrEmpty(page.Title) ? "" : $" \"{page.Title}\"");
        var scope = NameScope.GetNameScope(page) is NameScope ns ? typeof(NameScope).GetField("_names", Any)?.GetValue(ns) as Dictionary<string, object> : null;
        var seen = new HashSet<object>();
        foreach (var e in Walk(page).Skip(1))
        {
            if (e is ListView or ItemsView) continue;
            bool named = !string.IsNullOrEmpty(e.StyleId) && (scope == null || scope.ContainsKey(e.StyleId));
            if (!named && (e is not (Button or ImageButton) || !Visible(e))) continue;
            seen.Add(e);
            yield return $"  {(named ? e.StyleId + " " : "")}({e.GetType().Name})" + (Visible(e) ? Value(e) is string v ? ": " + v : "" : " hidden");
        }
        foreach (var (name, list) in Named(Lists(page)))
        {
            seen.Add(list);
            var rows = Visible(list) ? Rows(list) : null;
            yield return $"  {name} ({list.GetType().Name}): " + (rows == null ? "hidden" : rows.Count == 0 ? "empty" : rows.Count + " rows");
            for (int i = 0; rows != null && i < rows.Count; i++) yield return $"    [{i}] {rows[i].Text()}";
        }
        if (scope != null)
            foreach (var (name, e) in scope.Where(kv => !seen.Contains(kv.Value) && kv.Value is VisualElement))
                yield return $"  {name} ({e.GetType().Name}) not on screen";
    }

    static string Value(Element e) => e switch
    {
        InputView i => i.Text,
        Label l => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(x => x.Text)) : l.Text,
        Button b => b.Text,
        ImageButton ib => Source(ib.Source),
        Image im => Source(im.Source),
        Slider s => s.Value.ToString(CultureInfo.InvariantCulture),
        Stepper s => s.Value.ToString(CultureInfo.InvariantCulture),
        DatePicker d => string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}", d.Date),
        TimePicker t => t.Time.ToString(),
        Switch s => s.IsToggled ? "on" : "off",
        CheckBox c => c.IsChecked ? "checked" : "unchecked",
        Picker p => p.SelectedItem?.ToString(),
        ActivityIndicator a => a.IsRunning ? "running" : "stopped",
        ProgressBar p => p.Progress.ToString(CultureInfo.InvariantCulture),
        _ => (e.GetType().GetProperty("Text")?.GetValue(e) ?? e.GetType().GetProperty("Source")?.GetValue(e)) switch
        {
            null => null, ImageSource src => Source(src), var o => o.ToString(),
        },
    };

    static string Source(ImageSource s) => s switch
    {
        null => "(none)", FileImageSource f => f.File, UriImageSource u => u.Uri?.ToString(), FontImageSource g => g.Glyph, _ => s.GetType().Name,
    };

    // ---- list rows, realized from the item template as the platform does ----

    sealed record Row(object Item, Element Root, View View)
    {
        public string Text()
        {
            if (Root is TextCell tc) return string.Join(" | ", new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrWhiteSpace(t)));
            if (View == null) return Item?.ToString();
            return string.Join(" | ", Walk(View).Where(e => Visible(e) && e is Label or Button).Select(Value).Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Trim()));
        }
    }

    List<Row> Rows(View list)
    {
        var items = ((list as ListView)?.ItemsSource ?? (list as ItemsView)?.ItemsSource)?.Cast<object>().ToList() ?? new List<object>();
        var old = rowCache.TryGetValue(list, out var o) ? o : new List<Row>();
        var rows = items.Select((item, i) => i < old.Count && ReferenceEquals(old[i].Item, item) ? old[i] : Realize(list, item)).ToList();
        rowCache.AddOrUpdate(list, rows);
        return rows;
    }

    /// <summary>
    /// A row is built from the template for every item, whether or not it would be on screen; a
    /// real ListView or CollectionView creates rows only for the items in view and recycles them.
    /// </summary>
    static Row Realize(View list, object item)
    {
        var template = (list as ListView)?.ItemTemplate ?? (list as ItemsView)?.ItemTemplate;
        if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
        if (template?.CreateContent() is not Element root) return new Row(item, null, null);
        root.BindingContext = item;
        root.Parent = list;
        return new Row(item, root, root is ViewCell vc ? vc.View : root as View);
    }

    // ---- the user's finger ----

    static void Press(View b)
    {
        // Pressed, Released and Clicked fire one after another in a single main-thread step, so
        // nothing queued runs between press and release. On a device, other work can run between
        // the touch going down and coming up.
        if (!Visible(b) || !b.IsEnabled) { Say($"? {(b as Button)?.Text ?? b.StyleId} is hidden or disabled"); return; }
        var c = (IButtonController)b;
        c.SendPressed();
        c.SendReleased();
        c.SendClicked();
    }
}

/// <summary>The main thread's message loop; also the SynchronizationContext, dispatcher and timer source.</summary>
sealed class LoopDispatcher : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> queue = new();
    int threadId = -1;
    public bool Started => threadId != -1;
    public bool IsOnLoop => Environment.CurrentManagedThreadId == threadId;
    public bool IsDispatchRequired => !IsOnLoop;
    public bool Dispatch(Action action) { try { queue.Add(action); return true; } catch (InvalidOperationException) { return false; } }
    public bool DispatchDelayed(TimeSpan delay, Action action) { _ = Task.Delay(delay).ContinueWith(_ => Dispatch(action)); return true; }
    public IDispatcherTimer CreateTimer() => new LoopTimer(this);
    public IDispatcher GetForCurrentThread() => this;
    public override void Post(SendOrPostCallback d, object state) => Dispatch(() => d(state));
    public override void Send(SendOrPostCallback d, object state) { if (IsOnLoop) d(state); else Invoke(() => d(state), Timeout.InfiniteTimeSpan); }
    public override SynchronizationContext CreateCopy() => this;
    public void Stop() => queue.CompleteAdding();

    /// <summary>Runs the action on the loop and waits for it; false if the loop did not take it in time.</summary>
    public bool Invoke(Action action, TimeSpan timeout)
    {
        if (IsOnLoop) { Guard(action); return true; }
        var done = new ManualResetEventSlim();
        return Dispatch(() => { try { Guard(action); } finally { done.Set(); } }) && done.Wait(timeout);
    }

    public void Run()
    {
        threadId = Environment.CurrentManagedThreadId;
        SetSynchronizationContext(this);
        foreach (var action in queue.GetConsumingEnumerable()) Guard(action);
    }

    /// <summary>An exception that would crash the app on a phone is printed, and the loop goes on.</summary>
    static void Guard(Action action)
    {
        try { action(); }
        catch (Exception ex)
        {
            if (ex is TargetInvocationException { InnerException: { } inner }) ex = inner;
            var frames = ex.StackTrace?.Split('\n').Select(s => s.Trim()).Where(s => s.StartsWith("at ")).ToList() ?? new();
            var at = frames.FirstOrDefault(s => !s.StartsWith("at System.") && !s.StartsWith("at Microsoft.")) ?? frames.FirstOrDefault();
            Console.WriteLine($"CRASH {ex.GetType().Name}: {ex.Message} {at}");
            Console.Error.WriteLine(ex);
        }
    }
}

sealed class LoopTimer : IDispatcherTimer
{
    readonly LoopDispatcher loop;
    Timer timer;
    public LoopTimer(LoopDispatcher loop) { this.loop = loop; }
    public TimeSpan Interval { get; set; }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning => timer != null;
    public event EventHandler Tick;
    public void Start()
    {
        Stop();
        Timer t = null;
        t = timer = new Timer(_ => loop.Dispatch(() =>
        {
            if (timer != t) return;
            if (!IsRepeating) Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
    }
    public void Stop() { timer?.Dispose(); timer = null; }
}

/// <summary>The one platform handler: gives an element a MauiContext (so IsPlatformEnabled), and hears Quit.</summary>
sealed class HostHandler : IViewHandler
{
    readonly HeadlessDevice device;
    public HostHandler(IMauiContext context, HeadlessDevice device) { MauiContext = context; this.device = device; }
    public IElement VirtualView { get; private set; }
    IView IViewHandler.VirtualView => VirtualView as IView;
    public IMauiContext MauiContext { get; private set; }
    public object PlatformView => null;
    public object ContainerView => null;
    public bool HasContainer { get; set; }
    /// <summary>
    /// Nothing is measured and there is no platform view, so every element reports a zero size and
    /// arrangement is ignored; a real handler creates a native view and measures it.
    /// </summary>
    public Size GetDesiredSize(double w, double h) => Size.Zero;
    public void PlatformArrange(Rect frame) { }
    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    /// <summary>
    /// Property changes go nowhere; a real handler maps each changed property onto its native view.
    /// </summary>
    public void UpdateValue(string property) { }
    public void DisconnectHandler() { }
    public void Invoke(string command, object args = null)
    {
        if (VirtualView is IApplication && command is "Terminate" or "Quit") { Console.WriteLine("QUIT"); device.SetQuit(); }
    }
}

/// <summary>The app's services, plus the platform's alert dialog: it prints the alert; the user presses Accept if there is one, else Cancel.</summary>
sealed class HostServices : IServiceProvider, IKeyedServiceProvider
{
    readonly IServiceProvider inner;
    readonly HeadlessDevice device;
    public HostServices(IServiceProvider inner, HeadlessDevice device) { this.inner = inner; this.device = device; }
    public object GetService(Type t) => inner.GetService(t);
    public object GetKeyedService(Type t, object key) => "Microsoft.Maui.Controls.DisplayAlert".Equals(key)
        ? new Func<Page, AlertArguments, Task<bool>>(Alert)
        : ((IKeyedServiceProvider)inner).GetKeyedService(t, key);
    public object GetRequiredKeyedService(Type t, object key) => GetKeyedService(t, key) ?? throw new InvalidOperationException($"no service {t.Name} {key}");

    Task<bool> Alert(Page page, AlertArguments a)
    {
        if (page?.Window != null && page.Window != device.Window) return Task.FromResult(false); // a closed app's window
        // No dialog appears and nothing waits: the task is already complete with true when the
        // alert has an Accept button. On a device, DisplayAlert's task completes only when the
        // user taps a button.
        Console.WriteLine($"ALERT {a.Title}: {a.Message}");
        return Task.FromResult(a.Accept != null);
    }
}

/// <summary>Preferences kept in memory (the device's shared preferences).</summary>
sealed class MemoryPreferences : IPreferences
{
    /// <summary>
    /// Values live only in this process's memory and are kept across Restart(). Preferences on a
    /// device are stored on disk and survive the app being closed.
    /// </summary>
    public static readonly MemoryPreferences Shared = new();
    readonly ConcurrentDictionary<(string, string), object> values = new();
    public bool ContainsKey(string key, string sharedName = null) => values.ContainsKey((sharedName, key));
    public void Remove(string key, string sharedName = null) => values.TryRemove((sharedName, key), out _);
    public void Clear(string sharedName = null) { foreach (var k in values.Keys.Where(k => k.Item1 == sharedName)) values.TryRemove(k, out _); }
    public void Set<T>(string key, T value, string sharedName = null) { if (value == null) Remove(key, sharedName); else values[(sharedName, key)] = value; }
    public T Get<T>(string key, T defaultValue, string sharedName = null) =>
        values.TryGetValue((sharedName, key), out var v) ? v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
}

/// <summary>Console.Out that also hands each line to whoever is capturing (a command in progress, a test).</summary>
sealed class Tee : TextWriter
{
    readonly TextWriter inner;
    readonly StringBuilder line = new();
    readonly List<List<string>> captures = new();
    public event Action<string> Line;
    public Tee(TextWriter inner) { this.inner = inner; }
    public override Encoding Encoding => inner.Encoding;
    public void Capture(List<string> lines, bool on) { lock (captures) { if (on) captures.Add(lines); else captures.Remove(lines); } }
    public override void Write(char c)
    {
        string done = null;
        lock (line)
        {
            inner.Write(c);
            if (c == '\n') { done = line.ToString().TrimEnd('\r'); line.Clear(); inner.Flush(); }
            else line.Append(c);
        }
        if (done == null) return;
        lock (captures) foreach (var l in captures) lock (l) l.Add(done);
        Line?.Invoke(done);
    }
    public override void Write(string s) { foreach (var c in s ?? "") Write(c); }
}
