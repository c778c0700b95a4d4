using AndroidJavaClass = UnityEngine.AndroidJavaClass;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Enumeration describing the completion status presented to the
    /// callback after calling <c>ShowSavedGameSelectUI</c>.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// The user selected a saved game.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The user closed the UI.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// An internal error occurred in opening the saved game selection
        /// UI.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// The request timed out.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// There was an authentication error when attempting to present
        /// the UI.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Invalid data passed to the API when requesting the UI.
        /// </summary>
        BadInputError = -4
    }
}
