/*
 * Base class for the action-game fighters, built around a phase machine in Update. It moves NEW to
 * MOVE and BATTLESTART to BATTLE, and returns to MOVE once no living foe is left in enemyList.
 * Touching an object whose tag was registered through AddEnemyTag starts or extends a battle, and
 * while the contact lasts, OnTriggerStay2D trades blows with food characters at the nextAtack
 * interval. Damage and SpiritDamage lower life, clamp it at zero and call the overridable Death
 * when life first hits zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// アクションゲームで使用するキャラクターのベースクラス
/// </summary>
public class ActionCharacter : CommonBehaviour
{
	protected SpriteRenderer spRenderer;
	private float nextAtackTimer;
	public enum PHASE
	{
		NEW,		//オブジェクトが生成された状態
		MOVE,		//歩く状態
		STOP,		//一時停止状態
		BATTLESTART,//戦闘開始状態
		BATTLE,		//戦闘状態
		BATTLEEND,	//戦闘終了状態
		DESTROY,	//オブジェクトを破棄する状態
		GOAL,		//ゴール状態
		DISABLE		//無効化
	}

	public PHASE phase;
	protected PHASE bPhase;
	protected SEManager seManager;

	private Text HPTextView;


	//protected
	protected int maxLife = 10;
	protected int life = 10;
	protected int attack = 1;
	protected float nextAtack = 0.5f;
	private Rigidbody2D rb;
	public List<ActionCharacter> enemyList = new List<ActionCharacter>();
	private List<string> enemyTagList = new List<string>();
	protected ActionGameManager gameManager;

	public virtual void Start()
	{
		spRenderer = GetComponent<SpriteRenderer>();
		seManager = new SEManager();
		seManager.LoadSE(this.gameObject, "se_action_battle", "se_action_purify", "se_action_escape","se_action_walking");
		gameManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<ActionGameManager>();
		rb = gameObject.GetComponent<Rigidbody2D>();
	}

	public virtual void Update()
	{
		switch(phase)
		{
			case PHASE.NEW:
				{
					setPhase(PHASE.MOVE);
				}
				break;

			case PHASE.MOVE:
				{
				}
				break;

			case PHASE.BATTLESTART:
				{
					setPhase(PHASE.BATTLE);
				}
				break;

			case PHASE.BATTLE:
				{
					// Pausing the "move" tween on every battle frame holds the walker in place;
					// BATTLEEND resumes it.
					iTween.Pause(gameObject,"move");
					// Dead foes are dropped first, so the count below covers only living
					// opponents.
					enemyList.RemoveAll(s => s.GetLife() == 0);
					if (enemyList.Count == 0) {
						setPhase (PHASE.BATTLEEND);
					}
					// The attack timer only advances during BATTLE, and that timer is what paces
					// the blows in OnTriggerStay2D.
					nextAtackTimer += Time.deltaTime;
				}
				break;

			case PHASE.BATTLEEND:
				{
					iTween.Resume(gameObject,"move");
					setPhase(PHASE.MOVE);
				}
				break;

			case PHASE.DESTROY:
				{
				}
				break;
		}

		if (rb != null) {
			rb.WakeUp ();
		}
		if (HPTextView != null) {
			HPTextView.text = life.ToString ();
		}
	}

	/// <summary>
	/// 動作一時停止
	/// </summary>
	public void Stop()
	{
		Debug.Log ("character pause");
		if (phase != PHASE.DESTROY) {
			if (gameObject != null) {
				iTween.Pause (gameObject);
			}
			setPhase (PHASE.STOP);
		}
	}

	/// <summary>
	/// 動作再開
	/// </summary>
	public void Resume()
	{
		// Only a stopped character resumes; any other phase is left as it is.
		if (phase == PHASE.STOP) {
			Debug.Log ("character resume");
			if (gameObject != null) {
				iTween.Resume (gameObject);
			}
			setPhase (bPhase);
		}
	}
		
	/// <summary>
	/// フェーズ変更
	/// </summary>
	/// <param name="newPhase">New phase.</param>
	protected void setPhase(PHASE newPhase)
	{
		bPhase = phase;
		phase = newPhase;
	}

	/// <summary>
	/// ライフセット
	/// </summary>
	/// <param name="value">1以上の値</param>
	protected void SetLife(int value)
	{
		maxLife = value;
		life = maxLife;
	}

	/// <summary>
	/// 残存ライフ取得
	/// </summary>
	/// <returns>The life.</returns>
	public int GetLife()
	{
		return life;
	}

	/// <summary>
	/// 敵対タグ追加
	/// (人間同士がぶつかった時の処理を分けるためにタグで判定)
	/// </summary>
	/// <param name="tag">Tag.</param>
	protected void AddEnemyTag(string tag)
	{
		enemyTagList.Add(tag);
	}


	/// <summary>
	/// ダメージ処理
	/// サブクラスからオーバーライドする事を想定しているためPublic
	/// </summary>
	/// <param name="damage">Damage.</param>
	public virtual int Damage(int damage)
	{
		// The sound plays even when life is already zero, but the decrement and Death run only on
		// the hit that takes life from above zero to zero.
		gameManager.PlaySE ("se_action_battle");
		//ダメージ計算
		if(life > 0)
		{
			life -= damage;

			//残存ライフが少なくなったら戦闘終了
			if(life <= 0)
			{
				life = 0;
				Death();
			}
		}
		return life;
	}

	/// <summary>
	/// 浄霊（残存ライフの○○％分減少する特殊ダメージ）
	/// </summary>
	/// <param name="per">Per.</param>
	public void SpiritDamage(int per)
	{
		//ダメージ計算
		if(life > 0)
		{
			// Takes a percentage of maxLife, truncated: maxLife 10 and per 25 give 10 / 100 * 25 =
			// 2.5, so 2 is taken.
			life -= (int)(((float)maxLife) / 100.0f * ((float)per));

			//残存ライフが少なくなったら戦闘終了
			if(life <= 0)
			{
				life = 0;
				Death();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (enemyTagList.Contains (col.gameObject.tag)) {
			ActionCharacter ogre = col.gameObject.GetComponent<ActionCharacter> (); 
			// A walking character enters battle; one already in battle adds the newcomer to its
			// foes, so it fights on once the first falls. Contact while stopped is ignored.
			if (ogre != null && phase == PHASE.MOVE) {
				// Priming the timer with the full interval lets the first blow land on the next
				// stay callback.
				nextAtackTimer = nextAtack;
				setPhase (PHASE.BATTLESTART);
				enemyList.Add (ogre);
			} else if (ogre != null && (phase == PHASE.BATTLESTART || phase == PHASE.BATTLE)) {
				enemyList.Add (ogre);
			}
		}
	}

	void OnTriggerStay2D(Collider2D col) {
		if (phase != PHASE.STOP) {
			//敵対タグか判定
			if (enemyTagList.Contains (col.gameObject.tag)) {
				// Only food targets are handled here, so a food character, whose enemy tag is
				// "Enemy", never deals blows from its own side.
				switch (col.gameObject.tag) {
				case "Food":
					{
						ActionCharacterFood food = col.gameObject.GetComponent<ActionCharacterFood> ();
						if (food != null) {
							//攻撃間隔より時間が経過していたら攻撃
							if (nextAtackTimer >= nextAtack) {
								// giveDamage is what this character takes and takeDamage is what
								// the food takes. Example: attack 3 against food life 2 makes both
								// 2; with onePunch, the food takes 3 and this character takes 6.
								int giveDamage = attack;
								int takeDamage = attack;
								int foodLife = food.GetLife ();
								if (food.onePunch) {
									giveDamage = attack * 2; 
								} else {
									if (foodLife < giveDamage) {
										takeDamage = foodLife;
										giveDamage = foodLife;
									}
								}

								foodLife = food.Damage (takeDamage);
								Damage (giveDamage);
								if (foodLife <= 0) {
									enemyList.Remove (food);
								}
								// Each side drops the other from its foe list once dead, so the
								// BATTLE check in Update can end the fight.
								if (life <= 0) {
									food.enemyList.Remove (this);
								}
								nextAtackTimer = 0.0f;
							}
						}
					}
					break;
				}
			}
		}
	}

	public virtual void Death()
	{
		iTween.Stop (this.gameObject);
		phase = PHASE.DESTROY;
	}

	/// <summary>
	/// Coroutine helper that waits waitTime seconds and then runs action; it has to be started
	/// through StartCoroutine.
	/// </summary>
	public static IEnumerator DelayMethod(float waitTime, Action action) 
	{
		yield return new WaitForSeconds (waitTime);
		action();
	}

	void OnDestroy()
	{
		iTween.Stop (this.gameObject);
	}
}
