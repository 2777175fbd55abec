using System.Collections;

namespace MetaUI
{
	/// <summary>
	/// Behaviors of a <see cref="MetaSetting"/> collection element.
	/// </summary>
	public interface ISettingCollection
	{
		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		/// <value>The name of the element.</value>
		string ElementName { get; }

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		void Clear();

		/// <summary>
		/// Inserts an element into the collection.
		/// </summary>
		void Insert( object item );

		/// <summary>
		/// Returns a new instance of the type of item in the collection.
		/// </summary>
		object CreateElement();

		/// <summary>
		/// Gets an enumerator that iterates over the items in the collection.
		/// </summary>
		IEnumerator GetEnumerator(); 
	}
}
