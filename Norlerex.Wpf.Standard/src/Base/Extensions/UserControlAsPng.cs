/*
 * Renders a user control to a PNG file at 96 DPI, sized to the bounds of its visual content. The
 * file at the given path is created or overwritten.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Norlerex.Wpf.Standard.Base.Extensions;

public static class UserControlAsPng
{
    public static void ExportAsPng(this UserControl control, string filePath)
    {
        var bounds = VisualTreeHelper.GetDescendantBounds(control);
        // The double bounds are truncated to whole pixels, so a width of 100.7 gives a bitmap 100
        // pixels wide.
        var renderTarget = new RenderTargetBitmap((int)bounds.Width, (int)bounds.Height, 96, 96, PixelFormats.Pbgra32);
        renderTarget.Render(control);

        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(renderTarget));

        using (var stream = File.Create(filePath)) encoder.Save(stream);
    }
}
