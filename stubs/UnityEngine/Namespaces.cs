// Stand-in for the Unity engine: empty UnityEngine.* namespaces that usings in src/ name, with nothing of them used.
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
