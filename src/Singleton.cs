/*
 * Lazily finds the scene's existing T component, or creates one on a new GameObject and logs an
 * error; the cached instance is cleared on application quit.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Singleton<T> : MonoBehaviour where T :MonoBehaviour
{
	private static T _instance;
	
	public static T Instance
	{
    	get
    	{
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				
				if(_instance == null)                    
				{
					_instance = new GameObject().AddComponent<T>();
                    Debug.LogError("No instance of" + typeof(T).ToString());           
				}
			}
			return _instance;
		}
	}

    public void OnApplicationQuit()
    {
        _instance = null;
    }

}
