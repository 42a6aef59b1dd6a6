using UnityEngine;

public class MeshMaker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<MegaShape>().BuildMesh();
	}
}
