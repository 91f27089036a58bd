/*
 * Drives one fighter. Each frame it reads that player's axes and buttons, then moves, jumps,
 * blocks or attacks through the rigidbody and picks animations. It then checks whether an active
 * fist or kick box overlaps the opponent taken from scr_gameManager. A landed attack calls the
 * opponent's Hit, which knocks it back, stuns it and may pop one of its coins back out, while
 * PickedUp counts coins down toward victory. Attack state is set in Attack, cleared in PunchOver
 * or KickOver after a timed delay, and attackLanded limits each attack to a single hit.
 */
using UnityEngine;

public class scr_entity : MonoBehaviour 
{
	public AudioClip snd_punch;
	public AudioClip snd_coin;
	public AudioClip snd_block;
	public AudioClip snd_jump;
	public AudioClip snd_swipe;
	
	/// <summary>
	/// Selects this fighter's input names and which player UpdateHitCheck treats as the opponent.
	/// Any value other than One uses the p2 inputs.
	/// </summary>
	public PlayerIndex index;

	// modifiers
	public float 	groundLevel 	= 2.0f;
	public float	movementSpeed 	= 3.0f;
	public float	jumpForce		= 10.0f;
	public bool		canDoubleJump	= false;
	/// <summary>
	/// Sets the layers that the downward raycast in IsGrounded counts as ground.
	/// </summary>
	public LayerMask layerMap 		= new LayerMask();

	// Punching
	public float hitDamage 		= 10.0f;
	public float kickDamage 	= 15.0f;
	public float maxHealth 		= 100.0f;

	/// <summary>
	/// Holds the coins this player still has to collect. PickedUp lowers it and reaching 0 wins,
	/// while SpawnCoin raises it on a hit, never above the starting value saved in coinTotalValue.
	/// </summary>
	public int totalPickUps 	= 10;
	
	public GameObject stunEffect;
	public scr_items coin;

	/// <summary>
	/// The x values of the forces and knockbacks are multiplied by localScale.x, the ±1 facing
	/// sign, so they point the way the fighter faces.
	/// </summary>
	public Vector2 punchForce = Vector2.zero;
	public Vector2 punchKnockback = Vector2.zero;
	public float punchDuration = 0.25f;
	public float punchCooldown = 0.5f;

	public Vector2 kickForce = Vector2.zero;
	public Vector2 kickKnockback = Vector2.zero;
	public float kickDuration = 0.3f;

	public scr_healthbar healthbar;
	public tk2dTextMesh ui;

	// Speed mod
	private float speedMod = 1f;

	// Air mod
	private float jumpMod = 1f;

	private bool haveDoubleJumped = false;
	private float currentPunchCooldown = 0f;
	/// <summary>
	/// Starts true, so no air kick is possible until the fighter first lands out of the fall
	/// animation, which clears it.
	/// </summary>
	private bool haveKicked = true;
	/// <summary>
	/// Set once an attack connects or is blocked, so the same punch or kick cannot hit again on
	/// later frames. It is cleared when the attack ends.
	/// </summary>
	private bool attackLanded = false;

	private float currentHealth = 0.0f;

	private int coinTotalValue = 0;

	// Properties
	protected bool canMove = true;
	protected 	tk2dSpriteAnimator 	animator 	= null;
	protected 	tk2dBaseSprite 		sprite 		= null;
	protected 	bool 				isAttacking = false;
	protected 	bool 				isBlocking 	= false;
	protected 	bool 				isKicking 	= false;
	protected 	bool 				isDoingSpecial = false;
	protected 	float				blockActiveTime = 0.0f;
	
	protected BoxCollider2D fistBox;
	protected BoxCollider2D kickBox;

	protected bool isStunned = false;
	protected float stunEndTime = 0.0f;
	protected GameObject currentStunFX;

	protected bool playDeathFFS = false;

	/// <summary>
	/// Stores last call's button state, so GetJump and GetAttack report only fresh presses.
	/// </summary>
	private bool preJump = false;
	private bool preAttack = false;

	public event ButtonEvent aButtonPressed;
	public event ButtonEvent bButtonPressed;
	public event ButtonEvent xButtonPressed;
	public event ButtonEvent yButtonPressed;
	public delegate void ButtonEvent();

	private void Start () 
	{
		animator = GetComponentInChildren<tk2dSpriteAnimator>();
		sprite = GetComponentInChildren<tk2dBaseSprite>();

		// scr_gameManager puts the players on layers 8 and 9, so ignoring these pairs lets
		// fighters pass through each other. Contact between them is found only by the Aabb checks.
		Physics2D.IgnoreLayerCollision(8, 9, true);
		Physics2D.IgnoreLayerCollision(8, 11, true);
		Physics2D.IgnoreLayerCollision(9, 11, true);

		// Needs child objects named fistbox and kickbox that carry a BoxCollider2D. These are the
		// attack boxes tested against the opponent.
		fistBox = transform.FindChild("fistbox").GetComponent<BoxCollider2D>();
		kickBox = transform.FindChild("kickbox").GetComponent<BoxCollider2D>();

		currentHealth = maxHealth;

		ui.text = "Coins: " + totalPickUps;
		coinTotalValue = totalPickUps;

		OnStart();
	}

	protected virtual void OnStart()
	{}

	private void Update () 
	{
		UpdateControls();
		UpdateHitCheck();

		OnUpdate();
	}

	protected virtual void OnUpdate()
	{}

	protected virtual void UpdateHitCheck()
	{
		if (isAttacking && !attackLanded)
		{
			// Player one attacks player two and player two attacks player one.
			scr_entity e = (index == PlayerIndex.One) ? scr_gameManager.Instance.GetPlayer2() : scr_gameManager.Instance.GetPlayer1();
			
			if (isKicking)
			{
				if (e != null && Aabb.Colliding(kickBox.gameObject, e.gameObject))
				{
					// A blocking opponent uses up the attack: the block sound plays and the
					// opponent gets no knockback and no stun.
					if (e != null && e.isBlocking)
					{
						attackLanded = true;
						SoundHelper.PlaySound(snd_block);
						return;
					}
					
					// Time to knock the player
					e.Hit(new Vector2(kickKnockback.x * transform.localScale.x, kickKnockback.y + Random.Range(0, 50)), 0.5f);
					attackLanded = true;
				}
			}
			else
			{
				if (e != null && Aabb.Colliding(fistBox.gameObject, e.gameObject))
				{
					if (e != null && e.isBlocking)
					{
						attackLanded = true;
						SoundHelper.PlaySound(snd_block);
						return;
					}
					
					// Time to knock the player
					e.Hit(new Vector2(punchKnockback.x * transform.localScale.x, punchKnockback.y + Random.Range(0, 50)), 0.2f);
					attackLanded = true;
				}
			}
			
		}
	}
	
	private void UpdateControls()
	{	
		// While stunned, all input is skipped, including the press tracking in GetJump and
		// GetAttack. The stun effect is destroyed on the first frame after stunEndTime.
		if (isStunned)
		{
			if (Time.time > stunEndTime)
			{
				isStunned = false;
				Destroy (currentStunFX);
			}
			
			return;
		}
		
		if (canMove)
		{
			float horizontal = GetHorizontalAxis();
			
			if (horizontal != 0 && !isBlocking)
			{
				// Ground speed scales with speedMod but air control does not. With movementSpeed 3
				// and speedMod 1.5, the fighter moves 4.5 on the ground and 2.4 in the air.
				if (IsGrounded())
				{
					rigidbody2D.velocity = new Vector2(speedMod * movementSpeed * horizontal, rigidbody2D.velocity.y);
				}
				else
				{
					rigidbody2D.velocity = new Vector2(movementSpeed * 0.8f * horizontal, rigidbody2D.velocity.y);
				}
				// Walk only starts when none of these animations is playing, so moving does not
				// cut off a jump, fall, air kick, dive or KO.
				if (!animator.IsPlaying("walk") && !animator.IsPlaying("jump")	&& !animator.IsPlaying("fall") && !animator.IsPlaying("airkick") && !animator.IsPlaying("dive") && !animator.IsPlaying("KO"))
					animator.Play("walk");
				
				// Facing is the sign of localScale.x. It flips only when the input disagrees with
				// it, and flipping also resets the y and z scale to 1.
				if (horizontal > 0)
				{
					if (transform.localScale.x < 0)
					{
						transform.localScale = Vector3.one;
					}
				}
				else if (horizontal < 0)
				{
					if (transform.localScale.x > 0)
					{
						transform.localScale = new Vector3(-1, 1, 1);
					}
				}
				
				
			}
			else if (!isAttacking)
			{
				// With no input, or while blocking, horizontal motion stops, but not during an
				// attack, so attack forces are not cancelled.
				rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
				
				if (!animator.IsPlaying("idle") && !animator.IsPlaying("jump")	&& !animator.IsPlaying("fall") && !animator.IsPlaying("airkick") && !animator.IsPlaying("punch") && !animator.IsPlaying("dive") && !animator.IsPlaying("pull") && !animator.IsPlaying("block") && !animator.IsPlaying("KO"))
					animator.Play("idle");
			}
		}
		
		if (GetJump() && !isBlocking)
		{
			// The A event fires on every fresh press made while not blocking, even when canMove is
			// false and no jump happens.
			if (aButtonPressed != null) aButtonPressed();

			if (canMove)
			{
				if (IsGrounded())
				{
					animator.Play("jump");
					SoundHelper.PlaySound(snd_jump);

					Debug.Log ("Should Jump");
					rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, jumpForce * jumpMod);
				}
				else if (canDoubleJump && !haveDoubleJumped)
				{
					animator.Play("jump");
					rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, jumpForce * jumpMod);
					haveDoubleJumped = true;
				}
			}
		}
		
		if (GetAttack())
		{
			Attack ();

			// Fires on every fresh attack press, whether or not Attack actually started one.
			if (xButtonPressed != null) xButtonPressed();
		}

		// Blocking is held rather than triggered by a fresh press: holding the button keeps the
		// block, and releasing it returns to idle.
		if (GetBlock())
		{
			Block ();

			if (bButtonPressed != null) bButtonPressed();
		}
		else
		{
			if (isBlocking)
			{
				animator.Play("idle");
				isBlocking = false;
			}
		}
		
		// Any airborne moment outside an air kick or KO switches to fall. Landing while fall plays
		// returns to idle and re-arms the air kick.
		if (!animator.IsPlaying("fall") && !animator.IsPlaying("airkick") && !animator.IsPlaying("KO"))
		{
			if (!IsGrounded ())
			{
				animator.Play ("fall");
			}
		}
		else if (animator.IsPlaying("fall"))
		{
			if (IsGrounded())
			{
				animator.Play ("idle");
				haveKicked = false;
			}
		}
		
		
		if (canDoubleJump && haveDoubleJumped)
		{
			if (IsGrounded())
			{
				haveDoubleJumped = false;
			}
		}
	}

	protected void Attack()
	{	
		// Only one action runs at a time: during an attack, block or special, the request is
		// ignored.
		if (isDoingSpecial || isBlocking || isAttacking)
			return;

		if (IsGrounded())
		{
			// The cooldown starts when a punch ends. With punchDuration 0.25 and punchCooldown
			// 0.5, a punch at t=0 ends at 0.25 and the next one is allowed from t=0.75.
			if (Time.time < currentPunchCooldown)
				return;

			SoundHelper.PlaySound(snd_swipe);

			isAttacking = true;
			SetCanMove(false);
			animator.Play("punch");

			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.AddForce(new Vector2(transform.localScale.x * punchForce.x, transform.localScale.y * punchForce.y));
			
			// Add the Timer!
			scr_Message m = gameObject.AddComponent<scr_Message>();
			// PunchOver is passed here only by name, together with punchDuration, to a new
			// scr_Message component. PunchOver restores movement, clears the attack state and
			// starts the cooldown.
			m.Init(this.gameObject, "PunchOver", punchDuration);
		}
		else
		{
			// In the air only one kick is allowed per airtime and there is no cooldown. Velocity
			// is kept and the kick force is added on top.
			if (haveKicked)
			{
				return;
			}

			SoundHelper.PlaySound(snd_swipe);

			isAttacking = true;
			isKicking = true;
			haveKicked = true;
			
			SetCanMove(false);
			
			animator.Play("airkick");

			rigidbody2D.AddForce(new Vector2(transform.localScale.x * kickForce.x, transform.localScale.y * kickForce.y));
			
			// Add the Timer!
			scr_Message m = gameObject.AddComponent<scr_Message>();
			m.Init(this.gameObject, "KickOver", kickDuration);
		}
	}

	private void PunchOver()
	{
		animator.Play ("idle");
		isAttacking = false;
		attackLanded = false;
		SetCanMove(true);

		currentPunchCooldown = Time.time + punchCooldown;
	}

	private void KickOver()
	{
		animator.Play ("fall");
		isAttacking = false;
		isKicking = false;
		attackLanded = false;
		SetCanMove(true);
	}

	protected void Block()
	{
		if (isDoingSpecial || isBlocking || isAttacking)
			return;
		
		// A block only starts on the ground, and it stops the fighter dead.
		if (IsGrounded())
		{
			isBlocking = true;
			rigidbody2D.velocity = Vector2.zero;
			animator.Play("block");
		}
	}

	/// <summary>
	/// A new stun is dropped if it would end before the current one. For example, when stunned
	/// until t=2.0, a 0.5 s stun at t=1.2 would end at 1.7 and is ignored, while a 1 s stun extends
	/// the stun to 2.2.
	/// </summary>
	public virtual void Stunned(float duration)
	{
		// Check to overlap the stun
		if (Time.time + duration < stunEndTime)
			return;
		
		isStunned = true;
		stunEndTime = Time.time + duration;
		
		rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
		
		// The effect is made once and parented to the fighter, so a longer stun reuses it. It sits
		// 0.5 above the fighter and 0.1 lower in z.
		if (currentStunFX == null)
		{
			currentStunFX = (GameObject)Instantiate (stunEffect, new Vector3 (transform.position.x, transform.position.y + 0.5f, transform.position.z - 0.1f), new Quaternion());
			currentStunFX.transform.parent = transform;
		}
		
		animator.Play ("idle");
	}
	
	public void Hit(Vector2 force, float stun)
	{	
		// The hit player may drop a coin first. Velocity is then zeroed, so the knockback force
		// alone sets the resulting motion.
		SpawnCoin ();

		SoundHelper.PlaySound(snd_punch);
		// Apply the force
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.AddForce(force);
		Stunned(stun);
		
		if (currentHealth <= 0)
		{
			currentHealth = 0;
			Destroy (this.gameObject);
		}

		if (healthbar != null)
		{
			healthbar.SetHealth(GetHealthPrec());
		}
	}

	/// <summary>
	/// Only a leading or tied player drops a coin. For example, with P1 at 4 left and P2 at 6, a
	/// hit on P1 passes 4 ≤ 6 and 4 &lt; 10, so P1 goes to 5. The coin appears 3 units above, is
	/// pushed 450 left or right and 300 up, and is registered with the manager so either player can
	/// collect it.
	/// </summary>
	private void SpawnCoin()
	{
		if (index == PlayerIndex.One && !scr_gameManager.Instance.P1HaveMoreCoins())
			return;

		if (index == PlayerIndex.Two && !scr_gameManager.Instance.P2HaveMoreCoins())
			return;

		if (totalPickUps < coinTotalValue) 
		{
			totalPickUps += 1;
			ui.text = "Coins: " + totalPickUps;

			scr_items item = (scr_items)Instantiate(coin, new Vector3(transform.position.x, transform.position.y + 3, transform.position.z), new Quaternion());
			scr_gameManager.Instance.AddCoin(item);

			int side = (Random.value > 0.5f) ? -1 : 1;

			item.rigidbody2D.AddForce(new Vector2(450 * side, 300));
		}
	}

	public bool IsGrounded()
	{
		// Casts 1.5 units straight down from the object's position against layerMap. Any hit
		// counts as grounded.
		return (Physics2D.Raycast(transform.position, -Vector2.up, 1.5f, layerMap.value).collider != null );
	}

	public bool IsStunned()
	{
		return isStunned;
	}

	public void SetCanMove(bool to)
	{
		canMove = to;
	}

	public void SetSpeedMod(float to)
	{
		speedMod = to;
	}

	public void SetJumpMod(float to)
	{
		jumpMod = to;
	}

	public float GetBlockActiveTime()
	{
		return blockActiveTime;
	}

	public bool Blocked()
	{
		return isBlocking;
	}

	public float GetHealth()
	{
		return currentHealth;
	}

	public float GetHealthPrec()
	{
		// Returns health as a fraction of maxHealth for the health bar. It is 1 at start.
		return currentHealth / maxHealth;
	}

	public void PickedUp()
	{
		SoundHelper.PlaySound(snd_coin);

		totalPickUps -= 1;
		ui.text = "Coins: " + totalPickUps;

		// Victory fires only when the count lands exactly on 0.
		if (totalPickUps == 0)
		{
			scr_gameManager.Instance.Victory(this);
		}
	}
	
	public float GetHorizontalAxis()
	{
		if (index == PlayerIndex.One)
			return Input.GetAxis("p1Horizontal");
		
		return Input.GetAxis("p2Horizontal");
	}
	
	public float GetVerticalAxis()
	{
		if (index == PlayerIndex.One)
			return Input.GetAxis("p1Vertical");
		
		return Input.GetAxis("p2Vertical");
	}
	
	/// <summary>
	/// Returns true only on the frame the button goes down, because preJump holds the previous
	/// call's state. A second call in the same frame returns false.
	/// </summary>
	public bool GetJump()
	{
		bool jump = false;
		if (index == PlayerIndex.One)
		{
			jump = (Input.GetButton("p1Jump") && !preJump);
			preJump = Input.GetButton ("p1Jump");

			if (jump)
				Debug.Log ("p1 jump!");

			return jump;
		}
		
		jump = (Input.GetButton("p2Jump") && !preJump);
		preJump = Input.GetButton ("p2Jump");

		if (jump)
			Debug.Log ("p2 jump!");
		
		return jump;
	}
	
	public bool GetAttack()
	{
		bool attack = false;
		if (index == PlayerIndex.One)
		{
			attack = (Input.GetButton("p1Attack") && !preAttack);
			preAttack = Input.GetButton ("p1Attack");
			return attack;
		}
		
		attack = (Input.GetButton("p2Attack") && !preAttack);
		preAttack = Input.GetButton ("p2Attack");
		return attack;
	}
	
	public bool GetBlock()
	{
		if (index == PlayerIndex.One)
			return Input.GetButton("p1Block");
		
		return Input.GetButton("p2Block");
	}
}
