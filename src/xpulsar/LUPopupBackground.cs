/*
 * Supplies a lightly shaded, tappable backdrop that covers an AbsoluteLayout parent while it is
 * shown. A tap runs the supplied action unless the backdrop was shown as modal. Show attaches it
 * at once, while Hide posts the detach to the UI thread. A Show that comes in before that posted
 * action runs keeps the backdrop in place.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    public class LUPopupBackground : AbsoluteLayout
    {
        public static BindableProperty ShowPopupProperty =
            BindableProperty.Create("ShowPopup", typeof(bool), typeof(LUActivityPopup), false, BindingMode.TwoWay,
                null, null, null, null, null);
        
        private AbsoluteLayout _parentLayout;
        /// <summary>
        /// True while shown modally; it suppresses both the tap action and OnShadedTapped.
        /// </summary>
        private bool _isModal;
        /// <summary>
        /// Lets the deferred removal in Hide tell whether Show was called again in the meantime.
        /// </summary>
        private bool _isShown;
        private BoxView _backgroundView;

        public LUPopupBackground(LUDisposable parentDisposable, AbsoluteLayout parentLayout, Action tapAction)
        {
            _isModal = false;
            
            SetLayoutFlags(this, AbsoluteLayoutFlags.All);

            _backgroundView = new BoxView
            {
                Opacity = 0.1,
                BackgroundColor = Color.Black
            };

            Children.Add(_backgroundView, new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All);

            this.PropertyChanged += OnPropChanged;

            _parentLayout = parentLayout;

            var tapG = new TapGestureRecognizer();
            // Checks _isModal at tap time, so a later Show with a different mode applies to the
            // same recognizer.
            var tapG_Tapped = new EventHandler((s, e) => { if (!_isModal) tapAction(); });
            tapG.Tapped += tapG_Tapped;
            GestureRecognizers.Add(tapG);
            
            parentDisposable.AddDisposable(() =>
            {
                this.PropertyChanged -= OnPropChanged;
                tapG.Tapped -= tapG_Tapped;
            });
        }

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

        /// <summary>
        /// Runs on the calling thread; modal backdrops are darker, at 0.3 opacity rather than 0.1.
        /// </summary>
        public void Show(bool isModal = false)
        {
            _isModal = isModal;
            _isShown = true;

            _backgroundView.Opacity = _isModal ? 0.3 : 0.1;

            if (Parent == null)
            {
                _parentLayout.Children.Add(this);
            }
            
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
        }

        public void Hide()
        {
            _isShown = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                // Hide followed by Show before this runs sets _isShown back to true, so the
                // pending removal is skipped and the backdrop stays.
                if (_isShown) return;
                AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 0, 0));
                _parentLayout.Children.Remove(this);
            });
        }

        public bool ShowPopup
        {
            get { return (bool)GetValue(ShowPopupProperty); }
            set { SetValue(ShowPopupProperty, value); }
        }

        public void OnShadedTapped(object sender, EventArgs e)
        {
            if (!_isModal)
            {
                SetValue(ShowPopupProperty, false);
            }
        }
    }
}
