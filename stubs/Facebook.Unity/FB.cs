// Stand-in for the Facebook.Unity namespace (Facebook SDK plug-in): the menu imports it and calls
// nothing from it.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
