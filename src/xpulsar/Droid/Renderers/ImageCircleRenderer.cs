/*
 * Clips an image's drawing to a centred circle that is first filled with the element's FillColor,
 * and falls back to plain drawing if any step throws. On Android releases older than JellyBeanMr2
 * it also switches the view to a software layer when it is first attached to an element.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar.Droid.Renderers
{
    public class ImageCircleRenderer : ImageRenderer
    {
        public ImageCircleRenderer(Context context) : base(context)
        {
        }
        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            try
            {
                // The radius is half the shorter side, using integer division. For a 200x120 view
                // the circle has radius 60, is centred at (100, 60) and touches the top and bottom
                // edges.
                var min = Math.Min(Width, Height) / 2;
                float borderWidth = 0;

                // borderWidth is zero, so this leaves the radius unchanged.
                min -= (int)(borderWidth / 2);

                var path = new Path();

                path.AddCircle(Width / 2, Height / 2, min, Path.Direction.Ccw);

                // Saving before the clip lets the later Restore remove it, so the base child is
                // drawn only inside the circle, on top of the fill.
                canvas.Save();
                canvas.ClipPath(path);

                var paint = new Paint
                {
                    AntiAlias = true
                };

                paint.SetStyle(Paint.Style.Fill);
                // The cast needs Element to be an ImageCircle; any other type throws and leads to
                // the unclipped fallback.
                paint.Color = ((ImageCircle)Element).FillColor.ToAndroid();
                canvas.DrawPath(path, paint);
                paint.Dispose();

                var result = base.DrawChild(canvas, child, drawingTime);

                canvas.Restore();

                path.Dispose();

                return result;
            }
                catch (Exception ex)
            {
                Console.WriteLine("Unable to create circle image: " + ex);
            }

            return base.DrawChild(canvas, child, drawingTime);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            // Runs only for a first attachment on releases below JellyBeanMr2; replacing an
            // element or running a newer release keeps the default layer type.
            if (e.OldElement != null || Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr2)
                return;

            SetLayerType(Android.Views.LayerType.Software, null);
        }

    }
}
