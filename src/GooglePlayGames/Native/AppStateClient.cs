using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    /// <summary>Wrapper interface around com.google.android.gms.appstate.AppStateClient 
    /// See
    /// https://developers.google.com/android/reference/com/google/android/gms/appstate/AppStateClient
    /// </summary>
    internal interface AppStateClient
    {
        /// <summary>Wrapper for loadState </summary>
        void LoadState(int slot, OnStateLoadedListener listener);

        /// <summary>Wrapper for updateState </summary>
        void UpdateState(int slot, byte[] data,
            OnStateLoadedListener listener);
    }
}
