using UnityEngine;

/// <summary>
/// A component of which the scene holds one: instance finds it (or makes it when the scene has
/// none) and runs Init once, before anyone uses it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private bool _initialized;

	public static T instance {
		get {
			// Unity's null check also catches an instance destroyed by a scene reload.
			if (_instance == null) {
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				var singleton = _instance as MonoSingleton<T>;
				if (singleton != null)
					singleton.InitOnce();
			}
			return _instance;
		}
	}

	protected virtual void Awake () {
		if (_instance == null)
			_instance = this as T;
		if (_instance == this)
			InitOnce();
	}

	private void InitOnce () {
		if (_initialized)
			return;
		_initialized = true;
		Init();
	}

	public virtual void Init () {
	}
}
