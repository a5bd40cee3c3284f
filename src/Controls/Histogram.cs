/*
 * Draws a small luminance or RGB histogram of an image on a half-dark, transparent panel framed by
 * a 128x80 white box. SetImage scales the image to 256x160, copies every pixel colour into a flat
 * array and requests a repaint. Each paint then counts pixels per level 0 to 255 for the channels
 * of the current DrawMode, turns the counts into column heights and draws one vertical line per
 * column. All image, pen and count data is static, so every instance shares it. Each step catches
 * and discards any exception.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using CameraRemotePCSync;

namespace CameraRemotePCSync.Controls
{
    public class Histogram : Panel
    {
        /// <summary>
        /// Size of the drawn frame: 128 columns and 80 rows, with the bars rising from row 80.
        /// </summary>
        private const int FRAME_WIDTH = 128;
        private const int FRAME_HEIGHT = 80;

        public enum DrawMode
        {
            None,
            Gray,
            Color,
            ColorRed,
            ColorGreen,
            ColorBlue
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Static, so a mode set on one Histogram applies to all of them; CalculatePixels and
        /// drawHistogram branch on it.
        /// </summary>
        private static DrawMode mDrawMode = DrawMode.None;
        /// <summary>
        /// True while OnPaint counts and draws. SetImage returns without changes while it is set,
        /// and the offered image is dropped.
        /// </summary>
        private static bool mDataProcessing = false;

        /// <summary>
        /// The 256x160 scaled image and a Bitmap made from it for pixel reads. SetImage disposes
        /// both before replacing them.
        /// </summary>
        private static Image mImage = null;
        private static Bitmap mBitmap = null;

        /// <summary>
        /// Size of the last sampled bitmap; their product is the pixel total behind every
        /// percentage.
        /// </summary>
        private static int mBitmapWidth = 128;
        private static int mBitmapHeight = 100;

        private static Pen penBox;
        private static Pen penGray;
        private static Pen penRed;
        private static Pen penGreen;
        private static Pen penBlue;

        private static Pen penRedMerge;
        private static Pen penGreenMerge;
        private static Pen penBlueMerge;

        private static Color colorBackground;
        private static Color colorWhite;
        private static Color colorGray;
        private static Color colorRed;
        private static Color colorGreen;
        private static Color colorBlue;

        private static Color colorRedMerge;
        private static Color colorGreenMerge;
        private static Color colorBlueMerge;

        /// <summary>
        /// Pixel colours of the scaled bitmap, stored column by column, so the pixel at (x, y) is
        /// at x * height + y.
        /// </summary>
        private static Color[] pixelsImage;
        /// <summary>
        /// Counts per level, 0 to 255, rebuilt for the active channels on each paint.
        /// </summary>
        private static int[] pixelsGray;
        private static int[] pixelsRed;
        private static int[] pixelsGreen;
        private static int[] pixelsBlue;

        /// <summary>
        /// Column heights in pixels. CalculatePixels replaces each one with a FRAME_WIDTH-long
        /// array before drawHistogram reads it.
        /// </summary>
        private static int[] displayGray;
        private static int[] displayRed;
        private static int[] displayGreen;
        private static int[] displayBlue;

        /// <summary>
        /// With UserPaint and Opaque set, OnPaint paints the whole surface and clears it to the
        /// half-dark background each time.
        /// </summary>
        public Histogram()
        {
            InitializeComponent();

            InitializeProperties();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.BackColor = System.Drawing.Color.Transparent;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000020;  // Turn on WS_EX_TRANSPARENT 
                // Clears WS_EX_COMPOSITED (0x02000000), as GridPanel also does.
                cp.ExStyle &= (~0x02000000);
                return cp;
            }
        }

        /// <summary>
        /// Builds the shared colours, pens and count arrays. Because they are static, constructing
        /// another Histogram replaces the objects every instance draws with.
        /// </summary>
        public void InitializeProperties()
        {
            // Alpha 128 gives a half-dark background.
            colorBackground = Color.FromArgb(128, 0, 0, 0);
            colorWhite = Color.White;
            colorGray = Color.FromArgb(158, 255, 255, 255);
            colorRed = Color.FromArgb(158, 255, 0, 0);
            colorGreen = Color.FromArgb(158, 0, 255, 0);
            colorBlue = Color.FromArgb(158, 0, 0, 255);

            // Color mode draws all three channels over each other with these merge colours, which
            // are less opaque than the single-channel alpha of 158.
            colorRedMerge = Color.FromArgb(128, 255, 0, 0);
            colorGreenMerge = Color.FromArgb(125, 0, 255, 0);
            colorBlueMerge = Color.FromArgb(128, 0, 0, 255);

            penBox = new Pen(colorWhite);
            penGray = new Pen(colorGray);
            penRed = new Pen(colorRed);
            penGreen = new Pen(colorGreen);
            penBlue = new Pen(colorBlue);
            penRedMerge = new Pen(colorRedMerge);
            penGreenMerge = new Pen(colorGreenMerge);
            penBlueMerge = new Pen(colorBlueMerge);

            displayGray = new int[255];
            displayRed = new int[255];
            displayGreen = new int[255];
            displayBlue = new int[255];

            pixelsGray = new int[256];
            pixelsRed = new int[256];
            pixelsGreen = new int[256];
            pixelsBlue = new int[256];

            initializePixels();
        }

        /// <summary>
        /// Sets the counts for levels 0 to 254 to zero.
        /// </summary>
        private static void initializePixels()
        {
            for (int i = 0; i < 255; i++)
            {
                pixelsGray[i] = 0;
                pixelsRed[i] = 0;
                pixelsGreen[i] = 0;
                pixelsBlue[i] = 0;
            }
        }

        /// <summary>
        /// Only invalidates; the next paint recounts from pixelsImage.
        /// </summary>
        public void refresh()
        {
            this.Invalidate();
        }

        /// <summary>
        /// The repaint recounts the stored pixels for the new channels, so a mode change needs no
        /// new image.
        /// </summary>
        public void SetDrawMode(DrawMode mode)
        {
            mDrawMode = mode;
            refresh();
        }

        public DrawMode GetDrawMode()
        {
            return mDrawMode;
        }

        public bool DataProcessing()
        {
            return mDataProcessing;
        }

        /// <summary>
        /// Skipped without change while a paint is counting. Otherwise it disposes the previous
        /// scaled image and bitmap, scales the new image to 256x160, copies its 40960 pixel colours
        /// and requests a repaint. Only the scaled copy is kept, so the caller still owns image.
        /// </summary>
        public void SetImage(Image image)
        {
            try
            {
                if (mDataProcessing == true)
                {
                    return;
                }

                if (mImage != null)
                {
                    mImage.Dispose();
                }
                if (mBitmap != null)
                {
                    mBitmap.Dispose();
                }
                // The fixed size ignores the source aspect ratio, so every image is sampled as
                // 256x160.
                mImage = ScaleImage(image, 256, 160);

                if (mImage != null)
                {
                    mBitmap = new Bitmap(mImage);
                    GetImagePixels();
                }

                refresh();
            }
            catch (Exception ex)
            {
            }
        }

        private static Image ScaleImage(Image src, int width, int height)
        {
            return new Bitmap(src, new Size(width, height));
        }

        /// <summary>
        /// Keeps the source aspect ratio at 128 pixels wide. A 1920x1080 image gives 1080/1920 =
        /// 0.5625 and a height of (int)(128 * 0.5625) = 72.
        /// </summary>
        public Image ScaleImageForHistogram(Image src)
        {
            float divide = (float)src.Height / src.Width;
            int thumbHeight = (int)(FRAME_WIDTH * divide);
            return src.GetThumbnailImage(FRAME_WIDTH, thumbHeight, null, IntPtr.Zero);
        }

        /// <summary>
        /// Copies each pixel with GetPixel, with the outer loop over x and the inner over y: 40960
        /// reads for the 256x160 bitmap. The size recorded here is the total that CalculatePixels
        /// divides by.
        /// </summary>
        private static void GetImagePixels()
        {
            try
            {
                if (mBitmap == null)
                {
                    return;
                }

                mBitmapWidth = mBitmap.Width;
                mBitmapHeight = mBitmap.Height;
                pixelsImage = new Color[mBitmapWidth * mBitmapHeight];
                for (int i = 0; i < mBitmapWidth; i++)
                {
                    for (int j = 0; j < mBitmapHeight; j++)
                    {
                        pixelsImage[i * mBitmapHeight + j] = mBitmap.GetPixel(i, j);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Counts pixels per level for the current mode, then turns the counts into column heights.
        /// Only the count arrays of the active channels are reallocated. The others keep their old
        /// values but are not read in this mode. With None it returns before counting.
        /// </summary>
        private static void CalculatePixels()
        {
            try
            {
                if (pixelsImage == null)
                {
                    return;
                }

                if (mDrawMode == DrawMode.Gray)
                {
                    pixelsGray = new int[256];
                }
                else if (mDrawMode == DrawMode.Color)
                {
                    pixelsRed = new int[256];
                    pixelsGreen = new int[256];
                    pixelsBlue = new int[256];
                }
                else if (mDrawMode == DrawMode.ColorRed)
                {
                    pixelsRed = new int[256];
                }
                else if (mDrawMode == DrawMode.ColorGreen)
                {
                    pixelsGreen = new int[256];
                }
                else if (mDrawMode == DrawMode.ColorBlue)
                {
                    pixelsBlue = new int[256];
                }
                else
                {
                    return;
                }

                int length = pixelsImage.Length;
                int gray;
                int red;
                int green;
                int blue;
                Color pixel;
                for (int i = 0; i < length; i++)
                {
                    pixel = pixelsImage[i];
                    red = pixel.R;
                    green = pixel.G;
                    blue = pixel.B;

                    // Luma from weights 0.3, 0.59 and 0.11, which sum to 1, so the result stays
                    // within 0 to 255. Pure red (255, 0, 0) gives (int)76.5 = 76.
                    gray = (int)(red * 0.3 + green * 0.59 + blue * 0.11);

                    if (mDrawMode == DrawMode.Gray)
                    {
                        pixelsGray[gray]++;
                    }
                    else if (mDrawMode == DrawMode.ColorRed)
                    {
                        pixelsRed[red]++;
                    }
                    else if (mDrawMode == DrawMode.ColorGreen)
                    {
                        pixelsGreen[green]++;
                    }
                    else if (mDrawMode == DrawMode.ColorBlue)
                    {
                        pixelsBlue[blue]++;
                    }
                    else if (mDrawMode == DrawMode.Color)
                    {
                        pixelsRed[red]++;
                        pixelsGreen[green]++;
                        pixelsBlue[blue]++;
                    }
                }

                // Each bin is taken as a percentage of the total pixels, scaled by 0.8 and capped
                // at the 80 px frame height. For example, bin 100 holding 4096 of 40960 pixels
                // gives 4096*100/40960 = 10, then 8.
                float maxHeight = 0.8f;
                // The ratio is 128/255, about 0.502. Level 255 maps to 128 and the Min below pulls
                // it back to 127. Levels 253 and 254 also round to 127, so the last column
                // collects three levels.
                float ratio = FRAME_WIDTH / 255.0f;

                // 256*160 = 40960 after SetImage.
                float totalPixels = mBitmapWidth * mBitmapHeight;
                int w;
                int h;
                if (mDrawMode == DrawMode.Gray)
                {
                    displayGray = new int[FRAME_WIDTH];
                    for (int i = 0; i < 256; i++)
                    {

                        int value = pixelsGray[i];
                        // Maps bins 0 to 255 onto columns 0 to 127. Pairs of bins land on the same
                        // column, which shows the sum of their heights.
                        w = (int)Math.Round(i * ratio);
                        w = Math.Min(w, FRAME_WIDTH - 1);
                        // The percentage is truncated before scaling, so a level holding 409 or
                        // fewer of 40960 pixels, under 1 percent, adds no height.
                        value = (int)((value * 100) / totalPixels);
                        h = (int)Math.Round(value * maxHeight);
                        // The cap applies per level, before levels that share a column are added
                        // together.
                        h = Math.Min(h, FRAME_HEIGHT);
                        displayGray[w] += h;
                    }
                }

                // Color mode runs this block and the two after it; a single-channel mode runs only
                // its own block.
                if (mDrawMode == DrawMode.ColorRed || mDrawMode == DrawMode.Color)
                {
                    displayRed = new int[FRAME_WIDTH];
                    for (int i = 0; i < 256; i++)
                    {

                        int value = pixelsRed[i];
                        w = (int)Math.Round(i * ratio);
                        w = Math.Min(w, FRAME_WIDTH - 1);
                        value = (int)((value * 100) / totalPixels);
                        h = (int)Math.Round(value * maxHeight);
                        h = Math.Min(h, FRAME_HEIGHT);
                        displayRed[w] += h;
                    }
                }

                if (mDrawMode == DrawMode.ColorGreen || mDrawMode == DrawMode.Color)
                {
                    displayGreen = new int[FRAME_WIDTH];
                    for (int i = 0; i < 256; i++)
                    {

                        int value = pixelsGreen[i];
                        w = (int)Math.Round(i * ratio);
                        w = Math.Min(w, FRAME_WIDTH - 1);
                        value = (int)((value * 100) / totalPixels);
                        h = (int)Math.Round(value * maxHeight);
                        h = Math.Min(h, FRAME_HEIGHT);
                        displayGreen[w] += h;
                    }
                }

                if (mDrawMode == DrawMode.ColorBlue || mDrawMode == DrawMode.Color)
                {
                    displayBlue = new int[FRAME_WIDTH];
                    for (int i = 0; i < 256; i++)
                    {

                        int value = pixelsBlue[i];
                        w = (int)Math.Round(i * ratio);
                        w = Math.Min(w, FRAME_WIDTH - 1);
                        value = (int)((value * 100) / totalPixels);
                        h = (int)Math.Round(value * maxHeight);
                        h = Math.Min(h, FRAME_HEIGHT);
                        displayBlue[w] += h;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Every paint recounts and redraws from pixelsImage, so the counting cost is paid per
        /// paint, not per image. mDataProcessing brackets that work so SetImage does not replace
        /// the data in the meantime. The box is drawn after the bars, so it sits over them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {

                Graphics g = pe.Graphics;
                g.Clear(colorBackground);

                // With no mode set, only the empty frame box is drawn.
                if (mDrawMode == DrawMode.None)
                {
                    drawBox(g);

                    base.OnPaint(pe);
                    return;
                }

                mDataProcessing = true;
                CalculatePixels();

                drawHistogram(g);

                drawBox(g);
                mDataProcessing = false;

                base.OnPaint(pe);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Outlines the frame in white. Width and height are one less than the frame because
        /// DrawRectangle covers one extra pixel on the right and bottom, so the box ends at column
        /// 127 and row 79.
        /// </summary>
        private void drawBox(Graphics g)
        {
            try
            {
                GraphicsState gp = g.Save();
                g.DrawRectangle(penBox, new Rectangle(0, 0, FRAME_WIDTH - 1, FRAME_HEIGHT - 1));
                g.Restore(gp);
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Draws each column i as a vertical line from y = 80 up to 80 minus its height, so a
        /// height of 8 ends at y = 72. Channels are drawn red, then green, then blue, each over the
        /// last.
        /// </summary>
        private void drawHistogram(Graphics g)
        {
            try
            {
                GraphicsState gp = g.Save();

                int startX;
                int startY;
                int endX;
                int endY;
                if (mDrawMode == DrawMode.Gray)
                {
                    for (int i = 0; i < FRAME_WIDTH; i++)
                    {
                        startX = i;
                        endX = i;
                        startY = FRAME_HEIGHT;
                        endY = startY - displayGray[i];
                        g.DrawLine(penGray, startX, startY, endX, endY);
                    }
                }

                if (mDrawMode == DrawMode.ColorRed || mDrawMode == DrawMode.Color)
                {
                    for (int i = 0; i < FRAME_WIDTH; i++)
                    {
                        startX = i;
                        endX = i;
                        startY = FRAME_HEIGHT;
                        endY = startY - displayRed[i];
                        // Merge pens in Color mode, single-channel pens otherwise.
                        g.DrawLine((mDrawMode == DrawMode.Color) ? penRedMerge : penRed, startX, startY, endX, endY);
                    }
                }

                if (mDrawMode == DrawMode.ColorGreen || mDrawMode == DrawMode.Color)
                {
                    for (int i = 0; i < FRAME_WIDTH; i++)
                    {

                        startX = i;
                        endX = i;
                        startY = FRAME_HEIGHT;
                        endY = startY - displayGreen[i];

                        g.DrawLine((mDrawMode == DrawMode.Color) ? penGreenMerge : penGreen, startX, startY, endX, endY);
                    }
                }

                if (mDrawMode == DrawMode.ColorBlue || mDrawMode == DrawMode.Color)
                {
                    for (int i = 0; i < FRAME_WIDTH; i++)
                    {

                        startX = i;
                        endX = i;
                        startY = FRAME_HEIGHT;
                        endY = startY - displayBlue[i];

                        g.DrawLine((mDrawMode == DrawMode.Color) ? penBlueMerge : penBlue, startX, startY, endX, endY);
                    }
                }

                g.Restore(gp);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The panel shows its parent through it, so the parent's area under the panel is
        /// repainted, children included.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.Invalidate(this.Bounds, true);
            }

            base.OnBackColorChanged(e);

        }

        /// <summary>
        /// Repaints so the transparent surface matches the parent's new colour.
        /// </summary>
        protected override void OnParentBackColorChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnParentBackColorChanged(e);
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
