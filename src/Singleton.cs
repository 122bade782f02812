/*
 * Gives each subclass one static instance that is reachable through Get(); derived classes call
 * RegisterSingletonInstance from Awake or OnEnable.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : class
{
    /// <summary>
    /// Static per closed generic type, so each T has its own slot.
    /// </summary>
    private static T s_instance;

    public static T Get()
    {
        return s_instance;
    }

    protected void RegisterSingletonInstance(T instance)
    {
        // The first registration wins; later different instances are not stored, but every object
        // of this type is logged to help find duplicates.
        if(s_instance == null)
        {
            s_instance = instance;
        }
        else if(s_instance != instance)
        {
            Debug.LogError("Trying to register multiple singleton instances of type: " +
                typeof(T) + " Object = " + this.name);

            Singleton<T>[] instances = FindObjectsOfType<Singleton<T>>();
            foreach (var item in instances)
            {
                Debug.LogError("Instance : Object = " + item.name);

            }
        }
    }
}
