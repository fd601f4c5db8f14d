using System;
using System.Drawing;

namespace Norlerex.Common.Windows
{
    /// <summary>
    /// Abstraction over a window so code can use its handle, size limits, mouse capture and screen
    /// coordinates without depending on a concrete window class.
    /// </summary>
    public interface IFormAdapter
    {
        /// <summary>
        /// The Handle of the Window
        /// </summary>
        IntPtr Handle { get; }
        /// <summary>
        /// The Bounds of the Window
        /// </summary>
        Rectangle Bounds { get; set; }
        /// <summary>
        /// The maximum size of the Window
        /// </summary>
        Size MaximumSize { get; set; }
        /// <summary>
        /// The minimum size of the window
        /// </summary>
        Size MinimumSize { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the control has captured the mouse.
        /// </summary>
        Boolean Capture { get; set; }

        /// <summary>
        /// Activates the Window
        /// </summary>
        void Activate();
        /// <summary>
        /// Converts the Point to screen
        /// </summary>
        /// <param name="point">the local point in the Window</param>
        Point PointToScreen(Point point);
    }
}
