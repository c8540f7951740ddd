// Stand-in for the DOTween tweening library: no tweens run; DOPitch sets the end value at once.
// Only the members the game scripts use.
namespace DG.Tweening
{
    public abstract class Tween
    {
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        /// <summary>There are never running tweens, so nothing is killed and 0 is returned.</summary>
        public static int DOKill(this UnityEngine.Component target, bool complete = false)
        {
            return 0;
        }

        public static Tweener DOPitch(this UnityEngine.AudioSource target, float endValue, float duration)
        {
            target.pitch = endValue;
            return new Tweener();
        }
    }
}
