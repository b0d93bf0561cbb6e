/*
 * Serves the paging virtualization library's requests for one related list. GetItemsAt turns each
 * row dictionary from the results controller into a row view model built from the owning page view
 * model's list fields, object info and labels. Count reports the controller's cached row count,
 * and OnReset asks the controller to update. The controller's readiness gates both the count and
 * the reset.
 */
using System;
using System.Collections.Generic;
using AlphaChiTech.Virtualization;

namespace xpulsar.Models
{
    /// <summary>
    /// Pages a related list's rows out of the results controller, as row view models using the
    /// related list's columns. Like ListSource, a row's position comes from its "__index" field.
    /// </summary>
    class RelatedObjectListSource : IPagedSourceProvider<RelatedObjectViewModel>
    {
        private IResultsController DataSource { get; set; }
        private RelatedListPageViewModel SuperModel { get; set; }

        public RelatedObjectListSource(IResultsController datasource, RelatedListPageViewModel superModel)
        {
            DataSource = datasource;
            SuperModel = superModel;
        }

        public PagedSourceItemsPacket<RelatedObjectViewModel> GetItemsAt(int pageoffset, int count, bool usePlaceholder)
        {
            var items = new List<RelatedObjectViewModel>();
            foreach (IDictionary<string, string> row in DataSource.getItemsAt(pageoffset, count))
            {
                // The columns, object info and labels are read from SuperModel each time a page is
                // loaded; they are not stored in this class.
                items.Add(new RelatedObjectViewModel(row, SuperModel.ListFields, SuperModel.ObjectInfo, SuperModel.ListLabels));
            }

            return new PagedSourceItemsPacket<RelatedObjectViewModel>()
            {
                LoadedAt = DateTime.Now,
                Items = items
            };
        }

        public int Count
        {
            get
            {
                // While the controller is not ready, the list reports no rows at all, whatever its
                // cache holds.
                if (DataSource.isReady() == false)
                    return 0;
                return (int)DataSource.cacheCount();
            }
        }

        public int IndexOf(RelatedObjectViewModel item)
        {
            int index = -1;
            string tmpIndex;
            // Only a present "__index" that fails to parse is logged and returns -1. A null item,
            // an empty row or a row without the key also returns -1, but silently, because index
            // keeps its starting value. "12" gives 12.
            if (item?.ParentModel != null && item.ParentModel.Count > 0
                && item.ParentModel.TryGetValue("__index", out tmpIndex)
                && int.TryParse(tmpIndex, out index) == false)
            {
                log.Error("RelatedObjectListSource: item with no index!!");
                return -1;
            }
            return index;
        }

        public void OnReset(int count)
        {
            // A reset before the controller is ready does nothing, and the count argument is not
            // passed on.
            if (DataSource.isReady())
            {
                DataSource.updateData(0);
            }
        }
    }
}
