/*
 * Defines three fixed graphics presets and picks one from a setting string. ApplyTo then passes
 * its particle counts, rocket chance, fog switch and frame-rate flag to the snow, confetti,
 * fireworks and fog controls. The constructor is private, so these three objects are the only
 * instances, and StaticRematch and the blur radius can test which preset they are with a plain
 * reference comparison.
 */
using System.Windows.Media.Animation;
using privaLia.Controls;

namespace privaLia.Monitor
{
    public sealed class MonitorGraphicsQuality
    {
        /// <summary>
        /// Arguments follow the constructor's order. Reduced turns fog off and sets the win
        /// particle life factor to 0.65, while Maximum is the only preset with an unlimited frame
        /// rate.
        /// </summary>
        private static readonly MonitorGraphicsQuality Reduced = new MonitorGraphicsQuality(45, 45, 2, 25, 0.01, 0, false, 12, 20, 0.65, false);
        private static readonly MonitorGraphicsQuality Standard = new MonitorGraphicsQuality(150, 150, 4, 80, 0.02, 30, true, 40, 30, 1, false);
        private static readonly MonitorGraphicsQuality Maximum = new MonitorGraphicsQuality(190, 225, 7, 130, 0.035, 38, true, 60, 0, 1, true);

        private MonitorGraphicsQuality(int snowflakes, int confetti, int rockets, int fireworkParticles,
            double rocketChance, int fogParticles, bool fogEnabled, double winParticlesPerSecond,
            int winFrameRate, double winParticleLifeFactor, bool unlimitedFrameRate)
        {
            Snowflakes = snowflakes;
            Confetti = confetti;
            Rockets = rockets;
            FireworkParticles = fireworkParticles;
            RocketChance = rocketChance;
            FogParticles = fogParticles;
            FogEnabled = fogEnabled;
            WinParticlesPerSecond = winParticlesPerSecond;
            WinFrameRate = winFrameRate;
            WinParticleLifeFactor = winParticleLifeFactor;
            UnlimitedFrameRate = unlimitedFrameRate;
        }

        public int Snowflakes { get; private set; }
        public int Confetti { get; private set; }
        public int Rockets { get; private set; }
        public int FireworkParticles { get; private set; }
        public double RocketChance { get; private set; }
        public int FogParticles { get; private set; }
        public bool FogEnabled { get; private set; }
        public double WinParticlesPerSecond { get; private set; }
        public int WinFrameRate { get; private set; }
        public double WinParticleLifeFactor { get; private set; }
        public bool UnlimitedFrameRate { get; private set; }
        public bool StaticRematch { get { return this == Reduced; } }

        public double GetGoalEffectBlurRadius(double effectSize)
        {
            // For example, an effect size of 80 gives a blur radius of 40 on Reduced and 80 on the
            // other two presets.
            return effectSize * (this == Reduced ? 0.5 : 1.0);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "Reduced", null, or any unknown text all fall to
        /// Standard.
        /// </summary>
        public static MonitorGraphicsQuality FromSetting(string quality)
        {
            switch (quality)
            {
                case "reduced": return Reduced;
                case "maximum": return Maximum;
                default: return Standard;
            }
        }

        /// <summary>
        /// Each control is called in turn, so a null argument throws when its Configure call is
        /// reached.
        /// </summary>
        public void ApplyTo(SnowfallControl snow, ConfettiControl confetti, FireworksControl fireworks, HalloweenFogControl fog)
        {
            snow.Configure(Snowflakes, UnlimitedFrameRate);
            confetti.Configure(Confetti, UnlimitedFrameRate);
            fireworks.Configure(Rockets, FireworkParticles, RocketChance, UnlimitedFrameRate);
            fog.Configure(FogParticles, FogEnabled, UnlimitedFrameRate);
        }
    }
}
