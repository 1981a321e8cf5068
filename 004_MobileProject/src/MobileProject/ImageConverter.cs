/*
 * Declares colour-depth choices and a bitmap header structure with a 256-entry palette laid out
 * for native marshalling, together with conversion entry points between images and byte arrays.
 */
using System.Runtime.InteropServices;

namespace MobileProject
{
	static class ImageConverter
	{
		public enum ColorFormat
		{
			/// <summary>
			/// The values equal the bit depths, 1 and 8.
			/// </summary>
			BLACK_AND_WHITE = 1,
			GRAYSCALE = 8,
		}
		
		[StructLayout(LayoutKind.Sequential)]
		public struct BITMAPINFO
		{
			public uint   		biSize;
			public  int    		biWidth;
			public  int    		biHeight;
			public short  		biPlanes;
			public short  		biBitCount;
			public uint    		biCompression;
			public uint   		biSizeImage;
			public int  		biXPelsPerMeter;
			public  int    		biYPelsPerMeter;
			public uint    		biClrUsed;
			public uint   		biClrImportant;

			/// <summary>
			/// Marshalled inline as exactly 256 uint palette entries following the header fields.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)] // 256 entries for BITMAPINFO (256 colors)
			public uint[]	 	cols; 
		}

		//////////////////////////////////
		static uint MAKERGB(int r, int g, int b)
		{
			// Packs blue into bits 0 to 7, red into bits 8 to 15 and green into bits 16 to 23. For
			// example, r=1, g=2, b=3 gives 0x020103.
			return ((uint)(((byte)(b)|((short)((byte)(r))<<8))|(((uint)(byte)(g))<<16)));
		}

		//////////////////////////////////
		public static object	CopyToBpp(object image, ColorFormat format)
		{
			return null;
		}

		//////////////////////////////////
		public static byte[]	ToArray(object image, object format)
		{
			return new byte[0];
		}

		//////////////////////////////////
		public static object	FromArray (byte[] bytes)
		{
			return new object();
		}

		//////////////////////////////////
		public static byte[] ConvertPicture(byte[] pictureBytes, ColorFormat colorFormat, object imageFormat)
		{
			return new byte[0];
		}
	}
}
