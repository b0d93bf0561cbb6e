/*
 * Toolbar entry that turns a text glyph and an optional action into either a button or a tappable
 * label. The view is built lazily on the first read of View, using UseButton and the style
 * properties as they stand at that moment, so they must be set before then. Later Text changes are
 * pushed into the existing view. Tap handlers are attached when a Handler exists and are detached
 * again through disposal actions, and the item registers itself with its parent disposable.
 */
using System;

using Xamarin.Forms;

using xpulsar.Util;
using xpulsar.CustomRenderedControls;

namespace xpulsar
{
    public class ToolbarActionItem : LUDisposable, IDisposable
    {
        LabelTextFamily _text;

        public bool UseButton { get; set; }

        /// <summary>
        /// Taps are wired only if Handler is non-null when the view is first built; once wired,
        /// Button_Clicked calls whatever Handler holds at tap time.
        /// </summary>
        public Action Handler { get; set; }

        /// <summary>
        /// Setting Text before any view exists only stores it; setupActionView applies it when the
        /// view is created.
        /// </summary>
        public LabelTextFamily Text
        {
            get => _text;
            set
            {
                _text = value;

                if (_view != null)
                {
                    setupActionText();
                }
            }
        }

        View _view;
        public View View
        {
            get
            {
                // The first read builds the view from the current settings; later changes to
                // UseButton or the style properties do not rebuild it.
                if (_view == null)
                {
                    setupActionView();
                }
                return _view;
            }
            set
            {
                _view = value;
            }
        }

        public Color TextColor { get; set; }

        public double FontSize { get; set; }

        public FontAttributes FontAttributes { get; set; }

        public Color BackgroundColor { get; set; }

        public string AutomationId { get; set; }


        public LayoutOptions HorizontalOptions { get; set; }

        public LayoutOptions VerticalOptions { get; set; }


        public ToolbarActionItem(LUDisposable parentDisposable, LabelTextFamily text = null, View view = null, Action action = null)
        {

            // default values
            TextColor = Setting.Instance.NavigationTextColor(false);
            FontSize = Setting.Instance.toolbarIconSize;
            FontAttributes = FontAttributes.None;
            BackgroundColor = Color.Transparent;
            AutomationId = null;
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Center;

            Handler = action;

            // A non-null view passed in here replaces lazy creation. In that case the Text setter
            // runs setupActionText on that view, which must then be an LUButton or an LULabel.
            View = view;
            Text = text;

            parentDisposable.AddDisposable(this);
        }


#region implement LUDisposable

        public void Dispose()
        {
            this.Dispose(true);
        }

        public void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }

        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }
#endregion implement LUDisposable



        void setupActionView()
        {
            if (UseButton)
            {
                var button = new LUButton
                {
                    ParentDisposable = this,
                    FontSize = Text.Text.Length > 1 ? Setting.Instance.toolbarFontSize : Setting.Instance.toolbarIconSize,
                    FontAttributes = this.FontAttributes,
                    FontFamily = Text.FontFamily,
                    TextColor = this.TextColor,
                    BackgroundColor = this.BackgroundColor,
                    AutomationId = this.AutomationId,
                    HorizontalOptions = this.HorizontalOptions,
                    VerticalOptions = this.VerticalOptions
                };

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    button.Padding = Setting.Instance.toolbarButtonPaddingPhone;
                }

                if (Handler != null)
                {
                    // Removing before adding keeps exactly one subscription of Button_Clicked.
                    button.Clicked -= Button_Clicked;
                    button.Clicked += Button_Clicked;

                    // The disposal action unsubscribes and clears Handler, so a tap that arrives
                    // after disposal does nothing.
                    this.AddDisposable(() =>
                    {
                        button.Clicked -= Button_Clicked;

                        Handler = null;
                    });
                }

                _view = button;
            }
            else
            {
                // The label variant takes the FontSize property, has a fixed width of 60 and
                // centres its text; taps come from a gesture recognizer rather than a Clicked
                // event.
                var label = new LULabel
                {
                    FontSize = FontSize,
                    FontAttributes = this.FontAttributes,
                    FontFamily = Text.FontFamily,
                    TextColor = this.TextColor,
                    BackgroundColor = this.BackgroundColor,
                    AutomationId = this.AutomationId,
                    HorizontalOptions = this.HorizontalOptions,
                    VerticalOptions = this.VerticalOptions,
                    WidthRequest = 60,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                if (Handler != null)
                {
                    var tapG = new TapGestureRecognizer();
                    tapG.Tapped -= Button_Clicked;
                    tapG.Tapped += Button_Clicked;

                    this.AddDisposable(() =>
                    {
                        tapG.Tapped -= Button_Clicked;

                        Handler = null;
                    });

                    label.GestureRecognizers.Add(tapG);
                }
                _view = label;
            }


            setupActionText();
        }

        /// <summary>
        /// Shared by the button's Clicked event and the gesture's Tapped event; the null check
        /// covers a Handler cleared by disposal.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            if (Handler != null)
            {
                Handler();
            }
        }

        void setupActionText()
        {
            // The cast follows the actual type of the view, so a view supplied to the constructor
            // works whatever UseButton is set to later.
            if (_view is LUButton)
            {
                var button = _view as LUButton;
                // A null text is shown as an empty string.
                button.Text = _text.Text ?? "";
            }
            else
            {
                var label = _view as LULabel;
                label.Text = _text.Text ?? "";
            }
        }
    }
}
