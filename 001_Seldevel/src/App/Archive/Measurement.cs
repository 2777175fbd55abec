namespace App.Archive
{
    public class Measurement
    {
        int units;
        float ratio;
        public int GetUnits() => units;
        public void SetUnits(int f) => units = f;
        public float GetRatio() => ratio;
        public void SetRatio(float f) => ratio = f;
        public Measurement(int f, float g) { this.SetUnits(f); this.SetRatio(g); }
        /// <summary>
        /// Two nulls count as close and one null does not; otherwise the unit counts must match
        /// exactly and the ratios are compared with tolerance h.
        /// </summary>
        public static bool AreClose(Measurement f, Measurement g, float h)
        {
            if (f == null && g == null)
                return true;

            if (f == null || g == null)
                return false;

            return f.GetUnits() == g.GetUnits() && Collectors.FloatComparer.AreClose(f.GetRatio(), g.GetRatio(), h);
        }
    }
}
