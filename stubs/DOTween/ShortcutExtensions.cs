// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (DOTween is not served by any registry here): the
// Transform tweens and the Component controls the project uses. A shortcut's target is the object it is
// called on, which DOKill/DOPause/DOPlay and DOTween.Kill match.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a Tweener from two closures over shared locals. One reads the start
    /// value when the tween first plays, and the other sets the value for an eased progress p.
    /// DOKill, DOPause and DOPlay search TweenManager.Running and match the target by reference, so
    /// tweens nested in a sequence are never reached by them.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.position,
                p => target.position = Snap(start + (endValue - start) * p, snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.position.y, p =>
            {
                Vector3 position = target.position;
                position.y = start + (endValue - start) * p;
                target.position = Snap(position, snapping);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localPosition,
                p => target.localPosition = Snap(start + (endValue - start) * p, snapping));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = target.localScale,
                p => target.localScale = start + (endValue - start) * p);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.localScale.x, p =>
            {
                Vector3 scale = target.localScale;
                scale.x = start + (endValue - start) * p;
                target.localScale = scale;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = target.localScale.y, p =>
            {
                Vector3 scale = target.localScale;
                scale.y = start + (endValue - start) * p;
                target.localScale = scale;
            });
        }

        // Fast: the shortest way to the end angles; FastBeyond360: the whole difference of the angles;
        // WorldAxisAdd: endValue is added to the start rotation about the world axes
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion startRotation = Quaternion.identity;
            Vector3 startAngles = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                startRotation = target.rotation;
                startAngles = startRotation.eulerAngles;
                if (mode == RotateMode.WorldAxisAdd)
                {
                    change = endValue;
                }
                else if (mode == RotateMode.FastBeyond360)
                {
                    change = endValue - startAngles;
                }
                else
                {
                    change = new Vector3(DeltaAngle(startAngles.x, endValue.x), DeltaAngle(startAngles.y, endValue.y),
                        DeltaAngle(startAngles.z, endValue.z));
                }
            }, p =>
            {
                if (mode == RotateMode.WorldAxisAdd)
                {
                    target.rotation = Quaternion.Euler(change * p) * startRotation;
                }
                else
                {
                    target.rotation = Quaternion.Euler(startAngles + change * p);
                }
            });
        }

        // Turns by byValue about the world axes, adding each step to whatever the rotation is then
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 applied = Vector3.zero;
            return new Tweener(target, duration, () => applied = Vector3.zero, p =>
            {
                Vector3 angles = byValue * p;
                Quaternion step = Quaternion.Euler(angles) * Quaternion.Inverse(Quaternion.Euler(applied));
                applied = angles;
                target.rotation = step * target.rotation;
            });
        }

        // Moves the world position from where it is through the points, at an even speed along the way;
        // CatmullRom curves through them, sampled `resolution` times between two points
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are ignored here. In DOTween, pathMode only sets the
            // orientation used with a look-at setting, and gizmoColor only colours the editor
            // gizmo, so positions do not depend on either.
            List<Vector3> points = new List<Vector3>();
            List<float> lengths = new List<float>();
            return new Tweener(target, duration, () =>
            {
                List<Vector3> waypoints = new List<Vector3>();
                waypoints.Add(target.position);
                waypoints.AddRange(path);
                points.Clear();
                points.Add(waypoints[0]);
                for (int i = 0; i < waypoints.Count - 1; i++)
                {
                    if (pathType == PathType.CatmullRom)
                    {
                        Vector3 p0 = waypoints[i > 0 ? i - 1 : i];
                        Vector3 p3 = waypoints[i + 2 < waypoints.Count ? i + 2 : i + 1];
                        int steps = Mathf.Max(resolution, 1);
                        for (int s = 1; s <= steps; s++)
                        {
                            // Unlike DOTween, which places the target on the spline itself, this
                            // stub later moves in straight lines between these samples. With a low
                            // resolution the path shows corners, and the even speed is measured
                            // along those chords.
                            points.Add(CatmullRom(p0, waypoints[i], waypoints[i + 1], p3, s / (float)steps));
                        }
                    }
                    else
                    {
                        points.Add(waypoints[i + 1]);
                    }
                }
                lengths.Clear();
                lengths.Add(0);
                for (int i = 1; i < points.Count; i++)
                {
                    lengths.Add(lengths[i - 1] + (points[i] - points[i - 1]).magnitude);
                }
            }, p =>
            {
                float distance = Mathf.Clamp01(p) * lengths[lengths.Count - 1];
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < distance)
                {
                    i++;
                }
                if (points.Count == 1)
                {
                    target.position = points[0];
                    return;
                }
                float part = lengths[i] - lengths[i - 1];
                float t = part > 0 ? (distance - lengths[i - 1]) / part : 1;
                target.position = points[i - 1] + (points[i] - points[i - 1]) * t;
            });
        }

        // Shakes the local position through random offsets (vibrato a second, each turned about randomness
        // degrees from the way back), shrinking with fadeOut, and ends where it started
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            List<Vector3> offsets = new List<Vector3>();
            Tweener tweener = new Tweener(target, duration, () =>
            {
                start = target.localPosition;
                offsets.Clear();
                offsets.Add(Vector3.zero);
                int count = Mathf.Max((int)(vibrato * duration), 2);
                float angle = Random.Range(0f, 360f);
                for (int i = 0; i < count - 1; i++)
                {
                    if (i > 0)
                    {
                        angle = angle - 180 + Random.Range(-randomness, randomness);
                    }
                    float size = fadeOut ? 1 - i / (float)(count - 1) : 1;
                    float radians = angle * Mathf.Deg2Rad;
                    offsets.Add(new Vector3(Mathf.Cos(radians) * strength.x, Mathf.Sin(radians) * strength.y,
                        Random.Range(-1f, 1f) * strength.z) * size);
                }
                offsets.Add(Vector3.zero);
            }, p =>
            {
                float at = Mathf.Clamp01(p) * (offsets.Count - 1);
                int i = Mathf.Min((int)at, offsets.Count - 2);
                Vector3 offset = offsets[i] + (offsets[i + 1] - offsets[i]) * (at - i);
                target.localPosition = Snap(start + offset, snapping);
            });
            return tweener.SetEase(Ease.Linear);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPause(this Component target)
        {
            int count = 0;
            foreach (Tween tween in TweenManager.Running())
            {
                if (ReferenceEquals(tween.target, target) && tween.isPlaying)
                {
                    tween.isPlaying = false;
                    count++;
                }
            }
            return count;
        }

        public static int DOPlay(this Component target)
        {
            int count = 0;
            foreach (Tween tween in TweenManager.Running())
            {
                if (ReferenceEquals(tween.target, target) && !tween.isPlaying && !tween.isComplete)
                {
                    tween.isPlaying = true;
                    count++;
                }
            }
            return count;
        }

        private static Vector3 Snap(Vector3 value, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = (to - from) % 360;
            if (delta > 180)
            {
                delta -= 360;
            }
            else if (delta < -180)
            {
                delta += 360;
            }
            return delta;
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return (p1 * 2 + (p2 - p0) * t + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * t2 + (p1 * 3 - p0 - p2 * 3 + p3) * t3) * 0.5f;
        }
    }
}
