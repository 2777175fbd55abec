namespace Sessions
{
	/// <summary>
	/// Context handed with the loader to an EngineInitializer; nothing reads members of it yet.
	/// </summary>
	public class ScriptContext
	{
	}
}
