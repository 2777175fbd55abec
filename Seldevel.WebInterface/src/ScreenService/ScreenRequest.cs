using System.Dynamic;
using MetaUI;
using Newtonsoft.Json;

namespace ScreenService
{
	/// <summary>
	/// A request for a screen: the page, its parameters and the working state, held as objects and
	/// carried as JSON across the remoting boundary.
	/// </summary>
	public class ScreenRequest : IScreenRequest
	{
		public string Page { get; set; }

		public string SerializedEditableSettings { get; set; }

		public MetaSettings EditableSettings { get; set; }

		public string SerializedWorkingStateData { get; set; }

		public ExpandoObject WorkingStateData { get; set; }

		public string SerializedRequestParams { get; set; }

		public ExpandoObject RequestParams { get; set; }

		public string ClientPlatform { get; set; }

		public bool ForAlerts { get; set; }

		public void BeforeSerialize()
		{
			SerializedRequestParams = JsonConvert.SerializeObject(RequestParams);
			SerializedWorkingStateData = JsonConvert.SerializeObject(WorkingStateData);
			SerializedEditableSettings = EditableSettings?.Serialize(false);
		}

		public void AfterDeserialize()
		{
			RequestParams = JsonConvert.DeserializeObject<ExpandoObject>(SerializedRequestParams ?? "null");
			WorkingStateData = JsonConvert.DeserializeObject<ExpandoObject>(SerializedWorkingStateData ?? "null");
		}
	}
}
