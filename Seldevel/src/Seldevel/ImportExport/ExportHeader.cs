using System.IO;

namespace Seldevel.ImportExport
{
    /// <summary>
    /// Leading block of an export file, always written uncompressed: marker byte, format name,
    /// version and whether the rest is zlib-compressed.
    /// </summary>
    public class ExportHeader
    {
        public void SetMarker(byte value)
        {
            this.marker = value;
        }

        public void SetFormat(string value)
        {
            this.format = value;
        }

        public void SetVersion(decimal value)
        {
            this.version = value;
        }

        public void SetCompressed(bool value)
        {
            this.compressed = value;
        }

        public bool IsCompressed()
        {
            return this.compressed;
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(this.marker);
            global::A.ExportEncoding.WriteString(writer, this.format);
            writer.Write(this.version);
            writer.Write(this.compressed);
        }

        private byte marker;

        private string format;

        private decimal version;

        private bool compressed;
    }
}
