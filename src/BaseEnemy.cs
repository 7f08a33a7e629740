/*
 * Provides the shared enemy behaviour: a health pool that takes damage and switches the state
 * between Hit and Dying, box-shaped proximity checks against the player that also turn the enemy
 * to face them, and a Decision step that picks Walk or CombatRange and asks the mission for a
 * flanking spot. OnGUI draws an HP bar and a rising damage number each frame. A subclass's
 * PrepareStats must call Prepare before anything reads player, playerGUI or pathFinder. The
 * mission field is never assigned in this class.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour
{
#region Variables
	public GameObject ZombieRenderer;
	public float GetUpTimer;
	public bool IsRise;
	public int MaximumHp;
	public int CurrentHp;
	public bool CanBeOnGround;
	public float MovementSpeed;
	public DirectionEnum Direction;
	
	public PlayerController player;
	public Vector3 TargetPoint;
	public CharacterController controller;
	public bool DealDamage;
	
	public float Delay;
	public float DelayTimer;
	
	public float attackInterval = 0;
	public float LifeTimer;
	
	public EnemyStateEnum status;
	public float timer;
	public float attackTimer;
	public Mission mission;
	
	/// <summary>
	/// Horizontal offset from the player's x that Decision compares against when choosing a left or
	/// right flanking side.
	/// </summary>
	public float xConstantMove = 2.0f;
	
	/// <summary>
	/// Half-width of the melee box along x, used by IsInAttackRange.
	/// </summary>
	private float xConstantAttack = 2.2f;
	private Texture2D HpBar;
	private float hpBarMaximum = 50.0f;
	private float hpBarHeight = 10.0f;
	public float groundTimer;
	public string hitAnimation;
	public float damageDisplayCounter;
	public int currentDamage;
	public bool isDisplayDamage;
	private PlayerGUI playerGUI;
	protected PathFinder pathFinder;
	
	public EnemyFlankingEnum FlankingType;
#endregion

	public virtual void PrepareStats()
	{
	}

	protected void Prepare()
	{
		// Both components are taken from the same scene object named "Player", so the player's
		// controller and GUI must sit on one object.
		player = GameObject.Find("Player").GetComponent<PlayerController>();
		playerGUI = GameObject.Find("Player").GetComponent<PlayerGUI>();
		
		// A MaximumHp of zero is treated as unset and becomes 20.
		if(MaximumHp == 0)
			MaximumHp = 20;
		
		CurrentHp = MaximumHp;
		
		// Starts at 5 so a subclass's first timer-gated step (such as LeaderZombie's 0.25 s walk
		// repath) runs right away.
		timer = 5;
		HpBar = (Texture2D)Resources.Load("GUI/HP");
		
		// The PathFinder is added at runtime and given this enemy as a back-reference; Move
		// depends on it.
		pathFinder = this.gameObject.AddComponent<PathFinder>();
		pathFinder.enemy = this;
		FlankingType = EnemyFlankingEnum.NoWay;
	}
	
	public void PlayWalk()
	{
		if(!animation.IsPlaying("walk1"))
			animation.Play("walk1");
	}
	
	public bool ReceiveDamage(int damage)
	{
		return ReceiveDamage(damage, true);
	}
	
	public bool ReceiveDamage(int damage, bool overrideAttack)
	{
		// Once dead or dying, further damage is ignored, so the method returns true only on the
		// hit that kills.
		if(CurrentHp <= 0 || status == EnemyStateEnum.Dead || status == EnemyStateEnum.Dying)
			return false;
		
		CurrentHp -= damage;
		damageDisplayCounter = 0.0f;
		currentDamage = damage;
		isDisplayDamage = true;
		
		// Attack, Rise, HitOnGround and GetUp are not interrupted here; any other state becomes
		// Hit, and hitAnimation is cleared so the subclass picks a fresh one.
		if(status != EnemyStateEnum.Attack && status != EnemyStateEnum.Rise &&
			status != EnemyStateEnum.HitOnGround && status != EnemyStateEnum.GetUp)
			{
			status = EnemyStateEnum.Hit;
			hitAnimation = string.Empty;
			}
		
		// With overrideAttack an attack is cut short and attackTimer is pushed back 0.3 s, clamped
		// at zero (0.2 becomes 0).
		if(overrideAttack && status == EnemyStateEnum.Attack)
		{
			status = EnemyStateEnum.Hit;
			hitAnimation = string.Empty;
			attackTimer -= 0.3f;
			
			if(attackTimer < 0)
				attackTimer = 0;
		}
		
		if(mission.playerData.IsSound == true)
		{
			audio.PlayOneShot(mission.HitSound);
		}
		
		if(CurrentHp <= 0)
		{
			// Die runs before the status becomes Dying, so an override still sees the previous
			// state, such as HitOnGround.
			Die();
			status = EnemyStateEnum.Dying;
			collider.enabled = false;
			CurrentHp = 0;
			timer = 0;
			return true;
		}
		
		return false;
	}
	
	protected virtual void Die()
	{
	}
	
	protected bool IsPlaying(string animationName)
	{
		if(animation.IsPlaying(animationName))
			return true;
		
		return false;
	}
	
	public virtual int GivePoints()
	{
		return MaximumHp;
	}
	
	public virtual void HitOnGround()
	{
	}
	
	protected void Move()
	{
		pathFinder.GoTo(TargetPoint);
	}
	
	/// <summary>
	/// True when the enemy is strictly within zAttackConstant in z and xConstantAttack (2.2) in x
	/// of the player. With the player at x=10, x=12 is inside and x=12.2 is not. It also turns the
	/// enemy toward the player.
	/// </summary>
	public bool IsInAttackRange
	{
		get
		{
			if(this.transform.position.z < player.transform.position.z + GlobalSettings.zAttackConstant)
				if(this.transform.position.z > player.transform.position.z - GlobalSettings.zAttackConstant)
					if(this.transform.position.x < player.transform.position.x + xConstantAttack)
						if(this.transform.position.x > player.transform.position.x - xConstantAttack)
						{
							Rotate();
							return true;
						}
						
			return false;
		}
	}
	
	/// <summary>
	/// Ranged check: only the z band counts, and it also turns the enemy.
	/// </summary>
	public bool IsInRangeAttackRange
	{
		get
		{
			if(this.transform.position.z < player.transform.position.z + GlobalSettings.zAttackConstant)
				if(this.transform.position.z > player.transform.position.z - GlobalSettings.zAttackConstant)
				{
					Rotate();
					return true;
				}
						
			return false;
		}
	}
	void OnGUI()
	{
		// Display the HP bar if only there is one and the game is currently running.
		if(CurrentHp > 0 && mission.player.gameStatus == GameStatusEnum.Game && LifeTimer > 2.0f)
		{
			// Width is proportional to health: 15 of 20 HP gives 50 × 0.75 = 37.5 pixels. It is
			// clamped when HP is above the maximum.
			float healthBar = hpBarMaximum * (CurrentHp / (float)MaximumHp);
			
			if(healthBar > hpBarMaximum)
				healthBar = hpBarMaximum;
			
			Vector3 position = this.transform.position;
			position.x -= 0.32f;
			
			// Fixed world height, whatever the enemy's own y.
			position.y = 2.54f;
			Vector3 hpBar = Camera.mainCamera.WorldToScreenPoint(position);
			// Screen y is flipped because GUI coordinates start at the top while
			// WorldToScreenPoint starts at the bottom.
			hpBar.y = Screen.height - hpBar.y;
			
			Rect rectangle = new Rect (hpBar.x, hpBar.y, healthBar, hpBarHeight);
			GUI.DrawTexture(rectangle, HpBar);
		}
		
		// The number shows for 1.5 s and rises 0.75 world units per second; the subclass advances
		// damageDisplayCounter.
		if(isDisplayDamage && damageDisplayCounter < 1.5f)
		{
			Vector3 position = this.transform.position;
			position.x -= 0.3f;
			position.y = 2.0f + damageDisplayCounter * 0.75f;
			Vector3 damage = Camera.mainCamera.WorldToScreenPoint(position);
			
			damage.y = Screen.height - damage.y;
			
			Rect rectangle = new Rect(damage.x, damage.y, 20.0f,20.0f);
			// The shared skin style is tinted black only for this label and then restored, so
			// other users of the style keep their colour.
			Color oldColor = playerGUI.Skin.customStyles[1].normal.textColor;
			
			playerGUI.Skin.customStyles[1].normal.textColor = Color.black;
			GUI.Label(rectangle, currentDamage.ToString(), playerGUI.Skin.customStyles[1]);
			playerGUI.Skin.customStyles[1].normal.textColor = oldColor;
		}
	}
	
	protected void DeductAttackTimer()
	{
		attackTimer -= Time.deltaTime;
		
		if(attackTimer < 0)
			attackTimer = 0;
	}
	
	/// <summary>
	/// Turns only when the enemy is on the wrong side for its current direction: yaw 270 faces left
	/// and 90 faces right. Equal x leaves it unchanged.
	/// </summary>
	protected void Rotate()
	{
		if(transform.position.x > player.transform.position.x && Direction == DirectionEnum.Right)
		{
			Direction = DirectionEnum.Left;
			transform.rotation = Quaternion.Euler(new Vector3(0,270,0));
		}
		else if(transform.position.x < player.transform.position.x && Direction == DirectionEnum.Left)
		{
			Direction = DirectionEnum.Right;
			transform.rotation = Quaternion.Euler(new Vector3(0,90,0));
		}
	}
	
	protected bool Decision()
	{
		return Decision(false);
	}

	protected bool Decision(bool isRange)
	{
		// An enemy more than 25 units behind the player on x is removed from the mission and
		// destroyed.
		if(transform.position.x + 25.0f < player.transform.position.x)
		{
			mission.RemoveEnemy(this);
			GameObject.Destroy(gameObject);
		}
		
		// Returns true only when in melee range, with the state set to CombatRange.
		if(IsInAttackRange)
		{
			status = EnemyStateEnum.CombatRange;
			return true;
		}
		Rotate();

		if(transform.position.z > player.transform.position.z + GlobalSettings.zAttackConstant ||
			transform.position.z < player.transform.position.z - GlobalSettings.zAttackConstant)
			{
			status = EnemyStateEnum.Walk;
			}

		var orientation = EnemyFlankingEnum.Right;
		if(isRange)
		{
			orientation = EnemyFlankingEnum.RightRange;
		}
		
		// An x exactly equal to the player's x plus xConstantMove matches neither branch, so the
		// status stays as it was and the orientation stays Right.
		if(transform.position.x > player.transform.position.x + xConstantMove)
		{
			status = EnemyStateEnum.Walk;
		}
		else if(transform.position.x < player.transform.position.x + xConstantMove)
		{
			status = EnemyStateEnum.Walk;
			orientation = EnemyFlankingEnum.Left;
			if(isRange)
			{
				orientation = EnemyFlankingEnum.LeftRange;
			}
		}
		
		mission.DetermineFlankingPosition(this, orientation);

		// A ranged enemy inside the z band switches to CombatRange after its flanking position has
		// been set.
		if(isRange && IsInRangeAttackRange)
		{
			status = EnemyStateEnum.CombatRange;
		}
		return false;
	}
}
