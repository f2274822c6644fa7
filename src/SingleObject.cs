/*
 * Base of the game's manager singletons (SchudleManger, UIManager, SoundManager, ...). The static
 * instance builds a GameObject named after T carrying a T on first use. Unity's null check also
 * treats a destroyed object as null, so a new one is built when the old one is gone. The object is
 * named after T so that native callbacks sent to that name (the purchase manager's) find it.
 */
using UnityEngine;

public class SingleObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                s_Instance = obj.AddComponent<T>();
            }
            return s_Instance;
        }
    }
}
