// Stand-in for the engine's Resources: the assets are not in the repository, so a load gives a blank asset of that name.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T { name = path.Substring(path.LastIndexOf('/') + 1) };
        }
    }
}
