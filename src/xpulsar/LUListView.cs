using System;
using Xamarin.Forms;

/* LUListView is an overriding of Xamarin.Forms.ListView to allow for hooking a Change Collection Handler according to SF Mobile's needs..*/
namespace xpulsar
{
    public class LUListView : ListView
    {
        public event EventHandler? ChangeCollectionHandler;
        /// <summary>
        /// The list does not watch its items. Callers invoke this after changing them, and it does
        /// nothing without a handler.
        /// </summary>
        public void ChangeCollection()
        {
            if(ChangeCollectionHandler != null)
                ChangeCollectionHandler(this, EventArgs.Empty);
        }

        ~LUListView()
        {
        }
    }
}
