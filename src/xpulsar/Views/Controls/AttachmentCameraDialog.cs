/*
 * Dialog variant that adds camera attachments to the shared list. The constructors show a row for
 * each supplied model and then reveal the add button. Tapping it asks AttachmentUtil for one
 * attachment from the camera source and appends it to both the list and the rows.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using xpulsar.Util;
using Task = System.Threading.Tasks.Task;
using System.Runtime.CompilerServices;

namespace xpulsar.Views.Controls
{
    public class AttachmentCameraDialog : AttachmentDialog
    {
        public AttachmentCameraDialog(AttachmentModel attachment, string parentId) : this(new List<AttachmentModel>() { attachment }, parentId)
        {
        }

        public AttachmentCameraDialog(List<AttachmentModel> attachmentList, string parentId) : base(parentId)
        {
            // The caller's list object replaces the base class's empty list, so models added later
            // also appear in the caller's list.
            _attchList = attachmentList;
            foreach (var item in attachmentList)
            {
                AddRow(item);
            }

            _btnAdd.IsVisible = true;
            _btnAdd.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = (new Command(async () =>
                {
                    AttachmentModel model = null;

                    var list = await AttachmentUtil.CreateAttachment(AttachSource_t.Camera);
                    // Only a result of exactly one model is used; zero or several models leave
                    // model null, and nothing is added.
                    if (list.Count == 1)
                    {
                        model = list[0];
                    }
                    if (model == null || model.File == null)
                    {
                        return;
                    }

                    _attchList.Add(model);

                    AddRow(model);
                }))
            });
        }
    }
}
