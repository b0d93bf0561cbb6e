/*
 * Overlay bar that shows sync progress in a two-by-two grid, with a pass label and a status line
 * on the top row and a spinner and a progress bar below. The constructor builds the grid and
 * places each control in its cell. Callers then drive everything through UpdateProgress, which
 * sets visibility, pass number, status text, bar fraction and spinner state in one call. The view
 * starts hidden until an update makes it visible.
 */
using System;

using Xamarin.Forms;

using xpulsar.CustomRenderedControls;

namespace xpulsar
{
    public class SyncProgressView : ContentView
    {
        private Grid _mainGridLayout;
        private LULabel _passLabel;
        private LULabel _statusLabel;
        private LUActivityIndicator _activityIndicator;
        private ProgressBar _progressBar;

        public SyncProgressView()
        {
            BackgroundColor = Color.Transparent;
            IsVisible = false;

            // Column 0 is fixed at 80 units for the pass label and the spinner, and column 1 takes
            // the remaining width for the status text and the bar.
            _mainGridLayout = new Grid
            {
                Padding = new Thickness(20, 0, 20, 0),
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 10,
                RowSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(80, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) }
                }
            };


            Content = _mainGridLayout;

            CreatePassLabel();
            CreateStatusLineLabel();
            CreateActivityIndicator();
            CreateProgressBar();
        }


        void CreatePassLabel()
        {
            // The text starts transparent, so nothing shows until UpdatePassLabel receives a pass
            // number of 1 or more.
            _passLabel = new LULabel
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.Transparent,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            _mainGridLayout.Children.Add(_passLabel, 0, 0);
        }


        void UpdatePassLabel(int passNumber)
        {
            // Pass numbers below 1 keep placeholder text but paint it transparent, which hides the
            // label without removing it from the grid.
            if (passNumber < 1)
            {
                _passLabel.Text = $"Pass X";
                _passLabel.TextColor = Color.Transparent;
                return;
            }

            // The pass number is formatted into a localized resource string and shown in white.
            _passLabel.Text = string.Format(global::Resources.AppResources.SyncProgressView_UpdatePassLabel_Pass__0_, passNumber);
            _passLabel.TextColor = Color.White;
        }


        void CreateStatusLineLabel()
        {
            _statusLabel = new LULabel
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center
            };
            _mainGridLayout.Children.Add(_statusLabel, 1, 0);
        }


        void CreateActivityIndicator()
        {
            _activityIndicator = new LUActivityIndicator
            {
                Color = Color.White,
                IsRunning = true,
                IsVisible = true
            };
            _mainGridLayout.Children.Add(_activityIndicator, 0, 1);
        }


        void CreateProgressBar()
        {
            _progressBar = new ProgressBar
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 10,
                AutomationId = "Popup_SyncProgress"
            };
            _mainGridLayout.Children.Add(_progressBar, 1, 1);
        }


        /// <summary>
        /// pct is a percentage, while the progress bar takes a fraction from 0 to 1.
        /// </summary>
        public void UpdateProgress(bool visible, int pass, string statusLine, double pct)
        {
            IsVisible = visible;
            UpdatePassLabel(pass);
            _statusLabel.Text = statusLine;

            // Zero or negative percentages show an empty bar; for example, pct 45 becomes 0.45.
            var progressBarValue = 0.0;
            if (pct > 0)
            {
                progressBarValue = pct / 100.0;
            }

            _progressBar.Progress = progressBarValue;

            // The spinner animates only while the view is shown.
            _activityIndicator.IsRunning = visible;
        }

    }
}
