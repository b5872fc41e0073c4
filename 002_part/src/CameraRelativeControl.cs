using UnityEngine;

/// <summary>
/// Reads the player's controls: the arrow keys move the character relative to the camera's
/// facing, A holds the attack button and S the defence button. It keeps the enemies the game
/// reports so an attack turns the player to the nearest one.
/// </summary>
public class CameraRelativeControl : MonoBehaviour
{
	public Button btnAttack;
	public Button btnDefence;
	public float speed = 6f;
	public float attackTurnRadius = 6f;
	public bool isMoving;
	public bool isAttacking;

	CharacterController character;
	GameObject[] enemies = new GameObject[0];
	GameObject boss;

	void Awake()
	{
		character = GetComponent<CharacterController>();
	}

	void Update()
	{
		bool attack = Input.GetKey(KeyCode.A);
		if (attack && !btnAttack.isClicked) {
			FaceNearestEnemy();
		}
		btnAttack.isClicked = attack;
		btnDefence.isClicked = Input.GetKey(KeyCode.S);

		Vector3 input = Vector3.zero;
		if (Input.GetKey(KeyCode.UpArrow)) input.z += 1;
		if (Input.GetKey(KeyCode.DownArrow)) input.z -= 1;
		if (Input.GetKey(KeyCode.RightArrow)) input.x += 1;
		if (Input.GetKey(KeyCode.LeftArrow)) input.x -= 1;
		isMoving = input != Vector3.zero && !isAttacking;
		if (isMoving) {
			Vector3 direction = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0) * input.normalized;
			transform.rotation = Quaternion.LookRotation(direction);
			character.SimpleMove(direction * speed);
		}
	}

	void FaceNearestEnemy()
	{
		Transform nearest = null;
		float best = attackTurnRadius;
		foreach (GameObject enemy in enemies) {
			if (enemy != null && enemy.activeSelf) {
				Consider(enemy.transform, ref nearest, ref best);
			}
		}
		if (boss != null && boss.activeSelf) {
			Consider(boss.transform, ref nearest, ref best);
		}
		if (nearest != null) {
			Vector3 look = nearest.position - transform.position;
			look.y = 0;
			transform.rotation = Quaternion.LookRotation(look);
		}
	}

	void Consider(Transform enemy, ref Transform nearest, ref float best)
	{
		float distance = (enemy.position - transform.position).magnitude;
		if (distance < best) {
			best = distance;
			nearest = enemy;
		}
	}

	void EnemiesReceiver(GameObject[] activeEnemies)
	{
		enemies = activeEnemies;
	}

	void BossReceiver(GameObject newBoss)
	{
		boss = newBoss;
	}

	void BossRemover()
	{
		boss = null;
	}

	/// <summary>
	/// A landed hit shakes the camera.
	/// </summary>
	void EnemyHasBeenHit()
	{
		if (Globals.m_instance != null) {
			Globals.m_instance.StartCoroutine(Globals.m_instance.ShakeCamera(0.1f));
		}
	}
}
