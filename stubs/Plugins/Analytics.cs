// Replacement of the analytics SDK (AnalyticsPack) and its MonoSingleton: says each event on the console.
using System;
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}

namespace AnalyticsPack
{
    public class Analytics : MonoSingleton<Analytics>
    {
        public Events events = new Events();
    }

    public class Events
    {
        public void SendEventByName(string name) { Console.WriteLine("[analytics] " + name); }
        public void SendEventByName(string name, string parameter, string value)
        {
            Console.WriteLine("[analytics] " + name + " " + parameter + " " + value);
        }
    }
}
