namespace b
{
	public delegate void LicenseChangedHandler(Seldevel.Licensing.ILicense license);
}
