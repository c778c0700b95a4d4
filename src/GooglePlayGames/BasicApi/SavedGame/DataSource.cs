namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Indicates from whence data will be loaded.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read the cached data if it can be opened, otherwise go to the
        /// server.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read data from the network only.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
