/*
 * Declares the services behind object lists. One produces select and count query strings from the
 * list's state. The other maps a queried data list and its headers into row presentation objects.
 */
using System.Collections.Generic;

namespace xpulsar.ListViewPerformance
{
    public interface IObjectListPresentationDataService
    {
        List<IListPresentationObject> CreatePresentation(string sobjectType, string listViewKeyToUse, Garnovia.SObjectDataList dataList, IList<string> headers);
    }

    public interface IObjectListQueryFactory
    {
        string BuildSelectQuery(string sobjectType, string selectedListViewKey, string listViewKeyToUse, int itemsCount, string searchQuery,
            List<IHeaderPresentationObject> headers, List<IFilterFieldInfoPresentationObject> filters, string additionalWhereClause);
        /// <summary>
        /// Takes the same arguments as BuildSelectQuery, so one set of list state can yield both
        /// the rows query and its count query.
        /// </summary>
        string BuildCountQuery(string sobjectType, string selectedListViewKey, string listViewKeyToUse, int itemsCount, string searchQuery,
            List<IHeaderPresentationObject> headers, List<IFilterFieldInfoPresentationObject> filters, string additionalWhereClause);
    }
}
