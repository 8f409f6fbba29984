/*
 * Flies a shot arrow and settles what it hits. Start reads range, wind and the BullsShot option
 * from DataClass and launches the rigidbody forward without gravity. FixedUpdate eases the
 * horizontal velocity toward a wind-turned direction and keeps the arrow pointed along its path,
 * while Update turns gravity on past the range and flashes the hit material. Trigger and collision
 * callbacks route to HitOnTarget, HitOnGround, HitOnWall or HitOnCan. Each handler, guarded by the
 * shared isDeadArrow flag, advances the "storyboard" FSM at most once per arrow, and flying more
 * than 2 units past the target's z also counts as that one advance.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ArrowMove : MonoBehaviour {
	public float speed;
	public float rotateSpeed;

	public Transform arrowObj;
	public Transform pinPoint;
	public bool isRivalArrow = false;

	public Material hitMat;
	public TrailRenderer trailRenderer;

	private Material originalMat;
	public AnimationCurve matAnimCurve;
	/// <summary>
	/// Distance from startPos after which gravity switches on: 100 in friend mode, otherwise the
	/// Range option, and 200 with BullsShot.
	/// </summary>
	float range;
	Vector3 startPos;
	Rigidbody rigid;

	/// <summary>
	/// Signed wind. Its magnitude is reduced by WindDecrease and clamped to 0..20, and the sign is
	/// kept.
	/// </summary>
	float windStrength;

	/// <summary>
	/// Set once this arrow has reported its outcome, so the storyboard receives only one NEXT or
	/// SKIP from it.
	/// </summary>
	bool isDeadArrow;

	Transform myTrans;
	/// <summary>
	/// Position at the previous physics step, which UpdateArrowLookForward uses to derive the
	/// travel direction.
	/// </summary>
	Vector3 oldPos;
	Vector3 windEffectedDir;

	/// <summary>
	/// Time.time of the hit flash start. 0 means no hit yet, so Update leaves the material alone.
	/// </summary>
	float hitTime;
	Renderer  arrowRenderer;

	/// <summary>
	/// True when BullsShot is active. Such an arrow never gets gravity in Update.
	/// </summary>
	bool isBullsEyeOptArrow = false;

	void Awake()
	{
		myTrans = transform;
		oldPos = myTrans.position;
	}

	void Start()
	{
		// Player arrows take the mesh of the equipped crossbow's bolt, while rival arrows keep
		// their own mesh.
		if(isRivalArrow == false)
		{
			arrowObj.GetComponent<MeshFilter>().mesh = DataClass.Instance.gameData.current1stModel.GetComponent<CrossbowBind>().GetArrowMesh();
		}
		hitTime = 0.0f;
		arrowRenderer = arrowObj.renderer;
		originalMat = arrowObj.renderer.sharedMaterial;

		// In bonus rounds the collider becomes solid, so cans are reported through
		// OnCollisionEnter.
		if(DataClass.Instance.IsBonusRound())
		{
			GetComponent<Collider>().isTrigger = false;
		}

		isDeadArrow = false;
		rigid = rigidbody;
		range = DataClass.Instance.gameData.gameMode == DCGameMode.friend ? 100 : 
			DataClass.Instance.gameData.GetFinalOptionAmt(ItemOptionType.Range);
		windStrength = DataClass.Instance.gameData.currentWindStrength;
		// Example: wind -8 with WindDecrease 3 gives |−8| − 3 = 5, clamped to 5, then the sign is
		// restored to -5. Wind 2 with a decrease of 5 clamps to 0.
		bool windSignMinus = windStrength < 0;
		windStrength = Mathf.Clamp(Mathf.Abs(windStrength) - 
			(DataClass.Instance.gameData.GetFinalOptionAmt(ItemOptionType.WindDecrease)), 0, 20);
		if(windSignMinus == true)
		{
			windStrength = -windStrength;
		}

		if(DataClass.Instance.gameData.GetFinalOptionAmt(ItemOptionType.BullsShot) > 0)
		{
			isBullsEyeOptArrow = true;
			range = 200;
			windStrength = 0;
		}
		else
		{
			isBullsEyeOptArrow = false;
		}



		// Half the wind strength is used as degrees of yaw about world up. For example, wind 5
		// turns the launch velocity 2.5 degrees, and a negative wind turns it the other way.
		windEffectedDir = Quaternion.AngleAxis(windStrength / 2.0f, Vector3.up) * (myTrans.forward * speed);

		startPos = arrowObj.position;
		
		// Gravity starts off, and Update switches it on once the range is passed.
		rigid.velocity = myTrans.forward * speed;
		rigid.isKinematic = false;
		rigid.useGravity = false;



		trailRenderer.enabled = true;

	}

	void Update()
	{
		if(rigid.velocity.magnitude > 0)
		{
			arrowObj.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
		}
		// Gravity switches on only while the arrow is still flying (not kinematic), and never for
		// BullsShot arrows.
		if(Vector3.Distance(startPos, arrowObj.position) > range && 
		   rigid.isKinematic == false &&
		   rigid.useGravity == false &&
		   isBullsEyeOptArrow == false
		   )
		{
			rigid.useGravity = true;
		}

		// An arrow more than 2 units past the target's z without a hit counts as finished, and the
		// storyboard advances.
		if(arrowObj.position.z > DataClass.Instance.gameData.currentTarget.position.z + 2.0f &&
		   isDeadArrow == false)
		{
			isDeadArrow = true;
			GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
		}


		if(hitTime > 0.0f)
		{
			// The curve is sampled at seconds since the hit. Positive values show hitMat and zero
			// or below restore the original, so the curve's shape sets the flash pattern.
			if(matAnimCurve.Evaluate(Time.time - hitTime) > 0.0f)
			{
				arrowRenderer.material = hitMat;
			}
			else
			{
				arrowRenderer.material = originalMat;
			}
		}

		
	}

	void AnimAtHit()
	{
		GetComponent<Animator>().Play("arrowEnd", 0, 0.0f);
	}
	void MatAnimRestart()
	{
		hitTime = Time.time;
	}
	public virtual void HitOnTarget(Collider other)
	{
		Time.timeScale = 1;
		// Vector3.zero means the upward ray found no TargetBody surface, which selects the plane
		// fallback below.
		Vector3 hitPoint = GetTargetHitPoint();






		if(hitPoint != Vector3.zero)
		{
			// Backs the arrow along its own z by the pin-to-hit distance less 0.03. For example,
			// points 0.5 apart give a 0.47 step back.
			transform.Translate(0, 0, -Vector3.Distance(pinPoint.gameObject.transform.position, hitPoint) + 0.03f, Space.Self);
		}
		else
		{
			// Fallback uses a plane facing -z through the target's position. Casting from pinPoint
			// against the velocity measures how far the tip overshot, and the arrow backs off 97%
			// of that.
			Plane pl = new Plane(new Vector3(0, 0, -1.0f), 
			                     other.transform.position);

			float hitdist = 0.0f;
			pl.Raycast(new Ray(pinPoint.position,
			                   -rigid.velocity),
			           out hitdist);
			transform.Translate(0, 0, -(hitdist * 0.97f), Space.Self);
		}


		// Velocity is zeroed before the body turns kinematic, which then holds it in place.
		if(rigidbody.isKinematic == false)
		{
			rigid.velocity = Vector3.zero;
		}

		rigid.isKinematic = true;
		rigid.useGravity = false;

		AnimAtHit();

		DCAnimation.AddWaitAnim(gameObject, 2.0f, DisableTrail);
		if(isDeadArrow == false)
		{
			isDeadArrow = true;
			hitTime = Time.time; 
			TargetControl tctr = other.gameObject.GetComponent<TargetControl>();
			// BullsShot forces a bullseye: distance 0.01 and a fixed score per mode (10 in single,
			// 12 in dual, the animal constant in hunting). Any other mode keeps the previous
			// currentHitScore.
			if(DataClass.Instance.gameData.GetFinalOptionAmt(ItemOptionType.BullsShot) > 0)
			{
				DataClass.Instance.gameData.currenHitDistance = 0.01f;
				switch(DataClass.Instance.gameData.gameMode)
				{
				case DCGameMode.single:
					DataClass.Instance.gameData.currentHitScore = 10;
					break;
				case DCGameMode.dual:
					DataClass.Instance.gameData.currentHitScore = 12;
					break;
				case DCGameMode.hunting:
					DataClass.Instance.gameData.currentHitScore = DCConst.animalTargetBullseyeScore;
					break;
				}
			}
			else
			{
				// Without BullsShot, TargetControl measures distance and score from pinPoint.
				DataClass.Instance.gameData.currenHitDistance = tctr.GetDistance(pinPoint.position);
				DataClass.Instance.gameData.currentHitScore = tctr.GetScore(pinPoint.position);
			}
			DCUtility.soundPopAtOrigin("hit", false);
			DataClass.Instance.gameData.OnArrowHitTarget.doAction();
			
			
			// Parenting the arrow to the target makes the arrow move with it.
			transform.parent = other.gameObject.transform;
			
			// A storyboard state whose name contains "shot" gets SKIP, and any other state gets
			// NEXT.
			if(GameObjectProvider.Instance.GetFSM("storyboard").ActiveStateName.IndexOf("shot") >= 0)
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("SKIP");
			}
			else
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
			}

		}
	}
	
	public virtual void HitOnWall()
	{
		Time.timeScale = 1;
		if(rigidbody.isKinematic == false)
		{
			rigid.velocity = Vector3.zero;
		}
		
		rigid.isKinematic = true;
		rigid.useGravity = false;

		DCUtility.soundPopAtOrigin("hit", false);
		DCAnimation.AddWaitAnim(gameObject, 2.0f, DisableTrail);
		if(isDeadArrow == false)
		{
			isDeadArrow = true;
			if(GameObjectProvider.Instance.GetFSM("storyboard").ActiveStateName.IndexOf("shot") >= 0)
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("SKIP");
			}
			else
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
			}

		}
	}
	
	public virtual void HitOnGround()
	{
		Time.timeScale = 1;
		// The ground is taken as a downward-facing plane at y = -1.5. The arrow backs off 95% of
		// the distance from pinPoint along reversed velocity.
		Plane pl = new Plane(new Vector3(0, -1.0f, 0), 
		                     new Vector3(0, -1.5f, 0.0f));
		
		float hitdist = 0.0f;
		pl.Raycast(new Ray(pinPoint.position,
		                   -rigid.velocity),
		           out hitdist);
		transform.Translate(0, 0, -hitdist * 0.95f, Space.Self);
		if(rigidbody.isKinematic == false)
		{
			rigid.velocity = Vector3.zero;
		}
		
		rigid.isKinematic = true;

		GetComponent<Animator>().Play("arrowEnd", 0, 0.0f);

		DCAnimation.AddWaitAnim(gameObject, 2.0f, DisableTrail);
		if(isDeadArrow == false)
		{
			isDeadArrow = true;

			if(GameObjectProvider.Instance.GetFSM("storyboard").ActiveStateName.IndexOf("shot") >= 0)
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("SKIP");
			}
			else
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
			}
		}
	}

	/// <summary>
	/// Only bonus-round cans are handled here, and other collisions are ignored.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(DataClass.Instance.IsBonusRound())
		{
			if(col.collider.gameObject.tag == "Can")
			{
				HitOnCan();
			}
			return;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// In bonus rounds only cans react, and the Target, Ground and Wall tags are not checked.
		if(DataClass.Instance.IsBonusRound())
		{
			if(other.tag.Equals("Can"))
			{
				HitOnCan();
			}
			return;
		}

		if(other.tag.Equals("Target"))
		{
			HitOnTarget(other);
		}
		else if(other.tag.Equals("Ground"))
		{
			HitOnGround();
		}
		else if(other.tag.Equals("Wall"))
		{
			HitOnWall();
		}
	}

	public virtual void HitOnCan()
	{
		Time.timeScale = 1;

		DCUtility.soundPopAtOrigin("canHit", false);

		// Raised on every can hit, whereas HitOnTarget raises it only on the first hit.
		DataClass.Instance.gameData.OnArrowHitTarget.doAction();
			
		DCAnimation.AddWaitAnim(gameObject, 2.0f, DisableTrail);
		// The arrow flies on through the cans: every can counts, the storyboard moves on once.
		if(isDeadArrow == false)
		{
			isDeadArrow = true;

			if(GameObjectProvider.Instance.GetFSM("storyboard").ActiveStateName.IndexOf("shot") >= 0)
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("SKIP");
			}
			else
			{
				GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("NEXT");
			}
		}

	}

	void FixedUpdate()
	{
		if(rigidbody.isKinematic == false)
		{
			// Lerps x and z toward windEffectedDir by deltaTime each step. At the default 0.02 s
			// step this moves about 2% of the gap, and y is left to gravity.
			rigid.velocity = new Vector3(Mathf.Lerp(rigid.velocity.x, windEffectedDir.x, Time.deltaTime),
			                             rigid.velocity.y,
			                             Mathf.Lerp(rigid.velocity.z, windEffectedDir.z, Time.deltaTime));
		}


		UpdateArrowLookForward();
	}

	Vector3 GetTargetHitPoint()
	{
		// The ray starts 2 units below pinPoint along its local down axis and reaches 10 units up,
		// so it can find the target face the tip has already passed.
		Vector3 orgPos = pinPoint.TransformDirection(0, -2.0f, 0) + pinPoint.position;
		RaycastHit rhit = new RaycastHit();
		
		Debug.DrawRay(orgPos, pinPoint.up * 10.0f);
		if(Physics.Raycast(new Ray(orgPos,
		                           pinPoint.up), out rhit, 10.0f, 
		                   LayerMask.GetMask("TargetBody")))
		{
			return rhit.point;
		}
		
		return Vector3.zero;
	}

	void DisableTrail()
	{
		trailRenderer.enabled = false;
	}


	void UpdateArrowLookForward()
	{
		// No movement since the last step means there is no direction to aim along.
		if(oldPos == myTrans.position)
		{
			return;
		}

		Vector3 distVec = myTrans.position - oldPos;
		oldPos = myTrans.position;

		// The arrow re-aims only when moving toward +z while not kinematic, so a stuck or
		// reversing arrow keeps its orientation.
		if(distVec.z > 0.0f && rigidbody.isKinematic == false)
		{
			myTrans.LookAt(myTrans.position + distVec);
		}
	}

}
