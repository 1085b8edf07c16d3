using UnityEngine;

public class RotateObject : MonoBehaviour {
	[SerializeField]
	private float speed = 5;

	// Update is called once per frame
	private void Update () {
		transform.Rotate (new Vector3 (0f, 0f, speed));
	}
}
