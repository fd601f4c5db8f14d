using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NorlerexControls.NewControls
{
    /// <summary>
    /// Rounded panel of the PFCi dialogs and base of their controls: FColor fills, BColor draws a
    /// border of BorderWidth. A ReadOnly control takes no mouse input.
    /// </summary>
    public class NewBasic : Control
    {
        public NewBasic()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color BColor { get; set; } = Color.Black;
        public Color FColor { get; set; } = Color.White;
        public int BorderWidth { get; set; }
        public int CornerRadius { get; set; }
        public bool DebufFillTopLayer1 { get; set; }
        public bool DrawBackground { get; set; } = true;
        public bool DrawMe { get; set; } = true;
        public Control MyParent { get; set; }
        public bool ReadOnly { get; set; }

        protected static GraphicsPath RoundRect(Rectangle r, int radius)
        {
            var path = new GraphicsPath();
            var d = Math.Max(1, Math.Min(2 * radius, Math.Min(r.Width, r.Height)));
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        protected void DrawFrame(Graphics g, Rectangle r, Color fill, Color border, int width, int radius)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var path = RoundRect(r, radius))
            {
                using (var brush = new SolidBrush(fill)) g.FillPath(brush, path);
                if (width > 0)
                    using (var pen = new Pen(border, width)) g.DrawPath(pen, path);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DrawMe) return;
            if (DrawBackground)
                DrawFrame(e.Graphics, new Rectangle(BorderWidth / 2, BorderWidth / 2, Width - BorderWidth - 1, Height - BorderWidth - 1),
                    FColor, BColor, BorderWidth, CornerRadius);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!ReadOnly) base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!ReadOnly) base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!ReadOnly) base.OnMouseUp(e);
        }
    }

    /// <summary>
    /// Text on a rounded panel. An InputField is edited in place on a click; Enter or leaving the
    /// box takes the text and raises ValueChanged with it.
    /// </summary>
    public class NewLabel : NewBasic
    {
        public delegate void valueChanged(string value);

        public event valueChanged ValueChanged;

        private TextBox Editor;

        public string DisplayText
        {
            get => Text;
            set
            {
                Text = value;
                Invalidate();
            }
        }

        public bool InputField { get; set; }
        public StringAlignment TextAlign { get; set; } = StringAlignment.Near;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!DrawMe) return;
            using (var brush = new SolidBrush(ForeColor))
            using (var format = new StringFormat { Alignment = TextAlign, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(DisplayText, Font, brush, new RectangleF(CornerRadius / 2f, 0, Width - CornerRadius, Height), format);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!InputField || ReadOnly || Editor != null) return;
            Editor = new TextBox { Text = DisplayText, Bounds = ClientRectangle, TextAlign = HorizontalAlignment.Center };
            Editor.KeyDown += (s, k) => { if (k.KeyCode == Keys.Enter) EndEdit(); };
            Editor.LostFocus += (s, a) => EndEdit();
            Controls.Add(Editor);
            Editor.Focus();
        }

        private void EndEdit()
        {
            var editor = Editor;
            if (editor == null) return;
            Editor = null;
            Controls.Remove(editor);
            DisplayText = editor.Text;
            editor.Dispose();
            ValueChanged?.Invoke(DisplayText);
        }
    }

    /// <summary>A label that shows ClickedColor while the mouse is held down on it.</summary>
    public class NewButton : NewLabel
    {
        public Color ClickedColor { get; set; } = Color.DarkGray;
        public Color UnclickedColor { get; set; } = Color.White;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!ReadOnly) FColor = ClickedColor;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            FColor = UnclickedColor;
            Invalidate();
            base.OnMouseUp(e);
        }
    }

    /// <summary>An input field for an IP address in dotted form.</summary>
    public class NewMaskedTextBox : NewLabel
    {
        public void SetIP(string ip) => DisplayText = ip;
    }

    /// <summary>A box with its text; a click toggles Checked and raises CheckStateChanged.</summary>
    public class NewCheckBox : NewLabel
    {
        public delegate void checkStateChanged(bool state);

        public event checkStateChanged CheckStateChanged;

        private bool _checked;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                Invalidate();
                CheckStateChanged?.Invoke(value);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var box = new Rectangle(1, (Height - 13) / 2, 12, 12);
            DrawFrame(e.Graphics, box, Checked ? FColor : Color.White, Color.Black, 1, 2);
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(DisplayText, Font, brush, 18, (Height - Font.Height) / 2f);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!ReadOnly) Checked = !Checked;
        }
    }

    /// <summary>
    /// Horizontal slider from Min to Max; dragging the knob sets Ist. Every set of Ist raises
    /// IstChanged, also with an unchanged value, and MouseUp follows when the knob is let go.
    /// </summary>
    public class NewTrackbarH : NewBasic
    {
        public delegate void istChanged(object sender, int ist);

        public event istChanged IstChanged;

        private int _ist;

        public int Min { get; set; }
        public int Max { get; set; } = 100;
        public Color TrackBarColor { get; set; } = Color.Green;
        public int TrackbarRadius { get; set; } = 18;
        public Color TrackKnobBorderColor { get; set; } = Color.Black;
        public int TrackKnobBorderRadius { get; set; } = 2;
        public Color TrackKnobColor { get; set; } = Color.Gainsboro;

        public int Ist
        {
            get => _ist;
            set
            {
                _ist = value;
                Invalidate();
                IstChanged?.Invoke(this, value);
            }
        }

        private int KnobX => Max > Min ? TrackbarRadius + (Width - 2 * TrackbarRadius) * (Ist - Min) / (Max - Min) : TrackbarRadius;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var track = new Rectangle(TrackbarRadius / 2, Height / 2 - 4, Width - TrackbarRadius, 8);
            DrawFrame(e.Graphics, track, TrackBarColor, BColor, 1, 4);
            var knob = new Rectangle(KnobX - TrackbarRadius / 2, Height / 2 - TrackbarRadius / 2, TrackbarRadius, TrackbarRadius);
            DrawFrame(e.Graphics, knob, TrackKnobColor, TrackKnobBorderColor, TrackKnobBorderRadius, TrackbarRadius / 2);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!ReadOnly) MoveKnob(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!ReadOnly && e.Button == MouseButtons.Left) MoveKnob(e.X);
        }

        private void MoveKnob(int x)
        {
            var range = Math.Max(1, Width - 2 * TrackbarRadius);
            Ist = Math.Max(Min, Math.Min(Max, Min + (int)Math.Round((x - TrackbarRadius) * (double)(Max - Min) / range)));
        }
    }
}
