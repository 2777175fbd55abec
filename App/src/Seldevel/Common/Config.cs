namespace Seldevel.Common
{
	public static class Config
	{
		/// <summary>
		/// The value is "." followed by the constant's own name, and it changes if the constant is
		/// renamed.
		/// </summary>
		public const string ConfigurationPackageFileExtension = "." + nameof(ConfigurationPackageFileExtension);
	}
}
