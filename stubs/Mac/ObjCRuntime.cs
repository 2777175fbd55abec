// Stand-in for the macOS ObjCRuntime namespace: a selector only keeps its name.
namespace ObjCRuntime
{
	public class Selector
	{
		public Selector(string name) { Name = name; }

		public string Name { get; }
	}
}
