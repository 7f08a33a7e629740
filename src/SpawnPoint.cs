/*
 * Spawns a batch of zombies once the player walks past this point. Update arms the point when the
 * player's x reaches its own. Spawning then creates the first enemy at once and each further one
 * DelaySpawn seconds later. SpawnZombie picks prefab, enemy class, texture and hit points from
 * random rolls and the loaded level index, and DeterminePosition drops the enemy onto the floor.
 * The enemy is registered with the mission and configured before PrepareStats runs, and the point
 * destroys itself after NumberCreatures spawns.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	public SpawnTypeEnum spawnType;
	public EnemyTypeEnum enemyType;
	public float SpawnX = 5f;
	public float SpawnZ = 3f;
	public bool RandomX = true;
	public bool RandomZ = true;
	public int NumberCreatures = 1;
	public float DelaySpawn = 0f;
	
	private float timer = 0f;
	private bool IsSpawned = false;
	private int currentCreatures;
	private Mission mission;
	private PlayerController player;
	private GameObject go;
	
	void Start ()
	{
		// Player and LEVEL are found by object name, and z is set to 0 so random z offsets are
		// measured from 0.
		player = GameObject.Find("Player").GetComponent<PlayerController>();
		Vector3 position = transform.position;
		position.z = 0;
		transform.position = position;
		mission = GameObject.Find("LEVEL").GetComponent<Mission>();
	}
	
	void Update ()
	{
		if(IsSpawned){
			Spawning();
		}else{
			if(player.transform.position.x >= transform.position.x){
				IsSpawned = true;
			}
		}
	}
	
	void Spawning()
	{
		// This check runs before each spawn, so the point is removed on the frame after the last
		// creature; NumberCreatures 0 removes it at once.
		if(this.currentCreatures == this.NumberCreatures){
			Destroy(this.gameObject);
			return;
		}
		
		if(currentCreatures > 0){
			timer+= Time.deltaTime;
			if(timer < DelaySpawn)
				return;
		}
		
		timer = 0;
		
		if(enemyType == EnemyTypeEnum.Zombie){
			SpawnZombie();
		}else{
			SpawnZombie();
		}
		
		go.transform.position = DeterminePosition();
		currentCreatures++;
		
		BaseEnemy enemy = go.GetComponent<BaseEnemy>();
		enemy.mission = mission;
		// Set before PrepareStats runs. E.g. a roll of 1.2 gives a range zombie 1.7 s between
		// shots.
		enemy.attackInterval = Random.Range(.9f,1.5f);
		if(enemy is RangeZombie){
			enemy.attackInterval+=.5f;
		}
		mission.AddEnemy(enemy);
		
		// PrepareStats plays sounds through the object's audio source, so the source is added
		// first.
		AudioSource audioSource = enemy.gameObject.AddComponent<AudioSource>();
		audioSource.volume = .75f;
		
		switch(spawnType){
		case SpawnTypeEnum.DarkRitualEffect:
			GameObject darkRitual = (GameObject) Instantiate(Resources.Load("Effects/Ritual/pentagramRitual"));
			darkRitual.transform.position = go.transform.position;
			enemy.Delay = this.DelaySpawn;
			// A ritual spawn holds the enemy idle for the spawn delay, or for 0.75 s when that
			// delay is zero.
			if(DelaySpawn == 0)
				enemy.Delay =.75f;
				
			break;
		case SpawnTypeEnum.Rise:
			enemy.IsRise = true;
			break;
		default:
			break;
		}
		
		enemy.PrepareStats();
	}
	
	void SpawnZombie()
	{
		// GetRandom returns 1 to maximum inclusive, so rand is 1–100 and zomType 1–3, indexing
		// Zombies at zomType-1.
		int rand = GetRandom(100);
		int zomType = GetRandom(3);
		// Example: on level 7, type 2 gives 15 + 28 + 10 = 53 hit points.
		int hp = 15 + (Application.loadedLevel*4) + (zomType*5);
		
		go = (GameObject) Instantiate(mission.Zombies[zomType-1]);
		string goName = go.name.Replace("(Clone)", string.Empty);
		string rendererName = "fantasy horde-zombie_fat";
		switch(goName){
		case "zombie_fat":
			rendererName = "fantasy horde-zombie_fat";
			break;
		case "zombie_strong":
			rendererName = "Base HumanPelvis";
			break;
		case "zombieTall":
			rendererName = "Base HumanPelvis";
			break;
		}
		
		BaseEnemy enemy;
		
		// Special zombies appear only after level 5. On level 12 the threshold is 27: a roll of 8
		// gives a leader (hp + 20), 20 gives a range zombie, and 30 gives a plain one.
		if(rand < 15 + Application.loadedLevel && Application.loadedLevel > 5){
			if(rand < 10 && Application.loadedLevel > 11){
				enemy = go.AddComponent<LeaderZombie>();
				enemy.GetUpTimer = Random.Range(2f,3f);
				foreach(Transform child in go.transform){
					if(child.gameObject.name == rendererName){
						enemy.ZombieRenderer = child.gameObject;
					}
				}
				
				enemy.ZombieRenderer.renderer.material.mainTexture = mission.LeaderZombieTexture;
				enemy.MaximumHp = hp + 20;
				
			}else{
				enemy = go.AddComponent<RangeZombie>();
				enemy.GetUpTimer = Random.Range(1.5f,2.5f);
				foreach(Transform child in go.transform){
					if(child.gameObject.name == rendererName){
						enemy.ZombieRenderer = child.gameObject;
					}
					
				}
				
				enemy.ZombieRenderer.renderer.material.mainTexture = mission.RangeTexture;
				enemy.MaximumHp = hp;
			}
		}else{
			enemy = go.AddComponent<Zombie>();
			int variation = GetRandom(3);
			
			foreach(Transform child in go.transform){
				if(child.gameObject.name == rendererName)
					enemy.ZombieRenderer = child.gameObject;
			}
				
			enemy.ZombieRenderer.renderer.material.mainTexture = mission.ZombieVariations[variation-1];
			enemy.GetUpTimer = Random.Range(1f,2f);
			enemy.MaximumHp = hp;
		}
	}
	
	Vector3 DeterminePosition(int tries = 0)
	{
		Vector3 position = transform.position;
		if(RandomX){
			// Each call with SpawnX above 9 lowers the field itself by 3, and the lower value
			// carries into later calls; 15 becomes 12, then 9.
			if(SpawnX > 9)
				SpawnX-=3;
			position.x+= Random.Range(-SpawnX,SpawnX);
		}
		
		if(spawnType == SpawnTypeEnum.LeftOutside){
			position.x-=14f;
		}
		if(spawnType == SpawnTypeEnum.RightOutside){
			position.x+=14f;
		}
		
		if(RandomZ)
			position.z+= Random.Range(-SpawnZ,SpawnZ);
		
		Vector3 resultPos = position;
		resultPos.y = 20;
		position.y = -20;
		// Casts straight down from height 20 toward -20 at the chosen x and z; the point is kept
		// only if the hit object is tagged FLOOR.
		Ray ray = new Ray(resultPos, position - resultPos);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit)){
			if(hit.transform.gameObject.tag == "FLOOR"){
				position.y = 0;
				return position;
			}
		}
		
		// Retries with a fresh random point until floor is hit. After 10 misses the last point is
		// taken at floor height, as an outside spawn may lie beyond the floor's end.
		if(tries >= 10){
			position.y = 0;
			return position;
		}
		return DeterminePosition(tries + 1);
	}
	
	int GetRandom(int maximum)
	{
		if(maximum == 1)
			return 1;
		
		int rand = 0;
		
		do{
			rand = Random.Range(1,maximum+1);
		}while(rand > maximum);
		
		return rand;
	}
}
