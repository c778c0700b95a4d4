namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Conflict resolution strategy used to automatically resolve conflict
    /// when loading the selected game.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Use the version with the longest playtime.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Use the original version of the file.  Note that this discards
        /// any data that was written to the other versions.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Use the unmerged version of the file.  Note that this discards
        /// any data that was written to the original version.
        /// </summary>
        UseUnmerged = 2
    }
}
