// Part of the replacements of the outside loaders (AdsLoader, SheetReader): when their load completes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>A load that completes once, on the first frame after it is first asked for, so after
/// every object of the scene has woken. A listener added later is called at once; while a scene is
/// still waking, as soon as every object of it has woken.</summary>
internal sealed class OnceLoad<T> where T : Delegate
{
    readonly Action load;
    readonly Action<T> call;
    readonly List<T> pending = new List<T>();
    bool loaded, waitingForScene;
    Runner runner;

    internal OnceLoad(Action load, Action<T> call)
    {
        this.load = load;
        this.call = call;
    }

    internal void Add(T listener)
    {
        if (loaded && SceneManager.GetActiveScene().isLoaded)
        {
            call(listener);
            return;
        }
        pending.Add(listener);
        if (!loaded && !runner)
        {
            runner = new GameObject("Loader").AddComponent<Runner>();
            runner.done = Complete;
        }
        else if (loaded && !waitingForScene)
        {
            waitingForScene = true;
            SceneManager.sceneLoaded += SceneWoken;
        }
    }

    internal void Remove(T listener) { pending.Remove(listener); }

    void SceneWoken(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= SceneWoken;
        waitingForScene = false;
        Complete();
    }

    void Complete()
    {
        if (!loaded)
        {
            loaded = true;
            load();
        }
        var now = pending.ToList();
        pending.Clear();
        foreach (var l in now) call(l);
    }

    class Runner : MonoBehaviour
    {
        public Action done;
        void Update()
        {
            Destroy(gameObject);
            done();
        }
    }
}
