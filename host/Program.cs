// The start on this machine: what Android does when the app is launched, then the stand-in screen.
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using StandIn;
using xpulsar.Droid;

public static class Program
{
    public static void Main()
    {
        // The app's files folder exists before the app runs, as the install makes it.
        Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);

        // The thread that runs Main becomes the app's main thread.
        MainLooper.Prepare();

        // The process starts with the app's Application object.
        var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();

        // Then the launcher activity is created and brought to the front.
        var activity = new MainActivity { Intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher) };
        activity.PerformCreate(null);
        activity.PerformStart();
        activity.PerformResume();

        // The screen runs the main loop until quit or the end of input.
        Screen.Run();

        // Leaving the app: the activity goes away (unless it finished itself, when that is queued).
        if (!activity.IsFinishing)
        {
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
        }
        MainLooper.RunPending();
    }
}
