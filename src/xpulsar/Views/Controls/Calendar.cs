/*
 * Hosts the app's calendar screen as one shared instance and renders it in day, week, month, year
 * or event-detail mode. Instance builds the header/main/footer frame once and starts the first
 * render, then SelectView decides the effective mode and date and, only when something changed or
 * a refresh is forced, calls updateContent. updateContent creates each mode's view lazily inside
 * Main, renders it and shows only that view. Appearing, resizing and the sync-done message all
 * re-enter SelectView with a forced refresh. The static helpers give culture-aware day and month
 * names, week numbers and week start days.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Threading.Tasks;
using Garnovia; // for SyncInfo
using Xamarin.Essentials;
using Xamarin.Forms;

using xpulsar.Util;
using xpulsar.Models;
using Resources;
using System.Globalization;

namespace xpulsar.Views.Controls
{
	public class Calendar: BaseLayout
	{
        static object _instanceLock = new object();
        static Calendar _instance = null;
        /// <summary>
        /// Uses double-checked locking on _instanceLock. GenerateViews must run before SelectView,
        /// because SelectView renders Header and updateContent adds views into Main. The first
        /// render is started without awaiting it, so Instance returns before that render finishes.
        /// </summary>
        static public Calendar Instance { 
            get
            {
                if (_instance == null) {
                    lock (_instanceLock) {
                        if (_instance == null) {
                            _instance = new Calendar();
                            _instance.GenerateViews();
                            // load initial view, this call is asynchronous 
                            _ = _instance.SelectView(_instance.Mode);  
                        }
                    }
                }
                return _instance;
            } 
        }
        /// <summary>
        /// Also drops the cached day names, so the next read of DayNames rebuilds them from the
        /// culture current at that time.
        /// </summary>
        static public void ClearInstance() {
            lock (_instanceLock)
            {
                _instance?.Dispose(true);
                _instance = null;

                _dayNames = null;
            }
        }

        public CalendarMode Mode { get; set; }

        DateTime _date;
        public DateTime Date { 
            get => _date; 
            // Every date the calendar holds must be local time; setting a UTC or unspecified
            // DateTime fails the assertion.
            set  {
                _date = value;
                ErrorUtil.LUAssert(_date.Kind == DateTimeKind.Local);
            }
        }
        /// <summary>
        /// SelectView uses this on phones to switch between day and week mode as the device
        /// rotates.
        /// </summary>
        public bool IsLandscape => Width > Height;

        SFObjectInfo _objectInfo;
        /// <summary>
        /// Looks the "Event" schema up on first use and caches it; if the lookup fails it logs an
        /// error and returns null, and the next read tries again.
        /// </summary>
        public SFObjectInfo ObjectInfo                                                                                                                                                   {
            get {
                if (_objectInfo == null) {
                    if (!SFObjectInfo.GetSFObjectInfo("Event", out _objectInfo)) {
                        log.Error("Calendar has no schema info (Event)!");
                        return null;
                    }
                    return _objectInfo;
                }
                return _objectInfo;
            }
        }
        public CalendarHeader Header { get; set; }
        public CalendarFooter Footer { get; set; }
        public StackLayout Main { get; set; }
        CalendarDetailView _detailView;
        CalendarDayView _dayView;
        CalendarDayView _weekView;
        CalendarMonthView _monthView;
        CalendarYearView _yearView;

        // Note: this is depending on first Day of week.  In the US, it is Sunday
        // Elsewhere, in Sweden, it would be Monday.
        static string[] _dayNames = null;
        static public string[] LocalizedAbbreviatedDayNamesFromSunday => CultureInfoUtil.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
        static public string[] LocalizedDayNamesFromSunday => CultureInfoUtil.CurrentCulture.DateTimeFormat.DayNames;
        /// <summary>
        /// Built once and cached until ClearInstance. Rotation example with Monday as the first day
        /// (1): idx=1 and count=6, so entries 1..6 (Mon..Sat) move to slots 0..5 and entry 0 (Sun)
        /// moves to slot 6.
        /// </summary>
        static public string[] DayNames { 
            get {
                if (_dayNames == null) {
                    var ci = CultureInfoUtil.CurrentCulture;
                    _dayNames = ci.DateTimeFormat.AbbreviatedDayNames;
                    var firstDayOfWeek = ci.DateTimeFormat.FirstDayOfWeek;

                    // now rearrange the days so that they can be listed in order
                    // from virst day of week
                    if (firstDayOfWeek != DayOfWeek.Sunday) {
                        string[] newDayNames = new string[7];
                        var idx = (int)firstDayOfWeek;
                        var count = 7 - (int)firstDayOfWeek;

                        Array.Copy(_dayNames, idx, newDayNames, 0, count);
                        Array.Copy(_dayNames, 0, newDayNames, count, idx);
                        _dayNames = newDayNames;
                    }

                    // Tablets and desktops keep the capitalized abbreviation, while phones cut
                    // each name down to its first letter in upper case.
                    if (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
                    {
                        for (int i = 0; i < _dayNames.Count(); i++)
                        {
                            _dayNames[i] = Hlp.Capitalize(_dayNames[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _dayNames.Count(); i++)
                        {
                            _dayNames[i] = _dayNames[i].First().ToString().ToUpper();
                        }
                    }
                }

                return _dayNames;
            }
        }

        /// <summary>
        /// Gives the column index of a weekday counted from the culture's first day. With Monday
        /// first: Wednesday gives 3-1=2, and Sunday gives 0-1=-1, which wraps to 6.
        /// </summary>
        static public int OffSetFromStartDayOfWeek(DayOfWeek dow) {
            var firstDayOfWeek = CultureInfoUtil.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var n = (int)dow - (int)firstDayOfWeek;

            if (n < 0) {
                n = 7 + n;
            }
            return n;
        }
        /// <summary>
        /// When the culture's abbreviated month list has more than 12 entries and the last one is
        /// empty, a 12-entry copy is returned, so callers can rely on exactly 12 names in that
        /// case.
        /// </summary>
        static public string[] MonthNames
        {
            get {
                var monthNames = CultureInfoUtil.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames;
                // there are some cults that have blank 13th month.
                if (monthNames.Length > 12 && monthNames[monthNames.Length-1] == String.Empty) {
                    monthNames = new string[12];
                    Array.Copy(CultureInfoUtil.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames, monthNames, 12);
                }
                return monthNames;
            }
        }
        static public string[] LongMonthNames
        {
            get => CultureInfoUtil.CurrentCulture.DateTimeFormat.MonthNames;
        }

        /// <summary>
        /// Uses the culture's own calendar, week rule and first day, so the same date can get
        /// different week numbers in different cultures.
        /// </summary>
        static public int GetWeekNumber(DateTime dt) {
            var dfi = CultureInfoUtil.CurrentCulture.DateTimeFormat;
            var calendar = dfi.Calendar;
            return calendar.GetWeekOfYear(dt, dfi.CalendarWeekRule, dfi.FirstDayOfWeek);
        }
        /// <summary>
        /// Drops the time of day and steps back to the culture's first day of the week. With Monday
        /// first and a Sunday input: diff=(0+7-1)%7=6, so the result is the Monday six days
        /// earlier; a Monday input gives diff 0.
        /// </summary>
        static public DateTime GetWeekStartDay(DateTime dt) {
            var firstDay = CultureInfoUtil.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var inputDay = dt.Date.DayOfWeek;
            var diff = ((int)inputDay + (7 - (int)firstDay)) % 7;
            return dt.Date.AddDays(-1 * diff);
        }

        /// <summary>
        /// Five entries; index 4 holds the "last" label, not a fifth ordinal.
        /// </summary>
        static public string[] WeekOfMonthOrdinals =
            new string[] { 
                AppResources.OrdinalFirst, 
                AppResources.OrdinalSecond, 
                AppResources.OrdinalThird, 
                AppResources.OrdinalFourth, 
                AppResources.Last 
            };

        /**
         * Calendar is a singleton.
         */
        List<View> _allViews = new List<View>();

        /// <summary>
        /// Protected so that Instance is the only way in. Tablets start in month mode and phones
        /// start in day mode.
        /// </summary>
        protected Calendar() {
            UpdatePageTitle(AppResources.Calendar);
            Date = DateTime.Today;
            BackgroundColor = Color.White;

            Mode = Hlp.IsTablet ? CalendarMode.month : CalendarMode.day;
            LastSyncDate = "2012-06-01T07:00:00.000Z";
        }

        /// <summary>
        /// Stacks header, divider, Main, divider and footer inside a PopupLayout. Main starts
        /// empty; updateContent adds the mode views to it.
        /// </summary>
        void GenerateViews()
        {
            Header = new CalendarHeader();
            Main = new StackLayout { Padding = 0, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand };
            Footer = new CalendarFooter();

            PopupList = new PopupLayout
            {
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Children = {
                        Header,
                        new cHorizontalLine(),
                        Main,
                        new cHorizontalLine(),
                        Footer
                    }
                }
            };

            Content = PopupList;
        }

        private void registerMessages()
        {

            MessagingCenter.Subscribe<UserSession>(this, Setting.NOTIF_SYNC_DONE, SyncDoneHandler, null);
        }
        /// <summary>
        /// The sync date is refreshed before the forced re-render, so the render sees the new
        /// value.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            RefreshLastSyncDate();
            await SelectView(Mode, Date, true);
        }
        /// <summary>
        /// Only the day, week and month views are notified; any of them not created yet is skipped.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _dayView?.OnCalendarDisappearing();
            _weekView?.OnCalendarDisappearing();
            _monthView?.OnCalendarDisappearing();
        }

        /// <summary>
        /// Every visit reuses the instance, so a pop that disposes it flushes nothing: its pool
        /// holds the header and footer buttons' hooks, which the next visit needs. ClearInstance
        /// releases them.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// The re-render is posted to the main thread because it touches views, whatever thread
        /// delivered the message.
        /// </summary>
        void SyncDoneHandler(UserSession session)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await SelectView(Mode, Date, true);
            });
        }

        /// <summary>
        /// Switching to detail mode first makes updateContent create _detailView if it is missing,
        /// so Select below always has a view to call.
        /// </summary>
        public async Task EventTappedHandler(string eventId)
        {
            await SelectView(CalendarMode.detail);
            await _detailView.Select(eventId);
        }

        /// <summary>
        /// On phones, day mode becomes week mode in landscape and week mode becomes day mode in
        /// portrait; tablets keep the mode they are asked for. A changed mode or a different
        /// calendar day forces a refresh, while a date on the same day (even at another time)
        /// leaves Date unchanged. With no forced refresh, nothing is redrawn.
        /// </summary>
        public async Task SelectView(CalendarMode mode, DateTime? date=null, bool forceRefresh=false) {
            ErrorUtil.MethodTraceBegin();

            /* figure out the appropriate mode */
            if (!Hlp.IsTablet && mode == CalendarMode.day && IsLandscape) {
                mode = CalendarMode.week;
            }
            else if (!Hlp.IsTablet && mode == CalendarMode.week && !IsLandscape) {
                mode = CalendarMode.day;
            }

            if (Mode != mode) {
                Mode = mode;
                // if to a specific time was set, then bust through the
                // guard in updateContent
                forceRefresh = true;
            }

            // Need to let UI catch up.
            // This is probably the result of having multiple tasks that are
            // calling the calendar and they are competing with each other
            // CalendarEventView.DateTimeClickedHandler probably has this problem as well
            // if the guard (Date == date or date == null) is not set.
            await Task.Yield();

            if (date != null)
            {
                if (date.Value.Date != Date.Date) {
                    Date = date.Value;
                    // if to a specific time was set, then bust through the
                    // guard in updateContent
                    forceRefresh = true;
                }
            }

            if (forceRefresh) {
                Header.Render(this.Width);
                await updateContent(Mode);
            }

            ErrorUtil.TraceEnd();
        }
        /// <summary>
        /// Each mode view is created once, hidden, added to Main and recorded in _allViews under
        /// the lock so two overlapping calls cannot add it twice. The detail view is not rendered
        /// here; EventTappedHandler fills it through Select.
        /// </summary>
        async Task updateContent(CalendarMode mode) {            
            ErrorUtil.MethodTraceBegin();

            View viewToShow = null;

            ErrorUtil.TraceBegin("select view");
            switch (mode) {
                case CalendarMode.detail:
                    if (_detailView == null) {
                        lock (_instanceLock)
                        {
                            if (_detailView == null)
                            {
                                _detailView = new CalendarDetailView { IsVisible = false };
                                Main.Children.Add(_detailView);

                                _allViews.Add(_detailView);
                            }
                        }
                    }
                    viewToShow = _detailView;
                    break;
                case CalendarMode.day:
                    if (_dayView == null) {
                        lock (_instanceLock)
                        {
                            if (_dayView == null)
                            {
                                _dayView = new CalendarDayView(CalendarMode.day, this.Width) { IsVisible = false };
                                Main.Children.Add(_dayView);

                                _allViews.Add(_dayView);
                            }
                        }
                    }
                    await _dayView.Render(mode, this.Width);
                    viewToShow = _dayView;
                    break;
                case CalendarMode.week:
                    if (_weekView == null) {
                        lock (_instanceLock)
                        {
                            if (_weekView == null)
                            {
                                _weekView = new CalendarDayView(CalendarMode.week, this.Width) { IsVisible = false };
                                Main.Children.Add(_weekView);

                                _allViews.Add(_weekView);
                            }
                        }
                    }
                    await _weekView.Render(mode, this.Width);
                    viewToShow = _weekView;
                    break;
                case CalendarMode.month:
                    if (_monthView == null) {
                        lock (_instanceLock)
                        {
                            if (_monthView == null)
                            {
                                _monthView = new CalendarMonthView { IsVisible = false };
                                Main.Children.Add(_monthView);

                                _allViews.Add(_monthView);
                            }
                        }
                    }
                    await _monthView.Render(this.Width, this.Height);
                    viewToShow = _monthView;
                    break;
                case CalendarMode.year:
                    if (_yearView == null) {
                        lock (_instanceLock)
                        {
                            if (_yearView == null)
                            {
                                _yearView = new CalendarYearView { IsVisible = false };
                                Main.Children.Add(_yearView);

                                _allViews.Add(_yearView);
                            }
                        }
                    }
                    await _yearView.Render(this.Width, this.Height);
                    viewToShow = _yearView;
                    break;
                // An unknown mode leaves viewToShow null, so the loop below hides every view.
                default:
                    ErrorUtil.LUAssert(false, "view mode invalid");
                    break;
            }
            ErrorUtil.TraceEnd();

            ErrorUtil.TraceBegin("lock ui");
            // Visibility is switched only after the chosen view has finished rendering, so the old
            // view stays on screen until then.
            lock (_instanceLock)
            {
                foreach (var child in _allViews)
                {
                    child.IsVisible = child == viewToShow;
                }
            }
            ErrorUtil.TraceEnd();
            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Sets the same width request on every view in the list, whatever its role in the layout.
        /// </summary>
        public static void ResetWidths(IList<View> views, double width)
        {
            ErrorUtil.MethodTraceBegin();

            foreach (var view in views) {
                view.WidthRequest = width;
            }

            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Passing null for the date keeps the current Date and only redraws at the new size.
        /// </summary>
        public override async Task OnSizeAllocatedCoalesced(int width, int height)
        {
            await base.OnSizeAllocatedCoalesced(width, height);

            await SelectView(Mode, null, true);
        }

        public async Task RefreshViews() {
            await SelectView(Mode, Date, true);
        }

        public static string LastSyncDate {get; private set;}
        /// <summary>
        /// Does nothing when there is no session. LastSyncDate changes only when the query succeeds
        /// and reports more than one record: it takes the end time when no sync is in progress,
        /// otherwise the start time. In every other case the previous value stays.
        /// </summary>
        void RefreshLastSyncDate() {
            ISalesforceSubsystem session = App.currentSession?.SfSub;
            if (session == null)
                return;

            string syncStart, syncEnd;
            int numRecords = 0;
            int fullSyncCounter = 0;
            bool fSyncInProgress = false;
            SyncState_t syncState = SyncState_t.SYNC_STATE_DONE;
            SyncArgs args = new SyncArgs();

            args.initializeForNormalSync();
            DbResult_t result =
                (DbResult_t)session.getSyncInfo(
                    new ErrorContainer(),
                    args,
                    out syncStart,
                    out syncEnd,
                    ref numRecords,
                    ref fullSyncCounter,
                    ref fSyncInProgress,
                    ref syncState);

            if (result == DbResult_t.DB_RESULT_OK && numRecords > 1) {
                LastSyncDate = syncState == SyncState_t.SYNC_STATE_NOT_IN_PROGRESS ? syncEnd : syncStart;
            }
        }
    }
}
