// Stand-in for the phone's screen and touch: a plain text renderer of the loaded Xamarin.Forms application, read and tapped on the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace StandIn
{
    /// <summary>
    /// The screen of the stand-in phone. Run() is the main loop: it runs the main thread's work
    /// and timers, lays the current page out at the phone's size as a platform does (elements are
    /// platform-enabled, renderers the app exports are made, pages get Appearing/Disappearing as
    /// they become or stop being current), prints the page once the app has settled, and reads a
    /// line: N taps item N, N=text types into it, back is the back button, push {json} is a push message arriving, quit ends. Alerts,
    /// action sheets and prompts that pages send print their choices and take the next line.
    /// </summary>
    public static class Screen
    {
        const int SettleMs = 300;           // quiet time of the main thread before the page is shown and input is taken
        const int BusyPoolWaitMs = 3000;    // longest wait for background work before input is taken anyway
        const int MaxRows = 100;

        sealed class Item
        {
            public string Text;
            public Action Tap;
            public Action<string> Type;
        }

        abstract class Dialog
        {
            public abstract void Print(StringBuilder text, List<Item> items);
            public abstract void Cancel();
        }

        static readonly object _subscriber = new object();
        static readonly List<Dialog> _dialogs = new List<Dialog>();
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static readonly HashSet<Cell> _appearedCells = new HashSet<Cell>();
        static readonly Dictionary<global::Android.Webkit.WebView, int> _scriptsShown = new Dictionary<global::Android.Webkit.WebView, int>();
        static readonly List<Page> _roots = new List<Page>();
        static List<Page> _current = new List<Page>();
        static List<Item> _items = new List<Item>();
        static FormsAppCompatActivity _activity;
        static Application _app;
        static string _printed;
        static bool _quit;
        static bool _insideDisabled;

        /// <summary>
        /// Pages are laid out over the whole scaled screen, whereas on a device the status bar and
        /// the navigation bar take part of it.
        /// </summary>
        static Rectangle ScreenBounds => new Rectangle(Point.Zero, Device.Info.ScaledScreenSize);

        /// <summary>The renderer the screen made for a shown element, if any.</summary>
        internal static IVisualElementRenderer RendererOf(VisualElement element) =>
            element != null && _renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>Runs the screen and the main loop on the main thread until quit, the end of input or the activity finishing.</summary>
        public static void Run()
        {
            _activity = FormsAppCompatActivity.LoadedActivity;
            _app = FormsAppCompatActivity.LoadedApplication;
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, args) => Add(new Alert(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName, (page, args) => Add(new ActionSheet(args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(_subscriber, Page.PromptSignalName, (page, args) => Add(new Prompt(args)));

            var clock = Stopwatch.StartNew();
            long lastWork = 0, lastInput = 0;
            bool changed = true;
            while (!_quit && _activity?.IsFinishing != true) {
                bool worked = MainLooper.RunPending() > 0;
                worked |= Guard(UpdatePages);
                long now = clock.ElapsedMilliseconds;
                if (worked) {
                    lastWork = now;
                    changed = true;
                }
                long quiet = now - lastWork;
                // A device draws every frame, but here the page is printed only after the main
                // thread has gone 300 ms without work. States that last less than that, such as
                // the steps of an animation, are never seen.
                if (quiet < SettleMs) {
                    MainLooper.WaitForWork(TimeSpan.FromMilliseconds(SettleMs - quiet));
                    continue;
                }
                if (BackgroundBusy() && now - lastInput < BusyPoolWaitMs) {
                    MainLooper.WaitForWork(TimeSpan.FromMilliseconds(20));
                    continue;
                }
                if (changed) {
                    changed = false;
                    Guard(Show);
                }
                if (StandInConsole.TryTakeLine(out var line)) {
                    _busyAtInput = BusyPoolThreads();
                    lastInput = lastWork = clock.ElapsedMilliseconds;
                    changed = true;
                    Guard(() => Handle(line));
                    continue;
                }
                if (StandInConsole.Ended)
                    break;
                MainLooper.WaitForWork(Timeout.InfiniteTimeSpan);
            }
            MessagingCenter.Unsubscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(_subscriber, Page.PromptSignalName);
        }

        /// <summary>Pool threads at work beyond those at work when the last input was taken (a test typing at the screen holds some).</summary>
        static bool BackgroundBusy() => BusyPoolThreads() > _busyAtInput || ThreadPool.PendingWorkItemCount > 0;

        static int _busyAtInput;

        static int BusyPoolThreads()
        {
            ThreadPool.GetAvailableThreads(out int available, out _);
            ThreadPool.GetMaxThreads(out int max, out _);
            return max - available;
        }

        static bool Guard(Func<bool> action)
        {
            try {
                return action();
            } catch (Exception e) {
                MainLooper.UnhandledException?.Invoke(e);
                return true;
            }
        }

        static void Guard(Action action) => Guard(() => { action(); return false; });

        static void Add(Dialog dialog)
        {
            lock (_dialogs)
                _dialogs.Add(dialog);
            MainLooper.Post(() => { });
        }

        static Dialog TopDialog()
        {
            lock (_dialogs)
                return _dialogs.FirstOrDefault();
        }

        static void Close(Dialog dialog)
        {
            lock (_dialogs)
                _dialogs.Remove(dialog);
        }

        // ---- pages: platform-enabled, rendered, laid out, appearing ----

        /// <summary>Brings the shown pages up to date; true when that ran any of the app's code.</summary>
        static bool UpdatePages()
        {
            var main = _app?.MainPage;
            var roots = new List<Page>();
            if (main != null) {
                roots.Add(main);
                roots.AddRange(main.Navigation.ModalStack);
            }
            bool worked = false;
            foreach (var old in _roots.Except(roots).ToList()) {
                old.DescendantAdded -= OnDescendantAdded;
                old.DescendantRemoved -= OnDescendantRemoved;
                Detach(old);
                _roots.Remove(old);
            }
            foreach (var root in roots.Except(_roots).ToList()) {
                root.DescendantAdded += OnDescendantAdded;
                root.DescendantRemoved += OnDescendantRemoved;
                Attach(root);
                _roots.Add(root);
                worked = true;
            }

            var current = new List<Page>();
            for (var page = roots.LastOrDefault(); page != null; page = Inner(page))
                current.Add(page);
            foreach (var root in roots)
                worked |= LayOut(root, ScreenBounds);
            foreach (var page in current)
                worked |= LayOut(page, page.Parent is FlyoutPage flyout && flyout.Flyout == page ? flyout.FlyoutBounds : ScreenBounds);

            var gone = _current.Where(p => !current.Contains(p)).Reverse().ToList();
            var come = current.Where(p => !_current.Contains(p)).ToList();
            _current = current;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in come)
                page.SendAppearing();
            return worked || gone.Count > 0 || come.Count > 0;
        }

        /// <summary>The page shown inside a container page.</summary>
        static Page Inner(Page page)
        {
            switch (page) {
                case NavigationPage navigation: return navigation.CurrentPage;
                case FlyoutPage flyout: return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                case MultiPage<Page> tabs: return tabs.CurrentPage;
                default: return null;
            }
        }

        static bool LayOut(Page page, Rectangle bounds)
        {
            bool worked = false;
            if (page is FlyoutPage flyout && flyout.DetailBounds != ScreenBounds) {
                flyout.FlyoutBounds = new Rectangle(0, 0, Math.Min(ScreenBounds.Width - 56, 320), ScreenBounds.Height);
                flyout.DetailBounds = ScreenBounds;
                worked = true;
            }
            if (page.Bounds != bounds) {
                page.Layout(bounds);
                worked = true;
            }
            return worked;
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e) => Attach(e.Element);

        static void OnDescendantRemoved(object sender, ElementEventArgs e) => Detach(e.Element);

        /// <summary>What a platform does for an element it is to show: enable it and make the renderer the app exports for it.</summary>
        static void Attach(Element element)
        {
            foreach (var e in new[] { element }.Concat(element.Descendants()).Reverse()) {
                if (!(e is VisualElement visual) || _renderers.TryGetValue(visual, out _))
                    continue;
                visual.IsPlatformEnabled = true;
                IVisualElementRenderer renderer = null;
                var type = Registrar.Registered.GetHandlerTypeForObject(visual);
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type)) {
                    try {
                        // Only renderers the app registers are made. Built-in controls get none
                        // here, whereas on a device every shown element has a renderer, so
                        // RendererOf gives null for them.
                        renderer = (IVisualElementRenderer)Activator.CreateInstance(type, (global::Android.Content.Context)_activity);
                        _renderers.Add(visual, renderer);
                        renderer.SetElement(visual);
                    } catch (Exception ex) {
                        MainLooper.UnhandledException?.Invoke(ex);
                    }
                }
                if (renderer == null)
                    _renderers.AddOrUpdate(visual, null);
            }
        }

        static void Detach(Element element)
        {
            foreach (var e in new[] { element }.Concat(element.Descendants())) {
                if (!(e is VisualElement visual) || !_renderers.TryGetValue(visual, out var renderer))
                    continue;
                _renderers.Remove(visual);
                try {
                    (renderer as IDisposable)?.Dispose();
                } catch (Exception ex) {
                    MainLooper.UnhandledException?.Invoke(ex);
                }
            }
        }

        // ---- showing ----

        static void Show()
        {
            var text = new StringBuilder();
            var items = new List<Item>();
            var dialog = TopDialog();
            if (dialog != null)
                dialog.Print(text, items);
            else
                PrintPage(text, items);
            _items = items;
            ShowScripts();
            var shown = text.ToString();
            if (shown == _printed)
                return;
            _printed = shown;
            StandInConsole.Write(shown);
            if (!StandInConsole.Echo)
                StandInConsole.Write("> ");
        }

        static void PrintPage(StringBuilder text, List<Item> items)
        {
            var leaf = _current.LastOrDefault();
            if (leaf == null) {
                text.AppendLine("--- (no page) ---");
                return;
            }
            var title = _current.AsEnumerable().Reverse().Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t));
            text.AppendLine($"--- {title ?? "(" + leaf.GetType().Name + ")"} ---");
            foreach (var page in _current) {
                if (page is MultiPage<Page> tabs)
                    foreach (var tab in tabs.Children)
                        AddItem(text, items, "tab", tab.Title + (tab == tabs.CurrentPage ? " (current)" : ""), () => tabs.CurrentPage = tab, null);
            }
            foreach (var page in _current)
                foreach (var tool in page.ToolbarItems)
                    AddItem(text, items, "toolbar", Name(tool.Text, tool.IconImageSource, tool.AutomationId) + Disabled(tool.IsEnabled),
                        tool.IsEnabled ? () => ((IMenuItemController)tool).Activate() : (Action)null, null);
            foreach (var child in Children(leaf))
                Walk(child, text, items, false);
        }

        static void AddItem(StringBuilder text, List<Item> items, string kind, string shown, Action tap, Action<string> type)
        {
            if (_insideDisabled && (tap != null || type != null)) {
                shown += Disabled(false);
                tap = null;
                type = null;
            }
            items.Add(new Item { Text = shown, Tap = tap, Type = type });
            text.AppendLine($"[{items.Count}] {kind}: {shown}");
        }

        static string Disabled(bool enabled) => enabled ? "" : " (disabled)";

        static string OneLine(string text) => string.Join(" ", (text ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim())).Trim();

        /// <summary>A control's text; an icon-font glyph (a private-use character) shows as [icon], beside the control's id.</summary>
        static string Name(string text, ImageSource image, string automationId)
        {
            bool icon = !string.IsNullOrWhiteSpace(text) && text.All(c => char.IsWhiteSpace(c) || (c >= '\uE000' && c <= '\uF8FF'));
            if (!string.IsNullOrWhiteSpace(text) && !icon)
                return OneLine(text);
            if (icon)
                return "(" + (automationId ?? "icon") + ") [icon]";
            if (image is FileImageSource file && !string.IsNullOrEmpty(file.File))
                return "(" + file.File + ")";
            return "(" + (automationId ?? "no text") + ")";
        }

        static string LabelText(Label label) =>
            OneLine(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);

        /// <summary>
        /// Position is not checked. Unlike on a device, an element outside the screen, or scrolled
        /// out of a ScrollView's view, is still printed and can be tapped.
        /// </summary>
        static bool Visible(VisualElement element) =>
            element.IsVisible && element.Opacity > 0 && element.Width != 0 && element.Height != 0;

        static bool Covers(VisualElement child, VisualElement parent) =>
            child.X <= 0 && child.Y <= 0 && child.X + child.Width >= parent.Width && child.Y + child.Height >= parent.Height;

        static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>
        /// The children as seen: a child that covers the whole element and takes touches hides the
        /// children under it, but for a backdrop there (a tappable view as large as the element, as a
        /// popup's background), which takes the touches the covering child leaves; in layouts that
        /// place children freely, top to bottom, left to right.
        /// </summary>
        static IEnumerable<Element> Children(Element element)
        {
            var children = ((IElementController)element).LogicalChildren.ToList();
            if (element is VisualElement parent && parent.Width > 0 && parent.Height > 0) {
                int top = children.FindLastIndex(c => c is VisualElement v && Visible(v) && !v.InputTransparent && Covers(v, parent));
                if (top > 0) {
                    var backdrop = children.Take(top).SelectMany(c => new[] { c }.Concat(c.Descendants())).OfType<View>()
                        .LastOrDefault(v => Visible(v) && Tappable(v) && v.Width >= parent.Width && v.Height >= parent.Height);
                    children = children.Skip(top).ToList();
                    if (backdrop != null)
                        children.Insert(0, backdrop);
                }
            }
            if (element is Grid)
                return children.Select((c, i) => (c, i)).OrderBy(p => Grid.GetRow(p.c)).ThenBy(p => Grid.GetColumn(p.c)).ThenBy(p => p.i).Select(p => p.c);
            if (element is AbsoluteLayout || element is RelativeLayout)
                return children.Select((c, i) => (c, i)).OrderBy(p => (p.c as VisualElement)?.Y ?? 0).ThenBy(p => (p.c as VisualElement)?.X ?? 0).ThenBy(p => p.i).Select(p => p.c);
            return children;
        }

        static IEnumerable<string> LabelsIn(Element element) =>
            new[] { element }.Concat(element.Descendants()).OfType<Label>().Where(Visible).Select(LabelText).Where(t => t.Length > 0);

        static void Walk(Element element, StringBuilder text, List<Item> items, bool labelsShown)
        {
            if (element is VisualElement visual && !Visible(visual))
                return;
            // A disabled view takes no touch, nor does anything inside it (the platform's renderer
            // intercepts them); a disabled pull-to-refresh layout only stops its own pull.
            bool outer = _insideDisabled;
            _insideDisabled |= element is VisualElement disabled && !disabled.IsEnabled && !(element is Refractored.XamForms.PullToRefresh.PullToRefreshLayout);
            try {
                WalkVisible(element, text, items, labelsShown);
            } finally {
                _insideDisabled = outer;
            }
        }

        static void WalkVisible(Element element, StringBuilder text, List<Item> items, bool labelsShown)
        {
            if (element is View view && !(view is Button) && Tappable(view)) {
                var labels = string.Join(" ", LabelsIn(view));
                var image = (view as Image)?.Source ?? view.Descendants().OfType<Image>().FirstOrDefault()?.Source;
                var backdrop = view.Parent is VisualElement parent && Covers(view, parent) ? "background" : null;
                // Every tap recognizer fires on one tap, whatever its NumberOfTapsRequired,
                // whereas on a device a recognizer that needs two taps waits for a double tap.
                AddItem(text, items, "tap", Name(labels, image, view.AutomationId ?? backdrop) + Disabled(view.IsEnabled), view.IsEnabled ? () => {
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                } : (Action)null, null);
                labelsShown = true;
            }
            if (element is Refractored.XamForms.PullToRefresh.PullToRefreshLayout pull && pull.IsEnabled && pull.RefreshCommand != null)
                AddItem(text, items, "pull", "refresh", () => pull.RefreshCommand.Execute(null), null);
            switch (element) {
                case Label label:
                    var shown = LabelText(label);
                    if (!labelsShown && shown.Length > 0)
                        text.AppendLine(shown);
                    return;
                case Button button:
                    AddItem(text, items, "button", Name(button.Text, button.ImageSource, button.AutomationId) + Disabled(button.IsEnabled),
                        button.IsEnabled ? button.SendClicked : (Action)null, null);
                    return;
                case SearchBar search:
                    AddItem(text, items, "search", Field(search.Text, search.Placeholder, false) + Disabled(search.IsEnabled), null,
                        search.IsEnabled ? t => Typed(search, () => { search.Text = t; if (t.Length > 0) search.OnSearchButtonPressed(); }) : (Action<string>)null);
                    return;
                case Entry entry:
                    // Typed text replaces the whole field in one step, and then Completed is sent.
                    // A device's keyboard changes the text one key at a time, raising TextChanged
                    // for each key, and sends Completed only on its done key.
                    AddItem(text, items, "entry", Field(entry.Text, entry.Placeholder, entry.IsPassword) + Disabled(entry.IsEnabled && !entry.IsReadOnly), null,
                        entry.IsEnabled && !entry.IsReadOnly ? t => Typed(entry, () => { entry.Text = t; entry.SendCompleted(); }) : (Action<string>)null);
                    return;
                case Editor editor:
                    AddItem(text, items, "editor", Field(editor.Text, editor.Placeholder, false) + Disabled(editor.IsEnabled && !editor.IsReadOnly), null,
                        editor.IsEnabled && !editor.IsReadOnly ? t => Typed(editor, () => { editor.Text = t; editor.SendCompleted(); }) : (Action<string>)null);
                    return;
                case Switch toggle:
                    AddItem(text, items, "switch", (toggle.IsToggled ? "on" : "off") + Disabled(toggle.IsEnabled),
                        toggle.IsEnabled ? () => toggle.IsToggled = !toggle.IsToggled : (Action)null, null);
                    return;
                case CheckBox check:
                    AddItem(text, items, "checkbox", (check.IsChecked ? "on" : "off") + Disabled(check.IsEnabled),
                        check.IsEnabled ? () => check.IsChecked = !check.IsChecked : (Action)null, null);
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)";
                    AddItem(text, items, "picker", (string.IsNullOrEmpty(picker.Title) ? "" : picker.Title + ": ") + selected + Disabled(picker.IsEnabled),
                        picker.IsEnabled ? () => { Focus(picker, true); Add(new Choice(picker)); } : (Action)null,
                        picker.IsEnabled ? t => Typed(picker, () => Choice.Select(picker, t)) : (Action<string>)null);
                    return;
                case DatePicker date:
                    AddItem(text, items, "date", date.Date.ToString(string.IsNullOrEmpty(date.Format) ? "d" : date.Format) + Disabled(date.IsEnabled), null,
                        date.IsEnabled ? t => Typed(date, () => date.Date = DateTime.Parse(t, CultureInfo.CurrentCulture).Date) : (Action<string>)null);
                    return;
                case TimePicker time:
                    AddItem(text, items, "time", DateTime.Today.Add(time.Time).ToString(string.IsNullOrEmpty(time.Format) ? "t" : time.Format) + Disabled(time.IsEnabled), null,
                        time.IsEnabled ? t => Typed(time, () => time.Time = DateTime.Parse(t, CultureInfo.CurrentCulture).TimeOfDay) : (Action<string>)null);
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        text.AppendLine("(working...)");
                    return;
                case ListView list:
                    PrintList(list, text, items);
                    return;
                case TableView table:
                    PrintTable(table, text, items);
                    return;
                case WebView web:
                    PrintWeb(web, text, items);
                    return;
            }
            foreach (var child in Children(element))
                Walk(child, text, items, labelsShown);
        }

        static string Field(string value, string placeholder, bool password)
        {
            if (string.IsNullOrEmpty(value))
                return "(" + (string.IsNullOrWhiteSpace(placeholder) ? "empty" : OneLine(placeholder)) + ")";
            return password ? new string('*', value.Length) : OneLine(value);
        }

        static void Focus(VisualElement element, bool focused) =>
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        /// <summary>Typing as on a device: the field gets the focus, takes the text, and loses the focus.</summary>
        static void Typed(VisualElement element, Action type)
        {
            Focus(element, true);
            try {
                type();
            } finally {
                Focus(element, false);
            }
        }

        static string CellText(Cell cell)
        {
            switch (cell) {
                case TextCell textCell:
                    return OneLine(string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : textCell.Text + " - " + textCell.Detail);
                case SwitchCell switchCell:
                    return OneLine(switchCell.Text) + ": " + (switchCell.On ? "on" : "off");
                case EntryCell entryCell:
                    return OneLine(entryCell.Label) + ": " + Field(entryCell.Text, entryCell.Placeholder, false);
                case ViewCell viewCell when viewCell.View != null:
                    var labels = string.Join(" | ", LabelsIn(viewCell.View));
                    return labels.Length > 0 ? labels : OneLine(cell.BindingContext?.ToString());
                default:
                    return OneLine(cell.BindingContext?.ToString());
            }
        }

        /// <summary>A row: its cell's text, a tap that does what the list does for a tap on a device, its context actions (a long press on a device), and what is inside it.</summary>
        static void AddRow(Cell cell, Action tap, StringBuilder text, List<Item> items)
        {
            // A cell gets Appearing once, the first time it is printed, and never gets
            // Disappearing. On a device, cells appear and disappear again as they scroll in and
            // out of view.
            if (_appearedCells.Add(cell))
                cell.SendAppearing();
            AddItem(text, items, "row", CellText(cell) + Disabled(cell.IsEnabled), cell.IsEnabled ? tap : null, null);
            foreach (var action in cell.ContextActions)
                AddItem(text, items, "row action", OneLine(action.Text), () => ((IMenuItemController)action).Activate(), null);
            if (cell is ViewCell viewCell && viewCell.View != null)
                Walk(viewCell.View, text, items, true);
        }

        static void PrintList(ListView list, StringBuilder text, List<Item> items)
        {
            if (list.Header is View header)
                Walk(header, text, items, false);
            else if (list.Header != null)
                text.AppendLine(OneLine(list.Header.ToString()));
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var controller = (IListViewController)list;
            int rows = 0;
            if (list.IsGroupingEnabled) {
                // At most 100 rows are printed and can be tapped. On a device, the rest of a
                // longer list is reached by scrolling, but here it cannot be reached.
                for (int g = 0; g < templated.Count && rows < MaxRows; g++) {
                    var group = templated.GetGroup(g);
                    var head = group.HeaderContent;
                    if (head != null)
                        text.AppendLine(CellText(head));
                    for (int i = 0; i < group.Count && rows < MaxRows; i++, rows++) {
                        int groupIndex = g, index = i;
                        var cell = group[i];
                        AddRow(cell, () => controller.NotifyRowTapped(groupIndex, index, cell), text, items);
                    }
                }
            } else {
                for (int i = 0; i < templated.Count && rows < MaxRows; i++, rows++) {
                    int index = i;
                    var cell = templated[i];
                    AddRow(cell, () => controller.NotifyRowTapped(index, cell), text, items);
                }
            }
            if (rows == MaxRows)
                text.AppendLine("(more rows)");
            if (list.Footer is View footer)
                Walk(footer, text, items, false);
            else if (list.Footer != null)
                text.AppendLine(OneLine(list.Footer.ToString()));
        }

        static void PrintTable(TableView table, StringBuilder text, List<Item> items)
        {
            var model = ((ITableViewController)table).Model;
            for (int s = 0; s < model.GetSectionCount(); s++) {
                var title = model.GetSectionTitle(s);
                if (!string.IsNullOrWhiteSpace(title))
                    text.AppendLine(OneLine(title));
                for (int r = 0; r < model.GetRowCount(s); r++) {
                    int section = s, row = r;
                    AddRow(model.GetCell(s, r), () => model.RowSelected(section, row), text, items);
                }
            }
        }

        /// <summary>The native web view that an exported renderer made for the element, if any.</summary>
        static global::Android.Webkit.WebView NativeWeb(WebView web)
        {
            if (!_renderers.TryGetValue(web, out var renderer) || renderer == null)
                return null;
            var views = new Stack<global::Android.Views.View>();
            views.Push(renderer.View);
            while (views.Count > 0) {
                var view = views.Pop();
                if (view is global::Android.Webkit.WebView found)
                    return found;
                if (view is global::Android.Views.ViewGroup group)
                    for (int i = group.ChildCount - 1; i >= 0; i--)
                        views.Push(group.GetChildAt(i));
            }
            return null;
        }

        static void PrintWeb(WebView web, StringBuilder text, List<Item> items)
        {
            var native = NativeWeb(web);
            string url = native?.Url ?? (web.Source as UrlWebViewSource)?.Url;
            string html = native != null ? native.Html : (web.Source as HtmlWebViewSource)?.Html;
            // The web view is not rendered. Its HTML, with head, style and script elements
            // removed, gives up to three non-empty lines, and these are shown only when the
            // address does not start with http.
            var firstLines = System.Text.RegularExpressions.Regex.Replace(html ?? "", @"<(head|style|script)\b.*?</\1>", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(3).ToList();
            bool showHtml = firstLines.Count > 0 && (url == null || !url.StartsWith("http", StringComparison.OrdinalIgnoreCase));
            AddItem(text, items, "web", (url ?? "") + (showHtml && url != null ? " " : "") + (showHtml ? firstLines[0] : ""), null, message => {
                if (native == null || !native.SendScriptMessage(message))
                    StandInConsole.WriteLine("(the page has no script bridge)");
            });
            foreach (var line in firstLines.Skip(1).Where(l => showHtml))
                text.AppendLine("    " + (line.Length > 100 ? line.Substring(0, 100) + "..." : line));
        }

        /// <summary>Prints the scripts the app ran in the shown web views since they were last printed.</summary>
        static void ShowScripts()
        {
            foreach (var page in _current)
                foreach (var web in page.Descendants().OfType<WebView>()) {
                    var native = NativeWeb(web);
                    if (native == null)
                        continue;
                    List<string> scripts;
                    lock (native.Scripts)
                        scripts = native.Scripts.ToList();
                    _scriptsShown.TryGetValue(native, out int shown);
                    foreach (var script in scripts.Skip(shown)) {
                        var line = OneLine(script);
                        StandInConsole.WriteLine("[web script] " + (line.Length > 160 ? line.Substring(0, 160) + "..." : line));
                    }
                    _scriptsShown[native] = scripts.Count;
                }
        }

        // ---- input ----

        static void Handle(string line)
        {
            line = line.Trim();
            if (StandInConsole.Echo)
                StandInConsole.WriteLine("> " + line);
            _printed = null;
            if (line.Length == 0)
                return;
            if (line == "quit") {
                _quit = true;
                return;
            }
            if (line.StartsWith("push ", StringComparison.Ordinal)) {
                Firebase.Messaging.FirebaseMessagingService.Deliver(line.Substring(5));
                return;
            }
            var dialog = TopDialog();
            if (line == "back") {
                if (dialog != null) {
                    Close(dialog);
                    dialog.Cancel();
                } else {
                    _activity?.OnBackPressed();
                }
                return;
            }
            if (line.StartsWith("link ", StringComparison.Ordinal)) {
                // Another app opens a link to this one: a VIEW intent reaches the running activity.
                _activity?.PerformNewIntent(new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(line.Substring(5).Trim())));
                return;
            }
            int eq = line.IndexOf('=');
            string number = eq >= 0 ? line.Substring(0, eq).Trim() : line;
            if (int.TryParse(number, NumberStyles.None, CultureInfo.InvariantCulture, out int n) && n >= 1 && n <= _items.Count) {
                var item = _items[n - 1];
                if (eq < 0 && item.Tap != null)
                    item.Tap();
                else if (eq >= 0 && item.Type != null)
                    item.Type(line.Substring(eq + 1));
                else
                    StandInConsole.WriteLine(eq < 0 ? $"({n} cannot be tapped)" : $"({n} takes no typing)");
                return;
            }
            if (dialog is Prompt prompt) {
                Close(dialog);
                prompt.Answer(line);
                return;
            }
            var named = _items.FirstOrDefault(i => dialog != null && string.Equals(i.Text, line, StringComparison.OrdinalIgnoreCase));
            if (named != null) {
                named.Tap();
                return;
            }
            StandInConsole.WriteLine("(type N to tap item N, N=text to type into it, back, or quit)");
        }

        // ---- dialogs ----

        sealed class Alert : Dialog
        {
            readonly AlertArguments _args;

            public Alert(AlertArguments args) { _args = args; }

            public override void Print(StringBuilder text, List<Item> items)
            {
                text.AppendLine($"--- alert: {OneLine(_args.Title)} ---");
                if (!string.IsNullOrWhiteSpace(_args.Message))
                    text.AppendLine(_args.Message.Trim());
                if (_args.Accept != null)
                    AddItem(text, items, "answer", _args.Accept, () => Answer(true), null);
                if (_args.Cancel != null)
                    AddItem(text, items, "answer", _args.Cancel, () => Answer(false), null);
            }

            void Answer(bool result)
            {
                Close(this);
                _args.SetResult(result);
            }

            public override void Cancel() => _args.SetResult(false);
        }

        sealed class ActionSheet : Dialog
        {
            readonly ActionSheetArguments _args;

            public ActionSheet(ActionSheetArguments args) { _args = args; }

            public override void Print(StringBuilder text, List<Item> items)
            {
                text.AppendLine($"--- {OneLine(_args.Title ?? "choose")} ---");
                foreach (var button in (_args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null))
                    AddItem(text, items, "choice", button, () => Answer(button), null);
                if (_args.Destruction != null)
                    AddItem(text, items, "choice", _args.Destruction, () => Answer(_args.Destruction), null);
                if (_args.Cancel != null)
                    AddItem(text, items, "choice", _args.Cancel, () => Answer(_args.Cancel), null);
            }

            void Answer(string result)
            {
                Close(this);
                _args.SetResult(result);
            }

            public override void Cancel() => _args.SetResult(null);
        }

        sealed class Prompt : Dialog
        {
            readonly PromptArguments _args;

            public Prompt(PromptArguments args) { _args = args; }

            public override void Print(StringBuilder text, List<Item> items)
            {
                text.AppendLine($"--- prompt: {OneLine(_args.Title)} ---");
                if (!string.IsNullOrWhiteSpace(_args.Message))
                    text.AppendLine(_args.Message.Trim());
                text.AppendLine($"(type the text{(string.IsNullOrEmpty(_args.InitialValue) ? "" : ", now \"" + _args.InitialValue + "\"")}; back: {_args.Cancel ?? "cancel"})");
            }

            /// <summary>
            /// The prompt's keyboard kind is not applied, so any text is taken where a device's
            /// numeric keyboard would allow only digits. Text longer than MaxLength is cut, whereas
            /// a device stops taking keys at that length.
            /// </summary>
            public void Answer(string line) => _args.SetResult(_args.MaxLength >= 0 && line.Length > _args.MaxLength ? line.Substring(0, _args.MaxLength) : line);

            public override void Cancel() => _args.SetResult(null);
        }

        /// <summary>The list a picker opens when tapped.</summary>
        sealed class Choice : Dialog
        {
            readonly Picker _picker;

            public Choice(Picker picker) { _picker = picker; }

            public override void Print(StringBuilder text, List<Item> items)
            {
                text.AppendLine($"--- {OneLine(string.IsNullOrEmpty(_picker.Title) ? "choose" : _picker.Title)} ---");
                for (int i = 0; i < _picker.Items.Count; i++) {
                    int index = i;
                    AddItem(text, items, "choice", _picker.Items[i], () => {
                        Close(this);
                        _picker.SelectedIndex = index;
                        Focus(_picker, false);
                    }, null);
                }
            }

            public override void Cancel() => Focus(_picker, false);

            /// <summary>Selects the item with that text, else the item with that number (from 1).</summary>
            public static void Select(Picker picker, string text)
            {
                int index = picker.Items.ToList().FindIndex(i => string.Equals(i, text.Trim(), StringComparison.OrdinalIgnoreCase));
                if (index < 0 && int.TryParse(text.Trim(), out int n) && n >= 1 && n <= picker.Items.Count)
                    index = n - 1;
                if (index < 0)
                    throw new ArgumentException($"The picker has no item \"{text}\".");
                picker.SelectedIndex = index;
            }
        }
    }
}
