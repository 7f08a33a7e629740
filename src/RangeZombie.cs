/*
 * Drives a zombie that fights from a distance. PrepareStats is called once by the spawner after it
 * sets mission, Delay and IsRise; it picks animations and the starting state. Update then runs a
 * per-frame state machine over status. Knockdowns go HitOnGround, GetUp, CombatRange, and deaths
 * go Dying, Dead, then removal from the mission. In CombatRange the zombie idles until attackTimer
 * passes attackInterval, and Attack then launches a ZombieAcidBall that travels on its own toward
 * the facing side.
 */
using UnityEngine;

public class RangeZombie : BaseEnemy
{	
	private string idleAnimation;
	private string attackAnimation;
	private string walkAnimation;
	
	/// <summary>
	/// Seconds the zombie stays down in HitOnGround before getting up; the spawner sets it between
	/// 1.5 and 2.5.
	/// </summary>
	public float GetUpTimer;

	private GameObject ClawEffect;

	// Use this for initialization
	public override void PrepareStats ()
	{
		Prepare();
		SelectWalkAnimation();
		// IsRise must be set before this call, so a risen zombie starts in Rise playing "climb"
		// and only plans its course once that clip ends.
		if(IsRise){
			status = EnemyStateEnum.Rise;
			RiseAnimation();
		}else{
			Decision(true);
		}
		
		if(mission.playerData.IsSound){
			audio.PlayOneShot(mission.RiseSound);
		}
		
		controller = this.GetComponent<CharacterController>();
		idleAnimation = "idle";
		if(Delay > 0)
			animation.Play(idleAnimation);
		
		ClawEffect = (GameObject) Resources.Load("Effects/clawBase");
		// Affects every later play of "getup2", so getting up runs a quarter faster than the
		// clip's own speed.
		animation["getup2"].speed = 1.25f;
		
	}

	protected override void Die ()
	{
		DeadAnimation();
	}
	
	public override void HitOnGround ()
	{
		// Only a living zombie can be knocked down; a dying one keeps its death sequence. The
		// "die" clip serves as the lying-down pose, and groundTimer restarts so the full
		// GetUpTimer passes.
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
		if(mission.player.gameStatus != GameStatusEnum.Game)
			return;
			
		LifeTimer+= Time.deltaTime;
		
		damageDisplayCounter+= Time.deltaTime;

		DelayTimer+= Time.deltaTime;
		// While a spawn delay runs, nothing below advances, the state timer included; e.g. Delay
		// 0.75 freezes the zombie for its first 0.75 s of game time.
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
			if(groundTimer > GetUpTimer){
				status = EnemyStateEnum.GetUp;
				animation.Play("getup2");
			}
			break;
		
		case EnemyStateEnum.Hit:
			// An empty hitAnimation marks a hit not yet started; it is cleared again when the clip
			// ends, so the next hit restarts the clip.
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
				Decision(true);
			}
			break;
			
		case EnemyStateEnum.CombatRange:
			if(IsInRangeAttackRange){
				attackTimer += Time.deltaTime;
				if(!animation.IsPlaying(idleAnimation))
					animation.CrossFade(idleAnimation);
				
				if(attackTimer > attackInterval && player.CurrentHp>0){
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
				Decision(true);
			}
			
			break;
		
		case EnemyStateEnum.Attack:
			attackTimer+= Time.deltaTime;
			// One shot per attack. After 0.5 s the ball appears at height 1.8, 0.5 units toward
			// the facing side, and DealDamage blocks further shots until Attack is entered again.
			if(attackTimer > .5f && DealDamage == false){
				DealDamage = true;
				
				GameObject acidBall = (GameObject) Instantiate(mission.ZombieAcidBall);
				Vector3 position = transform.position;
				position.y = 1.8f;
				switch(Direction){
				case DirectionEnum.Right:
					position.x +=.5f;
					break;
				case DirectionEnum.Left:
					position.x -=.5f;
					break;
				}
				acidBall.transform.position = position;
				ZombieAcidBall ball = acidBall.GetComponent<ZombieAcidBall>();
				ball.Direction = this.Direction;
				
				attackTimer = 0;
											
			}
			
			if(!animation.IsPlaying(attackAnimation)){
				// attackTimer was zeroed at the shot, so CombatRange counts the next interval from
				// about the moment of firing.
				status = EnemyStateEnum.CombatRange;
			}
			break;
			
		case EnemyStateEnum.Walk:
			
			// Move and Decision run four times a second here rather than every frame.
			if(timer > .25f){
				timer = 0;
				Move();
				Decision(true);
			}
			
			if(!animation.IsPlaying(walkAnimation))
				animation.CrossFade(walkAnimation);
			break;
		}
		
		Vector3 newPosition = transform.position;
		newPosition.y = 0;
		transform.position = newPosition;
	}
	
	void DisplayClawEffect()
	{
		GameObject claw = (GameObject) Instantiate(ClawEffect);
		Vector3 position = transform.position;
		position.y = 1.5f;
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
		attackAnimation = "attack2";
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
		// Both walk cycles share speed 2; only the clip differs.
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
