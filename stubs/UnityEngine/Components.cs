// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of an object and its place in the tree. The world position is the
    /// parent's world position plus the local position times the parent's world scale (rotation does
    /// not move children).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NotCopied] internal Transform parentTransform;
        [NotCopied] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        protected internal Transform()
        {
        }

        public Transform parent => parentTransform;

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            gameObject.Check();
            Engine.SetParent(this, parent, worldPositionStays);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>The child of that name ("A/B" descends), inactive ones included; null if none.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                if (part == "..")
                {
                    current = current.parentTransform;
                }
                else
                {
                    current = current.children.FirstOrDefault(c => c.go.nameValue == part);
                }
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public Transform FindChild(string n) => Find(n);

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform != null)
            {
                List<Transform> siblings = parentTransform.children;
                siblings.Remove(this);
                siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
            }
            else if (Engine.Roots.Remove(go))
            {
                Engine.Roots.Insert(Math.Clamp(index, 0, Engine.Roots.Count), go);
            }
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPositionValue;
                }
                return parentTransform.position + Vector3.Scale(localPositionValue, parentTransform.lossyScale);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPositionValue = value;
                    return;
                }
                Vector3 origin = parentTransform.position;
                Vector3 scale = parentTransform.lossyScale;
                localPositionValue = new Vector3(Engine.Divide(value.x - origin.x, scale.x), Engine.Divide(value.y - origin.y, scale.y), Engine.Divide(value.z - origin.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        /// <summary>The children, by index as Unity does (live, not a copy).</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }
    }

    /// <summary>
    /// Every transform is one. Anchors and pivot sit at the centre, so the anchored position is the
    /// local position's x and y.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionValue.x, localPositionValue.y);
            set => localPositionValue = new Vector3(value.x, value.y, localPositionValue.z);
        }

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set => sizeDeltaValue = value;
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue);
            set
            {
                Vector2 max = offsetMax;
                sizeDeltaValue = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDeltaValue, pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue);
            set
            {
                Vector2 min = offsetMin;
                sizeDeltaValue = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDeltaValue, pivotValue);
            }
        }
    }

    /// <summary>
    /// An orthographic camera: it shows 2 x orthographicSize world units in height around its
    /// position, over the part of the screen its normalized rect covers.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Components)
                {
                    if (c is Camera camera && !camera.destroyed && camera.enabled && camera.go.live && camera.go.tagValue == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always computed from the screen size, even when targetTexture is set; Unity uses the
        /// texture's size then.
        /// </summary>
        public float aspect => (rect.width * Screen.width) / (rect.height * Screen.height);

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - rect.x * Screen.width) / (rect.width * Screen.width), (position.y - rect.y * Screen.height) / (rect.height * Screen.height), position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(rect.x * Screen.width + position.x * rect.width * Screen.width, rect.y * Screen.height + position.y * rect.height * Screen.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            // Always uses orthographic math and ignores the camera's rotation, even when
            // orthographic is false; Unity projects with perspective in that case and takes the
            // camera's rotation into account.
            return new Vector3(camera.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, camera.y + (position.y - 0.5f) * 2f * orthographicSize, camera.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            // The same orthographic, rotation-free mapping as ViewportToWorldPoint, so a
            // perspective or rotated camera maps differently here than in Unity.
            return new Vector3((position.x - camera.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - camera.y) / (2f * orthographicSize) + 0.5f, position.z - camera.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
    }

    /// <summary>A 2D collider; the engine tests points against it (see Physics2D).</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 p = transform.position;
                return new Vector2(p.x + offset.x * scale.x, p.y + offset.y * scale.y);
            }
        }

        /// <summary>
        /// A collider type that does not override this is never hit by point queries here, whereas
        /// in Unity every 2D collider shape can be hit.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = WorldCenter;
            // The box is never rotated, so it stays axis-aligned whatever the transform's
            // rotation; Unity rotates a BoxCollider2D with its object.
            float halfWidth = Math.Abs(size.x * scale.x) / 2f;
            float halfHeight = Math.Abs(size.y * scale.y) / 2f;
            return Math.Abs(point.x - center.x) <= halfWidth && Math.Abs(point.y - center.y) <= halfHeight;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>
    /// Point queries against the enabled 2D colliders of active objects. The direction is not used:
    /// a "ray" hits what holds its starting point, front (lowest z) first.
    /// </summary>
    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            List<(Collider2D collider, float z, int order)> found = new List<(Collider2D, float, int)>();
            int order = 0;
            foreach (Component c in Engine.Components.ToArray())
            {
                if (c is Collider2D collider && !collider.destroyed && collider.enabled && collider.go.live && collider.OverlapPoint(origin))
                {
                    found.Add((collider, collider.transform.position.z, order++));
                }
            }
            return found.OrderBy(f => f.z).ThenBy(f => f.order)
                .Select(f => new RaycastHit2D { collider = f.collider })
                .ToArray();
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
    }

    /// <summary>
    /// Keeps the state last played (there are no clips); it starts in "Empty".
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [NotCopied] string state = "Empty";

        /// <summary>The state last played, for the host's printout.</summary>
        public string CurrentState => state;

        /// <summary>
        /// The layer and normalizedTime arguments are ignored, and the state changes at once; Unity
        /// starts the state at that time on that layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
        }

        /// <summary>
        /// layerIndex is ignored: every layer reports the one state last played.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = state };
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Clips are silent and never end by themselves: a source plays from Play until Stop.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NotCopied] internal bool playing;
        [NotCopied] internal float startTime;

        /// <summary>Playing from Play until Stop or, unless it loops, until the clip's length has passed.</summary>
        public bool isPlaying => playing && isActiveAndEnabled && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = clip != null && isActiveAndEnabled;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing in this stub; Unity starts the system emitting particles.
        /// </summary>
        public void Play()
        {
        }
    }
}
