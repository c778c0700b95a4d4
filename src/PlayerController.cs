/*
 * Controls the player's body: steering input, a vertical follow of the object collector, the
 * avatar's height and speed, bonuses and death. Start caches child transforms, the rigidbody,
 * animator, rocket particles and a blink timer, and the other methods rely on those caches. Update
 * eases speed and avatar height toward targets set by changeSpeed and changeLevel, reads tilt or
 * the Horizontal axis into acceleration, and counts down the bonus and push timers. FixedUpdate
 * turns acceleration and the collector offset into a target velocity and steers rotation, while
 * die reloads the first scene after a screen fade.
 */
using UnityEngine;
using branoren;
using System;

[AddComponentMenu("Scripts/Objects/PlayerController")]

public class PlayerController : ObjectBase
{

	public float speed { get { return _speed; } }
	public float level { get { return _level; } }
	

	/// <summary>
	/// Player states beside ObjectBase's; die() sets Dead.
	/// </summary>
	public class State
	{
		public const int Dead = 101;
	}

	/// <summary>
	/// Values for the animator's "state" integer; COMPACT serves MagicDrink, pushes and death.
	/// </summary>
	public const int ANIM_STATE_MOVE = 0x1;
	public const int ANIM_STATE_FLY = 0x2;
	public const int ANIM_STATE_COMPACT = 0x3;

	public const float X_CONTROLLABILITY = 6.2F;
	public const float Y_CONTROLLABILITY = 1.8F;
	public const float SPEED = 4.2F;

	private float _speed;
	private float _speedDefault;
	private float _speedDestination;

	/// <summary>
	/// xControllability scales horizontal force from input and yControllability the vertical pull
	/// toward the target; bonuses change the first and removeBonus resets both.
	/// </summary>
	private float xControllability = X_CONTROLLABILITY;
	private float yControllability = Y_CONTROLLABILITY;
	/// <summary>
	/// Per-step lerp weight pulling angular velocity toward the stabilizing target; the rocket
	/// raises it to 0.8 for a stiffer hold.
	/// </summary>
	private float rotationStabilizationFactor = 0.025F;

	private float _level;
	private float _levelDefault;
	private float _levelDestination;
	/// <summary>
	/// _lerp is one shared 0 to 1 progress for both the speed and the level ease, so calling
	/// changeLevel and changeSpeed together restarts one ease whose length is the later call's
	/// time.
	/// </summary>
	private float _lerp;
	private float _lerpTime;

	private Transform objectCollector;
	private Vector3 acceleration = Vector3.zero;

	private BonusController.Type currentBonus = BonusController.Type.None;
	/// <summary>
	/// removedBonus marks that blinking has started, so the blink timer is started once rather than
	/// every frame.
	/// </summary>
	private BonusController.Type removedBonus = BonusController.Type.None;
	private float currentBonusDuration;
	private Timer bonusDisappearTimer;

	#region Tweens

	private TweenLite tween;

	#endregion
	#region Bonus
	
	/// <summary>
	/// Returns false and grants nothing only while MagicDrink or Rocket is active. A Star only
	/// scores; a Shield over a Shield refreshes duration; a drink or rocket over a Shield removes
	/// the shield first and then applies itself.
	/// </summary>
	public bool addBonus(BonusController bonus)
	{
		if (currentBonus == BonusController.Type.MagicDrink || currentBonus == BonusController.Type.Rocket)
		{
			// игнорируя бонус
			return false;
		}
		
		// Scoring happens before the type checks, so every accepted bonus, Star included, adds its
		// score.
		SettingManager.scoreBonusThershold += bonus.score;
		SettingManager.scoreBonus += bonus.score;
		
		if (bonus.achievement != string.Empty)
			Achievements.instance.reportProgress(bonus.achievement);
		
		
		// обычная звезда не может модифицировать поведение игрока и переключать бонусы
		if (bonus.type == BonusController.Type.Star)
		{
			// позволяем дальнейшую обработку
			return true;
		}
		else
		{
			// Only None or Shield can be current here, because drink and rocket returned above.
			if (currentBonus == BonusController.Type.Shield)
			{
				if (bonus.type == BonusController.Type.Shield)
				{
					// текущий бонус: щит
					// новый бонус: щит
					// действия: включаем сеттинг щита и обновляем его длительность, удаляя текущий активный бонус установленный на отображение
					
					if (bonusDisappearTimer.running)
						// удаляем активный бонус установленный на отображение
						bonusDisappearTimer.stop();
					
					// вдруг условие 'щит' ложно
					if (!shield.objectEnabled)
						// включаем щит
						shield.objectEnabled = true;

					// сброс
					removedBonus = BonusController.Type.None;
					
					// обновляем длительность бонуса
					currentBonusDuration = bonus.duration;

					// позволяем дальнейшую обработку
					return true;
				}

				// текущий бонус: щит
				// новый бонус: напиток или ракета
				// действия: убираем текущий бонус и переходим к дальнейшей обработке
				removeBonus(currentBonus);
			}
		}
		
		
		// текущий бонус: нет
		// новый бонус: напиток, ракета или щит
		currentBonus = bonus.type;
		currentBonusDuration = bonus.duration;
		
		// записываем параметры
		
		xControllability = X_CONTROLLABILITY + bonus.controllabilityAdjust;
		// Reset for every bonus; the Rocket case below then raises it.
		rotationStabilizationFactor = 0.025F;
		rigidbody.mass = 5.0F + bonus.massAdjust;
		
		
		// установка стиля и анимации
		switch (bonus.type)
		{
		case BonusController.Type.MagicDrink:
			
			SoundPlayer.instance.play("playerBubble", true, "sound");
			
			// устанавливаем стиль и поведение
			_animator.SetInteger("state", ANIM_STATE_COMPACT);
			
			// переключаемся к другому слою камеры, скешивая в UI уровне
			gameObject.layer = CameraController.layerInAppInvoker;

			bubble.objectEnabled = true;
			changeLevel(2.4f, 2.0f);
			changeSpeed(SPEED + bonus.speedAdjust, 2.0f);
			
			break;
		
		case BonusController.Type.Shield:

			// устанавливаем анимацию
			_animator.SetInteger("state", ANIM_STATE_MOVE);

			// устанавливаем стиль
			shield.objectEnabled = true;
			changeLevel(0.4f, 2.0f);
			changeSpeed(SPEED + bonus.speedAdjust, 2.0f);	
			
			break;
		
		case BonusController.Type.Rocket:
			
			SoundPlayer.instance.play("playerRocket", true, "sound");
			
			// устанавливаем стиль и поведение
			_animator.SetInteger("state", ANIM_STATE_FLY);
			
			// переключаемся к другому слою камеры, скешивая в UI уровне
			gameObject.layer = CameraController.layerInAppInvoker;
			
			// устанавливаем стиль и поведение
			_particleSystem.Play();
			rocket.objectEnabled = true;
			rotationStabilizationFactor = 0.8F;

			changeLevel(2.4f, 1.0f);
			changeSpeed(SPEED + bonus.speedAdjust, 1.0f);
			
			break;
		}
		
		// позволяем дальнейшую обработку
		return true;
	}

	public BonusController.Type activeBonus { get { return currentBonus; } }
	
	/// <summary>
	/// value must be a boxed float; the unboxing cast throws for any other type.
	/// </summary>
	public void tweenUpdateLevel(object value)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = (float)value;
		transform.localPosition = localPosition;
	}
	
	/// <summary>
	/// Resets the shared bonus state and physics tuning whatever the type, then undoes the type's
	/// visuals. Shield and Rocket spawn a pooled prop at the visual's pose and fling it with an
	/// impulse. Called with None, only the generic reset and the ease back to defaults happen.
	/// </summary>
	public void removeBonus(BonusController.Type bonusType)
	{
		removedBonus = BonusController.Type.None;
		currentBonus = BonusController.Type.None;
		currentBonusDuration = 0.0F;
		
		xControllability = X_CONTROLLABILITY;
		yControllability = Y_CONTROLLABILITY;
		rotationStabilizationFactor = 0.025F;
		
		rigidbody.mass = 5.0F;

		// Stopping the blink here keeps a late tick from toggling the visuals of a bonus that is
		// gone.
		if (bonusDisappearTimer.running)
			bonusDisappearTimer.stop();
		
		switch (bonusType)
		{
		case BonusController.Type.MagicDrink:
			
			SoundPlayer.instance.stop("playerBubble");
			
			// устанавливаем стиль и анимацию
			_animator.SetInteger("state", ANIM_STATE_MOVE);
			
			bubble.objectEnabled = false;
			break;
		
		case BonusController.Type.Shield:
			
			// устанавливаем анимацию
			_animator.SetInteger("state", ANIM_STATE_MOVE);

			// устанавливаем стиль
			shield.objectEnabled = false;
			
			GameObject playerButton = ObjectPool.getInstance("PlayerButton");
			playerButton.transform.position = shield.position;
			playerButton.transform.rotation = shield.rotation;
			playerButton.GetComponent<Rigidbody>().AddForce(new Vector3(-10, 10, 2.4F), ForceMode.Impulse);
			playerButton.GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, 4), ForceMode.Impulse);
			
			break;
		
		case BonusController.Type.Rocket:

			SoundPlayer.instance.stop("playerRocket");
			
			// устанавливаем стиль и анимацию
			_animator.SetInteger("state", ANIM_STATE_MOVE);
			
			// устанавливаем стиль
			rocket.objectEnabled = false;
			_particleSystem.Stop();
			
			GameObject playerRocket = ObjectPool.getInstance("PlayerRocket");
			playerRocket.transform.position = rocket.position;
			playerRocket.transform.rotation = rocket.rotation;
			playerRocket.GetComponent<Rigidbody>().AddForce(new Vector3(-10, 20, 1.2F), ForceMode.Impulse);
			playerRocket.GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, 4), ForceMode.Impulse);
			
			break;
		}
		
		// Eases back to the defaults from Start over 2.5 s, starting from the current level and
		// speed.
		changeLevel(0.4f, 2.5f);
		changeSpeed(SPEED, 2.5f);
	}
	
	#endregion

	#region Rigidbody
	
	private Rigidbody _rigidbody;
	private Transform avatarTransform;
	private Transform shieldTransform;
	private Transform bubbleTransform;
	private Transform rocketTransform;
	private Transform shadowTransform;
	private ParticleSystem _particleSystem;
	
	private Quaternion defaultRotation;

	private Animator _animator;
	private Collider _collider;
	
	/// <summary>
	/// Hides Component.rigidbody with the reference cached in Start.
	/// </summary>
	public new Rigidbody rigidbody { set { _rigidbody = value; } get { return _rigidbody; } }
	
	#endregion
	
	public void Start() {

		if (SettingManager.initialized == false)
			SettingManager.init(1.0f);
		
		// restore level progression

		_speed = _speedDefault = _speedDestination = PlayerController.SPEED;
		// _lerpTime starts at 1 because Update divides by it; a time of zero would push _lerp to
		// infinity and Clamp01 then jumps the ease straight to 1.
		_level = _levelDefault = _levelDestination = 0.4f; _lerp = 0f; _lerpTime = 1f;

		rigidbody = GetComponent<Rigidbody>();
		
		objectCollector = SkyscraperController.instance.objectCollector;
		
		avatarTransform = transform.Find("avatar");
		
		shieldTransform = avatarTransform.Find("planePlayerShield");
		bubbleTransform = avatarTransform.Find("planePlayerBubble");
		rocketTransform = avatarTransform.Find("planePlayerRocket");
		
		shadowTransform = avatarTransform.Find("shadow");
		Vector3 localPosition = shadowTransform.localPosition;
		// The shadow is nudged 0.05 down each time Start runs and is shown only when effects are
		// enabled.
		localPosition += new Vector3(0.0f, -0.05f, 0.0f);
		shadowTransform.localPosition = localPosition;
		
		shadowTransform.gameObject.SetActive(SettingManager.fxEnabled);
		
		_animator = avatarTransform.GetComponent<Animator>();
		_collider = GetComponent<Collider>();
		_particleSystem = avatarTransform.Find("particleRocket").GetComponent<ParticleSystem>();
		
		bonusDisappearTimer = new Timer(200, 7);
		bonusDisappearTimer.addEventListener("timer", eventBonusDisappearTimer);
		
		// The rotation at start is the pose rotationStabilize pulls back toward.
		defaultRotation = transform.rotation;
		
		shield.objectEnabled = false;
		bubble.objectEnabled = false;
		rocket.objectEnabled = false;
	}
	
	/// <summary>
	/// Pausing pauses both sound loops; unpausing restarts only the loops whose visual is currently
	/// enabled.
	/// </summary>
	public bool pause
	{
		set
		{
			if (value)
			{
				SoundPlayer.instance.pause("playerBubble");
				SoundPlayer.instance.pause("playerRocket");
			}
			else
			{
				if (bubble.objectEnabled)
					SoundPlayer.instance.play("playerBubble", true, "sound");
				
				if (rocket.objectEnabled)
					SoundPlayer.instance.play("playerRocket", true, "sound");
			}
		}
	}

	#region Bonus Accessors

	/// <summary>
	/// Each access looks up the component again rather than caching it.
	/// </summary>
	public MonoBehaviourProxy bubble
	{
		get
		{
			return bubbleTransform.GetComponent<MonoBehaviourProxy>();
		}
	}
	
	public MonoBehaviourProxy rocket
	{
		get
		{
			return rocketTransform.GetComponent<MonoBehaviourProxy>();
		}
	}
	
	public MonoBehaviourProxy shield
	{
		get
		{
			return shieldTransform.GetComponent<MonoBehaviourProxy>();
		}
	}

	#endregion
	#region Events
	
	/// <summary>
	/// Each timer tick toggles the current bonus's visual, so it blinks before expiry; the drink
	/// and rocket also toggle their sound, and the rocket its particles.
	/// </summary>
	private void eventBonusDisappearTimer(CustomEvent customEvent)
	{
		switch (currentBonus)
		{
		case BonusController.Type.MagicDrink:
			
			bubble.objectEnabled = !bubble.objectEnabled;
			
			if (bubble.objectEnabled)
				SoundPlayer.instance.play("playerBubble", true, "sound");
			else
				SoundPlayer.instance.stop("playerBubble");
			
			break;
		
		case BonusController.Type.Shield:
			
			shield.objectEnabled = !shield.objectEnabled;
			break;
		
		case BonusController.Type.Rocket:
			
			if (rocket.objectEnabled)
			{
				SoundPlayer.instance.stop("playerRocket");
				
				rocket.objectEnabled = false;
				_particleSystem.Stop();
			}
			else
			{
				SoundPlayer.instance.play("playerRocket", true, "sound");
				
				rocket.objectEnabled = true;
				_particleSystem.Play();
			}
			
			break;
		}
	}
	
	private void eventChangeLevelComplete(CustomEvent customEvent = null)
	{
		tween.removeEventListener("complete", eventChangeLevelComplete);
		tween = null;
	}
	
	/// <summary>
	/// Runs after the death delay, starts the fade, and the fade's completion reloads the scene.
	/// </summary>
	private void eventDieDelayTimerComplete(CustomEvent customEvent = null)
	{
		ScreenOverlay.instance.addEventListener("complete", eventScreenFadePlayerDieComplete);
		ScreenOverlay.instance.fadeIn();
	}
	
	private void eventScreenFadePlayerDieComplete(CustomEvent customEvent)
	{
		ScreenOverlay.instance.removeEventListener("complete", eventScreenFadePlayerDieComplete);
		dieImmediately();
	}

	#endregion
	
	// procedure

	private void changeLevel(float level, float time)
	{
		// Starting from the current _level lets an interrupted ease continue from where it stands.
		_levelDefault = _level; _levelDestination = level; _lerp = 0f; _lerpTime = time;
	}
	
	private void changeSpeed(float speed, float time)
	{
		_speedDefault = _speed; _speedDestination = speed; _lerp = 0f; _lerpTime = time;
	}

	#region Die
	
	/// <summary>
	/// State.Dead marks the player as dead and makes repeat calls no-ops. Update and FixedUpdate
	/// stop driving the player while in it.
	/// </summary>
	public void die(bool delay)
	{
		if (state == State.Dead)
			return;
		
		state = State.Dead;
		
		if (activeBonus != BonusController.Type.None)
			removeBonus(activeBonus);
		
		if (tween != null && tween.isPlaying)
			tween.stop();

		changeSpeed(0.0f, 1.0f);

		if (SoundPlayer.instance.isPlaying("playerBubble"))
			SoundPlayer.instance.stop("playerBubble");

		if (SoundPlayer.instance.isPlaying("playerRocket"))
			SoundPlayer.instance.stop("playerRocket");
		
		_animator.SetInteger("state", ANIM_STATE_COMPACT);

		// The impulse torque is kept while linear velocity is zeroed and gravity enabled, so the
		// body drops while spinning.
		rigidbody.AddTorque(new Vector3(0, 0, 160), ForceMode.Impulse);
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = true;

		SoundPlayer.instance.play("playerBottom", false, "sound");
		
		// With delay, a one-shot Timer starts the fade later; without it the fade starts at once.
		if (delay)
		{
			Timer timer = new Timer(1500, 1);
			timer.addEventListener("timerComplete", eventDieDelayTimerComplete);
			timer.start();
		}
		else
		{
			eventDieDelayTimerComplete(null);
		}
	}
	
	private void dieImmediately()
	{
		// Scene index 0 is the first scene in the build list.
		Application.LoadLevel(0);
	}

	#endregion

	#region push()
	
	/// <summary>
	/// -1 means no push is active; a positive value counts seconds left in the compact animation.
	/// </summary>
	private float _pushCounter = -1.0F;

	/// <summary>
	/// A shielded player gets half the force and keeps its animation. A compactStateTime of zero or
	/// less leaves COMPACT set, since Update counts down only positive values.
	/// </summary>
	public void push(Vector3 force, ForceMode mode, float compactStateTime)
	{
		if (activeBonus == BonusController.Type.Shield)
		{
			rigidbody.AddForce(force * 0.5F, mode);
		}
		else
		{
			_animator.SetInteger("state", ANIM_STATE_COMPACT);
			_pushCounter = compactStateTime;
			
			rigidbody.AddForce(force, mode);
		}
	}
	
	#endregion
	
	// behavior
	
	private Vector3 _targetForce = new Vector3();
	private Vector3 _targetPosition = new Vector3();
	private float _targetDistance;
	
	public void OnDrawGizmos()
	{
		Gizmos.color = new Color(0, 0, 1, 0.6F);
		Gizmos.DrawWireSphere(_targetPosition, 0.5F);
	}
	
	/// <summary>
	/// Moves angular velocity 5% per physics step toward a spin of 8 around z.
	/// </summary>
	private void rotateAround()
	{
		Vector3 torque = new Vector3(0, 0, 8);
		rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, torque, 0.05F);
	}
	
	/// <summary>
	/// Takes the rotation one degree closer to defaultRotation, converts it to angle and axis, and
	/// uses the negated angle times the axis as target angular velocity, plus 6 times torqueAngle
	/// on z; an input of 0.5 gives torqueAngle -0.5 and adds -3.
	/// </summary>
	private void rotationStabilize(float torqueAngle)
	{
		var currentRotation = transform.rotation;
		
		var deltaRotation = Quaternion.RotateTowards(currentRotation, defaultRotation, 1.0F);
		
		float angle; Vector3 axis; deltaRotation.ToAngleAxis(out angle, out axis); angle = -angle; axis *= angle;
		
		axis.z += 6.0F * torqueAngle;

		rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, axis, rotationStabilizationFactor);
	}

	public void Update() {

		// accept time scale changes
		if (UnityEngine.Time.timeScale == 0f) return;

		// kill player
		if (state == State.Dead) return;
		
		// level progression

		_lerp = Mathf.Clamp01(_lerp + UnityEngine.Time.deltaTime / _lerpTime);

		_speed = Mathf.Lerp(_speedDefault, _speedDestination, LerpEase.easeInOut(_lerp));
		_level = Mathf.Lerp(_levelDefault, _levelDestination, LerpEase.easeInOut(_lerp));
		
		Vector3 position = Vector3.zero; position.z = _level; avatarTransform.localPosition = position;
		
		// A sleeping body would ignore velocity set in FixedUpdate, so it is woken every frame.
		if (rigidbody.IsSleeping())
			rigidbody.WakeUp();
		
		// инициализация управления
		if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			// Only x is written and it is overwritten each frame before scaling, so the factor
			// never accumulates; tilt is tripled, the desktop axis is left as is.
			acceleration.x = - Input.acceleration.x;
		
			// ускорение акселерометра
			acceleration *= 3.0F;
		}
		else
		{
			acceleration.x = - Input.GetAxis("Horizontal");
			
			// ускорение акселерометра
			acceleration *= 1.0F;
		}
		
		Stats.setValue("distance", _targetDistance);
		Stats.setValue("animator.speed", _animator.speed);
		
		Stats.setValue("acceleration.x", acceleration.x);
		// localPosition here is an inherited member, not a local.
		Stats.setValue("localPosition.x", localPosition.x);
		
		// The animator speeds up by 1.35 per second toward 1.5 while the target is more than 2.5
		// away and slows toward 1 otherwise; going from 1 to 1.5 takes about 0.37 s.
		if (_targetDistance > 2.5f) {

			_animator.speed = Mathf.Clamp(_animator.speed + 1.35f * UnityEngine.Time.deltaTime, 1f, 1.5f);

		} else {

			_animator.speed = Mathf.Clamp(_animator.speed - 1.35f * UnityEngine.Time.deltaTime, 1f, 1.5f);
			
		}
		
		// Past 3.5 on either side, input toward that side is cut to zero: at x = -3.6 an input of
		// -0.4 becomes 0, while +0.4 is kept.
		if (localPosition.x < -3.5f)
		{
			acceleration.x = Mathf.Clamp(acceleration.x, 0.0F, Single.MaxValue);
		}
		else
			if (localPosition.x > 3.5f)
			{
				acceleration.x = Mathf.Clamp(acceleration.x, Single.MinValue, 0.0F);
			}
		
		if (currentBonus != BonusController.Type.None)
		{
			// With a duration of 5, blinking starts after about 3.4 s and the bonus is removed
			// once the duration turns negative, after about 5 s.
			if (currentBonusDuration >= 0.0F)
			{
				currentBonusDuration -= Time.deltaTime;
				
				if (currentBonusDuration < 1.6F)
					if (removedBonus == BonusController.Type.None)
					{
						removedBonus = currentBonus;
						
						// начать моргание бонуса
						
						bonusDisappearTimer.reset();
						bonusDisappearTimer.start();
					}
			}
			else
			{
				removeBonus(currentBonus);
			}
		}
		else
		{
			if (_lerp > 0.75F && gameObject.layer == CameraController.layerInAppInvoker)
			{
				gameObject.layer = CameraController.layerPlayer;
			}
		}
		
		// обработка угловой скорости

		if (_pushCounter > 0.0F)
		{
			// Clamp01 also caps a push time above 1 to 1 on the first frame; on reaching 0 the
			// animation returns to the one the bonus needs.
			_pushCounter = Mathf.Clamp01(_pushCounter - Time.deltaTime);
			
			if (_pushCounter == 0.0F)
			{
				if(currentBonus == BonusController.Type.MagicDrink)
					_animator.SetInteger("state", ANIM_STATE_COMPACT);
				else if(currentBonus == BonusController.Type.Rocket)
					_animator.SetInteger("state", ANIM_STATE_FLY);
				else
					_animator.SetInteger("state", ANIM_STATE_MOVE);
				
				_pushCounter = -1.0F;
			}
		}
		
		// The shield rocks ±8 degrees with a period of about 0.63 s.
		float value = Mathf.Sin(Time.timeSinceLevelLoad * 10.0F) * 8.0F;
		
		// shield rotation
		shield.localRotation = Quaternion.AngleAxis(value, Vector3.forward);
	}

	public void FixedUpdate() {

		// kill player
		if (state == State.Dead) return;

		if (currentBonus == BonusController.Type.MagicDrink || _pushCounter > 0.0F)
		{
			rotateAround();
		}
		else
		{
			rotationStabilize(-acceleration.x);
		}
		
		Vector3 force = new Vector3();
		
		// Full desktop input of -1 becomes acceleration.x 1 and force.x 6.2.
		force.x = xControllability * acceleration.x;
		
		Vector3 position = transform.position;
		
		_targetPosition = objectCollector.transform.position; _targetPosition.y += 8.0F;
		Vector3 offset = _targetPosition - position;
		
		float levelFactor = (_level - 0.4f) / 2.0f;
		// The level lifts the vertical gain: at _level 2.4, levelFactor is (2.4 - 0.4) / 2 = 1 and
		// the gain is 1.8 + 2.4 = 4.2; at the default 0.4 it stays 1.8.
		force.y = (yControllability + levelFactor * 2.4f) * offset.y;
		
		_targetForce = force;
		
		// Zeroing x and z leaves only the vertical gap, which drives the animator speed in Update.
		_targetPosition.x = 0; _targetPosition.z = 0; position.x = 0; position.z = 0;
		_targetDistance = Vector3.Distance(_targetPosition, position);
	
		// Velocity moves 15% toward the target each physics step; z is always pulled toward 0.
		rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, _targetForce, 0.15F);
	}
}
