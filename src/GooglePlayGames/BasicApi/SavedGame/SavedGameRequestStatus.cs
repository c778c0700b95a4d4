using AndroidJavaClass = UnityEngine.AndroidJavaClass;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status code used in saved game callbacks.  Successful requests return
    /// one of these values.  Any value less than <c>Success</c> indicates
    /// an error.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The request succeeded.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The request timed out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// There was one or more internal errors encountered when loading
        /// the saved game.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// There was an authentication error when loading the saved game.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Invalid data passed to the API.
        /// </summary>
        BadInputError = -4
    }
}
