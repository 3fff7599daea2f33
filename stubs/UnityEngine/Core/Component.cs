// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of the object
// model, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }
        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public Component GetComponent(string type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        public void SendMessage(string methodName) => owner.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            owner.BroadcastMessage(methodName, value, options);

        // Component shortcuts of the old API.
        public Renderer renderer => owner.renderer;
        public Rigidbody rigidbody => owner.rigidbody;
        public Animation animation => owner.animation;
        public Camera camera => owner.camera;
        public Collider collider => owner.collider;
        public GUITexture guiTexture => owner.guiTexture;
        public GUIText guiText => owner.guiText;
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => isEnabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.CallForCoroutine(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public static void print(object message) => Debug.Log(message);
    }
}
