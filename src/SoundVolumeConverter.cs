namespace privaLia
{
    public class SoundVolumeConverter
    {
        /// <summary>
        /// Calculates the volume based on a given volume, a maximum volume and a (optional) maximum slider value:
        /// volumeThis / sliderMax * volumeMax / sliderMax
        /// </summary>
        /// <param name="volumeThis">The current volume to be calculated</param>
        /// <param name="volumeMax">The maximal possible volume</param>
        /// <param name="sliderMax">The maximum slider value to be used</param>
        /// <returns>volume, at most 1.0</returns>
        public static double CalculateVolume(int volumeThis, int volumeMax, int sliderMax = 100)
        {
            // Guards the division below against zero.
            if (sliderMax < 1) { sliderMax = 1; }
            // Dividing by sliderMax twice puts volumeMax on the slider scale: 50 / 100 * 80 / 100
            // = 0.4. Only the upper end is clamped.
            double volume = (double)volumeThis / (double)sliderMax * volumeMax / sliderMax;
            if (volume > 1) { volume = 1; };
            return volume;
        }
    }
}
