// Stand-in for the DOTween library: only its namespace is used.
namespace DG.Tweening
{
    public static class DOTween { }
}
