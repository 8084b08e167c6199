/*
 * Runs fireworks on PART_Canvas. Each rendered frame moves the rising rockets, then moves and
 * fades the particles, then may launch a new rocket. A rocket climbs straight up from the bottom
 * edge to a random target height. There it bursts into ParticlesPerExplosion particles of its
 * color and is removed. Particles fall under a constant pull and fade over 90 scaled frames, after
 * which they leave both the canvas and the list.
 */
using privaLia.Monitor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace privaLia.Controls;

/// <summary>
/// X never changes after launch, so only the top coordinate is updated while the rocket climbs.
/// </summary>
internal class Rocket
{
    public Ellipse Shape = null!;
    public double X, Y;
    public double Speed;
    public double TargetHeight;
    public SolidColorBrush Brush = null!;
}

/// <summary>
/// Life counts down from 90 by the frame scale and drives both the opacity and the removal.
/// </summary>
internal class Particle
{
    public Ellipse Shape = null!;
    public double X, Y;
    public double VX, VY;
    public double Life;
}

public partial class FireworksControl : UserControl
{
    private static readonly SolidColorBrush[] FireworkBrushes = new[]
    {
        Create(Colors.Red),
        Create(Colors.OrangeRed),
        Create(Colors.Yellow),
        Create(Colors.Lime),
        Create(Colors.Cyan),
        Create(Colors.DeepSkyBlue),
        Create(Colors.Magenta),
        Create(Colors.HotPink)
    };

    private readonly Random _random = new();
    private readonly List<Rocket> _rockets = new();
    private readonly List<Particle> _particles = new();
    private readonly EffectFrameClock _frameClock = new();
    private bool _isRunning;
    private bool _frameIndependent;

    /// <summary>Maximum number of simultaneously active rockets.</summary>
    public int MaxRockets { get; set; } = 4;

    /// <summary>Number of particles created on each explosion.</summary>
    public int ParticlesPerExplosion { get; set; } = 80;

    /// <summary>Chance per normal frame that a new rocket spawns (0.0 - 1.0).</summary>
    public double RocketSpawnChance { get; set; } = 0.02;

    public FireworksControl()
    {
        InitializeComponent();

        Loaded += (s, e) => Start();
        Unloaded += (s, e) => Stop();
    }

    /// <summary>
    /// Changing any of the three effect settings on a loaded control clears all rockets and
    /// particles. Changing frameIndependent alone keeps them.
    /// </summary>
    public void Configure(int maxRockets, int particlesPerExplosion, double rocketSpawnChance, bool frameIndependent)
    {
        var configChanged = MaxRockets != maxRockets ||
                            ParticlesPerExplosion != particlesPerExplosion ||
                            RocketSpawnChance != rocketSpawnChance;

        MaxRockets = maxRockets;
        ParticlesPerExplosion = particlesPerExplosion;
        RocketSpawnChance = rocketSpawnChance;

        _frameIndependent = frameIndependent;
        _frameClock.Reset();

        if (configChanged && IsLoaded)
        {
            PART_Canvas.Children.Clear();
            _rockets.Clear();
            _particles.Clear();
        }
    }

    private void Start()
    {
        if (_isRunning)
        {
            return;
        }

        CompositionTarget.Rendering += OnRender;
        _isRunning = true;
    }

    /// <summary>
    /// There is no running check here; removing a handler that is not attached leaves the event
    /// unchanged.
    /// </summary>
    private void Stop()
    {
        CompositionTarget.Rendering -= OnRender;
        _isRunning = false;
        _frameClock.Reset();
    }

    private void OnRender(object? sender, EventArgs e)
    {
        // At zero size, the launch points and targets would all collapse to 0, so frames are
        // skipped until layout gives the control a size.
        if (Visibility != Visibility.Visible ||
            ActualWidth <= 0 ||
            ActualHeight <= 0)
        {
            _frameClock.Reset();
            return;
        }

        var frameScale = _frameClock.GetFrameScale(e, _frameIndependent);

        // Rockets update first, so particles from a burst this frame get their first move in the
        // same frame.
        UpdateRockets(frameScale);
        UpdateParticles(frameScale);

        // In frame-independent mode, a frame worth s normal frames gets the chance of at least one
        // spawn in s normal frames. With 0.02 and s = 2, that is 1 - 0.98² = 0.0396; with s = 0.5,
        // it is about 0.01.
        var spawnChanceForFrame = _frameIndependent
            ? 1.0 - Math.Pow(1.0 - RocketSpawnChance, frameScale)
            : RocketSpawnChance;

        // Only rockets count toward MaxRockets; particles still alive do not hold back new
        // launches.
        if (_rockets.Count < MaxRockets && _random.NextDouble() < spawnChanceForFrame)
        {
            CreateRocket();
        }
    }

    private void CreateRocket()
    {
        var x = _random.NextDouble() * ActualWidth;
        var y = ActualHeight;

        var shape = new Ellipse
        {
            Width = 3,
            Height = 6,
            Fill = Brushes.White,
            IsHitTestVisible = false
        };

        PART_Canvas.Children.Add(shape);

        // Speed is 3 to 5 pixels per frame. TargetHeight lies between 20% and 60% of the height,
        // measured from the top. For ActualHeight 500 it falls between 100 and 300, so a rocket at
        // speed 4 needs 50 to 100 frames to burst.
        _rockets.Add(new Rocket
        {
            Shape = shape,
            X = x,
            Y = y,
            Speed = _random.NextDouble() * 2.0 + 3.0,
            TargetHeight = _random.NextDouble() * ActualHeight * 0.4 + ActualHeight * 0.2,
            Brush = FireworkBrushes[_random.Next(FireworkBrushes.Length)]
        });

        Canvas.SetLeft(shape, x);
        Canvas.SetTop(shape, y);
    }

    private void UpdateRockets(double frameScale)
    {
        // Walking backwards lets RemoveAt drop the current rocket without skipping the next one.
        for (var i = _rockets.Count - 1; i >= 0; i--)
        {
            var r = _rockets[i];
            r.Y -= r.Speed * frameScale;
            Canvas.SetTop(r.Shape, r.Y);

            // The burst happens at the rocket's current Y, which can lie up to one step above the
            // target.
            if (r.Y <= r.TargetHeight)
            {
                Explode(r);
                PART_Canvas.Children.Remove(r.Shape);
                _rockets.RemoveAt(i);
            }
        }
    }

    private void Explode(Rocket rocket)
    {
        for (var i = 0; i < ParticlesPerExplosion; i++)
        {
            // A uniform angle and a speed of 1 to 4 pixels spread the particles in every direction
            // from the burst point.
            var angle = _random.NextDouble() * Math.PI * 2;
            var speed = _random.NextDouble() * 3.0 + 1.0;

            var shape = new Ellipse
            {
                Width = _random.NextDouble() * 2 + 2,
                Height = _random.NextDouble() * 2 + 2,
                Fill = rocket.Brush,
                Opacity = 1.0,
                IsHitTestVisible = false
            };

            PART_Canvas.Children.Add(shape);

            _particles.Add(new Particle
            {
                Shape = shape,
                X = rocket.X,
                Y = rocket.Y,
                VX = Math.Cos(angle) * speed,
                VY = Math.Sin(angle) * speed,
                Life = 90
            });

            Canvas.SetLeft(shape, rocket.X);
            Canvas.SetTop(shape, rocket.Y);
        }
    }

    private void UpdateParticles(double frameScale)
    {
        for (var i = _particles.Count - 1; i >= 0; i--)
        {
            var p = _particles[i];
            // Positive Y points down, so particles that start upward slow down, turn and fall.
            p.VY += 0.04 * frameScale;
            p.X += p.VX * frameScale;
            p.Y += p.VY * frameScale;
            p.Life -= frameScale;

            Canvas.SetLeft(p.Shape, p.X);
            Canvas.SetTop(p.Shape, p.Y);
            // At 45 remaining life units a particle is at 0.5 opacity. Math.Max keeps opacity from
            // going negative when the last step overshoots.
            p.Shape.Opacity = Math.Max(0, p.Life / 90.0);

            // Particles are removed only by age, not by leaving the visible area.
            if (p.Life <= 0)
            {
                PART_Canvas.Children.Remove(p.Shape);
                _particles.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Freezing lets every instance and every burst share these brushes.
    /// </summary>
    private static SolidColorBrush Create(Color c)
    {
        var b = new SolidColorBrush(c);
        b.Freeze();
        return b;
    }
}
