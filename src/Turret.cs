using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour {

	[SerializeField]
	private ParticleSystem shootEffect;
	[SerializeField]
	private Transform shootingPos;

	[SerializeField]
	private Transform target;
	[SerializeField]
	private CharacterParams targetParams;
	[SerializeField]
	private float shootSpeed = 1;
	private float timerToShoot;
	[SerializeField]
	private float bulletSpeed = 1;

	public void FixedUpdate () {
		if (target != null) {
			Vector3 dif = target.position - transform.position;
			dif.Normalize (); //Выровнять 
			float rotation_z = Mathf.Atan2 (dif.y, dif.x) * Mathf.Rad2Deg;

			transform.rotation = Quaternion.Euler (0f, 0f, rotation_z - 90);
			transform.rotation *= Quaternion.Euler (0, 0, 180);

			timerToShoot += Time.fixedUnscaledDeltaTime;
			if (timerToShoot >= shootSpeed) {
				timerToShoot = 0;
				Shoot ();
			}

			if (targetParams.health <= 0) {
				FindTarget ();
			}
		} else {
			FindTarget ();
		}
	}

	/// <summary>
	/// Выстрелить из пушки
	/// </summary>
	public void Shoot () {
		if (GameController.instance.currentState != GameController.GameState.InGame)
			return;

		if (shootEffect != null) {
			shootEffect.Play ();
		}
		GameObject bullet = PoolManager.SpawnObject ((GameObject)Resources.Load ("Weapons/Bullet"));
		bullet.transform.position = shootingPos.position;

		Rigidbody2D rig = bullet.GetComponent<Rigidbody2D> ();
		Physics2D.IgnoreCollision (rig.GetComponent<Collider2D> (), GetComponent<Collider2D> ());

		Vector3 dif = transform.localScale.x > 0 ? -shootingPos.up : shootingPos.up;
		rig.AddForce (dif * bulletSpeed);
		float rotation_z = Mathf.Atan2 (dif.y, dif.x) * Mathf.Rad2Deg;

		rig.transform.rotation = Quaternion.AngleAxis (rotation_z, Vector3.forward);
	}

	/// <summary>
	/// Поиск целей
	/// </summary>
	public void FindTarget () {
		List<GameObject> targetsPlayers = new List<GameObject> ();
		targetsPlayers.AddRange (GameObject.FindGameObjectsWithTag ("Player"));

		Transform currTarget = null;
		float minLength = 100000000;
		foreach (var player in targetsPlayers) {
			Rigidbody2D head = player.GetComponent<CharacterParts> ().head;
			CharacterParams playerParams = player.GetComponent<CharacterParams> ();
			if (playerParams.health <= 0)
				continue;
			float newLength = Vector3.Distance (transform.position, head.transform.position);
			if (newLength < minLength) {
				minLength = newLength;
				currTarget = head.transform;
			}
		}
		target = currTarget;
		if (target != null) {
			targetParams = target.transform.root.GetComponent<CharacterParams> ();
		}
	}
}
