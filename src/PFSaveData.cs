using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Key/value save store for bool, int, long and float values. Values live in memory and reach the
/// file under Application.persistentDataPath through writeDataToDisk; the file is read at start.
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
    /// An absent key gives default(T). A value saved as another number type is converted, so an
    /// int read as float gives the same number.
    /// </summary>
    public T getValue<T>(string key) {
        return getValue<T>(key, default(T));
    }

    public T getValue<T>(string key, T def) {
        object value;
        if (!values.TryGetValue(key, out value)) {
            return def;
        }
        if (value is T) {
            return (T)value;
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public void saveValue<T>(string key, T value) {
        if (typeName(value) == null) {
            throw new ArgumentException("PFSaveData keeps only bool, int, long and float: " + key);
        }
        values[key] = value;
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
    /// Replaces the values in memory with the file's. A missing file leaves the store empty; lines
    /// that do not parse are skipped.
    /// </summary>
    public void loadDataFromDisk() {
        values.Clear();
        if (!File.Exists(savePath)) {
            return;
        }
        foreach (string line in File.ReadAllLines(savePath)) {
            string[] parts = line.Split('\t');
            if (parts.Length != 3) {
                continue;
            }
            object value = parse(parts[1], parts[2]);
            if (value != null) {
                values[parts[0]] = value;
            }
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
        bool b; int i; long l; float f;
        switch (type) {
            case "bool": if (bool.TryParse(text, out b)) return b; break;
            case "int": if (int.TryParse(text, NumberStyles.Integer, ci, out i)) return i; break;
            case "long": if (long.TryParse(text, NumberStyles.Integer, ci, out l)) return l; break;
            case "float": if (float.TryParse(text, NumberStyles.Float, ci, out f)) return f; break;
        }
        return null;
    }
}
