/*
 * Sets this object's sprite alpha from its depth: after a 0.1 s delay it sets alpha once from the
 * Z position, waits until the scene manager reports the Pingpong state, then recomputes alpha
 * every frame while that state lasts, and the coroutine ends when the state changes.
 */
using UnityEngine;
using System.Collections;

public class Camera_KuukiEnkin : MonoBehaviour {

	readonly float MaxDepth = -2.4f;
	readonly float MinDepth = 2.4f;

	SpriteRenderer m_sprRen;

	SceneCommon m_sceneCommon;


	// Use this for initialization
	void Start () {

		//シーンマネージャの取得
		m_sceneCommon = GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>();

		//レンダラーの取得
		m_sprRen = transform.GetComponent<SpriteRenderer>();

		//取得に失敗していなければコルーチン開始
		if ( ( m_sprRen != null ) && ( m_sceneCommon != null ) ) {
			StartCoroutine( KeepKuukiEnkin() );
		}
				
	}

	//Zの値に応じて透過度変更コルーチン
	IEnumerator KeepKuukiEnkin () {

		//透過度
		float newVisiblity = 0.0f;

		//既存の透過度を参考にする為に等倍に変更するまで待機
		yield return new WaitForSeconds( 0.1f );

		//新しい透過度を計算
		newVisiblity = 0.2f + 1.0f * ( MinDepth - transform.position.z ) / ( MinDepth - MaxDepth );
        // Alpha is 0.2 plus (2.4 - z) / 4.8. So z = 2.4 gives 0.2, z = 0 gives 0.7, and z = -2.4
        // gives 1.2, which is clamped to 1. Any z above 3.36 goes negative and is clamped to 0.
        if (newVisiblity > 1.0f)
        { newVisiblity = 1.0f; }
        else if ( newVisiblity < 0.0f )  { newVisiblity = 0.0f; }
		m_sprRen.color = new Color( m_sprRen.color.r, m_sprRen.color.g, m_sprRen.color.b, newVisiblity );


		//ピンポンに変更可能になるまで待機
		while( m_sceneCommon.GetSceneState() != SceneState.Pingpong ) { 
			yield return 0;
		}

		//ピンポンに変更可能状態の間ループ
		while ( m_sceneCommon.GetSceneState() == SceneState.Pingpong ) {

			//新しい透過度を計算
			newVisiblity = 0.2f + 1.0f * ( MinDepth - transform.position.z ) / ( MinDepth - MaxDepth );
			if ( newVisiblity > 1.0f  ) { newVisiblity = 1.0f; }
			else if ( newVisiblity < 0.0f ) { newVisiblity = 0.0f; }
			m_sprRen.color = new Color( m_sprRen.color.r, m_sprRen.color.g, m_sprRen.color.b, newVisiblity );

			yield return 0;

		}

		yield return 0;
	
	}
	
}
