using UnityEngine;

public class Tank3DSoundManager : MonoBehaviour {

	public enum Sound { TankFire, ShotsFired, HitExplosion, enemydown, enemyengaged, imhit, tankexplosion, houseExplosion, GunFire, TankMove }

	/// <summary>
	/// One source per Sound, in the enum's order.
	/// </summary>
	public AudioSource[] sources;

	public AudioSource TankMove { get { return sources[(int)Sound.TankMove]; } }

	/// <summary>
	/// Restarts a one-shot sound; a looping sound already playing keeps on.
	/// </summary>
	public void Play (Sound sound) {
		AudioSource source = sources[(int)sound];
		if (!PreferenceManager.getSoundStatus() || (source.loop && source.isPlaying))
			return;
		source.Play();
	}

	public void Stop (Sound sound) {
		sources[(int)sound].Stop();
	}
}
