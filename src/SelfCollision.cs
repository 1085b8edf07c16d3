using UnityEngine;

public class SelfCollision : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		Collider2D[] myColliders = GetComponentsInChildren<Collider2D> ();
		foreach (Collider2D c1 in myColliders) {
			foreach (Collider2D c2 in myColliders) {
				Physics2D.IgnoreCollision (c1, c2);
			}
		}
	}
}
