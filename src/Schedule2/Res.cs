using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Schedule2
{
    // Opens an embedded resource. Gzipped resources are inflated transparently and
    // returned as a stream holding the original bytes; others are passed through.
    internal static class Res
    {
        static readonly Assembly Asm = typeof(Res).Assembly;

        public static Stream Open(string name)
        {
            var raw = Asm.GetManifestResourceStream(name);
            // Returns null when no resource has that name. The caller owns whichever stream comes
            // back.
            if (raw == null) return null;

            int b0 = raw.ReadByte(), b1 = raw.ReadByte();
            // Rewinds so both the pass-through and the decompressor start at byte zero. An empty
            // resource reads -1 and passes through.
            raw.Position = 0;
            if (b0 != 0x1F || b1 != 0x8B) return raw; // not compressed, pass through

            var mem = new MemoryStream();
            using (var gz = new GZipStream(raw, CompressionMode.Decompress))
                gz.CopyTo(mem);
            mem.Position = 0;
            return mem;
        }
    }
}
