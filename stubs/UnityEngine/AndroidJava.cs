// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject). There is no Android here: the bridge answers
// as a phone would whose installed packages are the host's list below (by default no Facebook app). Only the Java
// members the game calls are known; any other raises an exception, as a missing Java member would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Host side: the package names installed on the phone.</summary>
        public static readonly List<string> installedPackages = new List<string>();

        static readonly string[] defaultPackages = { "com.android.chrome", "com.android.vending", "com.google.android.gm" };

        readonly string javaClass;
        readonly object value;

        static AndroidJavaObject()
        {
            ResetPhone();
        }

        /// <summary>Host side: the phone's packages back to the defaults.</summary>
        public static void ResetPhone()
        {
            installedPackages.Clear();
            installedPackages.AddRange(defaultPackages);
        }

        internal AndroidJavaObject(string javaClass, object value)
        {
            this.javaClass = javaClass;
            this.value = value;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (javaClass + "." + methodName)
            {
                case "android.app.Activity.getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager", null);
                case "android.content.pm.PackageManager.getInstalledPackages":
                    List<AndroidJavaObject> list = new List<AndroidJavaObject>();
                    foreach (string name in installedPackages)
                        list.Add(new AndroidJavaObject("android.content.pm.PackageInfo", name));
                    return (T)(object)new AndroidJavaObject("java.util.List", list);
                case "java.util.List.size":
                    return (T)(object)((List<AndroidJavaObject>)value).Count;
                case "java.util.List.get":
                    return (T)(object)((List<AndroidJavaObject>)value)[(int)args[0]];
            }
            throw new MissingMethodException(javaClass, methodName);
        }

        public T Get<T>(string fieldName)
        {
            if (javaClass == "android.content.pm.PackageInfo" && fieldName == "packageName")
                return (T)value;
            throw new MissingFieldException(javaClass, fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (javaClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity", null);
            throw new MissingFieldException(javaClass, fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
        }
    }
}
