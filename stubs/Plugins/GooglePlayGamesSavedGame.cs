// Stand-in for the Google Play Games plug-in's saved games (GooglePlayGames.BasicApi.SavedGame). No cloud here: named
// saves with their data and metadata (description, played time) are kept in memory. Open creates a save that does not
// exist yet; read and commit need a save opened and not yet committed; names follow the service's rule (1-100 of
// a-z A-Z 0-9 - . _ ~). Host side: `offline` makes every request time out, `pick` is the save the player picks in
// the select UI (null: the player closes it), Put/Find seed and inspect saves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        TimeoutError,
        BadInputError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        TimeoutError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                this.playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    /// <summary>A snapshot of one save's metadata, open when it came from an open.</summary>
    public class SavedGameSnapshot : ISavedGameMetadata
    {
        public string Filename { get; internal set; }
        public string Description { get; internal set; }
        public TimeSpan TotalTimePlayed { get; internal set; }
        public bool IsOpen { get; internal set; }

        public override string ToString()
        {
            return Filename + " (" + Description + ", " + TotalTimePlayed + ")";
        }
    }

    public class InMemorySavedGameClient : ISavedGameClient
    {
        class Save
        {
            public string description = "";
            public TimeSpan playedTime;
            public byte[] data = new byte[0];
            public long modified;
        }

        static readonly Regex validName = new Regex("^[a-zA-Z0-9\\-._~]{1,100}$");

        readonly Dictionary<string, Save> saves = new Dictionary<string, Save>();
        long clock;

        /// <summary>Host side: no connection, every request answers TimeoutError.</summary>
        public bool offline;

        /// <summary>Host side: the save the player picks in the select UI; null closes it.</summary>
        public string pick;

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            SavedGameRequestStatus status = Check(filename != null && validName.IsMatch(filename));
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            if (!saves.ContainsKey(filename))
                saves[filename] = new Save { modified = ++clock };
            completedCallback(status, Snapshot(filename, true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(IsOpen(metadata) && saves.ContainsKey(metadata.Filename));
            completedCallback(status, status == SavedGameRequestStatus.Success ? (byte[])saves[metadata.Filename].data.Clone() : null);
        }

        /// <summary>Writes the data and metadata and closes the opened save; a failed commit answers with the metadata it was given.</summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(IsOpen(metadata) && updateForMetadata != null && updatedBinaryData != null);
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, metadata);
                return;
            }
            Save save;
            if (!saves.TryGetValue(metadata.Filename, out save))
                saves[metadata.Filename] = save = new Save();
            save.data = (byte[])updatedBinaryData.Clone();
            if (updateForMetadata.UpdatedDescription != null)
                save.description = updateForMetadata.UpdatedDescription;
            if (updateForMetadata.UpdatedPlayedTime.HasValue)
                save.playedTime = updateForMetadata.UpdatedPlayedTime.Value;
            save.modified = ++clock;
            ((SavedGameSnapshot)metadata).IsOpen = false;
            callback(status, Snapshot(metadata.Filename, false));
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (!offline && metadata != null)
                saves.Remove(metadata.Filename);
        }

        /// <summary>Every save, most recently changed first.</summary>
        public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
        {
            SavedGameRequestStatus status = Check(true);
            callback(status, status == SavedGameRequestStatus.Success ? Newest(int.MaxValue) : new List<ISavedGameMetadata>());
        }

        /// <summary>Shows the most recently changed saves (at most maxDisplayedSavedGames); the player picks `pick` if shown.</summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (offline)
            {
                callback(SelectUIStatus.TimeoutError, null);
                return;
            }
            ISavedGameMetadata picked = Newest((int)Math.Min(maxDisplayedSavedGames, (uint)int.MaxValue)).FirstOrDefault(m => m.Filename == pick);
            callback(picked != null ? SelectUIStatus.SavedGameSelected : SelectUIStatus.UserClosedUI, picked);
        }

        // Host side

        public void Put(string filename, byte[] data, string description, TimeSpan playedTime)
        {
            saves[filename] = new Save { data = (byte[])data.Clone(), description = description, playedTime = playedTime, modified = ++clock };
        }

        /// <summary>The save's metadata, or null when there is no such save.</summary>
        public ISavedGameMetadata Find(string filename)
        {
            return saves.ContainsKey(filename) ? Snapshot(filename, false) : null;
        }

        SavedGameRequestStatus Check(bool valid)
        {
            if (offline)
                return SavedGameRequestStatus.TimeoutError;
            return valid ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError;
        }

        static bool IsOpen(ISavedGameMetadata metadata)
        {
            SavedGameSnapshot snapshot = metadata as SavedGameSnapshot;
            return snapshot != null && snapshot.IsOpen;
        }

        List<ISavedGameMetadata> Newest(int count)
        {
            return saves.OrderByDescending(p => p.Value.modified).Take(count).Select(p => (ISavedGameMetadata)Snapshot(p.Key, false)).ToList();
        }

        SavedGameSnapshot Snapshot(string filename, bool open)
        {
            Save save = saves[filename];
            return new SavedGameSnapshot { Filename = filename, Description = save.description, TotalTimePlayed = save.playedTime, IsOpen = open };
        }
    }
}
