using System.Drawing;
using System.Drawing.Imaging;

namespace Norlerex.Common
{
    public static class DrawExtensions
    {
        /// <summary>
        /// The cast throws InvalidCastException unless the image really is a Bitmap, for example
        /// when it is a Metafile.
        /// </summary>
        public static Image MakeGrayscale(this Image original)
        {
            return MakeGrayscale((Bitmap)original);
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns and disposes; original is not modified. Each
        /// output channel is 0.3 R + 0.59 G + 0.11 B. The weights sum to 1, so white stays white,
        /// and alpha passes through unchanged.
        /// </summary>
        public static Bitmap MakeGrayscale(this Bitmap original)
        {
            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            Graphics g = Graphics.FromImage(newBitmap);

            //create the grayscale ColorMatrix
            ColorMatrix colorMatrix = new ColorMatrix(
                new float[][]
                {
                    new float[] {.3f, .3f, .3f, 0, 0},
                    new float[] {.59f, .59f, .59f, 0, 0},
                    new float[] {.11f, .11f, .11f, 0, 0},
                    new float[] {0, 0, 0, 1, 0},
                    new float[] {0, 0, 0, 0, 1}});

            //create some image attributes
            ImageAttributes attributes = new ImageAttributes();

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);
            //draw the original image on the new image using the grayscale color matrix
            g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);

            g.Dispose();

            return newBitmap;
        }
    }
}
