// A stand-in for the Unity engine, not Unity: objects, components and coroutines, with only the
// members that the game's scripts, the example and the tests call. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object answers as null, as in Unity.</summary>
        public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
        public static bool operator == (Object a, Object b) => ((bool) a || (bool) b) ? ReferenceEquals (a, b) : true;
        public static bool operator != (Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals compares references only in this stub, so a destroyed object does not equal null,
        /// as it does under Unity's Equals.
        /// </summary>
        public override bool Equals (object other) => ReferenceEquals (this, other);
        public override int GetHashCode () => base.GetHashCode ();

        /// <summary>
        /// Only a GameObject can be cloned in this stub, through the cast to GameObject, while
        /// Unity also clones a component together with its object.
        /// </summary>
        public static T Instantiate<T> (T original) where T : Object =>
            Instantiate (original, (original as GameObject).transform.position, (original as GameObject).transform.rotation);
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate (original, position, rotation, null);
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T) (Object) StandIn.Clone (original as GameObject, position, rotation, parent);

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy (Object target) {
            if (target) StandIn.toDestroy.Add (target);
        }

        public static void DestroyImmediate (Object target) => StandIn.DestroyNow (target);

        /// <summary>Components of T on the active objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T> () where T : Object =>
            StandIn.objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToArray ();
        public static T FindObjectOfType<T> () where T : Object => FindObjectsOfType<T> ().FirstOrDefault ();
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component> ();
        internal bool prefab;

        public GameObject (string name) {
            this.name = name;
            transform = (Transform) Attach (new Transform ());
            StandIn.objects.Add (this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;

        internal Component Attach (Component component) {
            component.go = this;
            components.Add (component);
            return component;
        }

        public T AddComponent<T> () where T : Component, new () {
            var component = (T) Attach (new T ());
            StandIn.Activate (this);
            return component;
        }

        public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

        public void SetActive (bool value) {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) StandIn.Activate (this); else StandIn.Deactivate (this);
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T> () where T : Component => go.GetComponent<T> ();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, enableSent, started;

        public Coroutine StartCoroutine (IEnumerator routine) => StandIn.StartCoroutine (this, routine);

        public Coroutine StartCoroutine (string methodName, object value) =>
            StartCoroutine ((IEnumerator) StandIn.Method (GetType (), methodName).Invoke (this, new[] { value }));
    }

    public class Coroutine {
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    /// <summary>Positions are world positions: a parent does not move its children.</summary>
    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform> ();
        private Transform parentTransform;

        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove (this);
                parentTransform = value;
                value?.children.Add (this);
            }
        }

        public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();

        /// <summary>Moves along world axes; the game only translates objects that are not rotated.</summary>
        public void Translate (Vector3 translation) => position += translation;

        /// <summary>Turns about z, the only axis a 2D game turns about.</summary>
        public void Rotate (Vector3 eulers, Space relativeTo) => rotation = rotation * Quaternion.AngleAxis (eulers.z, Vector3.forward);
    }
}
