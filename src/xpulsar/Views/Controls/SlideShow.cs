/*
 * Shows a set of images one at a time in a fixed-size frame, fading between them, with a row of
 * tappable bullets on a black 32-unit strip along the bottom. Images are collected with AddImage
 * and the view is built by Init, so every AddImage call must come before Init. A 3-second timer
 * moves to the next image on the UI thread, and tapping the image also moves forward by one.
 * Tapping a bullet jumps straight to that image and stops the timer for good. Moving past the last
 * image wraps back to the first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class SlideShow : Frame
    {
        private List<Image> _images;
        /// <summary>
        /// Bullet width and height in units, also used to compute the width of the bullet bar.
        /// </summary>
        private int _bulletSize = 12;
        private Frame _imgFrame;
        private StackLayout _bulletBar;
        /// <summary>
        /// Index of the image shown now; it also selects which bullet is reset to grey on the next
        /// change.
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// Holds the auto-advance timer; its t field is set to null once a bullet tap stops the
        /// timer.
        /// </summary>
        private Models.TimerStateModel _ts;

        public SlideShow(int width = 400, int heigth = 380)
        {
            this.HorizontalOptions = LayoutOptions.Center;
            this.WidthRequest = width;
            this.HeightRequest = heigth;
            _images = new List<Image>();
            this.Padding = new Thickness(0, 0, 0, 0);
        }

        public void Init()
        {
            // With no images, nothing is built and no timer is started.
            if (_images.Count > 0)
            {
                RelativeLayout rl = new RelativeLayout();

                BoxView boxView = new BoxView { BackgroundColor = Color.Transparent };  // Screen for Tap gesture recognizer to Cycle images
                BoxView bulletBarBg = new BoxView { BackgroundColor = Color.Black };

                _imgFrame = new Frame { Padding = new Thickness(0, 0, 0, 0) };
                _bulletBar = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 20, VerticalOptions = LayoutOptions.Center };

                // Starts at -20 so there are only n-1 gaps: 3 bullets give -20 + 3×32 = 76, which
                // is 3×12 plus 2 gaps of 20.
                int barWidth = -20;
                for (int i = 0; i < _images.Count; i++)
                {
                    _bulletBar.Children.Add(getBullet(i));
                    barWidth += 20 + _bulletSize;
                }

                // The image frame and the tap screen share the area above the 32-unit strip; the
                // screen is added later, so it lies on top and gets the taps.
                rl.Children.Add(_imgFrame, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => parent.Width), Constraint.RelativeToParent((parent) => parent.Height - 32));
                rl.Children.Add(boxView, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => parent.Width), Constraint.RelativeToParent((parent) => parent.Height - 32));
                rl.Children.Add(bulletBarBg, Constraint.Constant(0), Constraint.RelativeToParent((parent) => parent.Height - 32), Constraint.RelativeToParent((parent) => parent.Width), Constraint.Constant(32));
                // Centers the bar: for 76 units in a 400-wide view, x = 200 - 38 = 162.
                rl.Children.Add(_bulletBar, Constraint.RelativeToParent((parent) => parent.Width / 2 - barWidth / 2), Constraint.RelativeToParent((parent) => parent.Height - 32), null, Constraint.Constant(32));

                boxView.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        showImage(_currentIndex + 1);
                    })
                });

                // Calling Init again disposes the previous timer before a new one is created.
                _ts?.t?.Dispose();
                _ts = new Models.TimerStateModel();
                var autoEvent = new TimerCallback(InvokeShowImage);
                // First tick after 3000 ms and then every 3000 ms; the callback runs on a
                // thread-pool thread.
                _ts.t = new Timer(autoEvent, _ts, 3000, 3000);

                showImage(0);

                Content = rl;
            }
        }

        private cSlideShowBullet getBullet(int index)
        {
            cSlideShowBullet bullet = new cSlideShowBullet()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("444444"),
                HeightRequest = _bulletSize,
                WidthRequest = _bulletSize,
                Index = index
            };

            bullet.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    showImage(bullet.Index);
                    // A bullet tap stops automatic cycling; only the image tap screen advances
                    // after that.
                    if (_ts.t != null)
                    {
                        _ts.t.Dispose();
                        _ts.t = null;
                    }
                })
            });

            return bullet;
        }

        public void AddImage(Image img)
        {
            img.Aspect = Aspect.AspectFit;
            img.HorizontalOptions = LayoutOptions.FillAndExpand;
            img.VerticalOptions = LayoutOptions.FillAndExpand;
            _images.Add(img);
        }

        private async void showImage(int index)
        {
            // Only the top end is wrapped: with 3 images, index 3 becomes 0.
            if (index > _images.Count - 1)
            {
                index = 0;
            }

            // The bullets change colour at once, but _currentIndex is updated only after both 250
            // ms fades have finished.
            _bulletBar.Children[_currentIndex].BackgroundColor = Color.FromHex("444444");
            _bulletBar.Children[index].BackgroundColor = Color.White;

            await _imgFrame.FadeTo(0, 250);
            _imgFrame.Content = _images[index];
            await _imgFrame.FadeTo(1, 250);
            _currentIndex = index;
        }

        private void InvokeShowImage(object state)
        {
            // Timer ticks are sent to the main thread because showImage changes views.
            Device.BeginInvokeOnMainThread(() =>
            {
                showImage(_currentIndex + 1);
            });
        }
    }
}
