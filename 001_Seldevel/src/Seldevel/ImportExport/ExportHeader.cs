using System.IO;

namespace Seldevel.ImportExport
{
    /// <summary>
    /// Leading block of an export file, always written uncompressed: marker byte, format name,
    /// version and whether the rest is zlib-compressed.
    /// </summary>
    public class ExportHeader
    {
        public void A(byte value)
        {
            this.marker = value;
        }

        public void A(string value)
        {
            this.format = value;
        }

        public void A(decimal value)
        {
            this.version = value;
        }

        public void A(bool value)
        {
            this.compressed = value;
        }

        public bool b()
        {
            return this.compressed;
        }

        public void A(BinaryWriter writer)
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
