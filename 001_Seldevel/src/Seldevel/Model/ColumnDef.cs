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
    }
}
