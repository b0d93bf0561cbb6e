/*
 * Wraps a button so that its own Clicked event fires only through a debounce lock: the base
 * button's click is handled internally and forwarded through AcquireLockDebounce. Assigning an
 * icon writes the icon's string and font family into the base text. While an icon is set, the
 * public Text setter is ignored. A parent LUDisposable is expected before any click. It receives a
 * cleanup action that detaches the internal click handler and clears the parent. Padding is kept
 * in a field of this class and records that it was set.
 */
using System;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    public class LUButton : Button, ILockout
    {
        public LUButton() : this(null) { }

        /// <summary>
        /// Subscribers through an LUButton reference get the debounced event. Subscribers through a
        /// Button reference get the base event.
        /// </summary>
        public event EventHandler Clicked;

        private LightningBaseIcon _lightningIcon;
        private Thickness _padding;

        private LUDisposable _parentDisposable;

        /// <summary>
        /// With no icon, the regular font is used. With an icon, its string, font family and the
        /// toolbar icon size apply. Padding = 32 goes through the shadowed setter, so PaddingSet is
        /// true after every construction.
        /// </summary>
        public LUButton(LightningBaseIcon icon)
        {
            DebounceMillis = 500;

            this.BorderWidth = 0;
            this.BorderColor = Color.Transparent;

            if (icon == null)
            {
                FontFamily = Setting.Instance.FontFamilyRegular;
            }
            else
            {
                LightningIcon = icon;
                this.UnderlyingText = icon.ToString();
                FontFamily = icon.FontFamily;
                FontSize = Setting.Instance.toolbarIconSize;
            }
            Padding = 32;

            base.Clicked += LUButton_Clicked;
        }

        private void LUButton_Clicked(object sender, EventArgs e)
        {
            // Asserts that a parent LUDisposable was assigned before the click.
            ErrorUtil.LUAssert(_parentDisposable != null, "Pages containing LUButton will leak!");
            // The callback raises this class's Clicked, timed by DebounceMillis.
            this.AcquireLockDebounce(DebounceMillis, () => {
                Clicked?.Invoke(sender, e);
            });
        }

        public LUDisposable ParentDisposable
        {
            set
            {
                // Only assigning a non-null value is checked against an existing parent, so the
                // cleanup action can reset the property to null.
                if (value != null)
                {
                    ErrorUtil.LUAssert(_parentDisposable == null, "LUDisposable already hooked up!");
                }
                _parentDisposable = value;
                if (_parentDisposable != null)
                {
                    // Removing before adding keeps exactly one subscription. The constructor
                    // already added one, and an earlier cleanup may have removed it.
                    base.Clicked -= LUButton_Clicked;
                    base.Clicked += LUButton_Clicked;
                    _parentDisposable.AddDisposable(() => {
                        base.Clicked -= LUButton_Clicked;
                        this.ParentDisposable = null;
                    });

                    // Subclasses run their hook after the cleanup action is registered.
                    OnLUDisposableHooked(_parentDisposable);
                }
            }
        }

        protected virtual void OnLUDisposableHooked(LUDisposable parentDisposable)
        {

        }

        #region HorizontalTextAlignment

        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(LUButton), TextAlignment.Center);

        public TextAlignment HorizontalTextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalTextAlignmentProperty, value);
            }
        }
        #endregion

        #region Icon

        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            propertyName: "Icon",
            returnType: typeof(LightningBaseIcon),
            declaringType: typeof(LUButton),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var control = bindable as LUButton;
                var icon = newValue as LightningBaseIcon;
                // Setting LightningIcon already updates the text and font. Setting LightningIcon
                // directly does not update Icon.
                control.LightningIcon = icon;
                control.UnderlyingText = icon?.ToString();
                if (icon != null)
                    control.FontFamily = icon.FontFamily;
            });

        public LightningBaseIcon Icon
        {
            get
            {
                return (LightningBaseIcon)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }
        #endregion Icon

        #region Text
        public LightningBaseIcon LightningIcon
        {
            get
            {
                return _lightningIcon;
            }
            set
            {
                _lightningIcon = value;
                this.UnderlyingText = _lightningIcon?.ToString();
                if (_lightningIcon != null)
                    this.FontFamily = _lightningIcon.FontFamily;
            }
        }

        /// <summary>
        /// The setter does nothing while LightningIcon is non-null. For example, with an icon set,
        /// Text = "OK" leaves the icon glyph shown.
        /// </summary>
        new public string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (LightningIcon == null)
                    base.Text = value;
            }
        }

        /// <summary>
        /// Write-only. Bypasses the icon check, so the icon code can replace the base text.
        /// </summary>
        public string UnderlyingText
        {
            set
            {
                base.Text = value;
            }
        }
        #endregion Text

        #region Padding
        public bool PaddingSet { get; private set; }
        /// <summary>
        /// Hides Button.Padding, so the value is stored here and the base padding stays unchanged.
        /// The PropertyChanged notice uses the name "Padding".
        /// </summary>
        new public Thickness Padding
        {
            get
            {
                return _padding;
            }
            set
            {
                PaddingSet = true;
                _padding = value;
                OnPropertyChanged(nameof(Padding));
            }
        }
        #endregion Padding

        public int Pressed { get; set; }

        public int Released { get; set; }

        public int Command { get; set; }

        /// <summary>
        /// Delay passed to AcquireLockDebounce, 500 by default.
        /// </summary>
        public int DebounceMillis { get; set; }

        public bool AndroidShrinkWrapHorizontal { get; set; }

        public bool AndroidShrinkWrapVertical { get; set; }
    }
}
