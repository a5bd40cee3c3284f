/*
 * Draws a preview image fitted into a transparent panel, with an optional rule-of-thirds grid and
 * a focus ring at the last clicked point. Each paint recomputes DrawRect through SetDrawRect,
 * which clamps the ring rectangles to it through SetTouchPosition, then draws the image, the grid
 * and the ring. A click raises TouchPositionEvent, while focusing is shown, with the point given
 * as a percentage of DrawRect. The display mode and frame size are static, so every instance
 * shares them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.Threading;
using System.Drawing.Drawing2D;

using System.Drawing.Imaging;

using CameraRemotePCSync.Properties;

namespace CameraRemotePCSync.Controls
{
    public class GridPanel : Panel
    {
        public static DisplayMode Display = DisplayMode.Normal;

        public enum DisplayMode
        {
            Normal,
            FullScreen
        }
        /// <summary>
        /// Shared by all instances. SetDrawRect resets these to 480x320 in Normal mode, or to
        /// height x 1.5 by height in FullScreen mode, on every paint that has an image.
        /// </summary>
        public static int FRAME_WIDTH = 480;
        public static int FRAME_HEIGHT = 320;
        private const int FOCUS_INNER_SIZE = 32;
        private const int FOCUS_OUTER_SIZE = 80;

        private System.ComponentModel.IContainer components;

        public event TouchPositionEventHandler TouchPositionEvent;
        public Point TouchPosition { get; set; }

        public bool ShowGrid { get; set; }
        public bool ShowFocusing { get; set; }

        /// <summary>
        /// The touch point starts at the frame centre, (240, 160) for the default frame. The grid
        /// pen is white at alpha 33, so the lines stay faint.
        /// </summary>
        public void InitializeProperties()
        {
            ShowGrid = true;
            ShowFocusing = false;
            color = Color.FromArgb(33, Color.White);
            pen = new Pen(color);

            focus_outer = CameraRemotePCSync.Properties.Resources.focus_ring_touch_outer;
            focus_inner = CameraRemotePCSync.Properties.Resources.focus_ring_touch_inner;
            TouchPosition = new Point(FRAME_WIDTH / 2, FRAME_HEIGHT / 2);
        }

        //Rectangle props

        private static Pen pen;
        private static Color color;

        public Image focus_outer;
        public Image focus_inner;

        public Rectangle DrawRect; //IMAGE.

        public Rectangle FocusInnerRect;
        public Rectangle FocusOuterRect;

        /// <summary>
        /// With UserPaint and Opaque set, the system skips erasing the background, so OnPaint alone
        /// decides when to clear. ImageSizeChanged starts true so the first paint clears to black.
        /// </summary>
        public GridPanel()
        {
            InitializeComponent();
            InitializeProperties();
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.BackColor = Color.Transparent;

            ImageSizeChanged = true;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is the WS_EX_TRANSPARENT extended style, the same bit Histogram sets.
                // The next line clears WS_EX_COMPOSITED (0x02000000).
                cp.ExStyle |= 0x00000020;
                cp.ExStyle &= (~0x02000000);
                return cp;
            }
        }

        /// <summary>
        /// Only updates the shared frame size. With an image, FRAME_WIDTH follows the height at
        /// 3:2, so a 400-high control gives 600. Without one, Normal mode restores 480x320 and
        /// FullScreen sizes the frame to the control height.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (Display == DisplayMode.Normal)
            {
                if (Image != null)
                {
                    FRAME_WIDTH = (int)(this.Height * 1.5f);
                }
                else
                {
                    FRAME_WIDTH = 480;
                    FRAME_HEIGHT = 320;
                }


            }
            else
            {
                if (Image != null)
                {
                    FRAME_WIDTH = (int)(this.Height * 1.5f);
                }
                else
                {
                    FRAME_HEIGHT = this.Height;
                    FRAME_WIDTH = (int)(this.Height * 1.5f);
                }
        }
            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Without an image, DrawRect is the whole client area. A 3:2 image also fills it, because
        /// neither branch below runs and both offsets stay 0.
        /// </summary>
        public void SetDrawRect()
        {
            if (Image == null)
            {
                DrawRect = new Rectangle(0, 0, this.Width, this.Height);
                return;
            }

            int w = 0;
            int h = 0;
            int ww = this.Width;
            int wh = this.Height;
            if (Display == DisplayMode.FullScreen)
            {
                FRAME_HEIGHT = this.Height;
                FRAME_WIDTH = (int)(this.Height * 1.5f);
            }
            else
            {

                FRAME_WIDTH = 480;
                FRAME_HEIGHT = 320;
            }
            float imgRate = (float)Image.Width/ Image.Height;
            float rateInitImg = 1.5f;

            // Wider than 3:2 means letterboxing. The width stays the control width and the height
            // follows it: a 1920x1080 image in a 480-wide control gets height 480*1080/1920 = 270,
            // and on a 320-high control the top offset is (320-270)/2 = 25.
            if (imgRate > rateInitImg)
            {
                wh = ww * Image.Height / Image.Width;
                h = (this.Height - wh) / 2;
            }
            else if (imgRate < rateInitImg)
            {
                // Narrower than 3:2 means pillarboxing, with the width taken from FRAME_HEIGHT
                // rather than the control height. A 1600x1200 image with FRAME_HEIGHT 320 gives
                // 320*1600/1200 = 426, and in a 480-wide control the left offset is (480-426)/2 =
                // 27.
                ww = FRAME_HEIGHT * Image.Width / Image.Height;
                w = (this.Width - ww) / 2;

            }

            DrawRect = new Rectangle(w,
                           h,
                           ww,
                           wh);
            SetTouchPosition();

        }

        /// <summary>
        /// Clamps the ring centre into DrawRect, so a point from an earlier, larger rectangle sits
        /// on the image edge. TouchPosition itself is not changed. Any clamp sets ImageSizeChanged,
        /// so the next paint starts with a black clear.
        /// </summary>
        public void SetTouchPosition()
        {

            Point focusPosition = new Point(TouchPosition.X, TouchPosition.Y);

            if (TouchPosition.X < DrawRect.Left)
            {
                focusPosition.X = DrawRect.Left;
                ImageSizeChanged = true;
            }
            if (TouchPosition.X > DrawRect.Right)
            {
                focusPosition.X = DrawRect.Right;
                ImageSizeChanged = true;
            }
            if (TouchPosition.Y < DrawRect.Top)
            {
                focusPosition.Y = DrawRect.Top;
                ImageSizeChanged = true;
            }

            if (TouchPosition.Y > DrawRect.Bottom)
            {
                focusPosition.Y = DrawRect.Bottom;
                ImageSizeChanged = true;
            }

            // A centre at (240, 160) gives an inner ring at (224, 144) sized 32x32 and an outer
            // one at (200, 120) sized 80x80.
            FocusInnerRect = new Rectangle(focusPosition.X - FOCUS_INNER_SIZE / 2, focusPosition.Y - FOCUS_INNER_SIZE / 2, FOCUS_INNER_SIZE, FOCUS_INNER_SIZE);
            FocusOuterRect = new Rectangle(focusPosition.X - FOCUS_OUTER_SIZE / 2, focusPosition.Y - FOCUS_OUTER_SIZE / 2, FOCUS_OUTER_SIZE, FOCUS_OUTER_SIZE);
        }

        /// <summary>
        /// The black clear runs only when ImageSizeChanged is set. Otherwise drawing lands on the
        /// previous frame's pixels, since the opaque style skips the background erase.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            if (ImageSizeChanged)
            {
                g.Clear(Color.Black);
                ImageSizeChanged = false;
            }
            SetDrawRect();

            if (Image != null)
            {
                g.DrawImage(Image, DrawRect);
            }
            else if (AppShared.PreviewImage == null)
            {
                // Reached with no image and no shared preview. With a shared preview but no image,
                // the grid and ring are still drawn over the client-area DrawRect.
                return;
            }

            if (ShowGrid)
            {
                // Integer division runs before the float conversion, so a 480-wide rect gives 160
                // per column and a 100-wide one gives 33.
                float unit_width = DrawRect.Width / 3;
                float unit_height = DrawRect.Height / 3;
                for (int i = 1; i < 3; i++)
                {
                    float x = DrawRect.Left + unit_width * i;
                    float y = DrawRect.Top + unit_height * i;
                    g.DrawLine(pen, x, DrawRect.Top, x, DrawRect.Bottom);
                    g.DrawLine(pen, DrawRect.Left, y, DrawRect.Right, y);
                }

            }

            if (ShowFocusing)
            {
                g.DrawImage(focus_outer, FocusOuterRect);
                g.DrawImage(focus_inner, FocusInnerRect);
            }


            base.OnPaint(pe);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.Invalidate(this.Bounds, true);
            }

            base.OnBackColorChanged(e);

        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnParentBackColorChanged(e);
        }

        public Image Image { get; set; }

        public bool ImageSizeChanged { get; set; }
        /// <summary>
        /// Converts the click to a percentage of DrawRect. With DrawRect at (0, 25) sized 480x270,
        /// a click at (240, 160) gives tx 240, ty 135 and a result of (50, 50). Clicks outside the
        /// rect give values below 0 or above 100.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            ImageSizeChanged = true;
            TouchPosition = PointToClient(Cursor.Position);

            int tx, ty, fx, fy;
            tx = TouchPosition.X - DrawRect.Left;
            ty = TouchPosition.Y - DrawRect.Top;
            fx = tx * 100 / DrawRect.Width;
            fy = ty * 100 / DrawRect.Height;
            if ( ShowFocusing )
            {
                TouchPositionEvent(this, new TouchPositionEventArgs(new Point(fx, fy)));
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Only sets the flag, so the black clear waits for the next paint; this method does not
        /// request one.
        /// </summary>
        public void Refresh()
        {
            
            ImageSizeChanged = true;

        }
        public void SetDisplayMode(DisplayMode mode)
        {
            Display = mode;
        }
        public DisplayMode GetDisplayMode ()
        {
            return Display;
        }
        /// <summary>
        /// In FullScreen mode the parent is cast to Form and closed. In Normal mode the
        /// double-click is ignored and the base handler is not called.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (GetDisplayMode() == DisplayMode.Normal )
            {
                return;
            }
            Form f = (Form)this.Parent;
            f.Close();

            base.OnDoubleClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
