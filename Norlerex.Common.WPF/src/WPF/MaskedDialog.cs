/*
 * Shows a window or common dialog over a parent window while a half-transparent black label dims
 * the parent's root grid. Each entry point adds the label to the root Grid when the window content
 * is one, fades it in, opens the dialog, and removes the label when the dialog ends or throws.
 * Show does not block, so its label and parent window are kept in static fields until Hide or
 * Close removes them. The ShowDialog overloads block and clean up by themselves. When the content
 * is not a Grid, the dialog opens without a mask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace Norlerex.Common.WPF
{
    public class MaskedDialog
    {
        /// <summary>
        /// Static and reused by every mask; started just before the label is taken out of the grid.
        /// </summary>
        private static readonly DoubleAnimation LabelCollapseAnimation =
            new DoubleAnimation(.5, 0, TimeSpan.FromMilliseconds(225));

        /// <summary>
        /// The fade stops at 0.5 opacity, so the parent stays visible through the black label.
        /// </summary>
        private static readonly DoubleAnimation LabelShowAnimation =
            new DoubleAnimation(0, .5, TimeSpan.FromMilliseconds(200));

        /// <summary>
        /// Holds the mask most recently added by any entry point; Hide and Close remove whichever
        /// label it refers to at that moment.
        /// </summary>
        private static Label MaskLabel = null;

        /// <summary>
        /// Set only by Show, so Hide and Close act on the window of the last Show call; the
        /// ShowDialog overloads keep their window in a local instead.
        /// </summary>
        private static Window ParentWnd = null;
        private MaskedDialog() { }

        /// <summary>
        /// Opens dlg without blocking; the mask stays until Hide or Close is called with a non-null
        /// dialog.
        /// </summary>
        public static void Show(ContentControl parent, Window dlg)
        {
            Label maskLabel = null;

            if (parent == null)
            {
                // Thrown before the try block, so no mask is added.
                throw new Exception("The Parent of MaskedDialog must not be null!");
            }

            try
            {
                // Get the Window instance from the parent control
                ParentWnd = Window.GetWindow(parent);

                // Create the Mask label :
                if (ParentWnd.Content is Grid)
                {
                    var _grdWindowRoot = (Grid) ParentWnd.Content;
                    MaskLabel = new Label {Background = Brushes.Black, Opacity = 0, Visibility = Visibility.Collapsed};
                    // A z-index of 99999 draws the label above the grid's other children unless
                    // one of them is set even higher.
                    Panel.SetZIndex(MaskLabel, 99999);
                    _grdWindowRoot.Children.Add(MaskLabel);
                    // Spanning every column and row makes the label cover the whole grid. For
                    // example, a 3x2 grid gives ColumnSpan 3 and RowSpan 2, while a count of 0 or
                    // 1 leaves the default span of 1.
                    if (_grdWindowRoot.ColumnDefinitions.Count > 1)
                    {
                        Grid.SetColumnSpan(MaskLabel, _grdWindowRoot.ColumnDefinitions.Count);
                    }

                    if (_grdWindowRoot.RowDefinitions.Count > 1)
                    {
                        Grid.SetRowSpan(MaskLabel, _grdWindowRoot.RowDefinitions.Count);
                    }

                    // The label becomes visible at opacity 0 and is then animated to 0.5 over 200
                    // ms.
                    MaskLabel.Visibility = Visibility.Visible;
                    MaskLabel.BeginAnimation(UIElement.OpacityProperty, LabelShowAnimation);
                    // Copied to the local only once the label is in the grid, so the catch block
                    // removes only a label this call added.
                    maskLabel = MaskLabel;
                }

                // Topmost keeps the modeless dialog above other windows; unlike ShowDialog, this
                // method assigns no Owner.
                dlg.Topmost = true;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // A failure removes the mask again and reaches the caller.
                dlg.Show();
            }
            catch (Exception)
            {
                (maskLabel?.Parent as Panel)?.Children.Remove(maskLabel);
                throw;
            }
        }

        /// <summary>
        /// Hides dlg, then fades and removes the current mask from the window stored by Show, and
        /// gives that window focus; a null dialog does nothing.
        /// </summary>
        public static void Hide(Window dlg)
        {
            if (dlg != null)
            {
                dlg.Hide();
                dlg = null;
                if (ParentWnd?.Content is Grid && MaskLabel != null)
                {
                    var _grdWindowRoot = (Grid) ParentWnd.Content;
                    MaskLabel.BeginAnimation(UIElement.OpacityProperty, LabelCollapseAnimation);
                    _grdWindowRoot.Children.Remove(MaskLabel);
                    // Clearing the field makes a later Hide or Close skip mask removal.
                    MaskLabel = null;
                    ParentWnd.InvalidateVisual();
                }
                ParentWnd?.Focus();
            }
        }

        /// <summary>
        /// Works like Hide, but closes dlg, and a closed WPF window cannot be shown again.
        /// </summary>
        public static void Close(Window dlg)
        {
            if (dlg != null)
            {
                dlg.Close();
                dlg = null;
                if (ParentWnd?.Content is Grid && MaskLabel != null)
                {
                    var _grdWindowRoot = (Grid)ParentWnd.Content;
                    MaskLabel.BeginAnimation(UIElement.OpacityProperty, LabelCollapseAnimation);
                    _grdWindowRoot.Children.Remove(MaskLabel);
                    MaskLabel = null;
                    ParentWnd.InvalidateVisual();
                }
                ParentWnd?.Focus();
            }
        }

        /// <summary>
        /// Shows dlg modally with the parent window as owner and returns its result; the mask is
        /// removed after the dialog closes or after it fails.
        /// </summary>
        public static bool? ShowDialog(ContentControl parent, Window dlg)
        {
            // Stays false until the dialog returns; any exception, including one from a null
            // dialog result, reaches the caller after the mask is removed.
            bool result = false;
            Label maskLabel = null;

            if (parent == null)
            {
                throw new Exception("The Parent of MaskedDialog must not be null!");
            }

            try
            {
                // Kept in a local rather than in ParentWnd, so this call leaves the window used by
                // Hide and Close unchanged.
                Window parentWnd = Window.GetWindow(parent);

                // Create the Mask label :
                if (parentWnd.Content is Grid)
                {
                    var _grdWindowRoot = (Grid) parentWnd.Content;
                    MaskLabel = new Label {Background = Brushes.Black, Opacity = 0, Visibility = Visibility.Collapsed};
                    Panel.SetZIndex(MaskLabel, 99999);
                    _grdWindowRoot.Children.Add(MaskLabel);
                    if (_grdWindowRoot.ColumnDefinitions.Count > 1)
                    {
                        Grid.SetColumnSpan(MaskLabel, _grdWindowRoot.ColumnDefinitions.Count);
                    }

                    if (_grdWindowRoot.RowDefinitions.Count > 1)
                    {
                        Grid.SetRowSpan(MaskLabel, _grdWindowRoot.RowDefinitions.Count);
                    }

                    MaskLabel.Visibility = Visibility.Visible;
                    MaskLabel.BeginAnimation(UIElement.OpacityProperty, LabelShowAnimation);
                    maskLabel = MaskLabel;
                }

                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Owner together with CenterOwner centers the dialog on the parent window and
                // keeps it above that window.
                dlg.Owner = parentWnd;
                // Blocks until the dialog closes, so the mask removal below runs only afterwards.
                result = dlg.ShowDialog().Value;
                if (parentWnd.Content is Grid)
                {
                    var _grdWindowRoot = (Grid) parentWnd.Content;
                    // Removes the local label rather than the static field, which another call may
                    // have replaced while this dialog was open.
                    maskLabel.BeginAnimation(UIElement.OpacityProperty, LabelCollapseAnimation);
                    _grdWindowRoot.Children.Remove(maskLabel);
                    MaskLabel = null;
                    parentWnd.InvalidateVisual();
                }

                parentWnd.Focus();
            }
            catch (Exception)
            {
                (maskLabel?.Parent as Panel)?.Children.Remove(maskLabel);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Same flow for Microsoft.Win32 common dialogs such as file dialogs. No owner or start
        /// position is set, and a null result throws from Value into the catch block.
        /// </summary>
        public static bool? ShowDialog(ContentControl parent, CommonDialog dlg)
        {
            bool result = false;
            Label maskLabel = null;

            if (parent == null)
            {
                throw new Exception("The Parent of MaskedDialog must not be null!");
            }

            try
            {
                Window parentWnd = Window.GetWindow(parent);

                // Create the Mask label :
                if (parentWnd.Content is Grid)
                {
                    var _grdWindowRoot = (Grid)parentWnd.Content;
                    MaskLabel = new Label { Background = Brushes.Black, Opacity = 0, Visibility = Visibility.Collapsed };
                    Panel.SetZIndex(MaskLabel, 99999);
                    _grdWindowRoot.Children.Add(MaskLabel);
                    if (_grdWindowRoot.ColumnDefinitions.Count > 1)
                    {
                        Grid.SetColumnSpan(MaskLabel, _grdWindowRoot.ColumnDefinitions.Count);
                    }

                    if (_grdWindowRoot.RowDefinitions.Count > 1)
                    {
                        Grid.SetRowSpan(MaskLabel, _grdWindowRoot.RowDefinitions.Count);
                    }

                    MaskLabel.Visibility = Visibility.Visible;
                    MaskLabel.BeginAnimation(UIElement.OpacityProperty, LabelShowAnimation);
                    maskLabel = MaskLabel;
                }

                // Blocks until the user closes the common dialog.
                result = dlg.ShowDialog().Value;
                if (parentWnd.Content is Grid)
                {
                    var _grdWindowRoot = (Grid)parentWnd.Content;
                    maskLabel.BeginAnimation(UIElement.OpacityProperty, LabelCollapseAnimation);
                    _grdWindowRoot.Children.Remove(maskLabel);
                    MaskLabel = null;
                    parentWnd.InvalidateVisual();
                }

                parentWnd.Focus();
            }
            catch (Exception)
            {
                (maskLabel?.Parent as Panel)?.Children.Remove(maskLabel);
                throw;
            }
            return result;
        }
    }
}
