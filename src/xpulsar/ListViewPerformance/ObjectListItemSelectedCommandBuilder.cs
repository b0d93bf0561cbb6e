/*
 * Builds the command that runs when a list item is picked. For an item with an Id, it opens either
 * the HTML document configured for the list's object type, with progress shown in a HUD, or the
 * object's detail page. An activity popup on the data context stays up for the whole attempt.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public class ObjectListItemSelectedCommandBuilder : AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel, IListPresentationObject>, IObjectListItemSelectedCommandBuilder
    {
        readonly ISetting _setting;

        public ObjectListItemSelectedCommandBuilder(ISetting setting)
        {
            _setting = setting;
        }

        protected override async Task ExecuteCommandAction(IListPresentationObject item)
        {
            // A null item returns before the popup is shown, so there is nothing to hide.
            if (item == null)
                return;
            DataContext.ShowActivityPopup(Resources.AppResources.ObjectDetailPage_DrawLayout_Opening___);
            var objId = item.Id;
            if (!string.IsNullOrEmpty(objId))
            {
                // The document id is looked up by the view model's Parameter, and a non-empty
                // result chooses the document path over the detail page.
                var documentId = _setting.HTMLDocumentIdForObjectType(DataContext.Parameter);

                if (!string.IsNullOrEmpty(documentId))
                {
                    var hud = await ViewUtil.ShowHudIfPossible(Resources.AppResources.Open + "…");
                    // Progress updates are sent to the main thread because the HUD is UI, and they
                    // are skipped when ShowHudIfPossible returned no HUD.
                    Action<double> progressAction = (pctdone) =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (hud != null)
                                    {
                                        await hud.UpdateProgress(pctdone);
                                    }
                                });
                            };

                    // The object id reaches the document as the "ref_id" parameter.
                    var paramsDict = new Dictionary<string, string>
						{
							{ "ref_id", objId }
						};

                    var docAction = DocumentUtil.DocumentButtonActionForId(documentId);

                    var success = await DocumentUtil.OpenDocument(docAction, paramsDict, progressAction);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ViewUtil.HideHudIfPossible();
                    });
                }
                else
                {
                    var newPage = await ViewUtil.DetailPageForObject(objId);
                    if (newPage != null)
                        await LUNavigation.PushAsync(newPage);
                }
            }
            // Reached on both paths and also when the Id is empty, so the popup shown above is
            // hidden after each of them.
            DataContext.TryHideActivityPopup();

        }
    }
}
