/*
 * Implements a melee leader enemy whose Update runs a per-frame state machine over the base
 * class's status. PrepareStats must run first: it calls Prepare, picks a walk style, and starts in
 * Rise or through Decision. Each frame while the game is running, the timers advance and an
 * optional start Delay keeps it idle. After that it heals the other living enemies, then handles
 * the current state. Damage comes in through the base ReceiveDamage, and Update carries Dying on
 * to Dead and then removal. The enemy's y is forced to 0 at the end of each frame.
 */
using System;
using UnityEngine;

public class LeaderZombie : BaseEnemy
{
	private string idleAnimation;
	private string attackAnimation;
	private string walkAnimation;
	private float healTimer;
	public GameObject ClawEffect;
	
	
	public override void PrepareStats()
	{
		Prepare();
		SelectWalkAnimation();
		
		if(IsRise)
		{
			status = EnemyStateEnum.Rise;
			RiseAnimation();
		}
		else
		{
			Decision();
		}
		
		if(mission.playerData.IsSound == true)
		{
			audio.PlayOneShot(mission.RiseSound);
		}
		
		controller = GetComponent<CharacterController>();
		
		idleAnimation = "idle";
		
		// With a start delay the enemy idles until DelayTimer passes Delay in Update.
		if(Delay > 0)
			animation.Play(idleAnimation);
		
		animation["getup2"].speed = 1.25f;
		ClawEffect = mission.ClawEffect;
	}
	
	protected override void Die ()
	{
		DeadAnimation();
	}
	
	/// <summary>
	/// A knockdown plays "die" and resets groundTimer; after GetUpTimer seconds Update moves to
	/// GetUp.
	/// </summary>
	public override void HitOnGround ()
	{
		if(CurrentHp <= 0 || status == EnemyStateEnum.Dead || status == EnemyStateEnum.Dying)
			return;
		
		animation.Play("die");
		status = EnemyStateEnum.HitOnGround;
		groundTimer = 0;
	}
	
	/// <summary>
	/// Every 2 s each living enemy in the mission that is not a LeaderZombie gains 6 HP, capped at
	/// its maximum, so 17/20 becomes 20. The heal timer pauses in the dead, rising and knocked-down
	/// states.
	/// </summary>
	private void Heal()
	{
		if(status == EnemyStateEnum.Dead || status == EnemyStateEnum.Dying ||
			status == EnemyStateEnum.Rise || status == EnemyStateEnum.HitOnGround ||
			status == EnemyStateEnum.GetUp)
			return;
		
		healTimer += Time.deltaTime;
		
		if(healTimer > 2.0f)
		{
			healTimer = 0.0f;
			foreach(var unit in mission.CurrentEnemies)
			{
				if(unit is LeaderZombie)
					continue;
				
				if(unit.CurrentHp <= 0)
					continue;
				
				unit.CurrentHp += 6;
				
				if(unit.CurrentHp > unit.MaximumHp)
					unit.CurrentHp = unit.MaximumHp;
			}
		}
	}
	
	
	void Update()
	{
		if(mission.player.gameStatus != GameStatusEnum.Game)
			return;

		LifeTimer += Time.deltaTime;
		damageDisplayCounter += Time.deltaTime;
		DelayTimer += Time.deltaTime;
		
		// During the delay only the life, damage-display and delay timers advance.
		if(DelayTimer < Delay && Delay > 0)
			return;
		
		timer += Time.deltaTime;
		Heal();
		
		switch(status)
		{
		case EnemyStateEnum.Dead:
			if(timer > 1.5f)
			{
				mission.RemoveEnemy(this);
				GameObject.Destroy(gameObject);
				return;
			}
			break;
		case EnemyStateEnum.Dying:
			if(!animation.IsPlaying("die"))
			{
				// The timer is reset so the Dead state removes the enemy 1.5 s after the poison
				// effect spawns 0.5 units behind where it faces.
				timer = 0;
				GameObject poisonEffect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/poisonFumeBase"));
				Vector3 position = this.transform.position;
				if(Direction == DirectionEnum.Left)
				{
					position.x += 0.5f;
				}
				else
				{
					position.x -= 0.5f;
				}
				
				poisonEffect.transform.position = position;
				status = EnemyStateEnum.Dead;
			}
			break;
		case EnemyStateEnum.GetUp:
			if(!animation.IsPlaying("getup2"))
				status = EnemyStateEnum.CombatRange;
			break;
		case EnemyStateEnum.HitOnGround:
			groundTimer += Time.deltaTime;
			
			if(groundTimer > GetUpTimer)
			{
				status = EnemyStateEnum.GetUp;
				animation.Play("getup2");
			}
			break;
		case EnemyStateEnum.Hit:
			
			// A hit animation is chosen once per hit; when it ends the enemy goes back to
			// CombatRange.
			if(String.IsNullOrEmpty(hitAnimation))
			{	
				SelectHitAnimation();
			}
			if(!animation.IsPlaying(hitAnimation))
			{
				hitAnimation = string.Empty;
				status = EnemyStateEnum.CombatRange;
			}
			
			DeductAttackTimer();

			break;
		case EnemyStateEnum.Rise:
			if(!IsPlaying("climb"))
			{
				status = EnemyStateEnum.CombatRange;
				Decision();
			}
			break;
		case EnemyStateEnum.CombatRange:
			if(IsInAttackRange)
			{
				// The attack timer builds only while in range and triggers an attack once it
				// passes attackInterval and the player is alive; out of range it decays and
				// Decision runs again.
				attackTimer += Time.deltaTime;
				
				if(!animation.IsPlaying(idleAnimation))
					animation.CrossFade(idleAnimation);
				
				if(attackTimer > attackInterval && player.CurrentHp > 0)
				{
					status = EnemyStateEnum.Attack;
					attackTimer = 0;
					DealDamage = false;
					SelectAttackAnimation();
					
					if(mission.playerData.IsSound == true)
					{
						audio.PlayOneShot(mission.AttackSound);
					}
				}
			}
			else
			{
				DeductAttackTimer();
				Decision();
			}
			break;
		case EnemyStateEnum.Attack:
			attackTimer += Time.deltaTime;
			// Damage lands once per attack, between 0.5 and 0.85 s in. Each landed hit adds 0.6 s
			// to attackInterval, so the pauses grow 0, 0.6, 1.2 and so on.
			if(attackTimer > 0.5f && attackTimer < 0.85f && IsInAttackRange && !DealDamage)
			{
				DealDamage = true;
				DisplayClawEffect();
				player.ReceiveDamage(1);
				attackTimer = 0;
				attackInterval += 0.6f;
			}

			if(!animation.IsPlaying(attackAnimation))
			{
				status = EnemyStateEnum.CombatRange;
			}
			break;
		case EnemyStateEnum.Walk:
			Debug.DrawLine(this.transform.position, TargetPoint);
			// Repaths and re-decides at most every 0.25 s, not every frame.
			if(timer > 0.25f)
			{
				timer = 0;
				Move();
				Decision();
			}
			if(!animation.IsPlaying(walkAnimation))
					animation.CrossFade(walkAnimation);
			break;
		}
		
		Vector3 newPosition = this.transform.position;
		newPosition.y = 0;
		transform.position = newPosition;
	}
	
	private void DisplayClawEffect()
	{
		GameObject instance = (GameObject)GameObject.Instantiate(ClawEffect);
		Vector3 position = this.transform.position;
		// The claw appears at height 1.5, 0.5 in front of the player in z and 1.3 ahead on the
		// side the enemy faces.
		position.y = 1.5f;
		position.z = player.transform.position.z - 0.5f;
		
		if(Direction == DirectionEnum.Left)
		{
			position.x -= 1.3f;
		}
		else
		{
			position.x += 1.3f;
		}
		
		instance.transform.position = position;
	}
	
	private void SelectAttackAnimation()
	{
		switch(GlobalSettings.GetRandom(2))
		{
		case 1:
				attackAnimation = "attack1";
				break;
		case 2:
				attackAnimation = "attack2";
				break;
		}
		
		animation.CrossFade(attackAnimation);
		
	}
	
	private void SelectHitAnimation()
	{
		hitAnimation = "hit";
		
		// Stopping a hit that is still playing makes a new hit restart it from the beginning.
		if(animation.IsPlaying(hitAnimation))
			animation.Stop(hitAnimation);
		
		animation.CrossFade(hitAnimation);
	}
	
	private void DeadAnimation()
	{
		// When knocked down, "die" is already playing from HitOnGround; Die runs before the status
		// changes, so this check still sees HitOnGround.
		if(status == EnemyStateEnum.HitOnGround)
			return;
		
		animation.CrossFade("die");
	}
	
	private void RiseAnimation()
	{	
		animation.Play("climb");
	}
	
	private void SelectWalkAnimation()
	{
		switch(GlobalSettings.GetRandom(2))
		{
		case 1:
				walkAnimation = "walk1";
				MovementSpeed = 2.0f;
				break;
		case 2:
				walkAnimation = "walk2";
				MovementSpeed = 2.0f;
				break;
		}
	}
}
