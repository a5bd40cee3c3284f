using System.Drawing;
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
                Assert.Equal(new Rectangle(0, 25, 480, 270), panel.DrawRect);
            }
        }
    }
}
