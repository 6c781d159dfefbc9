/*
 * Extends PlayerProjectileView to show a launched aircraft. Start caches the child objects. Each
 * frame, Update grows the image from half to full scale over 1.5 seconds and raises Height to 25.
 * Once the aircraft is at its destination, Update also turns the image toward the last target, and
 * it jitters the image with a bounded random drift. The model's about-to-fire event is subscribed
 * in Init and removed in Kill; it starts a coroutine that aims the aircraft and plays the
 * helicopter or jet attack.
 */
using UnityEngine;
using System.Collections;

public class PlayerProjectileAircraftView : PlayerProjectileView
{
	private const float Duration = 1.5f;
	private const float Height_Final = 25f;

	private float lifetime;

	private float startSize;
	private float fullSize;

	private GameObject image;
	private GameObject DamageArea;
	private GameObject shadow;

	/// <summary>
	/// Set when the aircraft fires and null until then, so UpdateForward does nothing before the
	/// first attack.
	/// </summary>
	private Vector3? wantedForward;

	private Transform muzzleFlash;

	private Vector3 randomPositionOffset;
	private Vector3 randomVelocity;

	public PoolObject LynxAttackPrefab;
	public float Height
	{
		get;
		set;
	}

	public override RenderLayer RenderLayer
	{
		get { return RenderLayer.PlayerProjectileAircraft; }
	}

	public void Start()
	{
		image = transform.FindChild("Image").gameObject;
		DamageArea = transform.FindChild("DamageArea").gameObject;
		shadow = transform.FindChild("Shadow").gameObject;
		muzzleFlash = transform.FindChild("MuzzleFlash");
		// The image starts at half its authored scale; for example, a scale of 40 gives startSize
		// 20 and fullSize 40.
		startSize = image.transform.localScale.x / 2;
		fullSize = image.transform.localScale.x;

		UpdateSize();
	}

	public override void Init()
	{
		base.Init();
		Model.AddOnAircraftAbouttoFire(OnAircraftAboutToFire);

		if (Model.WeaponData.WeaponType == BattleGroupModel.WeaponType.Helicopter)
		{
			AudioHelper.PlayHeliTakeoff();
			AudioHelper.PlayHeliTakeOffVO();
		}
		else if (Model.WeaponData.WeaponType == BattleGroupModel.WeaponType.Jets)
		{
			AudioHelper.PlayHarrierTakeoff();
			AudioHelper.PlayHarrierTakeoffVO();
		}
	}

	public void Update()
	{
		lifetime += Time.deltaTime;
		UpdateSize();
		UpdateForward();
		UpateRandomPosition(Time.deltaTime);
	}

	private void UpateRandomPosition(float deltaTime)
	{
		// Random walk: velocity gets a random kick plus a weak pull back toward zero offset, which
		// keeps the drift centred. Offset and velocity are then clamped to ±30 and ±5.
		float accel = deltaTime * 10f;
		randomVelocity += new Vector3(
			Random.Range(-accel, accel),
			Random.Range(-accel, accel),
			0);

		randomVelocity += -randomPositionOffset * 0.05f * deltaTime;

		randomPositionOffset += randomVelocity * deltaTime;

		const float maxp = 30f;
		randomPositionOffset.x = Mathf.Clamp(randomPositionOffset.x, -maxp, maxp);
		randomPositionOffset.y = Mathf.Clamp(randomPositionOffset.y, -maxp, maxp);
		randomPositionOffset.z = Mathf.Clamp(randomPositionOffset.z, -maxp, maxp);

		const float maxVel = 5f;
		randomVelocity.x = Mathf.Clamp(randomVelocity.x, -maxVel, maxVel);
		randomVelocity.y = Mathf.Clamp(randomVelocity.y, -maxVel, maxVel);
		randomVelocity.z = Mathf.Clamp(randomVelocity.z, -maxVel, maxVel);

		image.transform.localPosition = randomPositionOffset;

		if (muzzleFlash != null)
		{
			muzzleFlash.localPosition = randomPositionOffset;
		}
	}

	private void UpdateForward()
	{
		if (Model.AtDestination == false || wantedForward == null)
		{
			return;
		}

		image.transform.right = Vector3.RotateTowards(image.transform.right, wantedForward.Value, 5f * Time.deltaTime, 10);

		if (muzzleFlash != null)
		{
			muzzleFlash.right = image.transform.right;
		}
	}

	private void UpdateSize()
	{
		float sizeUpdateDuration = Duration;
		// fraction reaches 1 at 1.5 s; at 0.75 s the size is halfway between startSize and
		// fullSize and Height is 12.5.
		float fraction = Mathf.Min(1, lifetime / sizeUpdateDuration);
		float size = Mathf.Lerp(startSize, fullSize, fraction);
		image.transform.localScale = new Vector3(size, size, 1);
		shadow.transform.localScale = new Vector3(startSize, startSize, 1);
		shadow.transform.rotation = image.transform.rotation;
		Height = (Height_Final * fraction);

		if (gameWorld.DEBUG_UIDisabled)
		{
			return;
		}

		// The damage marker shows only while the model sits within 0.1 units of its destination.
		DamageArea.renderer.enabled = (Model.ToGameObject().Position - Model.Destination).Magnitude() < 0.1f;
	}

	internal override void UpdateFromModel()
	{
		base.UpdateFromModel();

		// image and DamageArea stay null until Start runs, hence the null checks. While
		// travelling, the image faces the model's movement direction.
		if (!Model.AtDestination && image != null)
		{
			image.transform.right = Model.ToGameObject().Forward.ToVector3Pos();
		}

		if (DamageArea != null && !gameWorld.DEBUG_UIDisabled)
		{
			DamageArea.transform.position = Model.Destination.ToVector3Pos(-30);
			DamageArea.transform.localScale = new Vector3(Model.DamageRadius * 2, Model.DamageRadius * 2, 1);
			DamageArea.renderer.enabled = true;
		}

		this.PostUpdateFromModel();
	}

	public override void Kill()
	{
		Model.RemoveAircraftAbouttoFire(OnAircraftAboutToFire);
		base.Kill();
	}

	void OnAircraftAboutToFire(BattleGroupModel.IPlayerProjectile aircraft, BattleGroupModel.IEnemy enemy)
	{
		StartCoroutine(FireAtEnemy(enemy.Position.ToVector3Pos()));
	}

	IEnumerator FireAtEnemy(Vector3 enemyPos)
	{
		// z is cleared so the aim direction stays in the XY plane.
		Vector3 toEnemy = enemyPos - transform.position;
		toEnemy.z = 0;
		wantedForward = toEnemy;


		if (Model.WeaponData.WeaponType == BattleGroupModel.WeaponType.Helicopter)
		{
			yield return new WaitForSeconds(0.1f);

			gameWorld.InstantiateFromPool(LynxAttackPrefab, transform.position, Quaternion.identity);

			AudioHelper.PlayLynxDepthCharge(enemyPos);
		}
		else
		{
			// Jets without a muzzle flash child still turn to aim but play no firing effect.
			if (muzzleFlash == null)
			{
				yield break;
			}

			yield return new WaitForSeconds(0.1f);
			if (animation != null)
			{
				animation.Play();
				AudioHelper.PlayHarrierFire(enemyPos);
			}
			// The flash and animation run for 0.5 s after a 0.1 s delay, then stop.
			yield return new WaitForSeconds(0.5f);
			muzzleFlash.renderer.enabled = false;
			if (animation != null)
			{
				animation.Stop();
			}
		}
	}
}
