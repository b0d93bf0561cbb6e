using System;
using System.Collections.Generic;

namespace xpulsar.Models
{
    /// <summary>
    /// The related records chosen for deletion and the related list they are shown in. The records
    /// are copied, so clearing the selection does not change them.
    /// </summary>
    public class DeleteRelatedObjectEventArgs : EventArgs
    {
        public DeleteRelatedObjectEventArgs(IEnumerable<RelatedObjectViewModel> modelsToDelete, RelatedListViewModel listToDeleteFrom)
        {
            ModelsToDelete = new List<RelatedObjectViewModel>(modelsToDelete);
            ListToDeleteFrom = listToDeleteFrom;
        }

        public List<RelatedObjectViewModel> ModelsToDelete { get; }

        public RelatedListViewModel ListToDeleteFrom { get; }
    }
}
