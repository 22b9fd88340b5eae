/*
 * Compresses text in memory into a gzip byte array.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Pelsara.MTF.Tools
{
  public static class ZipUtility
  {
    /// <summary>
    /// Gzip-compresses the UTF-8 bytes of the text.
    /// </summary>
    public static byte[] Zip(string text)
    {
      var bytes = Encoding.UTF8.GetBytes(text);
      using (var output = new MemoryStream())
      {
        // Disposing the gzip stream before ToArray makes it write its last block and footer into
        // output; reading earlier gives incomplete data.
        using (var gzip = new GZipStream(output, CompressionMode.Compress))
        {
          gzip.Write(bytes, 0, bytes.Length);
        }
        return output.ToArray();
      }
    }
  }
}
