/*
 * Holds a scene's level settings, edited in the Inspector: the weapon to give the player, kill
 * conditions, movement points and an ordered task list. In Awake, for condition levels only, it
 * turns the chosen weapon enums into the integer indices the game controller uses, then sends the
 * starting position to the controller; the weapon itself is handed over one second later through
 * SetGun. Read-only properties expose the condition flags and point arrays to other code.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMeta : MonoBehaviour
{
    public string levelDescription = "levelDescription";
    public TotalGuns totalGuns;

    /// <summary>
    /// Hidden in the Inspector; -1 means no weapon was mapped, which SetGun treats as nothing to
    /// give.
    /// </summary>
    [HideInInspector]
    public int gunIndex = -1;
    /// <summary>
    /// Stays -1 unless this is a condition level with isSpecificGunKill set and a weapon other than
    /// none chosen.
    /// </summary>
    [HideInInspector]
    public int specificGunIndex = -1;

    /// <summary>
    /// Same members in the same order as TotalGuns, and Awake maps both enums to the same indices.
    /// </summary>
    [System.Serializable]
    public enum SpecificGunName
    {
        none, UnArmed, Knife, FlashLight, M1911, ShotGun, Mp5, AK47, M4, Sniper, Katana, Bow, Shield, FragGrenade, FragGrenade2, FragGrenade3,
    }

    [System.Serializable]
    public enum TotalGuns
    {
        none, UnArmed, Knife, FlashLight, M1911, ShotGun, Mp5, AK47, M4, Sniper, Katana, Bow, Shield, FragGrenade, FragGrenade2, FragGrenade3,
    }

    /// <summary>
    /// Selects which branch of Awake runs and, in UiController, which task panel is shown.
    /// </summary>
    [System.Serializable]
    public enum LevelType
    {
        LevelWithConditions, LevelTaskByTask,
    }

    /// <summary>
    /// When assigned, Awake passes this object to the controller's SetPlayer.
    /// </summary>
    [SerializeField]
    public GameObject startingPosition;

    public int totalEnemies;
    public bool isHeadShotKill;
    public int headShotEnemiesCount;

    public bool isSpecificGunKill;

    [SerializeField]
    public SpecificGunName specificGunName;

    public int specificGunKillCount;

    public bool isGrenadeKill;
    public int grenadeKillCount;

    public bool isPointToPointMove;

    public GameObject[] points;
    public int[] moveAfterKillOnPoints;

    [SerializeField]
    public LevelType levelType;

    /// <summary>
    /// Describes one step of a task-by-task level; nothing in this class reads these fields, it
    /// only holds them for other code.
    /// </summary>
    [System.Serializable]
    public class LevelTaskByTask
    {
        public string taskNumber = "LevelTask";
        [SerializeField]
        public GameObject objectsToEnable;
        [SerializeField]
        public TypeOfTask taskType;
        [SerializeField]
        public bool isIncremental;
        public int taskAmount;
        [SerializeField]
        public GameObject objectsToDisable;
    }


    [SerializeField]
    public List<LevelTaskByTask> levelTaskByTask;


    /// <summary>
    /// TaskHandler passes one of these values to the game controller when its task completes.
    /// </summary>
    [System.Serializable]
    public enum TypeOfTask
    {
        none, FindAKnife, GetAPistol, GetAShotGun, GetMp5, GetAK47, GetM4, GetASniper, FindAGrenade, KillEnemies, KillEnemyWithGrenade, KillEnemyWithHeadShot,
    }

    [System.Serializable]
    public class TestingClass
    {
        public GameObject[] zalterio;
    }

    public TestingClass testingClass;

    void Awake()
    {
        // Weapon mapping runs only for condition levels; task-by-task levels keep both indices at
        // -1.
        if(levelType == LevelType.LevelWithConditions)
        {
            // The indices do not follow enum order: Bow maps to 8 and Katana to 9 though Katana
            // comes first, the three grenades take 10 to 12, Shield 13 and FlashLight 14. So
            // TotalGuns.Shield, ordinal 12, gives gunIndex 13, and none matches no case and leaves
            // -1.
            switch (totalGuns)
            {
                case TotalGuns.UnArmed:
                    {
                        gunIndex = 0;
                    }
                    break;
                case TotalGuns.Knife:
                    {
                        gunIndex = 1;
                    }
                    break;
                case TotalGuns.M1911:
                    {
                        gunIndex = 2;
                    }
                    break;
                case TotalGuns.ShotGun:
                    {
                        gunIndex = 3;
                    }
                    break;
                case TotalGuns.Mp5:
                    {
                        gunIndex = 4;
                    }
                    break;
                case TotalGuns.AK47:
                    {
                        gunIndex = 5;
                    }
                    break;
                case TotalGuns.M4:
                    {
                        gunIndex = 6;
                    }
                    break;
                case TotalGuns.Sniper:
                    {
                        gunIndex = 7;
                    }
                    break;
                case TotalGuns.Bow:
                    {
                        gunIndex = 8;
                    }
                    break;
                case TotalGuns.Katana:
                    {
                        gunIndex = 9;
                    }
                    break;
                case TotalGuns.Shield:
                    {
                        gunIndex = 13;
                    }
                    break;
                case TotalGuns.FragGrenade:
                    {
                        gunIndex = 10;
                    }
                    break;
                case TotalGuns.FragGrenade2:
                    {
                        gunIndex = 11;
                    }
                    break;
                case TotalGuns.FragGrenade3:
                    {
                        gunIndex = 12;
                    }
                    break;
                case TotalGuns.FlashLight:
                    {
                        gunIndex = 14;
                    }
                    break;
            }

            // SetGun runs one second after Awake through Invoke, so the controller receives the
            // weapon index after the starting position sent below.
            Invoke("SetGun", 1);


            // Same index table as above, applied to the weapon the kill condition asks for; for
            // example SpecificGunName.Sniper gives 7.
            if (isSpecificGunKill)
            {
                switch (specificGunName)
                {
                    case SpecificGunName.UnArmed:
                        {
                            specificGunIndex = 0;
                        }
                        break;
                    case SpecificGunName.Knife:
                        {
                            specificGunIndex = 1;
                        }
                        break;
                    case SpecificGunName.M1911:
                        {
                            specificGunIndex = 2;
                        }
                        break;
                    case SpecificGunName.ShotGun:
                        {
                            specificGunIndex = 3;
                        }
                        break;
                    case SpecificGunName.Mp5:
                        {
                            specificGunIndex = 4;
                        }
                        break;
                    case SpecificGunName.AK47:
                        {
                            specificGunIndex = 5;
                        }
                        break;
                    case SpecificGunName.M4:
                        {
                            specificGunIndex = 6;
                        }
                        break;
                    case SpecificGunName.Sniper:
                        {
                            specificGunIndex = 7;
                        }
                        break;
                    case SpecificGunName.Bow:
                        {
                            specificGunIndex = 8;
                        }
                        break;
                    case SpecificGunName.Katana:
                        {
                            specificGunIndex = 9;
                        }
                        break;
                    case SpecificGunName.Shield:
                        {
                            specificGunIndex = 13;
                        }
                        break;
                    case SpecificGunName.FragGrenade:
                        {
                            specificGunIndex = 10;
                        }
                        break;
                    case SpecificGunName.FragGrenade2:
                        {
                            specificGunIndex = 11;
                        }
                        break;
                    case SpecificGunName.FragGrenade3:
                        {
                            specificGunIndex = 12;
                        }
                        break;
                    case SpecificGunName.FlashLight:
                        {
                            specificGunIndex = 14;
                        }
                        break;

                }
            }
        }




        // Runs for both level types whenever a starting position is assigned, placing the player
        // through the controller during Awake.
        if (startingPosition)
        {
            GameController.instance.SetPlayer(startingPosition);
        }
    }



    void Start()
    {

    }


    void SetGun()
    {
        // Skips the call when no controller exists or gunIndex is still -1, as for TotalGuns.none
        // or a task-by-task level.
        if (GameController.instance && gunIndex >= 0)
        {
            GameController.instance.SetPlayerGun(gunIndex);
        }
    }



    /// <summary>
    /// Read-only views of the Inspector values; the array properties return the same array
    /// instances, so a caller changing elements changes this component's data.
    /// </summary>
    public bool HeadShotStatus
    {
        get
        {
            return isHeadShotKill;
        }
    }

    public bool SpecificGunStatus
    {
        get
        {
            return isSpecificGunKill;
        }
    }

    public bool GrenadeStatus
    {
        get
        {
            return isGrenadeKill;
        }
    }

    public bool PointToPointMove
    {
        get
        {
            return isPointToPointMove;
        }
    }

    public GameObject[] MovementsPoints
    {
        get
        {
            return points;
        }
    }

    public int[] KillCountIndexWise
    {
        get
        {
            return moveAfterKillOnPoints;
        }
    }



}
