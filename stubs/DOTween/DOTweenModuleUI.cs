// Stand-in for DOTween's UI module, DG.Tweening.DOTweenModuleUI (DOTween is not served by any registry
// here): alpha tweens of a CanvasGroup and of the Image and Text graphics, whose target is that component.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.alpha,
                p => target.alpha = start + (endValue - start) * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return FadeGraphic(target, endValue, duration);
        }

        private static Tweener FadeGraphic(Graphic target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.color.a, p =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * p;
                target.color = color;
            });
        }
    }
}
