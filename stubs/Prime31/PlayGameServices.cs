// Stand-in for Prime31's Play Game Services plugin (Google Play sign-in, achievements, leaderboards): never signed in; authenticate fails through GPGManager's event.
using System;

namespace Prime31
{
    public static class PlayGameServices
    {
        public static bool isSignedIn() => false;

        public static void authenticate()
        {
            GPGManager.raiseAuthenticationFailed("Google Play is not available");
        }

        public static void signOut() { }

        // Not signed in: Google Play takes no achievement or score.
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification = true) { }

        public static void incrementAchievement(string achievementId, int numSteps) { }

        public static void submitScore(string leaderboardId, long score) { }
    }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;

        internal static void raiseAuthenticationFailed(string error)
        {
            if (authenticationFailedEvent != null)
            {
                authenticationFailedEvent(error);
            }
        }
    }
}
