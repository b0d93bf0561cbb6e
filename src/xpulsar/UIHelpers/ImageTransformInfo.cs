using System;

namespace xpulsar.UIHelpers
{
    /// <summary>
    /// This class determines the optimal crop transformation to make the image
    /// occupy the available space while keeping the aspect ratio same and center the image
    /// </summary>
    internal class ImageTransformInfo
    {
        public string imagePath;

        public double availableWidth;
        public double availableHeight;

        public double initialImageWidth;
        public double initialImageHeight;

        public double xOffset;
        public double yOffset;

        public uint finalWidth;
        public uint finalHeight;

        public uint cropX;
        public uint cropY;

        /// <summary>
        /// Height comes before width in this constructor.
        /// </summary>
        public ImageTransformInfo(string imagePath, double availableHeight, double availableWidth)
        {
            this.imagePath = imagePath;
            this.availableHeight = availableHeight;
            this.availableWidth = availableWidth;
        }

        public void UpdateTransform(double imageWidth, double imageHeight)
        {
            initialImageWidth = imageWidth;
            initialImageHeight = imageHeight;
            // The available space is capped at the image size, so an image smaller than the space
            // is never enlarged and ends up in centerTheImage.
            availableWidth = Math.Min(initialImageWidth, availableWidth);
            availableHeight = Math.Min(initialImageHeight, availableHeight);

            cropX = cropY = 0;
            transform();
        }

        public bool needsCrop()
        {
            return cropX != 0 || cropY != 0;
        }

        private void transform()
        {
            var widthDiff = initialImageWidth - availableWidth;
            var heightDiff = initialImageHeight - availableHeight;
            // For example, an 800x600 image in 400x500 space gives diffs of 400 and 100. Height
            // has the smaller diff, so the height stays at 500 and the width scales to
            // ceil(800*500/600)=667.
            var needsCrop = widthDiff > 0 || heightDiff > 0;
            if (needsCrop)
            {
                // Whichever side has the smaller relative overshoot is fitted exactly, and the other side
                // is scaled by the same ratio, so it may end up larger than the space.
                var widthDiffIsSmaller = widthDiff * initialImageHeight < heightDiff * initialImageWidth;
                cropImageToClosestDimension(widthDiffIsSmaller);
            }
            else
            {
                centerTheImage();
            }
        }

        /// <summary>
        /// Called when the image should be displayed as is.
        /// </summary>
        private void centerTheImage()
        {
            cropX = cropY = 0;
            xOffset = yOffset = 0;
            finalHeight = (uint)availableHeight;
            finalWidth = (uint)availableWidth;
        }

        private void cropImageToClosestDimension(bool widthDiffIsSmaller)
        {
            var imageSideA = widthDiffIsSmaller ? initialImageWidth : initialImageHeight;
            var availableSpaceSideA = widthDiffIsSmaller ? availableWidth : availableHeight;

            var newImageSideB = newSideB(widthDiffIsSmaller, imageSideA);

            finalWidth = widthDiffIsSmaller ? (uint)availableSpaceSideA : (uint)newImageSideB;
            finalHeight = widthDiffIsSmaller ? (uint)newImageSideB : (uint)availableSpaceSideA;
            xOffset = yOffset = 0;

            if(widthDiffIsSmaller)
            {
                // The ratio is only tested against zero, so the offset is all-or-nothing. Calling
                // heightRatio also sets cropY as a side effect.
                yOffset = heightRatio() != 0 ? 100 : 0;
            }
            else
            {
                xOffset = widthRatio() != 0 ? 100 : 0;
            }
        }

        private double heightRatio()
        {
            // Continuing the example with the sides swapped (width kept): when finalHeight is 667
            // and availableHeight is 500, cropY becomes 167 hidden pixels.
            cropY = (uint)(finalHeight > availableHeight ? finalHeight - availableHeight : 0);    // how many pixels are not visible

            var imageHeightToFillWidth = availableHeight * initialImageWidth / availableWidth; // how high image would be if widened to fit

            var yHidden = imageHeightToFillWidth - availableHeight; // how much will be cut by clip

            var percentHidden = yHidden / imageHeightToFillWidth;
            return percentHidden;
        }


        private double widthRatio()
        {
            cropX = (uint)(finalWidth > availableWidth ? finalWidth - availableWidth : 0);    // how many pixels are not visible

            var imageWidthToFillHeight = availableWidth * initialImageHeight / availableHeight; // how wide image would be if heightened to fit
            var xHidden = imageWidthToFillHeight - availableWidth; // how much will be cut by clip

            var percentHidden = xHidden / imageWidthToFillHeight;
            return percentHidden;
        }

        /// <summary>
        /// Maintains the aspect ratio if the diff in either dimension needs to be adjusted.
        /// Assume that if widthDiffIsSmaller, user wants to keep the width and fit a new height;
        /// if !widthDiffIsSmaller, user wants to keep the height and fit a new width.
        /// </summary>
        private double newSideB(bool widthDiffIsSmaller, double imageSideA)
        {
            var availableSideA = widthDiffIsSmaller ? availableWidth : availableHeight;
            var ratio = availableSideA / imageSideA;
            var imageSideB = widthDiffIsSmaller ? initialImageHeight : initialImageWidth;
            // Math.Min keeps the scaled side from going above its original size; Ceiling rounds
            // partial pixels up.
            imageSideB = Math.Min(imageSideB, Math.Ceiling(imageSideB * ratio));
            return imageSideB;
        }

        private bool needsCrop(bool widthDiffIsSmaller, double newImageSideB)
        {
            var availableSideB = widthDiffIsSmaller ? availableHeight : availableWidth;
            var needsCrop = newImageSideB > availableSideB;
            return needsCrop;
        }
    }
}
