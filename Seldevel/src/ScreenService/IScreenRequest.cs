using System.Dynamic;
using MetaUI;
using Remoting;

namespace ScreenService
{
	/// <summary>
	/// Defines a remotable contract for a screen service request type.
	/// </summary>
	[Contract(1)]
	public interface IScreenRequest
	{
		/// <summary>
		/// The destination screen name.
		/// </summary>
		[Member(1)]
		string Page { get; set; }

		/// <summary>
		/// The serialized EditableSettings.
		/// </summary>
		[Member(2)]
		string SerializedEditableSettings { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="MetaSettings"/> that provide the DynamicObject model for data bindings.
		/// </summary>
		/// <value>The editable settings.</value>
		MetaSettings EditableSettings { get; set;}

		/// <summary>
		/// The serialized WorkingStateData.
		/// </summary>
		[Member(3)]
		string SerializedWorkingStateData { get; set; }

		/// <summary>
		/// The working state data (usually inter-page state) for the screen.
		/// </summary>
		ExpandoObject WorkingStateData { get; }

		/// <summary>
		/// The serialized RequestParams.
		/// </summary>
		[Member(4)]
		string SerializedRequestParams { get; set; }

		/// <summary>
		/// Gets the passed request params for the request.
		/// </summary>
		ExpandoObject RequestParams { get; }

		/// <summary>
		/// The device type.  Informs scripts on what set of dynamic resources should be executed for the device.
		/// </summary>
		[Member(5)]
		string ClientPlatform { get; set; }

		/// <summary>
		/// Prepares the contract for serialization.
		/// </summary>
		[BeforeSerialize]
		void BeforeSerialize();

		/// <summary>
		/// Restores the contract after serialization.
		/// </summary>
		[AfterDeserialize]
		void AfterDeserialize();

		/// <summary>
		/// Gets a value indicating whether the request is for the alerts screens.
		/// </summary>
		bool ForAlerts { get; }
    }
}
