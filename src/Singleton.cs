/*
 * Provides a lazily created, process-wide instance of a component type T, kept on one hidden
 * GameObject that survives scene loads. The first access to Instance adds T to that object, unless
 * a component constructor has already registered itself. ExecuteAfterCoroutine chains a callback
 * to run after a coroutine finishes.
 */
using System.Collections;
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : class
{
    /// <summary>
    /// Shared by every Singleton&lt;T&gt; with the same T; it is set by the constructor or by the
    /// lazy getter.
    /// </summary>
    protected static T _instance;

    /// <summary>
    /// A singleton is present once it is created inside the game. It is queried inside the code by other managers and Scripts
    /// </summary>
    public Singleton()
    {
        _instance = this as T; 
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // Adds the component to the shared manager object, so every lazily created
                // singleton lives on the same persistent GameObject.
                _instance = SingletonManager.gameObject.AddComponent(typeof(T)) as T;
            }
            return _instance;
        }
    }

    public static void Instantiate()
    {
        // Reading Instance forces creation ahead of time.
        _instance = Instance;
    }

    public void ExecuteAfterCoroutine(IEnumerator coroutine, Action action)
    {
        StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
    }

    public IEnumerator ExecuteAfterCoroutineActual(IEnumerator coroutine, Action action)
    {
        // Yielding the started coroutine waits for it to finish completely before the action runs.
        yield return StartCoroutine(coroutine);
        action();
    }
}

public class SingletonManager
{
    /// <summary>
    /// Created the first time it is needed and then reused by every singleton type.
    /// </summary>
    static GameObject _gameObject = null;

    public static GameObject gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = new GameObject("-SingletonManager");
                // Keeps the host object, along with all singletons added to it, alive when scenes
                // change.
                GameObject.DontDestroyOnLoad(_gameObject);
            }
            return _gameObject;
        }
    }
}
