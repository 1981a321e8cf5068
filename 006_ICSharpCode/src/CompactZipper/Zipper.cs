/*
 * Creates zip archives from one file, a list of files or a directory's top-level files, and
 * extracts a zip's files into one folder; it also deflates bytes or UTF-8 text into Base64 strings
 * and inflates them back. Each archive method reads a file into a buffer sized to its length,
 * computes its CRC-32, stamps the entry with TimeZoneHelper's current time and writes it at level
 * 6. The byte and string helpers use DeflaterOutputStream and InflaterInputStream on memory
 * streams rather than a zip container, so Compress pairs with DeCompress and CompressString with
 * DeCompressString.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text;

using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using TimeZoneHelper;

namespace CompactZipper
{
	//
	//  Description: Helper procedures for WinZipping.
	//
	public class Zipper
	{
		/// <summary>
		/// compress a single file
		/// </summary>
		/// <param name="file">input file path + name</param>
		/// <param name="fileOut">output file path + name</param>
		public static void CompressFile(string file, string fileOut)
		{
			ZipOutputStream zipOutStream;
			Crc32 crc32;
			string strFile;
			FileStream streamToZip;
			ZipEntry zipEntry;
			byte[] buffer;
			strFile = file;
			crc32 = new Crc32();

			zipOutStream = new ZipOutputStream(File.Create(fileOut));
			zipOutStream.SetLevel(6);

			streamToZip = File.OpenRead(file);
			buffer = new byte[streamToZip.Length];

			streamToZip.Read(buffer, 0, buffer.Length);
			// The entry is named with the path argument as passed, not just the file name, so any
			// folders in that path go into the archive.
			zipEntry = new ZipEntry(strFile);
			zipEntry.DateTime = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
			// Size and Crc are filled in before PutNextEntry so the entry carries them when its
			// header is written.
			zipEntry.Size = streamToZip.Length;
			streamToZip.Close();

			crc32.Reset();
			crc32.Update(buffer);
			zipEntry.Crc = crc32.Value;
			zipOutStream.PutNextEntry(zipEntry);
			zipOutStream.Write(buffer, 0, buffer.Length);
			zipOutStream.Finish();
			zipOutStream.Close();
		}

		/// <summary>
		/// compress an array of files
		/// </summary>
		/// <param name="files">File list (Absolute path)</param>
		/// <param name="fileOut">output file</param>
		public static void CompressFileArray(string[] files, string fileOut)
		{
			Crc32 crc32;
			ZipOutputStream zipOutStream;

			// One Crc32 instance serves every entry, which is why it is reset before each file;
			// without the reset, the second file's CRC would also cover the first file's bytes.
			crc32 = new Crc32();
			zipOutStream = new ZipOutputStream(File.Create(fileOut));
			zipOutStream.SetLevel(6);
			for (int x = 0; x < files.Length; x++)
			{
				String strFile;
				strFile = files[x];
				// Empty strings in the array are skipped, so the archive holds one entry per
				// non-empty path.
				if (!files[x].Equals(""))
				{
					FileStream streamToZip;
					ZipEntry zipEntry;
					byte[] buffer;
					streamToZip = File.OpenRead(strFile);
					buffer = new byte[streamToZip.Length];
					streamToZip.Read(buffer, 0, buffer.Length);
					zipEntry = new ZipEntry(strFile);
					zipEntry.DateTime = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
					zipEntry.Size = streamToZip.Length;
					streamToZip.Close();
					crc32.Reset();
					crc32.Update(buffer);
					zipEntry.Crc = crc32.Value;
					zipOutStream.PutNextEntry(zipEntry);
					zipOutStream.Write(buffer, 0, buffer.Length);
				}
			}
			zipOutStream.Finish();
			zipOutStream.Close();
		}

		/// <summary>
		/// Compress entire directory
		/// </summary>
		/// <param name="dir">directory to compress</param>
		/// <param name="fileOut">output file</param>
		public static void CompressFiles(string dir, string fileOut)
		{
			string[] filenames;
			Crc32 crc32;
			ZipOutputStream zipOutStream;
			string strFile;
			FileStream streamToZip;
			ZipEntry zipEntry;
			byte[] buffer;

			// Directory.GetFiles without a search option lists only the files directly in dir, so
			// subfolders and their contents are not included.
			filenames = Directory.GetFiles(dir);
			crc32 = new Crc32();
			zipOutStream = new ZipOutputStream(File.Create(fileOut));
			zipOutStream.SetLevel(6);
			foreach (string file in filenames)
			{
				strFile = file;
				streamToZip = File.OpenRead(file);
				buffer = new byte[streamToZip.Length];
				streamToZip.Read(buffer, 0, buffer.Length);
				zipEntry = new ZipEntry(strFile);
				zipEntry.DateTime = TimeZoneHelper.TimeZoneHelper.DateTimeNow();
				zipEntry.Size = streamToZip.Length;
				streamToZip.Close();

				crc32.Reset();
				crc32.Update(buffer);
				zipEntry.Crc = crc32.Value;
				zipOutStream.PutNextEntry(zipEntry);
				zipOutStream.Write(buffer, 0, buffer.Length);
			}
			zipOutStream.Finish();
			zipOutStream.Close();

		}

		/// <summary>
		/// decompress a file
		/// </summary>
		/// <param name="zipfile">zip file to extract from</param>
		/// <param name="dirOut">directory to put extracont files into</param>
		public static void DeCompressFile(string zipfile, string dirOut)
		{
			ZipInputStream zipInStream;
			ZipEntry ZipEnt;
			FileStream streamWriter;
			int size;
			int BUFFER_SIZE;
			byte[] data;

			zipInStream = new ZipInputStream(File.OpenRead(zipfile));
			while ((ZipEnt = zipInStream.GetNextEntry()) != null)
			{
				string file;
				// Only the file-name part of the entry name is kept, so every file lands directly
				// in dirOut. Entries such as "a/x.txt" and "b/x.txt" both map to x.txt, and the
				// later one replaces the earlier. A directory entry such as "a/" yields an empty
				// name and is skipped below.
				file = Path.GetFileName(ZipEnt.Name);
				if (!Directory.Exists(dirOut))
				{
					//如果不存在就创建文件夹  
					Directory.CreateDirectory(dirOut);
				}
				if (file != String.Empty)
				{
					if (File.Exists(Path.Combine(dirOut, file)))
					{
						// Clearing the attributes first lets File.Delete remove an existing file
						// that is marked read-only.
						new FileInfo(Path.Combine(dirOut, file)).Attributes = FileAttributes.Normal;
						File.Delete(Path.Combine(dirOut, file));
					}
					streamWriter = File.Create(Path.Combine(dirOut, file));
					size = 2048;
					BUFFER_SIZE = 2048;
					data = new byte[BUFFER_SIZE];
					while (true)
					{
						// ZipInputStream.Read returns 0 at the end of the current entry, which
						// ends this loop and moves on to the next GetNextEntry.
						size = zipInStream.Read(data, 0, data.Length);
						if (size > 0)
						{
							streamWriter.Write(data, 0, size);
						}
						else
							break;
					}
					streamWriter.Close();
				}
			}
			zipInStream.Close();
		}


		/// <summary>
		/// Compresses the bytes into a Base64 string.
		/// </summary>
		/// <param name="bytData">The data.</param>
		/// <returns></returns>
		public static string Compress(Byte[] bytData)
		{
			Byte[] bytCompr = CompressBytes(bytData);
			return System.Convert.ToBase64String(bytCompr, 0, bytCompr.Length);
		}

		/// <summary>
		/// Decompresses the Base64 string into bytes.
		/// </summary>
		/// <param name="compressedString">The compressed string.</param>
		/// <returns></returns>
		public static Byte[] DeCompress(string compressedString)
		{
			Byte[] bytCompressed = System.Convert.FromBase64String(compressedString);
			return DeCompressBytes(bytCompressed);
		}

		/// <summary>
		/// Closing the deflater stream finishes the compressed data into ms before ToArray reads
		/// it. Without the Close, the returned bytes could be incomplete. An empty input still
		/// yields a short non-empty stream.
		/// </summary>
		public static Byte[] CompressBytes(Byte[] bytData)
		{
			MemoryStream ms = new MemoryStream();
			Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms);
			s.Write(bytData, 0, bytData.Length);
			s.Close();
			byte[] compressedData = (byte[])ms.ToArray();
			return compressedData;
		}

		/// <summary>
		/// Inflates in 4096-byte chunks until Read returns 0, so the output size need not be known
		/// in advance. The input must be what CompressBytes produces.
		/// </summary>
		public static Byte[] DeCompressBytes(Byte[] bytInput)
		{
			MemoryStream ms = new MemoryStream();
			byte[] writeData = new byte[4096];
			Stream s = new InflaterInputStream(new MemoryStream(bytInput));
			while (true)
			{
				int bytes = s.Read(writeData, 0, writeData.Length);
				if (bytes > 0)
				{
					ms.Write(writeData, 0, bytes);
				}
				else break;
			}
			s.Close();
			return ms.ToArray();
		}

		/// <summary>
		/// Does the same work as Compress(Encoding.UTF8.GetBytes(uncompressedString)), so its
		/// result can also be read with DeCompress followed by UTF-8 decoding.
		/// </summary>
		public static string CompressString(string uncompressedString)
		{
			Byte[] bytData = System.Text.Encoding.UTF8.GetBytes(uncompressedString);
			MemoryStream ms = new MemoryStream();
			Stream s = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(ms);
			s.Write(bytData, 0, bytData.Length);
			s.Close();
			byte[] compressedData = (byte[])ms.ToArray();
			return System.Convert.ToBase64String(compressedData, 0, compressedData.Length);
		}

		/// <summary>
		/// Reverses CompressString: Base64-decodes, inflates in 4096-byte chunks, then decodes the
		/// collected bytes as UTF-8.
		/// </summary>
		public static string DeCompressString(string compressedString)
		{
			string uncompressedString = "";
			int totalLength = 0;
			byte[] bytInput = System.Convert.FromBase64String(compressedString);
			byte[] writeData = new byte[4096];
			MemoryStream ms = new MemoryStream();
			Stream s2 = new InflaterInputStream(new MemoryStream(bytInput));
			while (true)
			{
				int size = s2.Read(writeData, 0, writeData.Length);
				if (size > 0)
				{
					totalLength += size;
					ms.Write(writeData, 0, size);
				}
				else
					break;

			}
			s2.Close();
			uncompressedString = System.Text.Encoding.UTF8.GetString(ms.ToArray());
			return uncompressedString;
		}

    }
}
