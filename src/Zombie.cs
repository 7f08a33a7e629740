/*
 * Drives a melee zombie through the same per-frame state machine as RangeZombie. PrepareStats is
 * called once after the spawner sets mission, Delay and IsRise, and it picks animations and the
 * first state. Update then steps through Rise, Walk, CombatRange, Attack, Hit, HitOnGround, GetUp,
 * Dying and Dead. In Attack the zombie damages the player directly, and each landed strike
 * lengthens its own attackInterval.
 */
using UnityEngine;

public class Zombie : BaseEnemy
{	
	private string idleAnimation;
	private string attackAnimation;
	private string walkAnimation;
	public GameObject ClawEffect;
	

	// Use this for initialization
	public override void PrepareStats ()
	{
		Prepare();
		SelectWalkAnimation();
		if(IsRise){
			status = EnemyStateEnum.Rise;
			RiseAnimation();
		}else{
			Decision();
		}
		
		if(mission.playerData.IsSound){
			audio.PlayOneShot(mission.RiseSound);
		}
		
		controller = this.GetComponent<CharacterController>();
		idleAnimation = "idle";
		if(Delay > 0)
			animation.Play(idleAnimation);
		
		animation["getup2"].speed = 1.25f;
		// The claw effect prefab comes from the mission rather than from a Resources load.
		ClawEffect = mission.ClawEffect;
	
	}

	protected override void Die ()
	{
		DeadAnimation();
	}
	
	public override void HitOnGround ()
	{
		if(CurrentHp <= 0 || status == EnemyStateEnum.Dead || status == EnemyStateEnum.Dying)
			return;
		
		animation.Play("die");
		status = EnemyStateEnum.HitOnGround;
		groundTimer = 0;
		
	}

	// Update is called once per frame
	void Update ()
	{
		//Don't update when focus on GUI
		if(mission.player.gameStatus != GameStatusEnum.Game){
			return;
		}
		
		LifeTimer+= Time.deltaTime;
		
		damageDisplayCounter+= Time.deltaTime;
		
		DelayTimer+= Time.deltaTime;
		// During a spawn delay the whole state machine is frozen, so a ritual spawn stands idle
		// for Delay seconds.
		if(DelayTimer < Delay && Delay > 0)
			return;
		
		timer+= Time.deltaTime;
		switch(status){
		
		case EnemyStateEnum.Dead:
			if(timer > 1.5f){
				mission.RemoveEnemy(this);
				Destroy(gameObject);
				return;
			}
				
			break;
		
		case EnemyStateEnum.Dying:
			// When "die" ends, a poison fume appears 0.5 units behind the facing side. timer
			// restarts, giving the body 1.5 s in Dead before removal.
			if(!animation.IsPlaying("die")){
				timer = 0;
				GameObject go = (GameObject) Instantiate(Resources.Load("Effects/poisonFumeBase"));
				Vector3 position = transform.position;
				if(Direction == DirectionEnum.Left)
					position.x += .5f;
				else
					position.x -= .5f;
				
				go.transform.position = position;
				status = EnemyStateEnum.Dead;
			}
				
			break;
		
		case EnemyStateEnum.GetUp:
			if(!animation.IsPlaying("getup2")){
				status = EnemyStateEnum.CombatRange;
			}
			break;
			
		case EnemyStateEnum.HitOnGround:
			groundTimer+= Time.deltaTime;
			// E.g. GetUpTimer 1.4 keeps the zombie down for 1.4 s after the knockdown before
			// "getup2" starts.
			if(groundTimer > GetUpTimer){
				status = EnemyStateEnum.GetUp;
				
				animation.Play("getup2");
			}
			break;
		
		case EnemyStateEnum.Hit:
			if(string.IsNullOrEmpty(hitAnimation))
				SelectHitAnimation();
			
			if(!animation.IsPlaying(hitAnimation)){
				hitAnimation = string.Empty;
				status = EnemyStateEnum.CombatRange;
			}
			
			DeductAttackTimer();
			break;
		
		case EnemyStateEnum.Rise:
			if(!IsPlaying("climb")){
				status = EnemyStateEnum.CombatRange;
				Decision();
			}
			break;
			
		case EnemyStateEnum.CombatRange:
			if(IsInAttackRange){
				attackTimer += Time.deltaTime;
				if(!animation.IsPlaying(idleAnimation))
					animation.CrossFade(idleAnimation);
				
				// Attacks start only while the player has hit points left; otherwise the zombie
				// keeps idling in reach.
				if(attackTimer > attackInterval && player.CurrentHp > 0){
					status = EnemyStateEnum.Attack;
					attackTimer = 0;
					DealDamage = false;
					SelectAttackAnimation();
					if(mission.playerData.IsSound){
						audio.PlayOneShot(mission.AttackSound);
					}
				}
			}else{
				DeductAttackTimer();
				Decision();
			}
			
			break;
		
		case EnemyStateEnum.Attack:
			attackTimer+= Time.deltaTime;
			// Damage lands once per attack, only between 0.5 and 0.85 s into it, and only if the
			// player is still in reach, so stepping out in that window avoids the strike. Each hit
			// adds 0.6 s to attackInterval, so 1.2 grows to 1.8, then 2.4.
			if(attackTimer > .5f && attackTimer < .85f && IsInAttackRange && DealDamage == false){
				DealDamage = true;
				DisplayClawEffect();
				player.ReceiveDamage(1);
				attackTimer = 0;
				attackInterval+= .6f;
											
			}
			
			// Attack ends with its animation whether or not the strike landed.
			if(!animation.IsPlaying(attackAnimation)){
				status = EnemyStateEnum.CombatRange;
			}
			break;
			
		case EnemyStateEnum.Walk:
			// Draws the line to TargetPoint as a debug aid only.
			Debug.DrawLine(transform.position,TargetPoint);
			if(timer > .25f){
				timer = 0;
				Move();
				Decision();
			}
			
			if(!animation.IsPlaying(walkAnimation)){
				animation.CrossFade(walkAnimation);
			}
			break;
		}
		
		
		Vector3 newPosition = transform.position;
		// Height is pinned to 0 after every state, so no animation or move lifts the body off the
		// ground.
		newPosition.y = 0;
		transform.position = newPosition;
	}
	
	void DisplayClawEffect()
	{
		GameObject claw = (GameObject) Instantiate(ClawEffect);
		Vector3 position = transform.position;
		position.y = 1.5f;
		// The claw sits 1.3 units toward the facing side, 1.5 high, and half a unit short of the
		// player's z.
		position.z = player.transform.position.z - .5f;
		if(Direction == DirectionEnum.Left)
			position.x-= 1.3f;
		else{
			position.x+= 1.3f;
		}
		
		claw.transform.position = position;
	}
	
	void SelectAttackAnimation()
	{
		// Cases 1 and 2 choose between two attack clips at random.
		switch(GlobalSettings.GetRandom(2)){
		case 1:
			attackAnimation = "attack1";
			break;
		case 2:
			attackAnimation = "attack2";
			break;
		}
		
		
		animation.CrossFade(attackAnimation);
	}
	
	void SelectHitAnimation()
	{
		hitAnimation = "hit";
		
		if(animation.IsPlaying(hitAnimation))
			animation.Stop(hitAnimation);
		animation.CrossFade(hitAnimation);
	}
	
	void DeadAnimation()
	{
		// A knocked-down zombie is already showing "die", so no crossfade is needed.
		if(status == EnemyStateEnum.HitOnGround)
			return;
		animation.CrossFade("die");
	}
	
	void RiseAnimation()
	{
		animation.Play("climb");
	}
	
	void SelectWalkAnimation()
	{
		switch(GlobalSettings.GetRandom(2)){
		case 1:
			walkAnimation = "walk1";
			MovementSpeed = 2f;
			break;
		case 2:
			walkAnimation = "walk2";
			MovementSpeed = 2f;
			break;
		}
	}
}
