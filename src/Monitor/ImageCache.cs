/*
 * Loads image files into frozen bitmaps and keeps them in one case-insensitive dictionary. The
 * dictionary is static, so every ImageCache instance shares it, and the static Clear empties it
 * for all of them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace privaLia.Monitor
{
    public class ImageCache
    {
        private static readonly Dictionary<string, BitmapImage> _cache = new Dictionary<string, BitmapImage>(StringComparer.OrdinalIgnoreCase);

        public BitmapImage Get(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            BitmapImage image;
            if (_cache.TryGetValue(path, out image)) return image;
            try
            {
                image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(path);
                // OnLoad decodes the whole file during EndInit, so the file is not held open
                // afterwards, and IgnoreImageCache makes WPF read it fresh.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                image.EndInit();
                // Freezing makes the bitmap read-only, so it can be used from other threads.
                image.Freeze();
                _cache[path] = image;
                return image;
            }
            catch
            {
                // A failed load is not stored, so the next call for that path tries again.
                return null;
            }
        }

        public static void Clear()
        {
            _cache.Clear();
        }
    }
}
