/*
 * Android image service registered with the Xamarin.Forms dependency service. It reads image
 * dimensions without decoding pixels, rescales encoded byte arrays to JPEG, and renders a view
 * onto a bitmap to write it as JPEG or PNG. Both capture methods share CreateBitmapFromView, which
 * returns null for a view without size, so nothing is written to the stream then.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Xamarin.Forms;


[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.ImageService))]
namespace xpulsar.Droid
{
    class ImageService : IImageService
    {
        public async Task<Size> GetImageBounds(string imagePath)
        {
            // With InJustDecodeBounds set, DecodeFile allocates no pixels and returns null. Only
            // OutWidth and OutHeight are filled, so the return value is ignored.
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            await Task.Run(() => BitmapFactory.DecodeFile(imagePath, options));

            return new Size(options.OutWidth, options.OutHeight);

        }

        public Task<byte[]> ResizeImage(byte[] imageData, float width, float height)
        {
            // Stays null when the input is null, cannot be decoded, or cannot be scaled, so
            // callers get a null array rather than an exception.
            byte[] resizedImage = null;

            if (imageData != null)
            {
                var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

                if (originalImage != null)
                {
                    // Sizes are truncated to int, so 99.9 becomes 99. The aspect ratio is not kept
                    // and filtering is off.
                    var resizedBitmap = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);

                    if (resizedBitmap != null)
                    {
                        using (var stream = new MemoryStream())
                        {
                            resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                            resizedImage = stream.ToArray();
                        }
                    }
                }
            }

            return Task.FromResult(resizedImage);
        }

        public async Task CaptureJpegImageStreamFromView(Android.Views.View element, Stream stream)
        {
            Bitmap bitmap = CreateBitmapFromView(element);
            if (bitmap != null)
                await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 97, stream);
        }

        public async Task CapturePngImageStreamFromView(Android.Views.View element, Stream stream)
        {
            Bitmap bitmap = CreateBitmapFromView(element);
            if (bitmap != null)
                await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 97, stream);
        }

        private Bitmap CreateBitmapFromView(Android.Views.View element)
        {
            var height = element.Height;
            var width = element.Width;

            // A view that has not been measured has zero size, and CreateBitmap rejects
            // non-positive dimensions.
            if (height <= 0 || width <= 0)
            {
                log.Error($"Could not create Bitmap from dimensionless view! (width: {width} height: {height})");
                return null;
            }

            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);

            var canvas = new Canvas(bitmap);

            // Lays the view out at the origin at its current size before drawing it onto the
            // bitmap's canvas.
            element.Layout(0, 0, width, height);
            element.Draw(canvas);

            return bitmap;
        }
    }
}
