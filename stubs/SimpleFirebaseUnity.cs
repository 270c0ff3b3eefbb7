// Stand-in for the SimpleFirebaseUnity plugin: the game imports the namespace and calls nothing in it.
namespace SimpleFirebaseUnity
{
    public class Firebase
    {
    }
}
