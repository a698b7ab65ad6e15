// Stand-in for DOTween (DG.Tweening): src only names it in a `using`, so the namespace holds nothing
// but an empty type (a namespace exists in an assembly only through a type).
namespace DG.Tweening { static class NamespaceMarker { } }
