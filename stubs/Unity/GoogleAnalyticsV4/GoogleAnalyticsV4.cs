// Stand-in for the Google Analytics v4 plug-in: a component the scene may hold; the scripts call none of it.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour { }
