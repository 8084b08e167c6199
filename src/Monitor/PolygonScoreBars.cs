/*
 * Builds two red polygons of identical shape for score bars from a row of evenly spaced points,
 * offset downward by the goal height. A DispatcherTimer ticks every 100 ms, and each tick moves a
 * private counter back and forth between 0 and 10. The constructor must fill the point lists
 * before it builds the polygons, because CreatePolygon reads them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using privaLia.Global;

namespace privaLia.Monitor
{
    public class PolygonScoreBars : BasicNotifyPropertyChanged
    {
        private double _goalHeight;
        private double _currentHeight;
        private double _width;
        private int _pointCount;
        private double _opacity;
        private int _status;
        private bool _positive;

        public Polygon polygonA
        {
            get
            {
                return _polygonA;
            }
            set
            {
                _polygonA = value;
                NotifyPropertyChanged("polygonA");
            }
        }
        public Polygon polygonB
        {
            get
            {
                return _polygonB;
            }
            set
            {
                _polygonB = value;
                NotifyPropertyChanged("polygonB");
            }
        }

        public double currentHeight
        {
            get
            {
                return _currentHeight;
            }
            set
            {
                _currentHeight = value;
                NotifyPropertyChanged("currentHeight");
            }
        }

        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        private Polygon _polygonA = new Polygon();
        private Polygon _polygonB = new Polygon();
        private Collection<Point> pointsA = new Collection<Point>();
        private Collection<Point> pointsB = new Collection<Point>();

        /// <summary>
        /// The point count sets the resolution of the lower edge and defaults to 15.
        /// </summary>
        public PolygonScoreBars(double goalHeight, double width, double opacity, int pointCount = 15)
        {
            _goalHeight = goalHeight;
            _width = width;
            _pointCount = pointCount;
            _opacity = opacity;

            CreateFluidPoints(width, pointCount);

            polygonA = CreatePolygon(_goalHeight, width, opacity, pointsA);
            polygonB = CreatePolygon(_goalHeight, width, opacity, pointsB);

            // A DispatcherTimer raises Tick on the dispatcher thread that created it, so the
            // counter changes on the UI thread.
            timer.Interval = System.TimeSpan.FromMilliseconds(100);
            timer.Tick += PolygonTimerTick;
            timer.Start();

            _positive = true;
        }

        /// <summary>
        /// The counter climbs 0, 1, …, 10, then falls back to 0 and turns again. One full cycle
        /// takes 20 ticks, which is about 2 seconds.
        /// </summary>
        private void PolygonTimerTick(object sender, System.EventArgs e)
        {
            if (_positive)
            {
                _status++;
            }
            else
            {
                _status--;
            }
            if (_status >= 10)
                _positive = false;

            if (_status <= 0)
                _positive = true;

        }

        /// <summary>
        /// Points are spaced by width / pointCount starting at 0. With a width of 150 and 15
        /// points, X runs 0, 10, …, 140, so the last point stops short of the full width, and every
        /// point sits at Y 10.
        /// </summary>
        private void CreateFluidPoints(double width, int pointCount)
        {
            for (int x = 0; x < pointCount; x++)
            {
                double deltaX = width / pointCount * x;
                pointsA.Add(new Point(deltaX, 10));
                pointsB.Add(new Point(deltaX, 10));
            }
        }

        /// <summary>
        /// The outline runs from (width, 0) to (0, 0) along the top, then left to right along the
        /// shifted points at Y = 10 + height. The polygon closes with a slanted edge, for example
        /// from (140, 10 + h) back to (150, 0).
        /// </summary>
        private Polygon CreatePolygon(double height, double width, double opacity, Collection<Point> pointList)
        {
            Polygon polygon = new Polygon();

            Point pointwidth = new Point(width, 0);
            Point pointStart = new Point(0, 0);
            PointCollection points = new PointCollection();
            points.Add(pointwidth);
            points.Add(pointStart);

            foreach (Point p in pointList)
            {
                points.Add(new Point(p.X, p.Y + height));
            }

            polygon.Points = points;

            polygon.Opacity = opacity;
            polygon.Fill = new SolidColorBrush(Colors.Red);
            return polygon;
        }
    }
}
