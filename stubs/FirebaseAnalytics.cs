// Stand-in for the Firebase Analytics SDK: the game imports the namespace and calls nothing in it.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
    }
}
