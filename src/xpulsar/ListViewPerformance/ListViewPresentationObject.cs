/*
 * Immutable bindable pair of a list view's id and display name.
 */
namespace xpulsar.ListViewPerformance
{
	public class ListViewPresentationObject : Bindable, IListViewPresentationObject
	{
		public ListViewPresentationObject(string id, string name)
		{
			Id = id;
			Name = name;
		}

		public string Id { get; }
		public string Name { get; }
	}

}
