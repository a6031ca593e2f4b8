/*
 * A boss variant whose Death, after the reward handling, also plays the end effect, fades the
 * sprites and destroys the object after fadeTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionCharacterNest : ActionCharacterBoss
{
	public override void Death()
	{
		base.Death();
		if (EndEffect != null) {
			EndEffect.Play ();
			CallWaitForSeconds (fadeTime, ()=>{
				Destroy(gameObject);
			});

			CallProcessForSeconds (fadeTime, 1.0f, 0.0f, (alpha) => {
				foreach (var s in GetComponentsInChildren<SpriteRenderer> () ) {
					var color= s.color;
					color.a = alpha;
					s.color = color;
				}
			});
		}
	}
}
