/*
 * Shows a shaded, full-cover overlay holding a message label, a running spinner and an optional
 * progress bar on top of a parent layout, and removes it again. Visibility can be driven directly
 * through Show and Hide, or by setting the bindable ShowPopup, whose change notification routes to
 * the same methods. Show attaches the popup to the parent layout the first time, adapting the
 * attachment to RelativeLayout, Grid or any other layout, and Hide detaches it. Label and progress
 * updates are posted to the UI thread, so their effects appear after the setter or call returns.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;


namespace xpulsar
{
    public class LUActivityPopup : AbsoluteLayout
    {
        /// <summary>
        /// Two-way bindable flag; a change raises PropertyChanged with the name "ShowPopup", which
        /// OnPropChanged turns into Show or Hide.
        /// </summary>
        public static BindableProperty ShowPopupProperty =
            BindableProperty.Create("ShowPopup", typeof(bool), typeof(LUActivityPopup), false, BindingMode.TwoWay,
                null, null, null, null, null);

        private LULabel _activityLabel;
        private Layout<View> _parentLayout;

        private ProgressBar _progressBar;
        /// <summary>
        /// Created lazily on first access and cached, so the constructor and UpdateProgress share
        /// one bar; it starts hidden at 0.
        /// </summary>
        public ProgressBar Progress => _progressBar ?? (_progressBar = new ProgressBar
        {
            WidthRequest = 200, HeightRequest = 10, Progress = .0, IsVisible = false
        });

        /// <summary>
        /// Only written by the constructor, Show and Hide; nothing in this class reads it.
        /// </summary>
        public bool Hidden {get;set;}

        /// <summary>
        /// The getter joins title and subtitle, but the setter replaces only the title, so the
        /// subtitle is kept; with subtitle "Step 2", setting "Saving" reads back as "Saving\nStep
        /// 2".
        /// </summary>
        public string LabelText
        {
            get => GetLabelText();
            set
            {
                _titleMessage = value;
                SetupLabelText();
            }
        }

        public string TitleMessage
        {
            get => _titleMessage;
            set
            {
                _titleMessage = value;
                SetupLabelText();
            }
        }

        public string SubtitleMessage
        {
            get => _subtitleMessage;
            set
            {
                _subtitleMessage = value;
                SetupLabelText();
            }
        }

        private string _titleMessage = "";
        private string _subtitleMessage = "";

        private string GetLabelText()
        {
            // An empty subtitle still leaves the newline, so a title "Saving" gives "Saving\n".
            return _titleMessage + "\n" + _subtitleMessage;
        }

        private void SetupLabelText()
        {
            // The label text changes on the UI thread after the setter returns, not immediately.
            Device.BeginInvokeOnMainThread(() =>
            {
                _activityLabel.Text = GetLabelText();
            });
        }

        public LUActivityPopup(LUDisposable parentDisposable, Layout<View> parentLayout)
        {
            // Makes the bounds this popup gets inside an AbsoluteLayout parent proportional, so
            // Show's (0,0,1,1) means the whole parent and Hide's zeros mean nothing.
            SetLayoutFlags(this, AbsoluteLayoutFlags.All);

            var shadedLayout = new BoxView
            {
                Opacity = 0.7,
                BackgroundColor = Color.Black
            };

            var spinner = new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = true,
                Color = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            _activityLabel = new LULabel
            {
                AutomationId = "Label_ActivityPopup",
                Text = "",
                TextColor = Color.White,
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // Fixes the text width at half of App.ScreenWidth so long messages wrap instead of
            // stretching the stack.
            var labelContainer = new ContentView
            {
                Content = _activityLabel,
                WidthRequest = App.ScreenWidth / 2
            };

            var spinnerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50
            };
            spinnerStack.Children.Add(labelContainer);
            spinnerStack.Children.Add(spinner);
            spinnerStack.Children.Add(Progress);

            // Proportional size 1.1 by 1.1 makes the dark shade 10% larger than the popup on each
            // axis, so the screen edges stay covered.
            Children.Add(shadedLayout, new Rectangle(0, 0, 1.1, 1.1),
                AbsoluteLayoutFlags.All);
            // Centred at 0.5, 0.5 with its natural size.
            Children.Add(spinnerStack, new Rectangle(0.5, 0.5, AutoSize, AutoSize),
                AbsoluteLayoutFlags.PositionProportional);

            this.PropertyChanged += OnPropChanged;
            // The handler is detached when the owning disposable is disposed, so the popup stops
            // reacting to ShowPopup after that.
            parentDisposable.AddDisposable(() => { this.PropertyChanged -= OnPropChanged; });

            _parentLayout = parentLayout;

            Hidden = true;
        }

        public async Task UpdateProgress(double pctProgress)
        {
            await Hlp.MainThreadActionAsync(async () =>
            {
                // The bar shows only for values strictly between 0 and 1: 0.4 shows it, while 0
                // and 1.0 hide it. The 250 ms linear animation still runs either way.
                Progress.IsVisible = pctProgress > 0 && pctProgress < 1;
                await Progress.ProgressTo(pctProgress, 250, Easing.Linear);
            });
        }

        /// <summary>
        /// Show and Hide return tasks that are not awaited here, so the handler returns before the
        /// popup changes.
        /// </summary>
        public void OnPropChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShowPopup")
            {
                if (ShowPopup)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        private void AddToParent()
        {

            if (_parentLayout is RelativeLayout)
            {
                var parent = _parentLayout as RelativeLayout;
                // Pins the overlay to the parent's origin and ties its width and height to the
                // parent's, so it keeps covering it on resize.
                var xConstraint = Constraint.Constant(0);
                var yConstraint = Constraint.Constant(0);
                var widthConstraint = Constraint.RelativeToParent(parent => parent.Width);
                var heightConstraint = Constraint.RelativeToParent(parent => parent.Height);
                parent.Children.Add(this, xConstraint, yConstraint, widthConstraint, heightConstraint);
            }
            else if (_parentLayout is Grid)
            {
                var grid = _parentLayout as Grid;
                Grid.SetRow(this, 0);
                // Spans every row and column so the overlay covers the whole grid; Math.Max keeps
                // the span at least 1 when no definitions exist, e.g. 0 rows gives span 1 and 3
                // rows gives 3.
                Grid.SetRowSpan(this, Math.Max(1, grid.RowDefinitions.Count));
                Grid.SetColumn(this, 0);
                Grid.SetColumnSpan(this, Math.Max(1, grid.ColumnDefinitions.Count));
                _parentLayout.Children.Add(this);

            }
            else
            {
                _parentLayout.Children.Add(this);
            }
        }

        public Task Show()
        {
            return Hlp.MainThreadActionAsync(() =>
            {
                Hidden = false;
                
                // Adding only when detached stops a second Show from inserting the same view into
                // the parent twice.
                if (Parent == null)
                {
                    AddToParent();
                }
                
                AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            });
        }

        public Task Show(string initialText)
        {
            return Hlp.MainThreadActionAsync(() =>
            {
                Hidden = false;

                if (Parent == null)
                {
                    AddToParent();
                }

                // Sets only the title part, as LabelText's setter does.
                LabelText = initialText;
                AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            });
        }

        public Task Hide()
        {
            return Hlp.MainThreadActionAsync(() =>
            {
                Hidden = true;

                // Clears only the title; a subtitle set earlier appears again on the next Show.
                LabelText = "";
                AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 0, 0));
                _parentLayout.Children.Remove(this);
            });
        }

        public bool ShowPopup
        {
            get { return (bool) GetValue(ShowPopupProperty); }
            set { SetValue(ShowPopupProperty, value); }
        }

        /// <summary>
        /// Closes the popup by clearing ShowPopup, which goes through OnPropChanged to Hide.
        /// </summary>
        public void OnShadedTapped(object sender, EventArgs e)
        {
            SetValue(ShowPopupProperty, false);
        }
    }
}
