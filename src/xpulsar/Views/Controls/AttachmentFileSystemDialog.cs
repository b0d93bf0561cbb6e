/*
 * Dialog variant that adds files picked from the file system. The constructors show a row for each
 * supplied model. The add button then appends every model the picker returns to both the shared
 * list and the rows.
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
    public class AttachmentFileSystemDialog : AttachmentDialog
    {
        public AttachmentFileSystemDialog(AttachmentModel attachment, string parentId) : this(new List<AttachmentModel>() { attachment }, parentId)
        {
        }

        public AttachmentFileSystemDialog(IList<AttachmentModel> attachmentList, string parentId) : base(parentId)
        {
            // The caller's list object is kept, so later additions land in that list too.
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
                    var list = await AttachmentUtil.CreateAttachment(AttachSource_t.FileSystem);
                    // Every returned model is added, with no check on its File; an empty result
                    // adds nothing.
                    foreach (var model in list)
                    {
                        _attchList.Add(model);

                        AddRow(model);
                    }
                }))
            });
        }
    }
}
