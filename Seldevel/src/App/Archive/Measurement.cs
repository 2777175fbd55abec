namespace App.Archive
{
    public class Measurement
    {
        int units;
        float ratio;
        public int GetUnits() => units;
        public void SetUnits(int value) => units = value;
        public float GetRatio() => ratio;
        public void SetRatio(float value) => ratio = value;
        public Measurement(int units, float ratio) { this.SetUnits(units); this.SetRatio(ratio); }
        /// <summary>
        /// Two nulls count as close and one null does not; otherwise the unit counts must match
        /// exactly and the ratios are compared with the tolerance.
        /// </summary>
        public static bool AreClose(Measurement left, Measurement right, float tolerance)
        {
            if (left == null && right == null)
                return true;

            if (left == null || right == null)
                return false;

            return left.GetUnits() == right.GetUnits() && Collectors.FloatComparer.AreClose(left.GetRatio(), right.GetRatio(), tolerance);
        }
    }
}
