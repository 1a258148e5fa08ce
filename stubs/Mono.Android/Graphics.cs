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
		public Color (int r, int g, int b) : this (255, r, g, b) { }
		public Color (int a, int r, int g, int b, bool _ = false) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
		public byte A { get { return (byte)(argb >> 24); } }
		public byte R { get { return (byte)(argb >> 16); } }
		public byte G { get { return (byte)(argb >> 8); } }
		public byte B { get { return (byte)argb; } }
		public int ToArgb () { return argb; }
		public static Color Argb (int a, int r, int g, int b) { return new Color (a, r, g, b, false); }
		public static Color Rgb (int r, int g, int b) { return new Color (255, r, g, b, false); }
		public static int GetRedComponent (int color) { return (color >> 16) & 255; }
		public static int GetGreenComponent (int color) { return (color >> 8) & 255; }
		public static int GetBlueComponent (int color) { return color & 255; }
		public static int GetAlphaComponent (int color) { return (color >> 24) & 255; }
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
		public static Color Blue { get { return new Color (unchecked((int)0xFF0000FF)); } }
		public static Color Gray { get { return new Color (unchecked((int)0xFF888888)); } }
		public static Color LightGray { get { return new Color (unchecked((int)0xFFCCCCCC)); } }
		public static Color DarkGray { get { return new Color (unchecked((int)0xFF444444)); } }
		public static Color Yellow { get { return new Color (unchecked((int)0xFFFFFF00)); } }
		public static Color Transparent { get { return new Color (0); } }
		public override string ToString () { return "#" + ((uint)argb).ToString ("X8"); }
	}

	public class Point : Java.Lang.Object
	{
		public int X, Y;
		public Point () { }
		public Point (int x, int y) { X = x; Y = y; }
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		public static readonly Typeface Default = new Typeface ();
		public static readonly Typeface DefaultBold = new Typeface ();
		public static readonly Typeface SansSerif = new Typeface ();
		public static readonly Typeface Serif = new Typeface ();
		public static readonly Typeface Monospace = new Typeface ();
		public static Typeface Create (Typeface family, TypefaceStyle style) { return family; }
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
		public float StrokeWidth { get; set; }
	}

	public class Matrix : Java.Lang.Object
	{
		internal float Degrees;
		public void SetRotate (float degrees) { Degrees = degrees; }
		public bool PostRotate (float degrees) { Degrees += degrees; return true; }
	}

	/// <summary>A bitmap held by System.Drawing.</summary>
	public class Bitmap : Java.Lang.Object
	{
		internal SD.Bitmap Image;
		internal Bitmap (SD.Bitmap image) { Image = image; }
		public int Width { get { return Image.Width; } }
		public int Height { get { return Image.Height; } }
		public bool IsRecycled { get; private set; }
		public void Recycle () { IsRecycled = true; }
		public override void Dispose () { }

		public enum Config { Argb8888 = 5, Rgb565 = 3 }

		public sealed class CompressFormat : Java.Lang.Object
		{
			internal readonly SD.Imaging.ImageFormat Format;
			CompressFormat (SD.Imaging.ImageFormat format) { Format = format; }
			public static readonly CompressFormat Jpeg = new CompressFormat (SD.Imaging.ImageFormat.Jpeg);
			public static readonly CompressFormat Png = new CompressFormat (SD.Imaging.ImageFormat.Png);
			public static readonly CompressFormat Webp = new CompressFormat (SD.Imaging.ImageFormat.Png);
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

		public static Bitmap CreateBitmap (int width, int height, Config config) { return new Bitmap (new SD.Bitmap (width, height)); }

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var copy = source.Image.Clone (new SD.Rectangle (x, y, width, height), source.Image.PixelFormat);
			int turns = (((int)Math.Round ((m?.Degrees ?? 0) / 90)) % 4 + 4) % 4;
			copy.RotateFlip (turns == 1 ? SD.RotateFlipType.Rotate90FlipNone : turns == 2 ? SD.RotateFlipType.Rotate180FlipNone : turns == 3 ? SD.RotateFlipType.Rotate270FlipNone : SD.RotateFlipType.RotateNoneFlipNone);
			return new Bitmap (copy);
		}

		public static Bitmap CreateScaledBitmap (Bitmap source, int width, int height, bool filter)
		{
			return new Bitmap (new SD.Bitmap (source.Image, new SD.Size (Math.Max (1, width), Math.Max (1, height))));
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public bool InPurgeable { get; set; }
			public bool InInputShareable { get; set; }
			public bool InDither { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
		}

		public static Bitmap DecodeStream (Stream stream) { return DecodeStream (stream, null, null); }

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
				if (options.InSampleSize > 1) {
					var small = new SD.Bitmap (image, new SD.Size (Math.Max (1, image.Width / options.InSampleSize), Math.Max (1, image.Height / options.InSampleSize)));
					image.Dispose ();
					image = small;
				}
			}
			return new Bitmap (image);
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length) { return DecodeByteArray (data, offset, length, null); }
		public static Bitmap DecodeByteArray (byte[] data, int offset, int length, Options options)
		{
			return data == null ? null : DecodeStream (new MemoryStream (data, offset, length), null, options);
		}

		public static Bitmap DecodeFile (string path) { return DecodeFile (path, null); }
		public static Bitmap DecodeFile (string path, Options options)
		{
			using (var s = File.OpenRead (path)) return DecodeStream (s, null, options);
		}

		public static Bitmap DecodeResource (Android.Content.Res.Resources res, int id) { return null; }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public string Name { get; internal set; }

		/// <summary>A drawable resource: a &lt;shape&gt; XML gives a GradientDrawable, an image a BitmapDrawable.</summary>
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
		public void SetBounds (int l, int t, int r, int b) { }
		public int Alpha { get; set; } = 255;
		public override string ToString () { return Name ?? GetType ().Name; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable () { }
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
		public override string ToString () { return Color.ToString (); }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable (Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; private set; }
	}

	public class GradientDrawable : Drawable
	{
		public Color? Color { get; private set; }
		public void SetColor (int argb) { Color = new Color (argb); }
		public void SetStroke (int width, Color color) { }
		public void SetStroke (int width, int color) { }
		public void SetCornerRadius (float radius) { }
		public void SetShape (ShapeType shape) { }
		public override string ToString () { return Color.HasValue ? Color.Value.ToString () : base.ToString (); }
	}

	public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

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
	public enum Orientation { Undefined = 0, Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

	/// <summary>Reads a JPEG's EXIF orientation through System.Drawing.</summary>
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		readonly string path;
		public ExifInterface (string path) { this.path = path; }
		public int GetAttributeInt (string tag, int defaultValue)
		{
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
