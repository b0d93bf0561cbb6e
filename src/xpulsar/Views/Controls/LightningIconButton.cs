/*
 * Shows an icon with optional text as one horizontal row and raises a single Clicked event when
 * either part is tapped. Setting LightningIcon, Text or IconFirst calls SetupUI, which builds a
 * new label and two new buttons, hooks their click and tap events to the shared handler, and
 * replaces the row's children. The constructor builds the row once and then registers the control
 * with its parent disposable.
 */
using System;
using xpulsar.CustomRenderedControls;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class LightningIconButton : StackLayout, LUDisposable
    {
        private LightningBaseIcon _icon;
        public LightningBaseIcon LightningIcon
        {
            get => _icon;
            set
            {
                _icon = value;
                SetupUI();
            }
        }

        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                SetupUI();
            }
        }

        private bool _iconFirst;
        public bool IconFirst
        {
            get => _iconFirst;
            set
            {
                _iconFirst = value;
                SetupUI();
            }
        }

        /// <summary>
        /// Each SetupUI call replaces these with new instances, so colors, fonts or ids set earlier
        /// are not carried over to the rebuilt parts.
        /// </summary>
        public LUButton TextButton { get; private set; }
        public LUButton IconButton { get; private set; }
        public LULabel IconLabel { get; private set; }

        /// <summary>
        /// The fields are assigned directly instead of through the properties, so SetupUI runs once
        /// here rather than once per value.
        /// </summary>
        public LightningIconButton(LUDisposable parentDisposable, LightningBaseIcon icon, string text, bool iconFirst = true)
        {
            _icon = icon;
            _text = text;
            _iconFirst = iconFirst;
            SetupUI();
            parentDisposable.AddDisposable(this);
        }

        public event EventHandler Clicked;

        /// <summary>
        /// TextColor also sets the icon label, so to give the icon its own color, set IconColor
        /// after TextColor.
        /// </summary>
        public Color TextColor { get { return TextButton.TextColor; } set { TextButton.TextColor = value; IconButton.TextColor = value; IconLabel.TextColor = value; } }
        public Color IconColor { get { return IconLabel.TextColor; } set { IconLabel.TextColor = value; } }
        public Color BackgroundColor { get { return TextButton.BackgroundColor; } set { TextButton.BackgroundColor = value; IconButton.BackgroundColor = value; IconLabel.BackgroundColor = value; } }
        public double FontSize { get { return TextButton.FontSize; } set { TextButton.FontSize = value; IconButton.FontSize = value; IconLabel.FontSize = value; } }
        /// <summary>
        /// Unlike FontSize, FontFamily and AutomationId are not applied to IconLabel.
        /// </summary>
        public string FontFamily { get { return TextButton.FontFamily; } set { TextButton.FontFamily = value; IconButton.FontFamily = value; } }

        public string AutomationId { get { return TextButton.AutomationId; } set { TextButton.AutomationId = value; IconButton.AutomationId = value; } }

        #region LUDisposable
        public void Dispose()
        {
            this.Dispose(true);
        }
        public void ManagedDispose() { }
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion

        #region Internal
        private void SetupUI()
        {
            this.Orientation = StackOrientation.Horizontal;
            this.Spacing = 0;

            IconLabel = new LULabel(LightningIcon) { VerticalOptions = LayoutOptions.Center, Margin = 0 };
            // The leading space keeps the text apart from the icon label, because Spacing is 0.
            TextButton = new LUButton() { ParentDisposable = this, Text = " " + Text, Padding = 0, Margin = 0 };
            IconButton = new LUButton(LightningIcon) { ParentDisposable = this, Padding = 0, Margin = 0 };

            // Removing before adding stops the handler from being attached twice.
            TextButton.Clicked -= IconButton_Clicked;
            TextButton.Clicked += IconButton_Clicked;
            IconButton.Clicked -= IconButton_Clicked;
            IconButton.Clicked += IconButton_Clicked;

            var tapG = new TapGestureRecognizer();
            tapG.Tapped -= IconButton_Clicked;
            tapG.Tapped += IconButton_Clicked;
            IconLabel.GestureRecognizers.Add(tapG);

            // Each rebuild adds another cleanup action. It reads TextButton and IconButton when it
            // runs, so it unhooks the current buttons and the tap recognizer captured here.
            this.AddDisposable(() =>
            {
                TextButton.Clicked -= IconButton_Clicked;
                IconButton.Clicked -= IconButton_Clicked;
                tapG.Tapped -= IconButton_Clicked;
            });

            // Clearing first stops a rebuild from adding the new parts next to the old ones.
            this.Children.Clear();
            // Text "" shows only the icon button. Text "Go" with IconFirst true shows the icon
            // label and then " Go".
            if (string.IsNullOrEmpty(Text))
            {
                this.Children.Add(IconButton);
            }
            else
            {
                if (IconFirst)
                {
                    this.Children.Add(IconLabel);
                    this.Children.Add(TextButton);
                }
                else
                {
                    this.Children.Add(TextButton);
                    this.Children.Add(IconLabel);
                }
            }
        }

        /// <summary>
        /// The sender passed on is the tapped button or recognizer, not this control.
        /// </summary>
        private void IconButton_Clicked(object sender, EventArgs e)
        {
            Clicked?.Invoke(sender, e);
        }
        #endregion
    }
}
