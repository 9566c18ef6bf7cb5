// Stand-in for DOTween's delegates and LoopType: getters/setters a tween reads and writes its value
// through, the plain callback, and how loops repeat.
namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start.</summary>
        Restart,
        /// <summary>Every other loop plays backwards.</summary>
        Yoyo,
        /// <summary>Each loop adds the change again, going on from where the last loop ended.</summary>
        Incremental
    }
}
