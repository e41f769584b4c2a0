// Stand-in for UnityEngine namespaces that the game names in a `using` but takes no type from
// (Networking, U2D, Animations, Rendering.PostProcessing): a namespace exists in an assembly only with a type in it.
namespace UnityEngine.Networking { static class Namespace {} }
namespace UnityEngine.U2D { static class Namespace {} }
namespace UnityEngine.Animations { static class Namespace {} }
namespace UnityEngine.Rendering.PostProcessing { static class Namespace {} }
