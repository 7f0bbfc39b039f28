/*
 * Opens the game's social page. It prefers the installed native app through its URI scheme and
 * otherwise opens the web page in a browser. The app check queries Android's PackageManager
 * through JNI, so it only works on Android.
 */
using UnityEngine;

public class PluginFacebook : MonoBehaviour
{
    public void Init()
    {

    }

    public void OpenPage() {
        if (checkPackageAppIsPresent("com.facebook.katana")) {
            Application.OpenURL("fb://page/000000000000000");
        } else {
            Application.OpenURL("https://www.facebook.com/examplegamepage/");
        }
    }

    private bool checkPackageAppIsPresent(string package)  {
        
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = installedPackages.Call<int>("size");

        // Walks every installed package and returns true on the first exact name match, or false
        // if none matches.
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject jo = installedPackages.Call<AndroidJavaObject>("get", i);
            string packageName = jo.Get<string>("packageName");
            if (packageName.CompareTo(package) == 0) {
                return true;
            }
        }

        return false;
    }
}
