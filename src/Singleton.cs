using UnityEngine;

/// <summary>
/// The one T, made on first use (or again once destroyed) and kept across scene loads.
/// </summary>
public class Singleton<T> where T : MonoBehaviour {

	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(obj);
				instance = obj.AddComponent<T>();
			}
			return instance;
		}
	}
}
