/*
 * Stores and restores game saves through the Google Play Games saved-game client, as a subclass of
 * AbstractCloudsaveSystem. Saving opens a file named after the slot, then commits the bytes from
 * getSaveFileContent with the slot's description and the played time. Loading opens a file by name
 * and hands its bytes to SavedGameLoaded_Callback. Every client call is asynchronous, so each step
 * runs inside the callback of the one before, and a failure ends the chain with a warning.
 * MigrateOldCloudSaves copies a save under the old single filename into slot_1.
 */
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPG_CloudSaveSystem : AbstractCloudsaveSystem
{
	const string OLDsaveName = "game_save_name";

	/// <summary>
	/// Resolved on every access by casting Social.Active, so the Play Games platform must be the
	/// active social platform before any method here runs; otherwise the cast throws.
	/// </summary>
	private ISavedGameClient SavegameClient
	{
		get { return ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame; }
	}

	public override void MigrateOldCloudSaves()
	{ 
		// Fetches the metadata of all saves and renames only the first whose filename equals
		// OLDsaveName; if none matches, nothing happens.
		SavegameClient.FetchAllSavedGames(DataSource.ReadCacheOrNetwork,
			(SavedGameRequestStatus status,List<ISavedGameMetadata> data) => {
            if (status == SavedGameRequestStatus.Success)
			{
				foreach(var save in data)
				{
					if(save.Filename.Equals( OLDsaveName))
					{
						RenameCloudSave( OLDsaveName, "slot_1", getDescriptionFromSlot(SavegameSlot.SLOT_1));
						break;
					}
				}
			} else {
				// handle error
				Debug.LogWarning("Error fetching saves: " + status);
			}
		});
	}

	void RenameCloudSave(string oldName, string newName, string newDescription)
	{
		// Four chained steps: open the old file, read its bytes, open or create the new file, then
		// commit the bytes to it. The old file is deleted only after the commit succeeds, so a
		// failure at any step leaves the old save in place.
		SavegameClient.OpenWithAutomaticConflictResolution(oldName, DataSource.ReadCacheOrNetwork,
                                                  ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata data) => {
			if (status == SavedGameRequestStatus.Success)
			{
				// handle reading or writing of saved game.
				SavegameClient.ReadBinaryData(data, 
					(SavedGameRequestStatus status2, byte[] content) =>
					{ 
						if (status2 != SavedGameRequestStatus.Success) 
						{ 
								// handle error
								Debug.LogWarning("Error reading save: " + status2);
						} 
						else 
						{ 
							// handle processing the byte array data
							SavegameClient.OpenWithAutomaticConflictResolution(newName, DataSource.ReadCacheOrNetwork,
							    ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status3, ISavedGameMetadata newData) => {
								if (status3 == SavedGameRequestStatus.Success)
								{ 
									SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
										.WithUpdatedDescription(newDescription)
										.WithUpdatedPlayedTime(data.TotalTimePlayed)
										.Build();
									SavegameClient.CommitUpdate(newData, updatedMetadata, content, 
										(SavedGameRequestStatus status4, ISavedGameMetadata game) => 
										{
											if(status4 == SavedGameRequestStatus.Success)
											{
												SavegameClient.Delete(data);
											}
										}); 
								}
								else 
								{ 
									// handle error
									Debug.LogWarning("Error opening game: " + status3);
								} 
							}
							); 
					} 
				});
         	} 
			else 
			{ 
				// handle error
				Debug.LogWarning("Error opening game: " + status);
			} 

					});
	}

	protected override void LoadFromCloud_Internal(string saveName) {
		// If opening fails, only a warning is logged and SavedGameLoaded_Callback is not reached.
		// A read result, successful or not, always goes to SavedGameLoaded.
		SavegameClient.OpenWithAutomaticConflictResolution(saveName, DataSource.ReadCacheOrNetwork,
		                                                   ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata data) => {
			if (status == SavedGameRequestStatus.Success)
			{
				// handle reading or writing of saved game.

				SavegameClient.ReadBinaryData(data, (SavedGameRequestStatus status2, byte[] content) =>
				                               {
					// handle processing the byte array data
						SavedGameLoaded(status2, content);
				}); 
		} 
			else 
			{ 
				// handle error
				Debug.LogWarning("Error opening game: " + status);
			} 
	});
	}

	protected override void SaveToCloud_Internal(SavegameSlot slotNumber) {

		// The file is named from the slot's integer value, so a slot whose value is 2 opens or
		// creates "slot_2". The description is fetched now and passed along to
		// SavedGameOpenedToWrite.
		var description= getDescriptionFromSlot(slotNumber);
	
		((GooglePlayGames.PlayGamesPlatform) Social.Active).SavedGame.OpenWithAutomaticConflictResolution(string.Format("slot_{0}", (int)slotNumber), DataSource.ReadCacheOrNetwork,
		                                           ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata game) =>
		{
			SavedGameOpenedToWrite(status, game, description);
		});
	}

	void SavedGameOpenedToWrite(SavedGameRequestStatus status, ISavedGameMetadata game, string description) {

        if (status != SavedGameRequestStatus.Success) {
            Debug.LogWarning("Error opening game: " + status);
            return;
        }

        // Runs before getSaveFileContent, so whatever it writes to disk is in place when the save
        // content is gathered.
        PFSaveData.instance.writeDataToDisk();


        // handle reading or writing of saved game.
        var savedData = getSaveFileContent();

        // handle processing the byte array data
        TimeSpan playedTime= TimeSpan.FromSeconds(PFGameHandler.instance.statistikObject.totalTimePlayed);

        // totalTimePlayed is read as seconds, so 5400 is stored as 1 h 30 min of played time in
        // the metadata.
        SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedDescription(description)
            .WithUpdatedPlayedTime(playedTime)
            .Build();

        SavegameClient.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
    }

    // Callbacks
    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data) {
        if (status != SavedGameRequestStatus.Success) {
            Debug.LogWarning("Error reading game: " + status);
        }
        // The callback runs even on failure, with the success flag false and whatever byte array
        // the client returned.
        SavedGameLoaded_Callback(status == SavedGameRequestStatus.Success, data);
    }

    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status != SavedGameRequestStatus.Success) {
            Debug.LogWarning("Error saving game: " + status);
        }

        // The base callback gets the description from the metadata the client returned, whether
        // the commit succeeded or failed.
        SavedGameWritten_Callback(status == SavedGameRequestStatus.Success, game.Description);
    }


    // Other
    public override void showLoadUI() {

        if (SavegameClient == null) {
            Debug.LogError("Save Game client is null...");
            return;
        }
        // The picker lists at most four saves and allows neither creating nor deleting. Its title
        // uses the signed-in player's user name.
        uint maxNumToDisplay = 4;
        bool allowCreateNew = false;
        bool allowDelete = false;

        SavegameClient.ShowSelectSavedGameUI(Social.localUser.userName+"'s saves",
                                           maxNumToDisplay,
                                           allowCreateNew,
                                           allowDelete,
                                           OnSaveGameSelected);
    }

    void OnSaveGameSelected(SelectUIStatus status, ISavedGameMetadata data) {
        Debug.Log("Status: " + status);
        Debug.Log("Game: " + data);

        // Any other status, such as the player closing the picker, returns here without loading.
        if (status != SelectUIStatus.SavedGameSelected) {
            return;
        }

        LoadFromCloud(data.Filename);
    }
}
