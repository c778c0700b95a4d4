namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Callback used to resolve conflicts when loading the selected saved
    /// game.  This callback will be passed the set of unresolved versions,
    /// of which there will always be at least 2.  If more than 2 versions
    /// are unresolved, the first two in the list will be from this player,
    /// and as such can be assumed to have reached farther than versions 2
    /// through N.  The conflict must be resolved by calling
    /// <code>ChooseMetadata</code> with the
    /// <code>ISavedGameMetadata</code> object associated with the chosen
    /// version.  To manually merge, the app should replace the data in one
    /// version to contain the merged result and resolve the conflict with
    /// that version's metadata.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData, 
        ISavedGameMetadata unmerged, byte[] unmergedData);
}
