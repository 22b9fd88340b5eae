// Stand-in for Unity's UnityEngine.ImageConversion (engine: not rebuilt; plain working replacement): PNG (RGBA) and
// baseline JPEG (YCbCr 4:4:4) encoders, and decoders for non-interlaced 8 bit PNG and baseline JPEG without subsampling.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int w = tex.width, h = tex.height;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = h - 1; y >= 0; y--) { z.WriteByte(0); z.Write(tex.Pixels, y * w * 4, w * 4); }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// Replaces size and pixels with the decoded image; false (texture unchanged) for data it cannot read.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            // The markNonReadable argument is never read in this stub, whereas in Unity passing
            // true marks the texture as non-readable once it has loaded.
            try
            {
                if (data.Length > 8 && data[0] == 137 && data[1] == 80) return LoadPng(tex, data);
                if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8) return LoadJpg(tex, data);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is InvalidDataException || e is NullReferenceException) { }
            return false;
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static int ReadBigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = Encoding.ASCII.GetBytes(type);
            uint crc = ~0u;
            foreach (byte b in head.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = crc >> 1 ^ 0xEDB88320u & (uint)-(int)(crc & 1);
            }
            s.Write(BigEndian(data.Length)); s.Write(head); s.Write(data); s.Write(BigEndian((int)~crc));
        }

        static bool LoadPng(Texture2D tex, byte[] d)
        {
            int pos = 8, w = 0, h = 0, bpp = 0;
            var idat = new MemoryStream();
            while (pos + 8 <= d.Length)
            {
                int length = ReadBigEndian(d, pos);
                string type = Encoding.ASCII.GetString(d, pos + 4, 4);
                if (type == "IHDR")
                {
                    w = ReadBigEndian(d, pos + 8); h = ReadBigEndian(d, pos + 12);
                    int colorType = d[pos + 17];
                    // Only 8 bit, non-interlaced greyscale, grey-alpha, RGB and RGBA images leave
                    // bpp nonzero, so palette, 16 bit and interlaced PNGs make LoadImage return
                    // false in this stub, whereas Unity loads such files.
                    bpp = d[pos + 16] != 8 || d[pos + 20] != 0 ? 0 : colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : colorType == 6 ? 4 : 0;
                }
                else if (type == "IDAT") idat.Write(d, pos + 8, length);
                pos += 12 + length;
            }
            if (bpp == 0 || w <= 0 || h <= 0) return false;
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] r = raw.ToArray(), rgba = new byte[w * h * 4];
            int stride = w * bpp;
            byte[] prev = new byte[stride], line = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = r[y * (stride + 1)];
                Array.Copy(r, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    line[i] += (byte)(filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2
                        : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = ((h - 1 - y) * w + x) * 4, s = x * bpp, colour = bpp >= 3 ? 1 : 0;
                    rgba[o] = line[s]; rgba[o + 1] = line[s + colour]; rgba[o + 2] = line[s + 2 * colour];
                    rgba[o + 3] = bpp == 4 ? line[s + 3] : bpp == 2 ? line[s + 1] : (byte)255;
                }
                (prev, line) = (line, prev);
            }
            tex.SetPixelData(w, h, rgba);
            return true;
        }

        static readonly int[] ZigZag = { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };
        static readonly int[] LuminanceQuantization = { 16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56,
            14, 17, 22, 29, 51, 87, 80, 62, 18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101,
            72, 92, 95, 98, 112, 100, 103, 99 };
        static readonly double[,] Cos = new double[8, 8];

        static ImageConversion()
        {
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    Cos[x, u] = (u == 0 ? Math.Sqrt(0.5) : 1) * Math.Cos((2 * x + 1) * u * Math.PI / 16) / 2;
        }

        /// 8x8 DCT-II (forward) or DCT-III (inverse), separable, in natural order.
        static double[] Transform(double[] block, bool inverse)
        {
            double[] tmp = new double[64], result = new double[64];
            for (int a = 0; a < 8; a++)
                for (int b = 0; b < 8; b++)
                {
                    double sum = 0;
                    for (int k = 0; k < 8; k++) sum += block[a * 8 + k] * (inverse ? Cos[b, k] : Cos[k, b]);
                    tmp[a * 8 + b] = sum;
                }
            for (int a = 0; a < 8; a++)
                for (int b = 0; b < 8; b++)
                {
                    double sum = 0;
                    for (int k = 0; k < 8; k++) sum += tmp[k * 8 + b] * (inverse ? Cos[a, k] : Cos[k, a]);
                    result[a * 8 + b] = sum;
                }
            return result;
        }

        /// The encoder's own Huffman tables: DC categories 0-11 take 4 bit codes, the 162 AC symbols 8 bit codes.
        static readonly byte[] AcSymbols = new byte[] { 0x00, 0xF0 }.Concat(Enumerable.Range(0, 160).Select(i => (byte)(i / 10 << 4 | i % 10 + 1))).ToArray();

        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            quality = Math.Clamp(quality, 1, 100);
            int scale = quality < 50 ? 5000 / quality : 200 - 2 * quality, w = tex.width, h = tex.height;
            int[] quant = LuminanceQuantization.Select(q => Math.Clamp((q * scale + 50) / 100, 1, 255)).ToArray();
            var o = new MemoryStream();
            void Segment(int marker, params byte[][] parts)
            {
                int length = 2 + parts.Sum(p => p.Length);
                o.Write(new[] { (byte)0xFF, (byte)marker, (byte)(length >> 8), (byte)length });
                foreach (byte[] p in parts) o.Write(p);
            }
            o.Write(new byte[] { 0xFF, 0xD8 });
            Segment(0xDB, new byte[] { 0 }, ZigZag.Select(i => (byte)quant[i]).ToArray());
            Segment(0xC0, new byte[] { 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            byte[] dcCounts = new byte[16], acCounts = new byte[16];
            dcCounts[3] = 12; acCounts[7] = (byte)AcSymbols.Length;
            Segment(0xC4, new byte[] { 0x00 }, dcCounts, Enumerable.Range(0, 12).Select(i => (byte)i).ToArray(), new byte[] { 0x10 }, acCounts, AcSymbols);
            Segment(0xDA, new byte[] { 3, 1, 0, 2, 0, 3, 0, 0, 63, 0 });

            int bitBuffer = 0, bitCount = 0;
            void Bits(int value, int count)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    bitBuffer = bitBuffer << 1 | value >> i & 1;
                    if (++bitCount < 8) continue;
                    o.WriteByte((byte)bitBuffer);
                    if (bitBuffer == 0xFF) o.WriteByte(0);
                    bitBuffer = bitCount = 0;
                }
            }
            int Category(int v) { int s = 0; for (v = Math.Abs(v); v > 0; v >>= 1) s++; return s; }
            void Value(int v, int s) => Bits(v < 0 ? v + (1 << s) - 1 : v, s);

            int[] predictors = new int[3];
            double[][] block = { new double[64], new double[64], new double[64] };
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                {
                    for (int i = 0; i < 64; i++)
                    {
                        int x = Math.Min(bx + i % 8, w - 1), y = h - 1 - Math.Min(by + i / 8, h - 1), p = (y * w + x) * 4;
                        double r = tex.Pixels[p], g = tex.Pixels[p + 1], b = tex.Pixels[p + 2];
                        block[0][i] = 0.299 * r + 0.587 * g + 0.114 * b - 128;
                        block[1][i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
                        block[2][i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
                    }
                    for (int c = 0; c < 3; c++)
                    {
                        double[] coefficients = Transform(block[c], false);
                        int[] q = ZigZag.Select(z => (int)Math.Round(coefficients[z] / quant[z])).ToArray();
                        int diff = q[0] - predictors[c], s = Category(diff);
                        predictors[c] = q[0];
                        Bits(s, 4); Value(diff, s);
                        int run = 0;
                        for (int k = 1; k < 64; k++)
                        {
                            if (q[k] == 0) { run++; continue; }
                            for (; run > 15; run -= 16) Bits(1, 8);
                            s = Category(q[k]);
                            Bits(Array.IndexOf(AcSymbols, (byte)(run << 4 | s)), 8); Value(q[k], s);
                            run = 0;
                        }
                        if (run > 0) Bits(0, 8);
                    }
                }
            if (bitCount > 0) Bits(0x7F, 8 - bitCount);
            o.Write(new byte[] { 0xFF, 0xD9 });
            return o.ToArray();
        }

        static bool LoadJpg(Texture2D tex, byte[] d)
        {
            var quant = new int[4][];
            var huffman = new Dictionary<int, byte>[8];
            int w = 0, h = 0, pos = 2;
            var components = new List<(int id, int quant, int dc, int ac)>();
            while (pos + 4 <= d.Length)
            {
                int marker = d[pos + 1], length = d[pos + 2] << 8 | d[pos + 3], at = pos + 4;
                pos += 2 + length;
                if (marker == 0xDB)
                    for (; at < pos; at += 65)
                    {
                        if (d[at] >> 4 != 0) return false;
                        quant[d[at] & 3] = new int[64];
                        for (int i = 0; i < 64; i++) quant[d[at] & 3][ZigZag[i]] = d[at + 1 + i];
                    }
                else if (marker == 0xC4)
                    while (at < pos)
                    {
                        var table = new Dictionary<int, byte>();
                        int code = 0, symbol = at + 17;
                        for (int length1 = 1; length1 <= 16; length1++, code <<= 1)
                            for (int n = 0; n < d[at + length1]; n++) table[length1 << 16 | code++] = d[symbol++];
                        huffman[(d[at] >> 4) * 4 + (d[at] & 3)] = table;
                        at = symbol;
                    }
                else if (marker == 0xC0 || marker == 0xC1)
                {
                    h = d[at + 1] << 8 | d[at + 2]; w = d[at + 3] << 8 | d[at + 4];
                    for (int c = 0; c < d[at + 5]; c++)
                    {
                        // A component sampled other than 1x1 makes LoadImage return false here, as
                        // do the restart-interval, progressive and lossless markers tested just
                        // below, whereas Unity loads subsampled and progressive JPEGs.
                        if (d[at + 7 + c * 3] != 0x11) return false;
                        components.Add((d[at + 6 + c * 3], d[at + 8 + c * 3], 0, 0));
                    }
                }
                else if (marker == 0xDD || marker == 0xC2 || marker == 0xC3) return false;
                else if (marker == 0xDA)
                {
                    for (int c = 0; c < d[at]; c++)
                    {
                        int index = components.FindIndex(x => x.id == d[at + 1 + c * 2]);
                        components[index] = (components[index].id, components[index].quant, d[at + 2 + c * 2] >> 4, 4 + (d[at + 2 + c * 2] & 3));
                    }
                    break;
                }
            }
            if (w <= 0 || h <= 0 || (components.Count != 1 && components.Count != 3)) return false;

            int bitBuffer = 0, bitCount = 0;
            int Bit()
            {
                if (bitCount == 0)
                {
                    bitBuffer = d[pos++];
                    if (bitBuffer == 0xFF && d[pos] == 0) pos++;
                    bitCount = 8;
                }
                return bitBuffer >> --bitCount & 1;
            }
            int Receive(int s) { int v = 0; for (int i = 0; i < s; i++) v = v << 1 | Bit(); return s > 0 && v < 1 << s - 1 ? v - (1 << s) + 1 : v; }
            byte Decode(Dictionary<int, byte> table)
            {
                for (int code = 0, length = 1; length <= 16; length++)
                    if (table.TryGetValue(length << 16 | (code = code << 1 | Bit()), out byte symbol)) return symbol;
                throw new InvalidDataException("Bad Huffman code");
            }

            byte[] rgba = new byte[w * h * 4];
            int[] predictors = new int[components.Count];
            double[][] samples = components.Select(_ => new double[64]).ToArray();
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                {
                    for (int c = 0; c < components.Count; c++)
                    {
                        double[] coefficients = new double[64];
                        int[] q = quant[components[c].quant];
                        predictors[c] += Receive(Decode(huffman[components[c].dc]));
                        coefficients[0] = predictors[c] * q[0];
                        for (int k = 1; k < 64; k++)
                        {
                            int rs = Decode(huffman[components[c].ac]), s = rs & 15;
                            if (s == 0) { if (rs >> 4 != 15) break; k += 15; continue; }
                            k += rs >> 4;
                            coefficients[ZigZag[k]] = Receive(s) * q[ZigZag[k]];
                        }
                        samples[c] = Transform(coefficients, true);
                    }
                    for (int i = 0; i < 64; i++)
                    {
                        int x = bx + i % 8, y = by + i / 8;
                        if (x >= w || y >= h) continue;
                        double Y = samples[0][i] + 128, cb = components.Count == 3 ? samples[1][i] : 0, cr = components.Count == 3 ? samples[2][i] : 0;
                        int p = ((h - 1 - y) * w + x) * 4;
                        rgba[p] = (byte)Math.Clamp(Math.Round(Y + 1.402 * cr), 0, 255);
                        rgba[p + 1] = (byte)Math.Clamp(Math.Round(Y - 0.344136 * cb - 0.714136 * cr), 0, 255);
                        rgba[p + 2] = (byte)Math.Clamp(Math.Round(Y + 1.772 * cb), 0, 255);
                        rgba[p + 3] = 255;
                    }
                }
            tex.SetPixelData(w, h, rgba);
            return true;
        }
    }
}
