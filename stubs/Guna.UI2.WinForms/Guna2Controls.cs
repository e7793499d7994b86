// Stand-in for Guna.UI2.WinForms: the five controls that Launcher.Designer.cs creates, with the
// properties it sets. They paint their colours and the control boxes act on their form;
// no animation, rounding or shadow.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Guna.UI2.WinForms.Enums;

namespace Guna.UI2.WinForms.Enums
{
    public enum ControlBoxType { MinimizeBox, MaximizeBox, CloseBox }
}

namespace Guna.UI2.WinForms
{
    // Keeps the settings that the designer gives for its form.
    public class Guna2BorderlessForm : Component
    {
        public enum AnimateWindowType { AW_CENTER }

        /// <summary>
        /// The values are only stored, so the form keeps its border and can't be dragged by its
        /// body, unlike Guna, where this component makes its form borderless and draggable.
        /// </summary>
        public Guna2BorderlessForm(IContainer container) { container.Add(this); }

        public bool AnimateWindow { get; set; }
        public int AnimationInterval { get; set; }
        public AnimateWindowType AnimationType { get; set; }
        public int BorderRadius { get; set; }
        public ContainerControl ContainerControl { get; set; }
        public double DockIndicatorTransparencyValue { get; set; }
        public double DragStartTransparencyValue { get; set; }
        public Color ShadowColor { get; set; }
        public bool TransparentWhileDrag { get; set; }
    }

    public class Guna2CustomGradientPanel : Panel
    {
        public Color FillColor { get; set; } = Color.White;
        public Color FillColor2 { get; set; } = Color.White;
        public Color FillColor3 { get; set; } = Color.White;
        public Color FillColor4 { get; set; } = Color.White;

        public Guna2CustomGradientPanel() { DoubleBuffered = true; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0) return;
            // The four colours blend in order along one diagonal, so FillColor2 and FillColor3
            // fall a third and two thirds of the way along it, unlike Guna, which sets each of the
            // four colours at its own corner.
            using (var brush = new LinearGradientBrush(ClientRectangle, FillColor, FillColor4, LinearGradientMode.ForwardDiagonal))
            {
                brush.InterpolationColors = new ColorBlend
                {
                    Colors = new[] { FillColor, FillColor2, FillColor3, FillColor4 },
                    Positions = new[] { 0f, 1f / 3, 2f / 3, 1f }
                };
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }

    public class Guna2PictureBox : PictureBox
    {
        public int BorderRadius { get; set; }
        public Color FillColor { get; set; } = Color.White;
        /// <summary>
        /// ImageRotate is only stored and the image is drawn unturned, unlike Guna, which rotates
        /// the image by this many degrees.
        /// </summary>
        public float ImageRotate { get; set; }
        public bool UseTransparentBackground { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image == null)
                using (var brush = new SolidBrush(FillColor))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            base.OnPaint(e);
        }
    }

    // The colours a button takes while it is disabled.
    public class ButtonStateColors
    {
        public Color BorderColor { get; set; }
        public Color CustomBorderColor { get; set; }
        public Color FillColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public class Guna2Button : Control
    {
        public bool Animated { get; set; }
        public int BorderRadius { get; set; }
        public Color FillColor { get; set; } = Color.FromArgb(94, 148, 255);
        public ButtonStateColors DisabledState { get; } = new ButtonStateColors();
        public bool UseTransparentBackground { get; set; }

        public Guna2Button() { DoubleBuffered = true; SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var fill = new SolidBrush(Enabled ? FillColor : DisabledState.FillColor))
                e.Graphics.FillRectangle(fill, ClientRectangle);
            if (!Enabled)
                using (var border = new Pen(DisabledState.BorderColor))
                    e.Graphics.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : DisabledState.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); Invalidate(); }
    }

    public class Guna2ControlBox : Control
    {
        public bool Animated { get; set; }
        public int BorderRadius { get; set; }
        public ControlBoxType ControlBoxType { get; set; } = ControlBoxType.CloseBox;
        public Color FillColor { get; set; } = Color.FromArgb(139, 152, 166);
        public Color IconColor { get; set; } = Color.White;
        public bool UseTransparentBackground { get; set; }

        public Guna2ControlBox() { DoubleBuffered = true; SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var fill = new SolidBrush(FillColor))
                e.Graphics.FillRectangle(fill, ClientRectangle);
            int s = Math.Min(Width, Height) / 4, x = Width / 2, y = Height / 2;
            using (var pen = new Pen(IconColor, 2))
            {
                if (ControlBoxType == ControlBoxType.MinimizeBox)
                    e.Graphics.DrawLine(pen, x - s, y + s / 2, x + s, y + s / 2);
                else if (ControlBoxType == ControlBoxType.MaximizeBox)
                    e.Graphics.DrawRectangle(pen, x - s, y - s, 2 * s, 2 * s);
                else
                {
                    e.Graphics.DrawLine(pen, x - s, y - s, x + s, y + s);
                    e.Graphics.DrawLine(pen, x - s, y + s, x + s, y - s);
                }
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            var form = FindForm();
            if (form == null) return;
            if (ControlBoxType == ControlBoxType.MinimizeBox)
                form.WindowState = FormWindowState.Minimized;
            else if (ControlBoxType == ControlBoxType.MaximizeBox)
                form.WindowState = form.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
            else
                form.Close();
        }
    }
}
