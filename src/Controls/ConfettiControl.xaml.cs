/*
 * Draws a falling confetti layer. When the control loads, it fills PART_Canvas with small
 * rectangles of random size, color and angle, then hooks the per-frame rendering event to move
 * them. Each ConfettiPiece keeps its own position and rates and copies them into its transforms
 * every frame, scaled by the value from the frame clock. Pieces that fall past the bottom are
 * reused at the top, so the set stays the same size until Configure or a reload rebuilds it.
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
/// X and Y are the position the code relies on; they are copied into Translate every frame.
/// </summary>
internal class ConfettiPiece
{
    public Rectangle Shape = null!;
    public TranslateTransform Translate = null!;
    public RotateTransform Rotate = null!;

    public double X;
    public double Y;

    /// <summary>
    /// These are rates per normal frame: SpeedY and SpeedX in pixels, RotationSpeed in degrees.
    /// Each is multiplied by the frame scale.
    /// </summary>
    public double SpeedY;
    public double SpeedX;
    public double RotationSpeed;
}

public partial class ConfettiControl : UserControl
{
    private readonly Random _random = new();
    private readonly List<ConfettiPiece> _confetti = new();
    private readonly EffectFrameClock _frameClock = new();
    private bool _isRunning;
    private bool _frameIndependent;

    private static readonly SolidColorBrush[] ConfettiBrushes = new[]
    {
        Create(Colors.Red),
        Create(Colors.Yellow),
        Create(Colors.DeepSkyBlue),
        Create(Colors.LimeGreen),
        Create(Colors.Magenta),
        Create(Colors.Orange),
        Create(Colors.Cyan)
    };

    /// <summary>Number of confetti pieces.</summary>
    public int ConfettiCount { get; set; } = 150;

    /// <summary>Minimum falling speed in pixels per normal frame.</summary>
    public double MinSpeed { get; set; } = 1.0;

    /// <summary>Maximum falling speed in pixels per normal frame.</summary>
    public double MaxSpeed { get; set; } = 3.0;

    public ConfettiControl()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        InitConfetti();
        Start();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Stop();
        _frameClock.Reset();
    }

    /// <summary>
    /// The pieces are rebuilt only when the count actually changes on a loaded control. Before
    /// loading, OnLoaded builds them with the stored count.
    /// </summary>
    public void Configure(int count, bool frameIndependent)
    {
        var countChanged = ConfettiCount != count;
        ConfettiCount = count;

        _frameIndependent = frameIndependent;
        _frameClock.Reset();

        if (countChanged && IsLoaded)
        {
            InitConfetti();
        }
    }

    public void Start()
    {
        // This guard stops a second subscription, which would run OnRender twice per frame. The
        // static event keeps the control reachable until Stop removes the handler.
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

    private void InitConfetti()
    {
        PART_Canvas.Children.Clear();
        _confetti.Clear();

        for (var i = 0; i < ConfettiCount; i++)
        {
            // Width falls between 4 and 10 pixels, and height between 2 and 5.
            var width = _random.NextDouble() * 6.0 + 4;
            var height = _random.NextDouble() * 3.0 + 2;

            var confettiShape = new Rectangle
            {
                Width = width,
                Height = height,
                Fill = ConfettiBrushes[_random.Next(ConfettiBrushes.Length)],
                IsHitTestVisible = false,
                RenderTransformOrigin = new Point(0.5, 0.5)
            };

            var group = new TransformGroup();
            var translate = new TranslateTransform();
            var rotate = new RotateTransform(_random.Next(360));

            // Rotation comes before translation, so each piece spins about its own center and is
            // then moved. The other order would swing it along an arc.
            group.Children.Add(rotate);
            group.Children.Add(translate);

            confettiShape.RenderTransform = group;
            PART_Canvas.Children.Add(confettiShape);

            // Start positions span the current size, so they need ActualWidth and ActualHeight to
            // be known. With MinSpeed 1 and MaxSpeed 3, a draw of 0.5 gives SpeedY 2.
            var piece = new ConfettiPiece
            {
                Shape = confettiShape,
                Translate = translate,
                Rotate = rotate,
                X = _random.NextDouble() * ActualWidth,
                Y = _random.NextDouble() * ActualHeight,
                SpeedY = _random.NextDouble() * (MaxSpeed - MinSpeed) + MinSpeed,
                SpeedX = (_random.NextDouble() * 1.5) - 0.75,
                RotationSpeed = (_random.NextDouble() * 6) - 3
            };

            translate.X = piece.X;
            translate.Y = piece.Y;

            _confetti.Add(piece);
        }
    }

    private void OnRender(object? sender, EventArgs e)
    {
        // While the control is hidden, no piece moves and the clock is reset.
        if (Visibility != Visibility.Visible)
        {
            _frameClock.Reset();
            return;
        }

        var frameScale = _frameClock.GetFrameScale(e, _frameIndependent);

        foreach (var piece in _confetti)
        {
            piece.Y += piece.SpeedY * frameScale;
            piece.X += piece.SpeedX * frameScale;
            piece.Rotate.Angle += piece.RotationSpeed * frameScale;

            // The 20-pixel margin lets a piece leave the view before it reappears. With
            // ActualHeight 400, a piece at 419 moving 2 reaches 421, passes 420, and jumps to -20
            // with a new random X. X is re-randomized only here.
            if (piece.Y > ActualHeight + 20)
            {
                piece.Y = -20;
                piece.X = _random.NextDouble() * ActualWidth;
            }

            piece.Translate.X = piece.X;
            piece.Translate.Y = piece.Y;
        }
    }

    private static SolidColorBrush Create(Color c)
    {
        var b = new SolidColorBrush(c);
        b.Freeze();
        return b;
    }
}
