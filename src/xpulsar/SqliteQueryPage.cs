/*
 * Builds a page where an SQL command is run through the current session's SfSub, and the resulting
 * text is shown beside the query editor together with the time taken. The constructor places the
 * QUERY and CLEAR buttons and the editor next to a read-only result editor, all inside one scroll
 * view. It wires both buttons through LockoutExtension with this page as the ILockout argument.
 * query runs the command on a worker thread and caps the text length before setting ResultText,
 * whose setter mirrors the value into the result editor.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    public class SqliteQueryPage : LUContentPage, ILockout 
    {
        /// <summary>
        /// Keeps _resultText and the result editor's Text identical; the editor must exist before
        /// the first set, which is why the constructor creates it first.
        /// </summary>
        public string ResultText {
            get => _resultText;
            set {
                _resultText = value;
                _queryResultLabel.Text = value;
            }
        }

        Xamarin.Forms.ScrollView _scrollView;
        LayoutEditor _queryResultLabel;
        xpulsar.CustomRenderedControls.LUEditor _queryEntry;
        string _resultText;

        public SqliteQueryPage() : base(true, true)
        {
            base.Title = global::Resources.AppResources.SqliteQueryPage_SqliteQueryPage_SQLite_Query;
			UpdatePageTitle(Title);

            // Read-only, so the result can be scrolled and selected but not edited.
            _queryResultLabel = new LayoutEditor(true)
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                Text = "",
                IsReadOnly=true
            };
            ResultText = "";

            // The editor opens holding a resource message as its text. That text is what QUERY
            // sends unless the user replaces it, and clear empties it.
            _queryEntry = new CustomRenderedControls.LUEditor(true)
            {
                Text = global::Resources.AppResources.SqliteQueryPage_SqliteQueryPage_Query_at_your_own_risk_,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Fill,
                BackgroundColor = Xamarin.Forms.Color.White,
                TextColor = Xamarin.Forms.Color.Black
            };

            LUButton queryButton = new LUButton
            {
                ParentDisposable = this,
                Text = global::Resources.AppResources.SqliteQueryPage_SqliteQueryPage_QUERY,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                TextColor = Setting.Instance.colorForLinks,
                BorderColor = Setting.Instance.colorForLinks,
                CornerRadius = Setting.Instance.buttonBorderRadius,
                BorderWidth = 1,
                BackgroundColor = Xamarin.Forms.Color.Transparent
            };

            // The async lambda awaits query inside the action passed to AcquireLock, with this
            // page as the lock owner.
            EventHandler queryButton_Clicked = (s, e) =>
            {
                LockoutExtension.AcquireLock(this, async() =>
                {
                    await query(_queryEntry.Text);
                });
            };

            LUButton clearButton = new LUButton
            {
                Text = global::Resources.AppResources.SqliteQueryPage_CLEAR,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                TextColor = Xamarin.Forms.Color.Red,
                BorderColor = Xamarin.Forms.Color.Red,
                CornerRadius = Setting.Instance.buttonBorderRadius,
                BorderWidth = 1,
                BackgroundColor = Xamarin.Forms.Color.Transparent
            };

            EventHandler clearButton_Clicked = (s, e) =>
            {
                LockoutExtension.AcquireLock(this, () =>
                {
                    clear();
                });
            };

            // Unsubscribing first keeps one subscription per button, and the disposable registered
            // next detaches it again.
            queryButton.Clicked -= queryButton_Clicked;
            queryButton.Clicked += queryButton_Clicked;
            this.AddDisposable(() =>
            {
                queryButton.Clicked -= queryButton_Clicked;
            });

            clearButton.Clicked -= clearButton_Clicked;
            clearButton.Clicked += clearButton_Clicked;
            this.AddDisposable(() =>
            {
                clearButton.Clicked -= clearButton_Clicked;
            });

            Xamarin.Forms.StackLayout querybuttonLayout = new Xamarin.Forms.StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                Children = { queryButton, clearButton },
                Spacing = 5,
                Padding = new Xamarin.Forms.Thickness(2)
            };

            Xamarin.Forms.StackLayout queryLayout = new Xamarin.Forms.StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Vertical,
                Children = { querybuttonLayout, _queryEntry },
                Spacing = 5,
                Padding = new Xamarin.Forms.Thickness(5)
            };

            // _queryResultLabel is listed only in outerLayout, where it appears beside
            // queryLayout.
            Xamarin.Forms.StackLayout outerLayout = new Xamarin.Forms.StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                Children = { queryLayout, _queryResultLabel },
                Spacing = 5,
                Padding = new Xamarin.Forms.Thickness(5)
            };

            // Scrolls the whole side-by-side block, so the editor and the results move together.
            _scrollView = new Xamarin.Forms.ScrollView
            {
                Content = outerLayout,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                IsClippedToBounds = true,
                Padding = new Xamarin.Forms.Thickness(10),
            };

            MainLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;
            MainLayout.Children.Add(_scrollView);
        }

        /// <summary>
        /// Empty or whitespace input just clears the result, with no timing line.
        /// </summary>
        public async Task query(string queryString)
        {
            if (System.String.IsNullOrWhiteSpace(queryString))
            {
                ResultText = "";
                return;
            }

            // The stopwatch spans the whole worker-thread run, covering both the command and the
            // length cap.
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            string result = await Task.Run(() => {
                var sfSub = App.currentSession.SfSub;
                // Fills queryResult through its out parameter with the text that the page
                // displays.
                sfSub.appendSqlCommandToString(queryString, out var queryResult);
                // A result over 300000 characters gets the refine-query message prepended and is
                // then cut to 300000 characters in total, so the prefix counts toward the cap. For
                // example, a 400000-character result keeps the message, its three newlines and the
                // first 300000 minus that prefix's length characters of data.
                int MAXCHAR = 300000;
                if (queryResult.Length > MAXCHAR)
                {
                    var sweetMsg = global::Resources.AppResources.SqliteQueryPage_query_This_query_returned_too_many_results_to_display_here__Please_refine_future_queries_to_get_full_results_;
                    queryResult = "\n" + sweetMsg + "\n\n" + queryResult;
                    queryResult = queryResult.Substring(0, MAXCHAR);
                }

                return queryResult;
            });

            stopWatch.Stop();

            // Elapsed time prints in TimeSpan's default form, such as 'Query time:
            // 00:00:01.2345678', followed by three newlines and then the result.
            ResultText = $"Query time: {stopWatch.Elapsed}{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}{result}";
        }

        /// <summary>
        /// Unlike a blank query, this also erases the typed command, including the initial message.
        /// </summary>
        public void clear()
        {
            ResultText = "";
            _queryEntry.Text = "";
        }
    }

}
