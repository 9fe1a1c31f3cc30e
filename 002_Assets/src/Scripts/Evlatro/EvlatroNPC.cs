/*
 * Plays motions on an NPC model through its Animator, and fades the model out when the main camera
 * comes within a set distance, fading it back in once the camera moves away. Start finds the model
 * parts and saves their original shaders. Once the content is fully initialised and a two-second
 * grace period has passed, Update switches the parts to a transparent shader and starts an iTween
 * alpha tween. The tween calls SetShaderAlpha each frame and endFadeOut or endFadeIn when it
 * completes. endFadeIn puts the saved shaders back, and the isFade and visible flags keep one fade
 * running at a time and set its direction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Evlatroで使用しているNPCの動作、モーション、モデルを管理するコンポーネント.
/// 基本的にモーションの再生のみをおこなう.
/// </summary>
[RequireComponent(typeof(Animator))]
public class EvlatroNPC : MonoBehaviour, ICheckStart {

	/// <summary>
	/// モーション種類.
	/// </summary>
	public enum MotionID : int {
		/// <summary>
		/// PlayCoroutine writes these values to the Animator's "id" integer, so they must match the
		/// Animator's transitions.
		/// </summary>
		WAIT		= 0,
		Idle		= 1,
		SitChair	= 2,
		Walk		= 10,
		Run			= 11
	}

	/// <summary>
	/// Original shaders of each model part, saved by GetModeldata and put back by endFadeIn after a
	/// fade-in.
	/// </summary>
	internal struct NPCshaders{

		internal Shader[] body;
		internal Shader ita;
		internal Shader face;
		internal Shader body_ita;
	}

	private Animator mAnimator;
	private SkinnedMeshRenderer bodyMesh;
	private SkinnedMeshRenderer itaMesh;
	private SkinnedMeshRenderer face;
	private SkinnedMeshRenderer body_ita;
	private NPCshaders tempShaders;
	private GameObject mainCamera;
	private GameObject Model;
	/// <summary>
	/// Camera distance that triggers the fade; distanceMargin widens it into a band (1.99 to 2.01
	/// with the defaults) so the NPC does not flip between fading out and in at the boundary.
	/// </summary>
	[SerializeField]
	private float unVisibleDistance = 2f;
	[SerializeField]
	private float distanceMargin = 0.01f;
	/// <summary>
	/// Seconds Update waits, after the content is fully initialised, before any distance fade can
	/// start.
	/// </summary>
	private float openedFadeWait = 2f;
	private bool isFade;
	private bool visible;
	private EvlatroContent content;
	/// <summary>
	/// Seconds spent in the current fade; Update uses it to start a fresh fade-in once more than a
	/// second has passed.
	/// </summary>
	private float isFadeDuration;
	

	public MotionID motionID { get; private set; }
	public Animator animator { get { return mAnimator; } }
	public bool isStart { get; private set; }

	private void Awake() {
		mAnimator = GetComponent<Animator>();
	}

	private void Start() {
		isStart = true;
		GetModeldata();
		// If the current content is not an EvlatroContent, content stays null and Update does
		// nothing for this NPC.
		SetMainCamera();
		visible = true;
	}

	private void SetMainCamera() {
		content = ContentManager.NowContent as EvlatroContent;
		if (content != null) {
			mainCamera = content.mainCamera.gameObject;
		}
	}

	private void GetModeldata() {
		//モデルデータを取得
		tempShaders = new NPCshaders();
		// The model root must be either a direct child named "model_all" or one under "offset";
		// the else branch assumes the second path exists.
		if (transform.FindChild("model_all") != null) {
			Model = transform.FindChild("model_all").gameObject;
		} else {
			Model = transform.FindChild("offset/model_all").gameObject;
		}

		// Each part is optional, and a missing part keeps a null renderer that the fade code
		// skips. The body saves one shader per material in material order; the other parts save
		// only their main material's shader.
		if (Model.transform.FindChild("body") != null) {
			GameObject bodyObject = Model.transform.FindChild("body").gameObject;
			bodyMesh = bodyObject.GetComponent<SkinnedMeshRenderer>();
			if (bodyMesh.materials != null) {
				tempShaders.body = new Shader[bodyMesh.materials.Length + 1];

				int count = 0;
				foreach (Material mat in bodyMesh.materials) {
					tempShaders.body[count] = mat.shader;
					count++;
				}
			}
		}
		if (Model.transform.FindChild("body_ita") != null) {
			GameObject itaObject = Model.transform.FindChild("body_ita").gameObject;
			body_ita = itaObject.GetComponent<SkinnedMeshRenderer>();
			tempShaders.body_ita = body_ita.material.shader;
		}
		if (Model.transform.FindChild("face") != null) {
			GameObject faceObject = Model.transform.FindChild("face").gameObject;
			face = faceObject.GetComponent<SkinnedMeshRenderer>();
			tempShaders.face = face.material.shader;
		}
		if (Model.transform.FindChild("ita") != null) {
			GameObject itaObject = Model.transform.FindChild("ita").gameObject;
			itaMesh = itaObject.GetComponent<SkinnedMeshRenderer>();
			tempShaders.ita = itaMesh.material.shader;
		}
	}

	/// <summary>
	/// モーション再生を行う.
	/// </summary>
	/// <remarks>
	// すでに再生されているモーションを再度再生することは出来ません.
	/// </remarks>
	/// <param name="id">モーションのID.</param>
	/// <returns>モーションの再生が開始された場合は<c>true</c>、
	/// それ以外の場合は<c>false</c>.</returns>
	public bool Play( MotionID id ) {
		// Returns true without replaying when the ID matches the current one; motionID starts at
		// WAIT (0), so a first Play(WAIT) only reports success.
		if ( animator == null ) return false;
		if ( id == motionID ) return true;

		motionID = id;
		StartCoroutine( PlayCoroutine( (int)motionID ) );
		isFade = false;
		return true;
	}

	/// <summary>
	/// Pulses the Animator's "play" bool. It sets "id", keeps setting "play" true until it reads
	/// back true, waits 0.01 seconds, then clears it, so each motion change gives the Animator one
	/// short trigger.
	/// </summary>
	private IEnumerator PlayCoroutine( int id ) {
		animator.SetInteger( "id", id );

		while ( !animator.GetBool( "play" ) ) {
			animator.SetBool( "play", true );
			yield return null;
		}

		yield return new WaitForSeconds( 0.01f );

		while ( animator.GetBool( "play" ) ) {
			animator.SetBool( "play", false );
			yield return null;
		}
	}

	/// <summary>
	/// モデルの色変更
	/// </summary>
	void SetShaderAlpha(float value){
		// iTween calls this each frame with the tweened value; every material gets white with that
		// alpha, replacing any other tint.
		Color col = Color.white;
		col.a = value;

		if(bodyMesh != null && bodyMesh.materials != null){
			int count = 0;
			foreach (Material mat in bodyMesh.materials) {
				mat.color = col;
				count++;
			}
		}
		if(itaMesh !=null){
			itaMesh.material.color = col;
		}
		if(body_ita!=null){
			body_ita.material.color = col;
		}
		if(face!=null){
			face.material.color = col;
		}
	}

	/// <summary>
	/// Fadeアウトの終了時に呼ぶ(モデルを非表示)
	/// </summary>
	private void endFadeOut(){
		visible = false;
		// Deactivating the model root hides every part; Update reactivates it before fading back
		// in.
		Model.SetActive(false);
		isFade = false;
	}

	/// <summary>
	/// Fadeインの終了時に呼ぶ(デフォルトのシェーダーを戻す)
	/// </summary>
	private void endFadeIn(){
		isFade = false;
		visible = true;
		if(bodyMesh != null && bodyMesh.materials != null){
			int count = 0;
			foreach (Material mat in bodyMesh.materials) {
				// Relies on GetModeldata having stored one shader per body material in the same
				// order.
				mat.shader = tempShaders.body[count];
				count++;
			}
		}
		if(itaMesh !=null){
			itaMesh.material.shader = tempShaders.ita;
		}
		if(body_ita!=null){
			body_ita.material.shader = tempShaders.body_ita;
		}
		if(face!=null){
			face.material.shader = tempShaders.face;
		}
	}

	void SetShaderToMesh(SkinnedMeshRenderer targetMesh,Shader setShader){
		if (targetMesh.materials == null)
			return;
		
		foreach (Material mat in targetMesh.materials) {
			mat.shader = setShader;
		}
	}

	private void Update() {
		if (content == null || !content.isFullInitialised) return;

		//一定時間起動時のみ開けておく
		if (openedFadeWait > 0){
			// Counts down the grace period; at 60 frames per second about 120 frames pass before
			// distance checks begin.
			openedFadeWait -= Time.deltaTime;
			return;
		}

		if (Model != null) {
			// With no fade running, visible sets the direction: a visible NPC fades out when the
			// camera is closer than unVisibleDistance - distanceMargin, and a hidden one fades in
			// when the camera is farther than unVisibleDistance + distanceMargin.
			if (!isFade) {
				if (visible) {
					//目の前がカメラの時
					if (Vector3.Distance(transform.position, mainCamera.transform.position) < unVisibleDistance - distanceMargin) {
						//カメラの方はUIレイヤーを使用しているので
						//キャラとかぶっても遮蔽マップを出来るようにする
						if(bodyMesh!=null){
							// Parts switch to the transparent shader before the tween starts
							// changing their alpha; endFadeIn later restores the saved shaders.
							SetShaderToMesh(bodyMesh,Shader.Find("Transparent/Diffuse ZWrite"));
						}
						if(itaMesh != null){
							itaMesh.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						if(face!=null){
							face.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						if(body_ita!=null){
							body_ita.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						// iTween calls SetShaderAlpha and endFadeOut by name on this GameObject,
						// so those method names must stay unchanged.
						iTween.ValueTo(gameObject, iTween.Hash (
							"from", 1f,
							"to",0f, 
							"time", 0.3f, 
							"onupdate", "SetShaderAlpha",
							"oncomplete", "endFadeOut"));
						isFade = true;
						isFadeDuration = 0f;
					}
				} else {
					//目の前のカメラが離れた時
					if (Vector3.Distance(transform.position, mainCamera.transform.position) > unVisibleDistance + distanceMargin) {
						// Reactivated before the tween so the parts are rendered while their alpha
						// rises.
						Model.SetActive(true);
						if(bodyMesh!=null){
							SetShaderToMesh(bodyMesh,Shader.Find("Transparent/Diffuse ZWrite"));
						}
						if(itaMesh != null){
							itaMesh.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						if(face!=null){
							face.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						if(body_ita!=null){
							body_ita.material.shader = Shader.Find("Transparent/Diffuse ZWrite");
						}
						iTween.ValueTo(gameObject, iTween.Hash (
							"from", 0f,
							"to",1f, 
							"time", 0.3f, 
							"onupdate", "SetShaderAlpha",
							"oncomplete", "endFadeIn"));
						isFade = true;
						isFadeDuration = 0f;
					}
				}
			} else {
				// While a fade is marked running, each time more than one second passes a short
				// 0.1-second fade-in starts and the counter resets, until a completion callback
				// clears isFade.
				isFadeDuration += Time.deltaTime;
				if (isFadeDuration > 1f) {
					iTween.ValueTo(gameObject, iTween.Hash (
						"from", 0f,
						"to",1f, 
						"time", 0.1f, 
						"onupdate", "SetShaderAlpha",
						"oncomplete", "endFadeIn"));
					isFadeDuration = 0f;
				}
			}
		}
	}

}
