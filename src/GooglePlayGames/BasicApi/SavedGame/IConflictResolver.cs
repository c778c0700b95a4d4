namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Interface used to choose between the conflicting unmerged
    /// versions of a saved game.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses the specified version as the result of conflict
        /// resolution.  This tells the data backend which is the latest and
        /// greatest version.
        /// </summary>
        /// <param name="chosenMetadata">The chosen version to resolve to.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
