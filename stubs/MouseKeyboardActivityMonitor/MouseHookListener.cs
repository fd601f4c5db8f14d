// Stand-in for the MouseKeyboardActivityMonitor package (a global Windows mouse hook, which this machine
// does not have): the listener can be created and enabled, and it never reports a mouse event.
using System;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    public class MouseEventExtArgs : MouseEventArgs
    {
        public MouseEventExtArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
    }

    public class MouseHookListener : IDisposable
    {
        public MouseHookListener(Hooker hooker) => Hooker = hooker;

        public Hooker Hooker { get; }

        public bool Enabled { get; set; }

        public event EventHandler<MouseEventExtArgs> MouseDownExt;

        public event EventHandler<MouseEventExtArgs> MouseMoveExt;

        public void Dispose() => Enabled = false;
    }
}

namespace MouseKeyboardActivityMonitor.WinApi
{
    public abstract class Hooker
    {
    }

    /// <summary>Hooks into the events of all applications.</summary>
    public class GlobalHooker : Hooker
    {
    }
}
