/*
 * Rebuilds the list view model's headers from the subsystem's field names and labels for the
 * object type in DataContext.Parameter and the list view key in ListViewKeyForObtainingFieldsInfo.
 * All the work runs synchronously, and the method returns a task that is already complete.
 */
using System.Linq;
using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	/// <summary>
	/// Fills the headers with the selected list view's columns: field name as id, field label as
	/// title.
	/// </summary>
	public class LoadObjectListHeadersCommandBuilder : AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>, ILoadObjectListHeadersCommandBuilder
	{
		private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;

		public LoadObjectListHeadersCommandBuilder(ISalesforceSubsystemAdapter salesforceSubsystemAdapter)
		{
			_salesforceSubsystemAdapter = salesforceSubsystemAdapter;
		}

		protected override Task ExecuteCommandAction()
		{
			var sobjectType = DataContext.Parameter;
			var listViewKey = DataContext.ListViewKeyForObtainingFieldsInfo;
			var fields = _salesforceSubsystemAdapter.getListViewFieldList(sobjectType, listViewKey);
			var labels = _salesforceSubsystemAdapter.getListViewFieldLabelList(sobjectType, listViewKey);

			DataContext.Headers.Clear();
			// Fields and labels pair by position, and a field past the end of the labels uses its
			// own name as title: fields [A, B, C] with labels [La, Lb] give (A, La), (B, Lb), (C,
			// C). The clear above keeps a second run from doubling the headers.
			DataContext.Headers.AddRange(fields.Select((field, i) => (IHeaderPresentationObject)new HeaderPresentationObject(field, i < labels.Count ? labels[i] : field)));
			return Task.CompletedTask;
		}
	}
}
