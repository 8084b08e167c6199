/*
 * Animates falling snow on a canvas inside a WPF user control. On load it creates SnowflakeCount
 * white ellipses with random position, size, opacity, speed and sideways drift, then hooks
 * CompositionTarget.Rendering. Each rendered frame moves every flake by its speed and drift times
 * a scale from EffectFrameClock, and wraps flakes that fall below the bottom back to the top.
 * Configure changes the count and timing mode but rebuilds only when the count changed and the
 * control is loaded; unloading unhooks the handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using privaLia.Monitor;

namespace privaLia.Controls
{
    public partial class SnowfallControl : UserControl
    {
        private readonly Random _random = new Random();
        private readonly List<Snowflake> _snowflakes = new List<Snowflake>();
        /// <summary>
        /// Keeps the Rendering handler attached at most once; Start and Stop do nothing when
        /// already in that state.
        /// </summary>
        private bool _isRunning;
        private bool _frameIndependent;
        private readonly EffectFrameClock _frameClock = new EffectFrameClock();

        /// <summary>
        /// The size and speed ranges are read only in InitSnow, so changing them affects nothing
        /// until the flakes are rebuilt.
        /// </summary>
        public int SnowflakeCount { get; set; } = 150;
        public double MinSpeed { get; set; } = 0.5;
        public double MaxSpeed { get; set; } = 2.0;
        public double MinSize { get; set; } = 2.0;
        public double MaxSize { get; set; } = 6.0;

        public SnowfallControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            InitSnow();
            Start();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
            _frameClock.Reset();
        }

        public void Configure(int count, bool frameIndependent)
        {
            // The comparison must happen before the assignment, otherwise the rebuild check would
            // never see a change.
            var countChanged = SnowflakeCount != count;
            SnowflakeCount = count;
            _frameIndependent = frameIndependent;
            _frameClock.Reset();

            // Before load the rebuild is skipped, because OnLoaded builds the flakes with the new
            // count anyway.
            if (countChanged && IsLoaded)
            {
                InitSnow();
            }
        }

        public void Start()
        {
            if (_isRunning) return;
            CompositionTarget.Rendering += OnRender;
            _isRunning = true;
        }

        public void Stop()
        {
            if (!_isRunning) return;
            CompositionTarget.Rendering -= OnRender;
            _isRunning = false;
        }

        private void InitSnow()
        {
            PART_Canvas.Children.Clear();
            _snowflakes.Clear();

            for (int i = 0; i < SnowflakeCount; i++)
            {
                // Example: with the defaults 2 to 6, NextDouble 0.5 gives a size of 4; opacity
                // lands between 0.5 and 1.
                double size = _random.NextDouble() * (MaxSize - MinSize) + MinSize;
                var ellipse = new Ellipse
                {
                    Width = size,
                    Height = size,
                    Fill = Brushes.White,
                    Opacity = _random.NextDouble() * 0.5 + 0.5,
                    RenderTransform = new TranslateTransform()
                };

                PART_Canvas.Children.Add(ellipse);

                var snowflake = new Snowflake
                {
                    Shape = ellipse,
                    Transform = (TranslateTransform)ellipse.RenderTransform,
                    X = _random.NextDouble() * ActualWidth,
                    Y = _random.NextDouble() * ActualHeight,
                    Speed = _random.NextDouble() * (MaxSpeed - MinSpeed) + MinSpeed,
                    Drift = (_random.NextDouble() * 0.5) - 0.25
                };

                snowflake.Transform.X = snowflake.X;
                snowflake.Transform.Y = snowflake.Y;

                _snowflakes.Add(snowflake);
            }
        }

        private void OnRender(object sender, EventArgs e)
        {
            // While not Visible the flakes stay put and the frame clock is reset on each frame.
            if (Visibility != Visibility.Visible)
            {
                _frameClock.Reset();
                return;
            }

            // Speed and drift are amounts per frame unit, multiplied by this scale.
            double frameScale = _frameClock.GetFrameScale(e, _frameIndependent);

            foreach (var flake in _snowflakes)
            {
                flake.Y += flake.Speed * frameScale;
                flake.X += flake.Drift * frameScale;

                // Only the bottom edge wraps. A flake drifting past the sides keeps going until it
                // falls below ActualHeight, then restarts at y = -10 at a new random x.
                if (flake.Y > ActualHeight)
                {
                    flake.Y = -10;
                    flake.X = _random.NextDouble() * ActualWidth;
                }

                flake.Transform.X = flake.X;
                flake.Transform.Y = flake.Y;
            }
        }
    }

    /// <summary>
    /// Holds per-flake state: X and Y are the working position and are copied into Transform after
    /// each move.
    /// </summary>
    internal class Snowflake
    {
        public Ellipse Shape { get; set; }
        public TranslateTransform Transform { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Speed { get; set; }
        public double Drift { get; set; }
    }
}
