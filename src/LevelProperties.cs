/*
 * Sets up one level at scene start. Awake finds the PlayerInputCtrl and UIManager, registers with
 * the UIManager, and totals the enemy groups set in the inspector. It then places the player as a
 * fighter or a vehicle and starts the spawn coroutines. Vehicle enemies come first, and
 * SpawnVehicle chains into Spawn for the fighters, while SpawnEnemies runs alongside in crowded
 * levels. Spawn and SpawnEnemies lower each serialized group's Count as they instantiate, so those
 * arrays are mutable state shared across calls. Start opens a tutorial step chosen from the
 * mission handler's level number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Level properties.
/// </summary>
public class LevelProperties : MonoBehaviour 
{

    /// <summary>
    /// The player vehicle.
    /// </summary>
    public PlayerSetting PlayerVehicle;

    /// <summary>
    /// The vehicle enemy prefab.
    /// </summary>
    public GameObject Vehicle_Enemy_Prefab;

    /// <summary>
    /// The fighter enemy prefab.
    /// </summary>
    public GameObject Fighter_Enemy_Prefab;

    /// <summary>
    /// The level time.
    /// </summary>
    public float LevelTime;

    /// <summary>
    /// The enemy spawn point.
    /// </summary>
    public Transform EnemySpawnPoint;


    /// <summary>
    /// Found in Awake. VehicleSetup reads its PlayerList, so it must be assigned before any player
    /// setup runs.
    /// </summary>
    private UIManager manager;

    /// <summary>
    /// total enemy vehicle.
    /// </summary>
    public int totalEnemyVehicle;

    /// <summary>
    /// The all vehicle enemy.
    /// </summary>
    public EnemyVehicles[] VehicleEnemies;

    /// <summary>
    /// total enemy.
    /// </summary>
    public int totalFighters;
    /// <summary>
    /// When false, Spawn only delays its start by one frame; the fighters are still spawned.
    /// </summary>
    public bool IsSpawnFighterEnemies;

    /// <summary>
    /// The all fighter enemy.
    /// </summary>
    public EnemyFighters[] FighterEnemies;

    
    /// <summary>
    /// The nav mesh agent
    /// </summary>
    private NavMeshAgent Spawner;
    /// <summary>
    /// The spawn radius.
    /// </summary>
    public float spawnRadius = 20f;

    /// <summary>
    /// Found in Awake and used to start the player as a fighter or a vehicle. SetInRadar also uses
    /// it to get the fighter camera.
    /// </summary>
    private PlayerInputCtrl PICTRL;
    /// <summary>
    /// Chooses the player setup in Awake. With Fighter, or in a tutorial level, Spawn and
    /// SpawnEnemies aim new enemies at the player.
    /// </summary>
    public MyTypeOfPlayer StartingControls;
    /// <summary>
    /// Only matters with Fighter controls: true also instantiates the selected player vehicle
    /// through VehicleSetup before the fighter starts.
    /// </summary>
    public bool IsWithVehicle;

    /// <summary>
    /// The spawn point for player vehicle.
    /// </summary>
    public Transform spawnPointForPlayerVehicle;
    public Transform spawnPointForPlayerFighter;

    public GameObject Endpoint;
    /// <summary>
    /// When true, SpawnVehicle does not chain into Spawn, and Spawn and SpawnEnemies aim enemies at
    /// the player whatever StartingControls is.
    /// </summary>
    public bool isTutorialLevel;

    /// <summary>
    /// When true, Awake starts SpawnEnemies, which places enemies at random humanSP points.
    /// </summary>
    public bool IsCrowded;
    public Transform[] humanSP;
    public Transform[] vehicleSP;

    /// <summary>
    /// SetInRadar indexes this by its type argument: 0 for enemies from SpawnEnemies and 1 for
    /// fighters from Spawn. At least two entries are needed once both spawners run.
    /// </summary>
    public Sprite[] mapMarkers;

    /// <summary>
    /// Start reads its LevelNo, which MissionHandler sets in its own Awake, to pick the tutorial
    /// step.
    /// </summary>
    public MissionHandler missionHandler;

    public enum MyTypeOfPlayer
    {
        Fighter,
        Vehicle
    }

    /// <summary>
    /// Each spawn coroutine reassigns this to a fresh NavMeshPath; only SpawnPoliceVehicle fills
    /// it, through CalculatePath.
    /// </summary>
    NavMeshPath path;

    /// <summary>
    /// totalDangerEnemies is summed from dangerEnemyFighter in Awake. SpawnEnemies counts down a
    /// local copy, so the field keeps its value while spawning.
    /// </summary>
    [Header("\tInfo of Enemies to Kill")]
    public int totalDangerEnemies;
    public EnemyFighters[] dangerEnemyFighter;
    /// <summary>
    /// Base point for Spawn: each fighter appears 1 to 4 units away from it on x and on z, at the
    /// same height.
    /// </summary>
    public Transform enemySP;
    public float getLevelTime()
    {
        return LevelTime;
    }
    public void setTutorial(bool b)
    {
        isTutorialLevel = b;
    }

    /// <summary>
    /// Stops every coroutine on this component, including SpawnVehicle and SpawnEnemies if still
    /// running, before restarting the fighter spawn.
    /// </summary>
    public void spawnFightersNow()
    {
        StopAllCoroutines();
        StartCoroutine(Spawn());
    }
    public void setActiveEndPoint(bool b)
    {
        Endpoint.SetActive(b);
    }
    /// <summary>
    /// Both branches hand spawnPointForPlayerFighter to PICTRL.StartFighter; the first only adds a
    /// log line.
    /// </summary>
    void startFighter()
    {
        if (!IsWithVehicle)
        {
            print("In not with vehicle...");
            PICTRL.StartFighter(spawnPointForPlayerFighter);
            return;
        }
        PICTRL.StartFighter(spawnPointForPlayerFighter);
    }
    /// <summary>
    /// The player vehicle is instantiated before PICTRL.StartVehicle is called.
    /// </summary>
    void startVehicle()
    {
        VehicleSetup();
        PICTRL.StartVehicle();
    }
    /// <summary>
    /// Copies the selected vehicle index from GameController into PlayerVehicle and instantiates
    /// that entry of manager.PlayerList at spawnPointForPlayerVehicle. The instance is stored in
    /// PlayerVehicle.Vehicle and renamed to PlayerVehicle.Name. The index must be valid for
    /// PlayerList: a selection of 2 needs at least three entries.
    /// </summary>
    void VehicleSetup()
    {
        int enemyIndex = UnityEngine.Random.Range(0, VehicleEnemies.Length);
        PlayerVehicle.IndexOfVehicle = GameController.Instance.SelectedVehicle;
        print("Vehicle Index : " + PlayerVehicle.IndexOfVehicle);
        var SelectedVehicle = Instantiate(manager.PlayerList[PlayerVehicle.IndexOfVehicle], spawnPointForPlayerVehicle.position, spawnPointForPlayerVehicle.rotation);
        PlayerVehicle.Vehicle = SelectedVehicle;
        SelectedVehicle.name = PlayerVehicle.Name;
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        Debug.Log("CUrrent Level is : " + GameController.Instance.GetUnlockLevels());
        // Both lookups run before the player setup below, which uses PICTRL and manager.
        PICTRL = FindObjectOfType<PlayerInputCtrl>();

        manager = FindObjectOfType<UIManager>();
        manager.setLevel(this);

        // Used only by SpawnPoliceVehicle to test whether a path to a sampled point exists.
        Spawner = GetComponent<NavMeshAgent>();

        // Totals are summed from the inspector Counts before any coroutine lowers them. For
        // example, groups of 3 and 2 give totalFighters 5.
        for (int i = 0; i < FighterEnemies.Length; i++)
        {
            totalFighters += FighterEnemies[i].Count;
        }
        for(int i = 0; i < dangerEnemyFighter.Length; i++)
        {
            totalDangerEnemies += dangerEnemyFighter[i].Count;
        }
        // Each VehicleEnemies entry stands for exactly one vehicle, unlike fighter groups, which
        // carry a Count.
        totalEnemyVehicle = VehicleEnemies.Length;

        // Fighter controls with a vehicle also place the player vehicle. Vehicle controls ignore
        // IsWithVehicle.
        if (StartingControls == MyTypeOfPlayer.Fighter&&IsWithVehicle)
        {
            VehicleSetup();
            startFighter();
        }
        else if (StartingControls == MyTypeOfPlayer.Fighter && !IsWithVehicle)
        {
            Debug.Log("Start Fighter..");
            startFighter();
        }
        else if (StartingControls == MyTypeOfPlayer.Vehicle)
        {
            startVehicle();
        }

        // Vehicles spawn first; SpawnVehicle starts Spawn afterwards, so fighters are not started
        // directly here when vehicles exist. In a tutorial level with vehicles, fighters wait for
        // spawnFightersNow.
        StopAllCoroutines();
        if (totalEnemyVehicle>0)
        {
            StartCoroutine(SpawnVehicle());
        }
        else if (totalFighters>0)
        {
            StartCoroutine(Spawn());
        }
        // Started after the StopAllCoroutines above, so it runs alongside whichever spawner was
        // just started.
        if (IsCrowded)
        {
            StartCoroutine(SpawnEnemies());
        }
    }
    void Start()
    {
        // Levels 0 to 9 map to tutorial step LevelNo + 7, so level 3 opens step 10; any other
        // number opens none. Level 0 opens its step on every run, and the PlayerPrefs key is
        // written only on the first.
        if (missionHandler.LevelNo == 0)
        {
            if(!PlayerPrefs.HasKey("CombatControlTut"))
            {
                manager.openTutorialStep(7);
                PlayerPrefs.SetInt("CombatControlTut",1);
            }else
            {
                manager.openTutorialStep(7);
            }
        }
        else if(missionHandler.LevelNo == 1)
        {
            manager.openTutorialStep(8);
        }
        else if (missionHandler.LevelNo == 2)
        {
            manager.openTutorialStep(9);
        }
        else if (missionHandler.LevelNo == 3)
        {
            manager.openTutorialStep(10);
        }
        else if (missionHandler.LevelNo == 4)
        {
            manager.openTutorialStep(11);
        }
        else if (missionHandler.LevelNo == 5)
        {
            manager.openTutorialStep(12);
        }
        else if (missionHandler.LevelNo == 6)
        {
            manager.openTutorialStep(13);
        }
        else if (missionHandler.LevelNo == 7)
        {
            manager.openTutorialStep(14);
        }
        else if (missionHandler.LevelNo == 8)
        {
            manager.openTutorialStep(15);
        }
        else if (missionHandler.LevelNo == 9)
        {
            manager.openTutorialStep(16);
        }
    }
    /// <summary>
    /// totalFighters is fixed in Awake and not lowered by spawning. With fighter groups of 3 and 2
    /// and one vehicle, this returns 6 even after all of them have spawned.
    /// </summary>
    public int getTotalEnemies()
    {
        return totalFighters + totalEnemyVehicle;
    }

    /// <summary>
    /// Spawn this instance.
    /// </summary>
    IEnumerator Spawn()
    {
        if (!IsSpawnFighterEnemies)
            yield return null;
        path = new NavMeshPath();
        int count_outer = 0;
        // Works from a local copy of totalFighters and stops when that copy or the group index
        // runs out. With groups of 2 and 1, two spawns empty group 0 and move to group 1, and a
        // third spawn ends the loop.
        int tFighters = totalFighters;
        // The whole loop runs in a single frame with no yield. Groups with Count 0 are skipped, and
        // the loop ends after the last group, so a later call spawns only what the groups still hold.
        while (tFighters > 0 && count_outer < FighterEnemies.Length)
        {
            if (FighterEnemies[count_outer].Count > 0)
            {
                // Rotation is random about x and z, in whole degrees from 0 to 359.
                var go = Instantiate(Fighter_Enemy_Prefab, new Vector3(enemySP.position.x + Random.Range(1f, 4f), enemySP.position.y, enemySP.position.z + Random.Range(1f, 4f)), 
                    Quaternion.Euler(Random.Range(0, 360), 0, Random.Range(0, 360)));
				go.name = "Danger Enemy";
                // Here the enemy aims at the player and gets marker 1 at size 20.
                // SetEnemyBehaviour below sets the size again for Normal, Bat, Pistol and Rifle,
                // so a Normal fighter ends at 15.
                if (StartingControls == MyTypeOfPlayer.Fighter || isTutorialLevel)
                {
                    go.GetComponentInChildren<Gangster>().ChangeAimTarget("Player");
                    SetInRadar(go, 1, 20);
                }else if(StartingControls == MyTypeOfPlayer.Vehicle)
                {

                }
				SetEnemyBehaviour (go, FighterEnemies[count_outer].EnemyFighterType,1);
                // Decrements the serialized Count itself, so a second call to Spawn sees fewer
                // fighters in these groups.
                FighterEnemies[count_outer].Count -= 1;
                
                tFighters--;
				if (FighterEnemies [count_outer].Count <= 0) {
					count_outer++;
				}

				if (tFighters <= 0) {
					tFighters = 0;
				}
			}
			else
			{
				count_outer++;
			}
		}
        StopCoroutine(Spawn());
    }

    /// <summary>
    /// Spawns the vehicle.
    /// </summary>
    /// <returns>The vehicle.</returns>
    IEnumerator SpawnVehicle()
    {
        path = new NavMeshPath();
        int count_outer = 0;
        int totals = VehicleEnemies.Length;
        
        // Places every vehicle in one frame, one per VehicleEnemies entry, at the waypoint given
        // by spwaningIndex on that entry's path. spwaningIndex must be a valid index into that
        // path's waypoints.
        while (count_outer < totalEnemyVehicle)
        {
            
            var enemyObject = Instantiate(Vehicle_Enemy_Prefab, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].position
                , VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].rotation);
            enemyObject.name = "Danger Enemy";
            
            // The path and the same spawn index go to setPath, matching the waypoint where the car
            // was placed.
            enemyObject.GetComponent<RCCAICarController>().setPath(VehicleEnemies[count_outer].path,VehicleEnemies[count_outer].spwaningIndex);
            // Each type is passed to EnemyController by its enum name. None gets no setBehaviour
            // call.
            if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithCar)
            {
                enemyObject.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithCar");
            }else if(VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGun)
            {
                enemyObject.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGun");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMissile)
            {
                enemyObject.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMissile");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGrenade)
            {
                enemyObject.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGrenade");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMine)
            {
                enemyObject.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMine");
            }
            count_outer++;
        }
		// Spawn starts in the same frame as the vehicles, before this coroutine's single yield.
		if (totalFighters > 0&&!isTutorialLevel) {
			StartCoroutine (Spawn ());
		}
        StopCoroutine(SpawnVehicle());
        yield return null;
    }

    /// <summary>
    /// Spawns the police vehicle.
    /// </summary>
    /// <returns>The police vehicle.</returns>
    IEnumerator SpawnPoliceVehicle()
    {
        path = new NavMeshPath();
        int count_outer = 0;
        
        // Tries once per frame. Each try picks a random point within spawnRadius of the current
        // aim target, snaps it to the NavMesh and asks Spawner for a path. It repeats until that
        // path is complete.
        do
        {
            Vector3 randomDirection = Random.insideUnitSphere * spawnRadius;
            randomDirection += FindTargetPosition().position;
            UnityEngine.AI.NavMeshHit hit;
            UnityEngine.AI.NavMesh.SamplePosition(randomDirection, out hit, spawnRadius, UnityEngine.AI.NavMesh.AllAreas);
            Spawner.CalculatePath(hit.position, path);
            yield return null;
        }
        while (path.status != UnityEngine.AI.NavMeshPathStatus.PathComplete);

        // The sampled point only decides when the vehicle appears. Since count_outer is still 0,
        // the vehicle is placed at the spawn waypoint of the first VehicleEnemies entry.
        var vehicle = Instantiate(Vehicle_Enemy_Prefab, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].position, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].rotation);
        vehicle.name = VehicleEnemies[count_outer].Name;

        vehicle.GetComponent<RCCAICarController>().setPath(VehicleEnemies[count_outer].path, VehicleEnemies[count_outer].spwaningIndex);
        print("Alex here Current waypoint : " + VehicleEnemies[count_outer].spwaningIndex);
        if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithCar)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithCar");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGun)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGun");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMissile)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMissile");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGrenade)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGrenade");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMine)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMine");
        }
        count_outer++;
        
		if (totalFighters > 0&&!isTutorialLevel) 
		{
			StartCoroutine (Spawn ());
		}
        
        StopCoroutine(SpawnPoliceVehicle());
    }
    /// <summary>
    /// Takes the aim target of whichever Gangster FindObjectOfType returns and hands back its
    /// transform.
    /// </summary>
    Transform FindTargetPosition()
    {
        var target = FindObjectOfType<Gangster>().GetAimTarget();
        if (target)
        {
            Debug.Log("Target Name : " + target.name);
        }
        return target.transform;
    }
    IEnumerator SpawnEnemies()
    {
        path = new NavMeshPath();
        int counter = 0;
        // Counts down a local copy. Each pass ends in a yield, so one group is checked per frame
        // and at most one enemy spawns per frame; a pass that only skips an empty group also costs
        // a frame.
        int dEnemies = totalDangerEnemies;
        Debug.Log("Spawn Enemies called... dEnemies : "+dEnemies+" ");
        while (dEnemies > 0)
        {
            Debug.Log("Spawn Enemies called, inside While... T_D_Enemies..." + dEnemies);
            Debug.Log("after while...");
            // A random humanSP point is picked on every pass, even one that spawns nothing.
            Vector3 randomDirection = humanSP[Random.Range(0, humanSP.Length)].position;
            // Groups with Count 0 are skipped, and each spawn decrements its group's Count.
            if (dangerEnemyFighter[counter].Count>0)
            {
                Debug.Log("Spawn danger enemy : "+counter);
                var enemyObject = Instantiate(Fighter_Enemy_Prefab, new Vector3(randomDirection.x, randomDirection.y, randomDirection.z),
                    Quaternion.Euler(Random.Range(0, 360), 0, Random.Range(0, 360)));
                enemyObject.name = "Normal Human";
                // Indicator 0 gives these enemies the first map marker, where Spawn uses 1.
                SetEnemyBehaviour(enemyObject, dangerEnemyFighter[counter].EnemyFighterType, 0);
                if (StartingControls == MyTypeOfPlayer.Fighter || isTutorialLevel)
                {
                    enemyObject.GetComponentInChildren<Gangster>().ChangeAimTarget("Player");
                }
                dEnemies--;
                dangerEnemyFighter[counter].Count -= 1;
                if (dangerEnemyFighter[counter].Count <= 0)
                {
                    counter++;
                }
                if (dEnemies <= 0)
                {
                    dEnemies = 0;
                }
            }
            else
            {
                counter++;
            }


            StopCoroutine(SpawnEnemies());
            yield return null;
        }
    }
    /// <summary>
    /// Setups the enemy behaviour.
    /// </summary>
    /// <param name="enemy">Enemy.</param>
    /// <param name="enemyType">Enemy type.</param>
	private void SetEnemyBehaviour(GameObject enemy,EnemyFighters.EnemyType enemyType,int indicatorIndex)
    {
        switch (enemyType)
        {
            case EnemyFighters.EnemyType.Normal:
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Normal");
				SetInRadar (enemy, indicatorIndex, 15);
                break;
            case EnemyFighters.EnemyType.Bat:
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Bat");
				SetInRadar (enemy, indicatorIndex, 20);
                break;
            case EnemyFighters.EnemyType.Pistol:
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Pistol");
				SetInRadar (enemy, indicatorIndex, 20);
                break;
            case EnemyFighters.EnemyType.Rifle:
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Rifle");
				SetInRadar (enemy, indicatorIndex, 20);
                break;
            default:
                break;
        }
    }

    void SetAimTarget()
    {

    }
	/// <summary>
	/// Reads MapMarker and EnemyLocator from target itself, not its children, and points the
	/// locator at PICTRL's fighter camera.
	/// </summary>
	private void SetInRadar(GameObject target,int type,int size)
	{
		target.GetComponent<MapMarker> ().markerSprite = mapMarkers [type];
		target.GetComponent<MapMarker> ().markerSize = size;
		var el = target.GetComponent<EnemyLocator> ();
		el.changeMainCamera (PICTRL.getFighterCamera ());
	}

	[System.Serializable]
	public class EnemyVehicles
	{
		public string Name;
		public EnemyType EnemyVehicleType;

		public enum EnemyType
		{
            None,
			EnemyWithCar,
			EnemyWithGun,
			EnemyWithMissile,
			EnemyWithGrenade,
			EnemyWithMine,
		}

		/// <summary>
		/// Index into path.waypoints where SpawnVehicle places the vehicle and from which setPath
		/// starts it.
		/// </summary>
		public int spwaningIndex;
		public RCCAIWaypointsContainer path;
	}

	[System.Serializable]
	public class EnemyFighters
	{
		public string Name;
		public EnemyType EnemyFighterType;

		public enum EnemyType
		{
            None,
			Normal,
			Bat,
			Pistol,
			Rifle,
		}

		/// <summary>
		/// Spawn and SpawnEnemies lower this by one per enemy they create, so the inspector value
		/// holds only until spawning runs.
		/// </summary>
		public int Count;
	}

	[System.Serializable]
	public class PlayerSetting
	{
		public string Name;
		/// <summary>
		/// Unity does not serialize an auto-property, so this is filled at runtime by VehicleSetup
		/// from GameController.
		/// </summary>
		public int IndexOfVehicle { get; set; }
		public GameObject Vehicle;
	}


    /// <summary>
    /// Only overwrites totalDangerEnemies and logs. A SpawnEnemies already running keeps the count
    /// it copied when it started.
    /// </summary>
    public void SpawnTaskEnemies(Transform targetPosition, int tEnemies)
    {
		totalDangerEnemies = tEnemies;
		Debug.Log("Spawn Task Enemies called...");
    }
}
