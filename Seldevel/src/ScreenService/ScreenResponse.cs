using System.Dynamic;
using MetaUI;
using Newtonsoft.Json;

namespace ScreenService
{
	/// <summary>
	/// A rendered screen: its HTML, traits, settings and working state, held as objects and
	/// carried as JSON across the remoting boundary.
	/// </summary>
	public class ScreenResponse : IScreenResponse
	{
		public string HTML { get; set; }

		public string SerializedTraits { get; set; }

		public string SerializedEditableSettings { get; set; }

		public string SerializedWorkingStateData { get; set; }

		public MetaSettings EditableSettings { get; set; }

		public ExpandoObject WorkingStateData { get; set; }

		public void BeforeSerialize()
		{
			SerializedWorkingStateData = JsonConvert.SerializeObject(WorkingStateData);
			SerializedEditableSettings = EditableSettings?.Serialize(false);
		}

		public void AfterDeserialize()
		{
			WorkingStateData = JsonConvert.DeserializeObject<ExpandoObject>(SerializedWorkingStateData ?? "null");
		}
	}
}
