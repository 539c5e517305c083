using System.Drawing;
using System.IO;

namespace Audio
{
	/// <summary>
	/// The program's images. The art is missing: each is a blank placeholder of its control's size.
	/// </summary>
	internal static class ImageResources
	{
		// The window icon: a plain 16x16, 32-bit icon built in memory
		public static Icon GetIcon()
		{
			const int size = 16;
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write((short)0);                             // icon directory: reserved, type, count
			writer.Write((short)1);
			writer.Write((short)1);
			writer.Write((byte)size);                           // entry: width, height, colours, reserved, planes, bits
			writer.Write((byte)size);
			writer.Write((short)0);
			writer.Write((short)1);
			writer.Write((short)32);
			// Image bytes: 40-byte header + 16*16*4 = 1024 pixel bytes + 16 rows * 4 = 64 mask
			// bytes, 1128 in all. The offset 22 is the 6-byte directory plus one 16-byte entry.
			writer.Write(40 + size * size * 4 + size * 4);      // bytes in the image, its offset
			writer.Write(22);
			writer.Write(40);                                   // bitmap header, height doubled for the mask
			writer.Write(size);
			writer.Write(size * 2);
			writer.Write((short)1);
			writer.Write((short)32);
			// The 16 bytes above plus these 24 zeros fill the 40-byte header: no compression, no
			// resolution, no palette.
			writer.Write(new byte[24]);
			for (int i = 0; i < size * size; i++)
				writer.Write(unchecked((int)0xFFF0F0F0));       // opaque light grey pixels
			// An all-zero AND mask leaves every pixel shown; each 1-bit row is padded to 4 bytes.
			writer.Write(new byte[size * 4]);                   // transparency mask
			// Icon reads from the stream's current position, so it is rewound first.
			stream.Position = 0;
			return new Icon(stream);
		}

		// The logo
		public static Image GetLogo()
		{
			return new Bitmap(155, 40);
		}

		// The add button's image
		public static Image GetAddImage()
		{
			return new Bitmap(24, 24);
		}

		// The remove button's image
		public static Image GetRemoveImage()
		{
			return new Bitmap(24, 24);
		}

		// The move up button's image
		public static Image GetUpImage()
		{
			return new Bitmap(24, 64);
		}

		// The move down button's image
		public static Image GetDownImage()
		{
			return new Bitmap(24, 64);
		}
	}
}
