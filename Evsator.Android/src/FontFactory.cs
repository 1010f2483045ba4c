/*
 * Loads typefaces from app assets and caches them by asset path for the life of the process.
 */
using Android.Content.Res;
using Android.Graphics;
using System.Collections.Generic;

namespace Evsator
{
	public static class FontFactory
	{
		private static readonly Dictionary<string, Typeface> Typefaces = new Dictionary<string, Typeface>();

		public static Typeface FontAwesome(AssetManager assetManager)
		{
			return Typeface(assetManager, "Fonts/fontawesome-webfont.ttf");
		}

		private static Typeface Typeface(AssetManager assetManager, string font)
		{
			// Only the first call for a path uses its AssetManager; later calls return the cached
			// typeface.
			if (!Typefaces.ContainsKey(font))
			{
				Typefaces[font] = Android.Graphics.Typeface.CreateFromAsset(assetManager, font);
			}
			return Typefaces[font];
		}
	}
}
