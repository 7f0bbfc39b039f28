using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Key/value save store for bool, int, long and float values. Values live in memory and reach the
/// file under Application.persistentDataPath through writeDataToDisk, which also runs when the app goes
/// to the background; the file is read at start.
/// File format: one "key TAB type TAB value" line per value, invariant culture.
/// </summary>
public class PFSaveData : MonoBehaviour {

    public static PFSaveData instance;

    public const string FILE_NAME = "savedata.txt";

    public string savePath;

    private Dictionary<string, object> values = new Dictionary<string, object>();

    void Awake() {
        if (instance == null)
            instance = this;
        else if (instance != this) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        savePath = Path.Combine(Application.persistentDataPath, FILE_NAME);
        loadDataFromDisk();
    }

    /// <summary>
    /// An absent key gives default(T).
    /// </summary>
    public T getValue<T>(string key) {
        return getValue<T>(key, default(T));
    }

    public T getValue<T>(string key, T def) {
        object value;
        if (!values.TryGetValue(key, out value)) {
            return def;
        }
        return (T)value;
    }

    public void saveValue<T>(string key, T value) {
        values[key] = value;
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            writeDataToDisk();
        }
    }

    public void writeDataToDisk() {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, object> pair in values) {
            sb.Append(pair.Key).Append('\t').Append(typeName(pair.Value)).Append('\t')
              .Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).Append('\n');
        }
        Directory.CreateDirectory(Path.GetDirectoryName(savePath));
        File.WriteAllText(savePath, sb.ToString());
    }

    /// <summary>
    /// Replaces the values in memory with the file's. A missing file leaves the store empty.
    /// </summary>
    public void loadDataFromDisk() {
        values.Clear();
        if (!File.Exists(savePath)) {
            return;
        }
        foreach (string line in File.ReadAllLines(savePath)) {
            string[] parts = line.Split('\t');
            values[parts[0]] = parse(parts[1], parts[2]);
        }
    }

    private static string typeName(object value) {
        if (value is bool) return "bool";
        if (value is int) return "int";
        if (value is long) return "long";
        if (value is float) return "float";
        return null;
    }

    private static object parse(string type, string text) {
        CultureInfo ci = CultureInfo.InvariantCulture;
        switch (type) {
            case "bool": return bool.Parse(text);
            case "int": return int.Parse(text, ci);
            case "long": return long.Parse(text, ci);
            default: return float.Parse(text, ci);
        }
    }
}
