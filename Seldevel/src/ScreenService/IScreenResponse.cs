using System.Dynamic;
using MetaUI;
using Remoting;

namespace ScreenService
{
	/// <summary>
	/// Defines a remotable contract for a screen service response.
	/// </summary>
	[Contract( 1 )]
	public interface IScreenResponse
	{
		/// <summary>
		/// The HTML to render for the screen. If the response is null, this member must contain an error page.
		/// </summary>
		[Member( 1 )]
		string HTML { get; set; }

		/// <summary>
		/// The serialized response traits.
		/// </summary>
		[Member( 2 )]
		string SerializedTraits { get; set; }

		/// <summary>
		/// The serialized EditableSettings.
		/// </summary>
		[Member( 4 )]
		string SerializedEditableSettings { get; set; }

		/// <summary>
		/// The serialized WorkingStateData.
		/// </summary>
		[Member( 5 )]
		string SerializedWorkingStateData { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="MetaSettings"/> that provide the DynamicObject model for data bindings.
		/// </summary>
		/// <value>The editable settings.</value>
		MetaSettings EditableSettings { get; set;}

		/// <summary>
		/// The working state data (usually inter-page state) for the screen.
		/// </summary>
		ExpandoObject WorkingStateData { get; }

		/// <summary>
		/// Prepares the contract for remoting.
		/// </summary>
		[BeforeSerialize]
		void BeforeSerialize();

		/// <summary>
		/// Restores the contract after serialization.
		/// </summary>
		[AfterDeserialize]
		void AfterDeserialize();
	}
}
