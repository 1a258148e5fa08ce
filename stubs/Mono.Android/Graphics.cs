// Android stand-in: Android.Graphics and Android.Media — colours, drawables, and bitmaps whose real work
// (decode, sample, rotate, compress) is handed to Mono's System.Drawing.
using System;
using System.IO;
using SD = System.Drawing;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public Color (int a, int r, int g, int b, bool _ = false) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
		public int ToArgb () { return argb; }
		public static Color Argb (int a, int r, int g, int b) { return new Color (a, r, g, b, false); }
		/// <summary>
		/// Only hex forms are read here. A colour name such as "red", which Android accepts, makes
		/// Convert throw FormatException instead of Android's IllegalArgumentException.
		/// </summary>
		public static Color ParseColor (string text)
		{
			var hex = text.TrimStart ('#');
			uint v = Convert.ToUInt32 (hex, 16);
			if (hex.Length == 6) v |= 0xFF000000;
			return new Color (unchecked((int)v));
		}
		public static implicit operator int (Color c) { return c.argb; }
		public static Color Black { get { return new Color (unchecked((int)0xFF000000)); } }
		public static Color White { get { return new Color (unchecked((int)0xFFFFFFFF)); } }
		public static Color Red { get { return new Color (unchecked((int)0xFFFF0000)); } }
		public static Color Green { get { return new Color (unchecked((int)0xFF00FF00)); } }
		public static Color DarkGreen { get { return new Color (unchecked((int)0xFF006400)); } }
		public static Color Transparent { get { return new Color (0); } }
		public override string ToString () { return "#" + ((uint)argb).ToString ("X8"); }
	}

	public class Point : Java.Lang.Object
	{
		public int X, Y;
		public Point () { }
	}

	public class Rect : Java.Lang.Object { }

	public class Typeface : Java.Lang.Object
	{
		public static readonly Typeface SansSerif = new Typeface ();
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
	}

	public class Matrix : Java.Lang.Object
	{
		internal float Degrees;
		public void SetRotate (float degrees) { Degrees = degrees; }
	}

	/// <summary>A bitmap held by System.Drawing.</summary>
	public class Bitmap : Java.Lang.Object
	{
		internal SD.Bitmap Image;
		internal Bitmap (SD.Bitmap image) { Image = image; }
		public int Width { get { return Image.Width; } }
		public int Height { get { return Image.Height; } }
		/// <summary>
		/// Does nothing here, so the pixels stay usable. On Android a recycled bitmap frees its
		/// pixels and may no longer be used.
		/// </summary>
		public void Recycle () { }
		public override void Dispose () { }

		public sealed class CompressFormat : Java.Lang.Object
		{
			internal readonly SD.Imaging.ImageFormat Format;
			CompressFormat (SD.Imaging.ImageFormat format) { Format = format; }
			public static readonly CompressFormat Jpeg = new CompressFormat (SD.Imaging.ImageFormat.Jpeg);
			public static readonly CompressFormat Png = new CompressFormat (SD.Imaging.ImageFormat.Png);
		}

		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			if (format == CompressFormat.Jpeg) {
				var codec = Array.Find (SD.Imaging.ImageCodecInfo.GetImageEncoders (), c => c.FormatID == SD.Imaging.ImageFormat.Jpeg.Guid);
				var parameters = new SD.Imaging.EncoderParameters (1);
				parameters.Param [0] = new SD.Imaging.EncoderParameter (SD.Imaging.Encoder.Quality, (long)quality);
				Image.Save (stream, codec, parameters);
			} else {
				Image.Save (stream, format.Format);
			}
			return true;
		}

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var copy = source.Image.Clone (new SD.Rectangle (x, y, width, height), source.Image.PixelFormat);
			// Only the matrix's rotation is used, rounded to the nearest quarter turn, and filter
			// is ignored, where Android applies any matrix. Example: -90 degrees gives ((-1 % 4) +
			// 4) % 4 = 3, a 270-degree turn.
			int turns = (((int)Math.Round ((m?.Degrees ?? 0) / 90)) % 4 + 4) % 4;
			copy.RotateFlip (turns == 1 ? SD.RotateFlipType.Rotate90FlipNone : turns == 2 ? SD.RotateFlipType.Rotate180FlipNone : turns == 3 ? SD.RotateFlipType.Rotate270FlipNone : SD.RotateFlipType.RotateNoneFlipNone);
			return new Bitmap (copy);
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public bool InPurgeable { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		/// <summary>Decodes with System.Drawing; InJustDecodeBounds only fills the size, InSampleSize shrinks by that factor.</summary>
		public static Bitmap DecodeStream (Stream stream, Rect outPadding, Options options)
		{
			SD.Bitmap image;
			try {
				using (var copy = new MemoryStream ()) {
					stream.CopyTo (copy);
					copy.Position = 0;
					using (var decoded = SD.Image.FromStream (copy))
						image = new SD.Bitmap (decoded);
				}
			} catch (ArgumentException) {
				return null;
			}
			if (options != null) {
				options.OutWidth = image.Width;
				options.OutHeight = image.Height;
				if (options.InJustDecodeBounds) { image.Dispose (); return null; }
				// The sample factor divides exactly here, where Android rounds it down to a power
				// of two. OutWidth and OutHeight keep the full size, where Android gives the
				// sampled size. Example: factor 3 on 1000x600 gives 333x200 here, where Android
				// gives 500x300.
				if (options.InSampleSize > 1) {
					var small = new SD.Bitmap (image, new SD.Size (Math.Max (1, image.Width / options.InSampleSize), Math.Max (1, image.Height / options.InSampleSize)));
					image.Dispose ();
					image = small;
				}
			}
			return new Bitmap (image);
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length, Options options)
		{
			return data == null ? null : DecodeStream (new MemoryStream (data, offset, length), null, options);
		}

		public static Bitmap DecodeFile (string path, Options options)
		{
			using (var s = File.OpenRead (path)) return DecodeStream (s, null, options);
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public string Name { get; internal set; }

		/// <summary>A drawable resource: a &lt;shape&gt; XML gives a GradientDrawable, any other a plain Drawable.</summary>
		public static Drawable FromResource (int id)
		{
			var name = Android.App.Host.ResourceName ("drawable", id);
			var dir = Path.Combine (Android.App.Host.ResourcesFolder, "drawable");
			var xml = Path.Combine (dir, name + ".xml");
			if (File.Exists (xml)) {
				var root = System.Xml.Linq.XDocument.Load (xml).Root;
				if (root.Name.LocalName == "shape")
					return new GradientDrawable { Name = name };
				return new Drawable { Name = name };
			}
			return new Drawable { Name = name };
		}
		public override string ToString () { return Name ?? GetType ().Name; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
		public override string ToString () { return Color.ToString (); }
	}

	public class GradientDrawable : Drawable
	{
		public Color? Color { get; private set; }
		public void SetColor (int argb) { Color = new Color (argb); }
		/// <summary>
		/// Ignored here, whereas Android draws a border of this width and colour.
		/// </summary>
		public void SetStroke (int width, Color color) { }
		public override string ToString () { return Color.HasValue ? Color.Value.ToString () : base.ToString (); }
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable (Android.Graphics.Drawables.Shapes.Shape shape) { }
		public Paint Paint { get; } = new Paint ();
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object { }
	public class RoundRectShape : Shape { public RoundRectShape (float[] outerRadii, RectF inset, float[] innerRadii) { } }
}

namespace Android.Graphics
{
	public class RectF : Java.Lang.Object { }
}

namespace Android.Media
{
	public enum Orientation { Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

	/// <summary>Reads a JPEG's EXIF orientation through System.Drawing.</summary>
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		readonly string path;
		public ExifInterface (string path) { this.path = path; }
		public int GetAttributeInt (string tag, int defaultValue)
		{
			// Only the orientation tag is read here and any other tag gives the default, whereas
			// Android reads many EXIF tags.
			if (tag != TagOrientation) return defaultValue;
			try {
				using (var image = SD.Image.FromFile (path)) {
					foreach (var p in image.PropertyItems)
						if (p.Id == 0x0112 && p.Value.Length >= 2) return BitConverter.ToUInt16 (p.Value, 0);
				}
			} catch (Exception) { }
			return defaultValue;
		}
	}
}
