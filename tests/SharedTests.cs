/*
 * Tests the shared helpers and controls without a window: AppShared.byteArrayToImage on missing or
 * undecodable bytes, GridPanel's letterbox rectangle in normal and full-screen mode, and the
 * Histogram's red columns, read by reflection.
 */
using System.Drawing;
using System.Reflection;
using CameraRemotePCSync.Controls;
using Xunit;

namespace CameraRemotePCSync.Tests
{
    public class SharedTests
    {
        [Fact]
        public void ByteArrayToImage_GivesNullForNoOrUndecodableBytes()
        {
            Assert.Null(AppShared.byteArrayToImage(null));
            Assert.Null(AppShared.byteArrayToImage(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void GridPanel_LetterboxesAWideImageInItsFrame()
        {
            using (GridPanel panel = new GridPanel())
            {
                panel.Size = new Size(480, 320);
                panel.Image = new Bitmap(1920, 1080);
                panel.SetDrawRect();
                // The 16:9 image fills the width of 480, so its height is 480*1080/1920 = 270,
                // centred with (320-270)/2 = 25 above and below.
                Assert.Equal(new Rectangle(0, 25, 480, 270), panel.DrawRect);

                // Full screen on a 16:9 screen: the image keeps its shape over the whole width.
                panel.SetDisplayMode(GridPanel.DisplayMode.FullScreen);
                try
                {
                    panel.Size = new Size(1920, 1080);
                    panel.SetDrawRect();
                    Assert.Equal(new Rectangle(0, 0, 1920, 1080), panel.DrawRect);
                }
                finally
                {
                    // The display mode is shared static state, so it is reset here even if the
                    // assertion fails, and later tests don't start in full screen.
                    panel.SetDisplayMode(GridPanel.DisplayMode.Normal);
                }
            }
        }

        [Fact]
        public void Histogram_ColumnHeightsFollowThePixelCounts()
        {
            using (Histogram histogram = new Histogram())
            using (Bitmap canvas = new Bitmap(128, 80))
            {
                // With the canvas 80 pixels high, a column that holds nearly all pixels is checked
                // to be between 70 and 80.
                histogram.Size = canvas.Size;
                histogram.SetDrawMode(Histogram.DrawMode.ColorRed);
                // Red 0 is the darkest bin, 3 shares column 2 with bin 4, and 255 is clipped white.
                int[,] redAndColumn = { { 0, 0 }, { 3, 2 }, { 255, 127 } };
                for (int i = 0; i < redAndColumn.GetLength(0); i++)
                {
                    using (Bitmap image = new Bitmap(64, 40))
                    {
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.Clear(Color.FromArgb(redAndColumn[i, 0], 0, 0));
                        }
                        histogram.SetImage(image);
                    }
                    histogram.DrawToBitmap(canvas, new Rectangle(Point.Empty, canvas.Size));
                    // displayRed is a private static array. It is read right after DrawToBitmap,
                    // which the test relies on to fill it for the current image.
                    int[] columns = (int[])typeof(Histogram).GetField("displayRed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    // The scaled image's edge pixels blend, so nearly all pixels share the column.
                    Assert.InRange(columns[redAndColumn[i, 1]], 70, 80);
                }
            }
        }
    }
}
