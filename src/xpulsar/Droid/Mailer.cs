using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Webkit;
using AndroidX.Core.Content;
using xpulsar.Util;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.Mailer))]
namespace xpulsar.Droid
{
	/// <summary>
	/// Opens the device's mail app with recipients, subject, body and attachments, and reports only
	/// whether the app could be started.
	/// </summary>
	public class Mailer : IMailer
	{
		/// <summary>
		/// Permit users to depend on this device to be able to send email.
		/// </summary>
		public bool CanSendEmail
		{
			get
			{
				PackageManager pm = Android.App.Application.Context.PackageManager;

				// Define the SEND intent so that it has a message/rfc822 header (for email clients that need that).
				Intent emailIntent = new Intent(Intent.ActionSend);
				emailIntent.SetType("message/rfc822");

				// Use ResolveActivity() to interrogate the package manager for matching SEND methods
				return emailIntent.ResolveActivity(pm) != null;
			}
		}

		/// <summary>
		/// Send an email along with subject/to fields.
		/// </summary>
		/// <param name="to">The TO: field for this email.</param>
		/// <param name="subject">The SUBJECT: field for this email.</param>
		/// <param name="body">An escaped String that will appear in the body of the email.</param>
		public async Task<bool> sendEmail
		(
			string[] to,
			string subject,
			string body,
			string[] cc = null,
			string[] bcc = null,
			string[] attachments = null,
			bool shouldZipFiles = false,
			string zipFileName = "logs.zip"
		)
		{
			// If no installed app handles a message/rfc822 SEND, this returns false and no intent
			// is built.
			if (!CanSendEmail)
			{
				return false;
			}

			try
			{
				// Send an explicit SEND_MULTIPLE intent no matter what, since we might want to include attachments.
				string method = Android.Content.Intent.ActionSendMultiple;

				// SEND_MULTIPLE is used even with no attachments, so ExtraStream must always be a
				// list of URIs and never a single one.
				Intent emailIntent = new Intent(method);
				emailIntent.SetType("message/rfc822");

				if (to != null)
				{
					emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, to); //to
				}
				if (cc != null)
				{
					emailIntent.PutExtra(Android.Content.Intent.ExtraCc, cc); //cc
				}
				if (bcc != null)
				{
					emailIntent.PutExtra(Android.Content.Intent.ExtraBcc, bcc); //bcc
				}
				if (subject != null)
				{
					emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, subject); //Subject
				}
				if (body != null)
				{
					emailIntent.PutExtra(Android.Content.Intent.ExtraText, body); //Body of text
				}

				IPulsarFile file = null;

				// If zipping fails, only the first two attachments are sent. For example, five
				// files become two and one stays one.
				if (shouldZipFiles)
				{
					// this folder is the root of the app file sytem
					var garnovia = await FileUtil.GetApplicationGarnoviaDirectory();

					try
					{
						// zip individual file names into a new file (singular representation of __n attachments)
						file = await ZipUtil.ZipFilesToPath(attachments, garnovia, zipFileName);
					}
					catch (System.Exception e)
					{
						log.Error($"problem zipping up log files {e}");
					}

					if (file != null)
					{
						// now only have one attachment
						attachments = new string[] {
							file.path
						};
					}
					else
					{
						// .take only 2, truncating to avoid "TransactionTooLargeException"
						string[] shorterAttachments = new string[attachments.Length >= 2 ? 2 : attachments.Length];
						// The loop stops at two items, matching the array size of min(Length, 2).
						uint i = 0;
						foreach (var attachment in attachments)
						{
							shorterAttachments[i] = attachment;
							if (++i == 2)
							{
								break;
							}
						}
						attachments = shorterAttachments;
					}

					// The zip file's path now lives in attachments, so the file handle is not
					// needed further down.
					file = null;
				}

				if (attachments != null)
				{
					var items = new System.Collections.Generic.List<global::Android.Net.Uri>();
					foreach (var attachment in attachments)
					{
						Android.Net.Uri uri = prepareAttachment(attachment);
						items.Add(uri);
					}
					if (items.Count > 0)
					{
						emailIntent.PutParcelableArrayListExtra(Intent.ExtraStream, items.ToArray()); //Attachment
					}
				}

				//Required to start new activity form outside of an Activity Context
				emailIntent.SetFlags(ActivityFlags.ClearTop);
				emailIntent.SetFlags(ActivityFlags.NewTask);
				Android.App.Application.Context.StartActivity(emailIntent);
				return true;
			}
			catch (System.Exception e)
			{
				log.Error(
				string.Format
				("Mailer.sendEmail() OOPS : {0}", e)
				);
			}

			// This is reached only when an exception was caught and logged above.
			return false;
		}

		/// <summary>
		/// Copies the file into Personal/exports and returns a FileProvider content URI for the
		/// copy, or null if the copy is missing. Files with the same name from different folders
		/// share one export path, and the last copy wins.
		/// </summary>
		static private Android.Net.Uri prepareAttachment(string filePath)
		{
			Java.IO.File result = null;

			string rootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			string fileToEmail = System.IO.Path.GetFileName(filePath);
			string exportsDirectoryPath = System.IO.Path.Combine(rootPath, "exports");

			// Ensure that exports directory exists
			System.IO.Directory.CreateDirectory(exportsDirectoryPath);

			if (System.IO.Directory.Exists(exportsDirectoryPath))
			{
				// Copy the file to the exports directory for emailing
				exportsDirectoryPath = System.IO.Path.Combine(exportsDirectoryPath, fileToEmail);
				System.IO.File.Copy(filePath, exportsDirectoryPath, true);

				// Email the file as an attachment
				if (System.IO.File.Exists(exportsDirectoryPath))
				{
					result = new Java.IO.File(exportsDirectoryPath);
					// Makes the copy readable by everyone, not only the owner.
					result.SetReadable(true, false);

					// The authority string must match the FileProvider declared in the app
					// manifest, or GetUriForFile throws.
					var fileUri = FileProvider.GetUriForFile(MainActivity.AppContext.ApplicationContext, "com.melrafen.xpulsar.fileprovider", result);

					return fileUri;
				}
			}

			return null;
		}
	}
}
