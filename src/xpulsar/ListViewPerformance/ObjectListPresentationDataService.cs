/*
 * Turns subsystem query rows into list presentation objects. For each row it copies the list
 * view's fields as name and value pairs, in list-view field order, takes the row's Id value, and
 * numbers the rows from 0 in query order.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
	public class ObjectListPresentationDataService : IObjectListPresentationDataService
	{
		private const string Id = "Id";

		private readonly ISalesforceSubsystemAdapter _salesforceSubsystemAdapter;
		public ObjectListPresentationDataService(ISalesforceSubsystemAdapter salesforceSubsystemAdapter)
		{
			_salesforceSubsystemAdapter = salesforceSubsystemAdapter;
		}

		public List<IListPresentationObject> CreatePresentation(string sobjectType, string listViewKeyToUse, SObjectDataList dataList, IList<string> headers)
		{
			var list = new List<IListPresentationObject>();

			var index = 0;

			var fieldList = _salesforceSubsystemAdapter.getListViewFieldList(sobjectType, listViewKeyToUse);

			foreach (var value in dataList)
			{
				var presentationValuePairs = value.toDictionary();

				var items = new List<KeyValuePair<string, string>>();
				foreach (var field in fieldList)
				{
					var item = presentationValuePairs[field];

					items.Add(new KeyValuePair<string, string>(field, item));
				}

				// Index is post-incremented, so three rows get 0, 1 and 2 in the order the query
				// returned them.
				var listPresentationObject = new ListPresentationObject(sobjectType, presentationValuePairs[Id], items, headers) { Index = index++ };
				list.Add(listPresentationObject);
			}

			return list;
		}
	}
}
