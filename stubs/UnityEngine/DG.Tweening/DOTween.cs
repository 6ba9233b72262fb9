// Stand-in for the DOTween plug-in's namespace (DG.Tweening). The game imports it
// (CloneCommonPanel) but calls nothing from it.
namespace DG.Tweening
{
    public enum Ease { Unset = 0, Linear = 1 }
}
