// Stand-in for namespaces that src only names in `using` lines (DOTween's DG.Tweening, com.ootii.Messages, Multiplayer): one placeholder type each, so that the namespace exists.
namespace DG.Tweening { internal static class Placeholder { } }
namespace com.ootii.Messages { internal static class Placeholder { } }
namespace Multiplayer { internal static class Placeholder { } }
