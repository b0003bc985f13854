// Stand-in for UnityEngine.SceneManagement: scenes load through the builders the host registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
