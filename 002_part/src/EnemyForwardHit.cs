/*
 * Forwards any received hit, unchanged, to parentObj by SendMessage.
 */
using UnityEngine;

public class EnemyForwardHit : MonoBehaviour
{
	public GameObject parentObj;
	
	public void Hit(DamageInfo damageInfo)
	{
		parentObj.SendMessage("Hit", damageInfo);
	}
}
