/*
 * Gives each type T one shared component. Instance returns the stored one, or adds a new T to a
 * single manager object that is created on first use and kept across scene loads.
 */
using UnityEngine;
using System;
using System.Collections;

public class Singleton<T> : MonoBehaviour where T : class {

	protected static T _instance;

	public Singleton() {                    // constructor


		// Every new component of this type replaces the stored reference, so the most recently
		// constructed one is what Instance returns.
		_instance = this as T;
	}

	static Singleton() {

	}


	public static T Instance
	{
		get
		{
			if(_instance == null){
			
				_instance = SingletonManager.gameObject.AddComponent(typeof (T)) as T;
			}
			return _instance;
		}
	}

	public static void Instantiate()
	{
		_instance = Singleton<T>.Instance;
	}

	public void ExecuteAfterCoroutine(IEnumerator coroutine, Action action)
	{
		StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
	}

	public IEnumerator ExecuteAfterCoroutineActual(IEnumerator coroutine, Action action)
	{
		// Waits for the inner coroutine to finish before running the callback.
		yield return StartCoroutine(coroutine);

		action();
	}
}



public class SingletonManager {

	static GameObject _gameObject = null;

	public static GameObject gameObject {

		get {
			if (_gameObject == null) {
				_gameObject = new GameObject("-SingletonManager");

				GameObject.DontDestroyOnLoad (_gameObject);
			}

			return _gameObject;
		}

	}

}
