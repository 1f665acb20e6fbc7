/*
 * Shares text, or text with an image, through an Android ACTION_SEND intent built with Unity's
 * Java bridge. Both public overloads reach one static routine that sets the intent extras and
 * attaches file URIs when allowed. It then launches the intent through a chooser from the current
 * Unity activity. Every Java object obtained along the way is disposed through using blocks.
 */
using Draradex.Foundation.Base;

using UnityEngine;

namespace Draradex.Foundation.Unity
{
    public class AndroidSocialSharingService : SocialSharingService, Service
    {
        public AndroidSocialSharingService() : base()
        {
        }

        public void Share(string message)
        {
            InternalShare(message, string.Empty, true);
        }

        public void Share(string message, string imagePath)
        {
            InternalShare(message, imagePath, false);
        }

        private void InternalShare(string message, string imagePath, bool noImage = false)
        {
            var paths = new string[] { imagePath };
            if (noImage)
                paths = null;

            ShareAndroid(message, string.Empty, string.Empty, paths, "image/*", true, string.Empty);
        }

        private static void ShareAndroid(string body, string subject, string url, string[] filePaths, string mimeType, bool chooser, string chooserText)
        {
            using (var intentClass = new AndroidJavaClass("android.content.Intent"))
            {
                using (var intentObject = new AndroidJavaObject("android.content.Intent"))
                {
                    // The empty using blocks only dispose the Intent reference that each
                    // builder-style Java call returns.
                    using (intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"))) { }
                    using (intentObject.Call<AndroidJavaObject>("setType", mimeType)) { }
                    using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject)) { }
                    using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body)) { }

                    // InternalShare always passes an empty url, so shares from this class go to
                    // the file-path branch or attach nothing.
                    if (!string.IsNullOrEmpty(url))
                    {
                        using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                        {
                            using (var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url))
                            {
                                using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject)) { }
                            }
                        }
                    }
                    else if (filePaths != null && AndroidSDKVersion() <= 25)
                    {
                        if (filePaths.Length == 1)
                        {
                            using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
                            using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", ("file://" + filePaths[0])))
                            using (intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject)) { }
                        }
                        else
                        {
                            using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                            {
                                using (var fileList = new AndroidJavaObject("java.util.ArrayList"))
                                {
                                    for (var i = 0; i < filePaths.Length; i++)
                                    {
                                        using (var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePaths[i]))
                                        {
                                            fileList.Call<bool>("add", uriObject);
                                        }
                                    }
                                    // Several files need a parcelable list under EXTRA_STREAM
                                    // rather than a single putExtra.
                                    using (intentObject.Call<AndroidJavaObject>("putParcelableArrayListExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileList)) { }
                                }
                            }
                        }
                    }
                    using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // The read-URI grant is added to the intent before it starts, so the
                            // receiving app can open the attached files.
                            int FLAG_GRANT_READ_URI_PERMISSION = intentObject.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
                            using (intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION)) { }
                            if (chooser)
                            {
                                using (AndroidJavaObject chooserIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserText))
                                    currentActivity.Call("startActivity", chooserIntent);
                            }
                            else
                            {
                                currentActivity.Call("startActivity", intentObject);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads Build.VERSION.SDK_INT, the API level of the device running the game.
        /// </summary>
        private static int AndroidSDKVersion()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                return version.GetStatic<int>("SDK_INT");
            }
        }
    }
}
