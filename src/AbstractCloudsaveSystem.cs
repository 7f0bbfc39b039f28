using System.IO;
using UnityEngine;

/// <summary>
/// Base of the cloud save backends. A cloud save is the whole save data file: saving sends the
/// file's bytes, loading writes the bytes back to the file and reloads the save data from it. The
/// public calls run the backend's _Internal ones, and the backend reports back through the two
/// callbacks.
/// </summary>
public abstract class AbstractCloudsaveSystem
{
    public void LoadFromCloud(string saveName)
    {
        LoadFromCloud_Internal(saveName);
    }

    public void SaveToCloud(SavegameSlot slot)
    {
        SaveToCloud_Internal(slot);
    }

    public abstract void MigrateOldCloudSaves();

    public abstract void showLoadUI();

    protected abstract void LoadFromCloud_Internal(string saveName);

    protected abstract void SaveToCloud_Internal(SavegameSlot slotNumber);

    protected string getDescriptionFromSlot(SavegameSlot slot)
    {
        return "Savegame slot " + (int)slot;
    }

    /// <summary>
    /// The save data file as it is on disk; the caller writes the data to disk first.
    /// </summary>
    protected byte[] getSaveFileContent()
    {
        return File.ReadAllBytes(PFSaveData.instance.savePath);
    }

    /// <summary>
    /// A save that was never written holds no bytes; loading it would empty the save data, so
    /// only a successful load with data replaces the file.
    /// </summary>
    protected void SavedGameLoaded_Callback(bool success, byte[] data)
    {
        if (!success || data == null || data.Length == 0)
        {
            Debug.LogWarning("Cloud save not loaded");
            return;
        }
        File.WriteAllBytes(PFSaveData.instance.savePath, data);
        PFSaveData.instance.loadDataFromDisk();
        Debug.Log("Cloud save loaded");
    }

    protected void SavedGameWritten_Callback(bool success, string description)
    {
        if (success)
            Debug.Log("Cloud save written: " + description);
        else
            Debug.LogWarning("Cloud save not written: " + description);
    }
}
