// Stand-in for DOTween's sprite module, DG.Tweening.DOTweenModuleSprite (DOTween is not served by any
// registry here): colour and alpha tweens of a SpriteRenderer, whose target is the renderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color,
                p => target.color = new Color(start.r + (endValue.r - start.r) * p, start.g + (endValue.g - start.g) * p,
                    start.b + (endValue.b - start.b) * p, start.a + (endValue.a - start.a) * p));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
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
