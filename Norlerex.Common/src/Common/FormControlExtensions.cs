/*
 * WinForms helpers that run an action on a control's UI thread, either queued or blocking, and
 * show a form minimized then restored to bring it forward. Others test a scroll bar through
 * GetScrollBarInfo, send a pair of native messages to a control, clear its text, remove a child
 * found by name anywhere in a control tree, and restore a minimized form. Most helpers catch
 * exceptions and log them through FormFunctions instead of throwing. Two of the native calls fall
 * back when user32 cannot be loaded.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Norlerex.Common
{
    public static class FormControlExtensions
    {
        #region 发送消息且不会被阻塞
        public static bool checkDisposed(this Control frm)
        {
            return frm.IsDisposed;
        }

        public static void UIThreadBeginInvoke(this Control control, Action fun)
        {
            try
            {
                // BeginInvoke queues fun on the control's thread and returns at once. When no
                // marshaling is needed, fun runs synchronously on the caller's thread, and a
                // disposed control runs nothing. A null control ends up in the catch and is only
                // logged.
                if (control != null && !control.checkDisposed() && control.InvokeRequired)
                {
                    control.BeginInvoke(fun);
                }
                else if(!control.checkDisposed())
                {
                    fun(); //如果是线程直接运行
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("UIThreadBeginInvoke->" + ex.Message, LogMessageType.Error);
            }
        }

        public static void UIThreadInvoke(this Control control, Action fun)
        {
            try
            {
                // Invoke blocks until fun has run on the control's thread, so exceptions thrown by
                // fun come back here and are logged. With BeginInvoke they would be raised on the
                // UI thread instead.
                if (control != null && control.InvokeRequired && !control.checkDisposed())
                {
                    control.Invoke(fun); //必须是主线程外运行
                }
                else if (!control.checkDisposed())
                {
                    fun(); //如果是线程直接运行
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("UIThreadInvoke-> " + ex.Message, LogMessageType.Error);
            }
        }
        #endregion

        #region Focus前置相关
        public static void ShowInForeground(this Form form, bool showDialog = false)
        {
            if (showDialog)
            {
                // ShowDialog blocks until the form closes, so the switch back to Normal has to be
                // hooked on Shown rather than written after the call.
                form.WindowState = FormWindowState.Minimized;
                form.Shown += (sender, e) =>
                {
                    ((Form)sender).WindowState = FormWindowState.Normal;
                };
                form.ShowDialog();
            }
            else
            {
                // Showing the form minimized and then restoring it to Normal is the sequence this
                // helper relies on to bring the window forward. Focus then moves forward by tab
                // stop from the active control, including nested controls and wrapping around.
                form.WindowState = FormWindowState.Minimized;
                form.Show();
                form.WindowState = FormWindowState.Normal;
                form.SelectNextControl(form.ActiveControl, true, true, true, true);
            }
        }
        #endregion

        public static bool IsScrollBarVisible(this Control sender, NativeMethods.OBJID scrollBar)
        {
            try
            {
                NativeMethods.SCROLLBARINFO structure;
                structure = new NativeMethods.SCROLLBARINFO
                {
                    cbSize = System.Runtime.InteropServices.Marshal.SizeOf(
                    typeof(NativeMethods.SCROLLBARINFO))
                };
                // cbSize must hold the structure's marshaled size before the call. A false return
                // is turned into a Win32Exception built from the last Win32 error, which the
                // general catch logs and maps to false.
                if (!NativeMethods.GetScrollBarInfo(sender.Handle, scrollBar, ref structure))
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                // Only the first rgstate entry is checked. The bar counts as visible only when no
                // state flags are set there, so any flag gives false.
                return structure.rgstate[0] == 0;
            }
            catch (TypeLoadException)
            {
                // No user32 (Mono on Linux): the bar counts as not visible, and nothing is logged,
                // because logging lands in a log view that asks again.
                return false;
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("IsScrollBarVisible->" + ex.Message, LogMessageType.Error);
                return false;
            }
        }

        public static void PerformClick(this Control control)
        {
            try
            {
                // Sends 0x0201, repaints with Update, waits 100 ms, then sends 0x202. The sleep
                // blocks whichever thread calls this.
                NativeMethods.SendMessage(control.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
                control.Update();
                Thread.Sleep(100);
                NativeMethods.SendMessage(control.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("PerformClick->" + ex.Message, LogMessageType.Error);
            }
        }

        public static void Clear(this Control con)
        {
            con.Text = string.Empty;
        }

        public static void RemoveByKey(this Control.ControlCollection collection, string key)
        {
            try
            {
                // A missing key is raised as an exception only so that it reaches the log. Callers
                // never see it.
                if (!collection.RemoveChildByName(key))
                    throw new ArgumentException("Key not found");
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("RemoveByKey->" + ex.Message, LogMessageType.Error);
            }
        }

        private static bool RemoveChildByName(this Control.ControlCollection collection, string name)
        {
            try
            {
                // Searches depth first: each child is checked by Name, then its own children,
                // before the next sibling. Only the first match in that order is removed.
                // Returning right after Remove means the foreach never continues over the changed
                // collection.
                foreach (Control control in collection)
                {
                    if (control.Name == name)
                    {
                        collection.Remove(control);
                        return true;
                    }
                    else if (control.Controls.RemoveChildByName(name))
                        return true;
                }
            }
            catch (Exception ex)
            {
                FormFunctions.LoggerItemAddEx("RemoveChildByName->" + ex.Message, LogMessageType.Error);
            }
            return false;
        }

        private const uint SW_RESTORE = 9;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow")]
        static extern int ShowWindow(IntPtr hWnd, uint Msg);

        public static void Restore(this Form form)
        {
            // Only a minimized form is touched, so a maximized or normal form keeps its state.
            if(form.WindowState == FormWindowState.Minimized)
            {
                try
                {
                    // SW_RESTORE asks the native window to restore from minimized.
                    ShowWindow(form.Handle, SW_RESTORE);
                }
                catch (TypeLoadException)
                {
                    // No user32 (Mono on Linux): restore through WinForms.
                    form.WindowState = FormWindowState.Normal;
                }
            }
        }
    }
}
