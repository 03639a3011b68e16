/*
 * In the main or challenge scene, stops the trail particles while the ball waits to be thrown and
 * the pitcher arrow is touched, and plays them again once that ends. In the mini game scene it
 * stops and clears them on every frame.
 */
using UnityEngine;

/// <summary>
/// クラス：スペシャルボールの軌道エフェクト処理
/// </summary>
public class SpecialBallEffect : MonoBehaviour {
	/// <summary>パーティクルの再生</summary>
	[SerializeField, Header("エフェクトのパーティクルシステム")]
	private ParticleSystem[] particleEmission;

	/// <summary>有効判定</summary>
	private bool effectON;
	
	/// <summary>
	/// パワー調整があるので、システムのビヘイビアーから更新できないので、スクリプトから更新する
	/// </summary>
	private void Update() {
		if(
			SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME) ||
			SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.CHALLENGE)
		) {
			if(
				SingletonPhoton<MainBallManager>.Instance.CheckBallState(MainBallManager.BallState.THROW_WAIT) &&
				SingletonCustom<BallThrowUI>.Instance.IsTouchPitcherArrow()
			) {
				// effectON records that the particles were stopped, so Stop and Play run only when
				// the condition changes, not on every frame.
				if(!this.effectON) {
					foreach(ParticleSystem particle in this.particleEmission) {
						particle.Stop();
					}

					this.effectON = true;
				}
			}
			else if(this.effectON) {
				foreach(ParticleSystem particle in this.particleEmission) {
					particle.Play();
				}

				this.effectON = false;
			}
			
		}
		
		if(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SceneType.MINI_GAME)) {
			foreach(ParticleSystem particle in this.particleEmission) {
				particle.Stop();
				particle.Clear();
			}
		}
	}
}
