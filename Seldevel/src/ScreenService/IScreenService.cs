namespace ScreenService
{
	/// <summary>
	/// Defines common behavior for screen services, that is services that serve HTML.
	/// </summary>
	public interface IScreenService
	{
		/// <summary>
		/// Gets a screen corresponding to the specified request object.
		/// </summary>
		IScreenResponse GetPage( IScreenRequest request );

		/// <summary>
		/// Called when an action is invoked from the page.
		/// </summary>
		IScreenResponse DoAction( IScreenRequest request );

		/// <summary>
		/// Gets the binary data of the named embedded resource.
		/// </summary>
		byte[] GetBinaryResource( string resourceName );

		/// <summary>
		/// Gets the string data of the named embedded resource.
		/// </summary>
		string GetStringResource( string resourceName );


	}
}
