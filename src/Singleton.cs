using UnityEngine;

// 씬에 하나만 있는 컴포넌트. 없으면 만들어서 씬 전환에도 남긴다.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T GetInstance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}
			return instance;
		}
	}
}
