// Stand-in for the water asset's GerstnerDisplace component: the scripts only keep a reference to it.
using UnityEngine;

public class GerstnerDisplace : MonoBehaviour { }
