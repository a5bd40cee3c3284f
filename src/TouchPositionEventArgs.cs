using System;
using System.Drawing;

namespace CameraRemotePCSync
{
    /// <summary>
    /// タッチ位置ぎめ
    /// </summary>
    public delegate void TouchPositionEventHandler(object sender, TouchPositionEventArgs e);

    public class TouchPositionEventArgs : EventArgs
    {
        /// <summary>
        /// The touch in percent of the preview, from 0 at the left or top edge.
        /// </summary>
        public TouchPositionEventArgs(Point position)
        {
            Position = position;
        }

        public Point Position { get; private set; }
    }
}
