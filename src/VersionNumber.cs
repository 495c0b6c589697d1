/*
 * Writes Application.version into this object's UILabel once, at Start.
 */
using UnityEngine;

public class VersionNumber : MonoBehaviour {
	void Start () {
	    GetComponent<UILabel>().text = Application.version;
	}
}
