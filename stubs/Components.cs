// A stand-in for the Unity engine, not Unity: the camera, renderers, sound, UI and text components,
// which keep their values and draw or play nothing.
using System;

namespace UnityEngine {

    /// <summary>An orthographic camera centred on its position.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5, nearClipPlane = 0.3f;
        public int pixelWidth = 1280, pixelHeight = 720;

        public static Camera main => Object.FindObjectOfType<Camera> ();

        public Vector3 ViewportToWorldPoint (Vector3 point) {
            var height = orthographicSize * 2;
            var width = height * pixelWidth / pixelHeight;
            var center = transform.position;
            return new Vector3 (center.x + (point.x - 0.5f) * width, center.y + (point.y - 0.5f) * height, center.z + point.z);
        }

        public Vector3 ScreenToWorldPoint (Vector3 point) =>
            ViewportToWorldPoint (new Vector3 (point.x / pixelWidth, point.y / pixelHeight, point.z));
    }

    /// <summary>A blank placeholder of a size.</summary>
    public class Sprite : Object {
        internal readonly Vector2 size;
        public Sprite (Vector2 size) { this.size = size; }
    }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
        public Sprite sprite;

        public Bounds bounds {
            get {
                var size = sprite ? sprite.size : Vector2.zero;
                var scale = transform.localScale;
                return new Bounds (new Vector3 (size.x * Math.Abs (scale.x), size.y * Math.Abs (scale.y), 0));
            }
        }
    }

    public class Animator : Behaviour {
        /// <summary>
        /// The value is dropped in this stub, unlike Unity's Animator, which stores the parameter
        /// for its state machine.
        /// </summary>
        public void SetInteger (string name, int value) { }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called in this stub, whereas Unity's turns false when
        /// the clip ends.
        /// </summary>
        public void Play () => isPlaying = true;
    }
}

namespace UnityEngine.UI {

    public class Image : Behaviour {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace TMPro {

    public class TextMeshProUGUI : UnityEngine.Behaviour {
        public string text = "";
    }
}

namespace UnityEngine.Events {

    public delegate void UnityAction ();
    public delegate void UnityAction<T0> (T0 arg0);
}
