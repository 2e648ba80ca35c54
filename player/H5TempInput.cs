// TEMP (h5): receiver until the input manager lands; to be removed.
using UnityEngine;
public class H5TempInput : MonoBehaviour { void PuaseInput(bool b) {} void OnUnselect() {} }
