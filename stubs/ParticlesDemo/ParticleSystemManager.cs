// Stands in for ParticleSystemManager of the ParticlesDemo sample (Microsoft WPF-Samples, namespace ParticlesDemo),
// the 3-D particle renderer of the win effect in Monitor/MonitorWindowSingle.xaml.cs. Only the members called there.
// Compiled into src/privaLia.csproj.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace ParticlesDemo
{
    public class ParticleSystemManager
    {
        private class Particle
        {
            public Point3D Position;
            public Vector3D Velocity;
            public double Size;
            public double Life;
            public double StartLife;
        }

        private class ParticleSystem
        {
            public int MaxCount;
            public MeshGeometry3D Mesh = new MeshGeometry3D();
            public List<Particle> Particles = new List<Particle>();
        }

        private readonly Dictionary<Color, ParticleSystem> _systems = new Dictionary<Color, ParticleSystem>();
        private readonly Random _random = new Random();

        /// <summary>
        /// Legt ein Partikelsystem für eine Farbe an; das Modell zeigt alle Partikel dieser Farbe als Quadrate
        /// </summary>
        public Model3D CreateParticleSystem(int maxCount, Color color)
        {
            ParticleSystem system = new ParticleSystem { MaxCount = maxCount };
            _systems[color] = system;
            return new GeometryModel3D(system.Mesh, new DiffuseMaterial(new SolidColorBrush(color)));
        }

        /// <summary>
        /// Neues Partikel an position, in zufälliger Richtung mit speed Einheiten pro Sekunde, Lebensdauer life Sekunden
        /// </summary>
        public void SpawnParticle(Point3D position, double speed, Color color, double size, double life)
        {
            ParticleSystem system;
            if (!_systems.TryGetValue(color, out system) || system.Particles.Count >= system.MaxCount || life <= 0)
            {
                return;
            }

            Vector3D direction = new Vector3D(_random.NextDouble() - 0.5, _random.NextDouble() - 0.5, _random.NextDouble() - 0.5);
            if (direction.Length > 0)
            {
                direction.Normalize();
            }
            system.Particles.Add(new Particle { Position = position, Velocity = direction * speed, Size = size, Life = life, StartLife = life });
        }

        /// <summary>
        /// Bewegt die Partikel um elapsed Sekunden weiter, entfernt abgelaufene und baut die Modelle neu auf
        /// </summary>
        public void Update(float elapsed)
        {
            foreach (ParticleSystem system in _systems.Values)
            {
                foreach (Particle particle in system.Particles)
                {
                    particle.Position += particle.Velocity * elapsed;
                    particle.Life -= elapsed;
                }
                system.Particles.RemoveAll(p => p.Life <= 0);
                BuildMesh(system);
            }
        }

        public void Clear()
        {
            foreach (ParticleSystem system in _systems.Values)
            {
                system.Particles.Clear();
                BuildMesh(system);
            }
        }

        private static void BuildMesh(ParticleSystem system)
        {
            Point3DCollection positions = new Point3DCollection(system.Particles.Count * 4);
            Int32Collection indices = new Int32Collection(system.Particles.Count * 6);
            foreach (Particle particle in system.Particles)
            {
                // kleiner werdend bis zum Ende der Lebensdauer
                double half = particle.Size * particle.Life / particle.StartLife / 2;
                Point3D c = particle.Position;
                int first = positions.Count;
                positions.Add(new Point3D(c.X - half, c.Y - half, c.Z));
                positions.Add(new Point3D(c.X + half, c.Y - half, c.Z));
                positions.Add(new Point3D(c.X + half, c.Y + half, c.Z));
                positions.Add(new Point3D(c.X - half, c.Y + half, c.Z));
                indices.Add(first);
                indices.Add(first + 1);
                indices.Add(first + 2);
                indices.Add(first);
                indices.Add(first + 2);
                indices.Add(first + 3);
            }
            system.Mesh.Positions = positions;
            system.Mesh.TriangleIndices = indices;
        }
    }
}
