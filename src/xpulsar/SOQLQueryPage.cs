/*
 * Builds a page where a SOQL text typed into an editor is run through the current session's
 * SfSess, and the response or the error trail is shown read-only below it. The constructor creates
 * the query editor, the QUERY and CLEAR buttons and a scrolling result editor. It wires each
 * button through LockoutExtension with this page as the ILockout argument. query logs in and runs
 * the query on a worker thread, then posts the combined text back to the main thread. There the
 * ResultText setter mirrors it into the result editor, and clear empties both editors.
 */
using System;
using System.Threading.Tasks;
using Garnovia;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar
{
    public class SOQLQueryPage : LUContentPage, ILockout  
    {
        /// <summary>
        /// Setting the value stores it and copies it to the result editor in one step, so the
        /// backing field and the visible text stay identical. The editor must already exist before
        /// the first assignment.
        /// </summary>
        public string ResultText {
            get => _resultText;
            set {
                _resultText = value;
                _queryResultLabel.Text = value;
            }
        }

        /// <summary>
        /// Wraps only the result editor, so long responses scroll; it becomes the second child of
        /// MainLayout, under the query area.
        /// </summary>
        Xamarin.Forms.ScrollView _scrollView;
        LayoutEditor _queryResultLabel;
        /// <summary>
        /// Supplies the text read when QUERY is clicked and is emptied by clear.
        /// </summary>
        xpulsar.CustomRenderedControls.LUEditor _queryEntry;
        string _resultText;

        public SOQLQueryPage() : base(true, true)
        {
            base.Title = global::Resources.AppResources.SOQLQueryPage_SOQLQuery;
			UpdatePageTitle(Title);

            _queryResultLabel = new LayoutEditor
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                Text = "",
                IsReadOnly = true
            };
            // Assigned only after _queryResultLabel is built, because the setter writes to that
            // editor.
            ResultText = "";

            _queryEntry = new CustomRenderedControls.LUEditor(true)
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                BackgroundColor = Xamarin.Forms.Color.White,
                TextColor = Xamarin.Forms.Color.Black
            };

            LUButton queryButton = new LUButton
            {
                Text = global::Resources.AppResources.SqliteQueryPage_SqliteQueryPage_QUERY,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                TextColor = Setting.Instance.colorForLinks,
                BorderColor = Setting.Instance.colorForLinks,
                CornerRadius = Setting.Instance.buttonBorderRadius,
                BorderWidth = 1,
                BackgroundColor = Xamarin.Forms.Color.Transparent
            };

            // The handler itself awaits nothing; it passes an async lambda that runs query to
            // AcquireLock, with this page as the lock owner.
            EventHandler queryButton_Clicked = (s, e) =>
            {
                LockoutExtension.AcquireLock(this, async () =>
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

            // Removing before adding keeps exactly one subscription. The disposable registered
            // next detaches the handler again when the page runs its disposables.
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

            // The two buttons sit side by side above the query editor; the result scroller is
            // added under this whole block in MainLayout.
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

            _scrollView = new Xamarin.Forms.ScrollView
            {
                Content = _queryResultLabel,
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                IsClippedToBounds = true,
                Padding = new Xamarin.Forms.Thickness(10),
            };

            MainLayout.BackgroundColor = Setting.Instance.MainBackgroundColor;
            MainLayout.Children.Add(queryLayout);
            MainLayout.Children.Add(_scrollView);
        }

        /// <summary>
        /// Blank or whitespace input only clears the result and returns without touching the
        /// session.
        /// </summary>
        public async Task query(string queryString)
        {
            if (System.String.IsNullOrWhiteSpace(queryString))
            {
                ResultText = "";
                return;
            }

            // Login and the query run on a worker thread so the UI is not held while they
            // complete.
            await Task.Run(() =>
            {
				var sfSession = App.currentSession.SfSess;
                ErrorContainer error = new ErrorContainer();
                // login runs before every query. Only when it reports SF_RESULT_SUCCESS is
                // doSoqlQuery attempted, and result then holds the query's status instead of the
                // login's.
                var result = sfSession.login(error);
                string queryResult = "";
                var resp = new Garnovia.Response();
                if (result == SfResult_t.SF_RESULT_SUCCESS)
                {
                    result = sfSession.doSoqlQuery(error, queryString, resp);

                    if(result != SfResult_t.SF_RESULT_SUCCESS)
                    {
                        // Each failure branch names the step that failed and logs that same text.
                        // For example, a failed login starts the output with 'login returned '
                        // followed by the enum value.
                        queryResult += $"doSoqlQuery returned {result}";
                        log.Error(queryResult);
                    }                        
                }
                else
                {
                    queryResult += $"login returned {result}";
                    log.Error(queryResult);
                }

                // On any failure, the formatted error messages come before the body.
                if (result != SfResult_t.SF_RESULT_SUCCESS)
                {
                    queryResult += "\n";
                    queryResult += error.getFormattedMessages();
                    queryResult += "\n\n";
                }

                // resp.body is appended on success and failure alike, so after an error the page
                // shows the error lines followed by whatever the response holds.
                queryResult += resp.body;

                // The setter writes to a UI control, so the final text is posted to the main
                // thread. The awaited task can therefore finish before the text actually appears.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    ResultText = queryResult;
                });
            });
        }

        /// <summary>
        /// Resets both the shown result and the typed query, unlike a blank query, which leaves the
        /// editor's text alone.
        /// </summary>
        public void clear()
        {
            ResultText = "";
            _queryEntry.Text = "";
        }
    }
}
