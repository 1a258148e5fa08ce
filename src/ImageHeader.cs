namespace RensaVan
{
	/// <summary>
	/// The leading bytes that mark an image file of each type. ProjectActionBarActivity compares
	/// the first bytes of a received file with each header and picks the type by its name.
	/// </summary>
	public class ImageHeader
	{
		public static readonly ImageHeader GIF87a = new ImageHeader (new byte[] { 0x47, 0x49, 0x46, 0x38, 0x37, 0x61 }, "GIF87a");
		public static readonly ImageHeader GIF89a = new ImageHeader (new byte[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 }, "GIF89a");
		public static readonly ImageHeader JPG = new ImageHeader (new byte[] { 0xFF, 0xD8, 0xFF }, "JPG");
		public static readonly ImageHeader PNG = new ImageHeader (new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, "PNG");

		public readonly byte[] header;
		public readonly string name;

		private ImageHeader (byte[] header, string name)
		{
			this.header = header;
			this.name = name;
		}
	}
}
