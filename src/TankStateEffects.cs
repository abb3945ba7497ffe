/*
 * Switches damageEffect on once health is at or below half: 50 of 100 does, 51 doesn't; nothing
 * here switches it off.
 */
using UnityEngine;

public class TankStateEffects : MonoBehaviour {

	public GameObject damageEffect;

	public void UpdateStateOnDamage (float health, float totalHealth) {
		if (health <= totalHealth / 2)
			damageEffect.SetActive(true);
	}
}
