namespace Seldevel.Model
{
    /// <summary>
    /// Definition of one grid column: name, captions, type, alignment, width and visibility.
    /// </summary>
    public class ColumnDef
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Hint { get; set; }

        public string Caption { get; set; }

        public string MenuCaption { get; set; }

        public GridType GridType { get; set; }

        public ColumnAlignment Align { get; set; }

        public bool CanChangeVisible { get; set; }

        public float SizeAbility { get; set; }

        public bool Visible { get; set; }

        public float Width { get; set; }

        public ColumnDef Clone()
        {
            return (ColumnDef)MemberwiseClone();
        }

        /// <summary>
        /// The cell text of this column for one row: the row's value of the column, shown as a
        /// number, or empty when the row has none (a negative marker value).
        /// </summary>
        public virtual string GetDisplayText(LatencyBuckets.IColumnValueProvider row)
        {
            float value = row.GetColumnValue(this, Name);
            return value < 0 ? string.Empty : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
