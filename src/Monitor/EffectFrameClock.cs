/*
 * Turns the gap between successive WPF rendering callbacks into a speed factor measured against a
 * 60 frames-per-second step, so effects can move at the same pace at any frame rate. The last
 * render time is kept between calls, and Reset clears it.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace privaLia.Monitor
{
    internal sealed class EffectFrameClock
    {
        private TimeSpan? _lastRenderTime;

        public double GetFrameScale(EventArgs e, bool frameIndependent)
        {
            if (!frameIndependent) return 1.0;
            RenderingEventArgs rendering = e as RenderingEventArgs;
            if (rendering == null) return 1.0;

            TimeSpan renderingTime = rendering.RenderingTime;
            // The first call after Reset gives 1.0. At 30 fps a 1/30 s gap gives 2.0, and a long
            // stall is clamped to 3.0.
            double scale = !_lastRenderTime.HasValue
                ? 1.0
                : Math.Max(0, Math.Min((renderingTime - _lastRenderTime.Value).TotalSeconds * 60.0, 3.0));
            _lastRenderTime = renderingTime;
            return scale;
        }

        public void Reset()
        {
            _lastRenderTime = null;
        }
    }
}
