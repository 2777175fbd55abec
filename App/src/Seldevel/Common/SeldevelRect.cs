namespace Seldevel.Common
{
	/// <summary>
	/// A window frame kept platform-neutral, so it can be saved with the workspace.
	/// </summary>
	public struct SeldevelRect
	{
		public SeldevelRect(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
	}
}
