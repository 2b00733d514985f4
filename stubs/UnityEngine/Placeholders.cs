// Stand-in for the Unity engine: src/ imports these namespaces but calls nothing in them, so one
// empty placeholder type each lets the imports resolve.
namespace UnityEngine.SceneManagement
{
    public class SceneManager { }
}

namespace UnityEngine.Advertisements
{
    public class Advertisement { }
}
