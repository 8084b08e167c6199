/*
 * Animates a layer of soft fog puffs. Each puff is a circle filled with a faint light-gray radial
 * gradient and drifts slowly right with a small vertical sway. InitFog builds FogCount puffs at
 * random positions. OnRender, hooked to the per-frame rendering event, moves them by the frame
 * clock's scale and wraps them to the left after they pass the right edge. Configure can switch
 * the effect off, which stops rendering and empties the canvas, or back on, which rebuilds and
 * restarts it.
 */
using privaLia.Monitor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace privaLia.Controls;

internal class FogParticle
{
    public Ellipse Shape = null!;
    public TranslateTransform Transform = null!;
    public double X;
    public double Y;
    public double Speed;
    public double Phase;
}

public partial class HalloweenFogControl : UserControl
{
    /// <summary>
    /// This is the alpha of the puff center out of 255, about 15% opacity.
    /// </summary>
    private const byte FogTransparency = 38;

    private readonly Random _random = new();
    private readonly List<FogParticle> _particles = new();
    private readonly EffectFrameClock _frameClock = new();
    private bool _isRunning;
    private bool _frameIndependent;
    /// <summary>
    /// This is the shared time base for the sway; each puff adds its own Phase.
    /// </summary>
    private double _time;
    /// <summary>
    /// OnLoaded checks this, so a control disabled before loading never builds fog.
    /// </summary>
    private bool _effectEnabled = true;

    /// <summary>Number of fog particles.</summary>
    public int FogCount { get; set; } = 30;

    /// <summary>Minimum size in pixels per normal fog puff.</summary>
    public double MinSize { get; set; } = 100;

    /// <summary>Maximum size in pixels per normal fog puff.</summary>
    public double MaxSize { get; set; } = 200;

    public HalloweenFogControl()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (_effectEnabled)
        {
            InitFog();
            Start();
        }
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Stop();
        _frameClock.Reset();
    }

    public void Configure(int count, bool enabled, bool frameIndependent)
    {
        // A change to frameIndependent alone does not count, so it never rebuilds the puffs.
        var configChanged = FogCount != count || _effectEnabled != enabled;

        FogCount = count;
        _effectEnabled = enabled;
        _frameIndependent = frameIndependent;
        _frameClock.Reset();

        // Before loading, the values are only stored, and OnLoaded applies them.
        if (!IsLoaded || !configChanged)
        {
            return;
        }

        if (!enabled)
        {
            Stop();
            PART_Canvas.Children.Clear();
            _particles.Clear();
            return;
        }

        InitFog();
        Start();
    }

    public void Start()
    {
        if (_isRunning)
        {
            return;
        }

        CompositionTarget.Rendering += OnRender;
        _isRunning = true;
    }

    public void Stop()
    {
        if (!_isRunning)
        {
            return;
        }

        CompositionTarget.Rendering -= OnRender;
        _isRunning = false;
    }

    private void InitFog()
    {
        PART_Canvas.Children.Clear();
        _particles.Clear();

        for (var i = 0; i < FogCount; i++)
        {
            var size = _random.NextDouble() * (MaxSize - MinSize) + MinSize;

            var brush = new RadialGradientBrush();
            brush.GradientStops.Add(new GradientStop(Color.FromArgb(FogTransparency, 230, 230, 230), 0));
            brush.GradientStops.Add(new GradientStop(Color.FromArgb(0, 230, 230, 230), 1));
            // A radius of 0.65 reaches past the circle's edge at 0.5. The edge therefore sits near
            // gradient offset 0.77 and keeps an alpha near 9.
            brush.RadiusX = 0.65;
            brush.RadiusY = 0.65;

            var fog = new Ellipse
            {
                Width = size,
                Height = size,
                Fill = brush,
                RenderTransform = new TranslateTransform()
            };

            PART_Canvas.Children.Add(fog);

            // Each puff moves 0.2 to 0.4 pixels to the right per frame.
            var particle = new FogParticle
            {
                Shape = fog,
                Transform = (TranslateTransform)fog.RenderTransform,
                X = _random.NextDouble() * ActualWidth,
                Y = _random.NextDouble() * ActualHeight,
                Speed = _random.NextDouble() * 0.2 + 0.2,
                Phase = _random.NextDouble() * Math.PI * 2
            };

            particle.Transform.X = particle.X;
            particle.Transform.Y = particle.Y;

            _particles.Add(particle);
        }
    }

    private void OnRender(object? sender, EventArgs e)
    {
        if (Visibility != Visibility.Visible || ActualWidth <= 0 || ActualHeight <= 0)
        {
            _frameClock.Reset();
            return;
        }

        var frameScale = _frameClock.GetFrameScale(e, _frameIndependent);
        // At 0.01 per frame, one sway cycle takes about 628 normal frames.
        _time += 0.01 * frameScale;

        foreach (var f in _particles)
        {
            f.X += f.Speed * frameScale;
            // The sine steps of 0.1 add up, while time grows by 0.01, to a swing within a 20-pixel
            // band. That keeps Y bounded without clamping.
            f.Y += Math.Sin(_time + f.Phase) * 0.1 * frameScale;

            // With the 350-pixel margin, any puff up to 350 pixels wide is out of view both before
            // and after it jumps to -350. The new Y is random.
            if (f.X > ActualWidth + 350)
            {
                f.X = -350;
                f.Y = _random.NextDouble() * ActualHeight;
            }

            f.Transform.X = f.X;
            f.Transform.Y = f.Y;
        }
    }
}
