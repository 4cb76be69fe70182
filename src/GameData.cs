using System;
using System.Collections.Generic;
using UnityEngine;
using Talritix;

/// <summary>
/// Central MonoBehaviour holding tuning values, progress-driven prefab and skin selection,
/// cohort-based difficulty, random spawn rolls, per-round counters and the persisted UserData; Init
/// runs in Awake, so other objects should read it no earlier than their own Start.
/// </summary>
public class GameData : MonoBehaviour
{
    [Header("Levels")]
    [SerializeField] private List<GameObject> levels;                           //Обычные уровни. 1 мост.
    [SerializeField] private List<GameObject> easyLevels;                       //Легкие уровни. 2 моста для легких уровней.
    [SerializeField] private int easyLevelCap = 5;                              // До какого уровня включительно будут 2 моста.
    [SerializeField] private int easyLevelCap2Stages = 3;                       // До какого уровня включительно будут пуляться в 2-х местах.
    [SerializeField] private float[] speedModifierOnEasyLevels = { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 0.1f };

    [Header("HardnessModifiers")]
    [SerializeField] private float rateCap1 = 2;                                // Первый потолок max сложности шаров (spawnRate).
    [SerializeField] private int rateCap1Level = 25;                            // Этот потолок наступает на данном уровне.
    [SerializeField] private float rateCap2 = 2.5f;                             // Второй потолок max сложности шаров (spawnRate).
    [SerializeField] private int rateCap2Level = 50;                            // Этот потолок наступает на данном уровне.
    [SerializeField] private List<float> rateABMod = new List<float> { 1, 1.2f, 1.4f, 1.6f, 1.8f, 2 };
    [SerializeField] private List<int> rateABLevel = new List<int> { 1, 10, 20, 30, 40, 50 };        // Можно менять и добавлять <<<AB-Test>>>
    [SerializeField] private float speedCap = 1.5f;                             // Потолок max множителя сложности шаров (forceScale).
    [SerializeField] private int speedCapLevel = 15;                            // Этот потолок наступает на данном уровне.
    [SerializeField] private List<float> speedABMod = new List<float> { 1, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
    [SerializeField] private List<int> speedABLevel = new List<int> { 1, 10, 20, 30, 40, 50 };     // Можно менять и добавлять <<<AB-Test>>>

    [Header("Sequential shots")]
    [SerializeField] private int sequentialShotsStartLevel = 15;                // На каком уровне начнут спавниться последоватлельно шарики. 
    [SerializeField] private bool firstSeqeantialShot = true;                   // Первый такой пуляется сразу на данном уровне.
    [SerializeField] private float sequentialShotChance = 0.05f;                 // Шанс последоватлельного выстрела.
    [SerializeField] private int sequentialShotMinAmount = 3;                   // Мин. кол-во шаров, выстреливаемых последовательно.
    [SerializeField] private int sequentialShotMaxAmount = 5;                   // Макс. кол-во шаров, выстреливаемых последовательно.
    [SerializeField] private float sequentialShotSpawnTimer = 0.1f;             // Задержка между пульнутыми шарами по быстрой очереди.

    [Header("Characters")]
    [SerializeField] private GameObject[] inGamePlayers;                        // Игровые персонажи.
    [SerializeField] private GameObject[] inGamePlayersRounded;                 // Игровые персонажи (закругленные).
    private int finalLevelPeriod = 5;                                           // Сколько уровней играет финальный персонаж (в цикле).
    [SerializeField] private GameObject[] skins;                                // Скины для показа на экране разблокировки скинов.
    [SerializeField] private GameObject[] skinsRounded;                         // Скины для показа на экране разблокировки скинов (закруленные).
    [SerializeField] int[] skinUnlockOnLevel = { 0, 1, 3, 6, 10, 15, 20, 25 };  // На каких уровнях показываеются окна разблокировки скинов.

    [Header("Boy")]
    [SerializeField] private Boy boy;                                           // Управляемый мячом игрок.
    [SerializeField] private bool boyIsPlaying = false;                         // Идет ли игра в данный момент (мяч подлетает к игроку). (Нужен для блокировки кнопок прыжка в момент броска, не во время полета).
    public bool boyIsAlive = true;                                              // Жив ли игрок в данный момент.
    public bool boyWasKilled = false;                                           // Убился ли игрок в данный момент. Use - чтобы не проиграть анимацию удара после смерти.
    [SerializeField] private float boyMoveSpeed = 0.1f;                         // Скорость передвижения игрока по сегменту.
    [SerializeField] private float boyCurrentLifes = 3;                         // Сколько хитов осталось у игрока до проигрыша.
    [SerializeField] private float boyBasicLifes = 3f;                          // Сколько хитов у игрока до проигрыша.
    [SerializeField] private float boyBasicLifesLvl1 = 5f;                      // Сколько хитов у игрока на первом уровне до проигрыша.
    [SerializeField] private float boyDistanceToFall = 3;                       // Расстояние, на котором игрок падает после удара мячика (проигрыша).
    [SerializeField] private float boyDeathFallBackPower = 4;                   // Сила, с которой отпружиняет игрок после проигрыша - попадания мяча в его сторону.
    [SerializeField] private float boyRotationSpeed = 1;                        // Скорость вращения игрока.
    [SerializeField] private float boyStaggerTimer = 0.5f;                      // Таймер для проверки того, могут ли ударить игрока уже.
    [SerializeField] private float boyStaggerColorTimer = 0.2f;                 // Таймер для мерцания цвета.
    [SerializeField] private float boyStaggerColorLerpPercent = 0.5f;           // Процент смешения.
    [SerializeField] private Color boyStaggerColor;                             // Цвет на который будет замещен цвет мячика при ударе.
    [SerializeField] private float boyMoveToNextZoneTimer = 2.5f;               // Сколько игрок (мяч) ходит из зоны в зону.
    [SerializeField] private float boyMoveToNextZoneTimerNoRunner = 2.5f;       // Сколько игрок (мяч) ходит из зоны в зону (без бегуна).

    [Header("Power Ups")]
    [SerializeField] private PowerUpsManager powerUpsManager;                   // Управляет паверами.
    [SerializeField] private float powerUpTimer = 10;                           // Таймер действия паверов.
    [SerializeField] private float boySuperSpinPowerUpRotationSpeed = 1450;     // Скорость вращения мяча нг игроке, если есть супер-спин.
    [SerializeField] private float boySuperSpinPowerUpMoveSpeed = 11;           // Скорость перемещения мяча нг игроке, если есть супер-спин.
    [SerializeField] private GameObject hurricaneVfx;                           // Эффект для Hurricane режима.
    [SerializeField] private float clonesSpawnDistance = 2;                     // На каком расстоянии спавнятся клоны.
    [SerializeField] private float clonesScale = 0.8f;                          // На сколько клоны меньше игрока.

    [Header("Coins On Bridge")]
    [SerializeField] private int spawnCoinsStraightTillLevel = 1;               // Сколько уровней монетки будут спавниться в ряду до усложнения.
    [SerializeField] bool coinSpawnNewPattern = true;                           // Новый способ спавна монет как в мяч бродж.
    [SerializeField] int coinSpawnNewPatternSectionsAmount = 4;                 // Количество спавнеров (сегментов) на мосту.
    [SerializeField] int coinSpawnNewPatternXPosSectionsAmount = 3;             // Количество сегментов по ширине (по оси X).
    [SerializeField] int coinSpawnNewPatternSectionCoinsAmount = 3;             // Количество монеток в одном сегменте по оси Z.
    [SerializeField] private GameObject coinPrefab;                             // Префаб за монетку.
    [SerializeField] private GameObject coinPickParticle;                       // Префаб частицы при сборе монетки. 
    [SerializeField] private int spawnAmountOnPartOfBridgeMin = 7;              // Мин. количество монеток на пробегой части моста в линию.
    [SerializeField] private int spawnAmountOnPartOfBridgeMax = 10;             // Макс. количество монеток на пробегой части моста в линию.

    [Header("GameInput")]
    [SerializeField] private float inputMinFingerDistanceToMove = 0.1f;         // Минимальное расстояние движения пальца по экрану, чтобы считалось, что проиошли перемещение пальца.

    [Header("Bomb")]
    [SerializeField] private GameObject bombPrefab;                             // Префаб бомбы.
    [SerializeField] private int bombLevelStartSpawn = 5;                       // На каком уровне начнут спавниться бомбы.
    [SerializeField] private bool firstBombSpawn = true;                        // Первый такой спавнится сразу на данном уровне.
    [SerializeField] private float bombSpawnChance = 0.1f;                      // Шанс спавна бомбы.

    [Header("Ball Branch")]
    [SerializeField] private BallSpawner ballSpawner;                           // Заспавненный спавнер мячей.  
    [SerializeField] private GameObject ballPrefab;                             // Префаб мяча.
    [SerializeField] private List<GameObject> DEBUG_ballPrefabsList = new List<GameObject>();// 0.Обычный мяч. 1.Огонный.
    [SerializeField] private float ballDistanceToNotBeHittedFromBack = 0.5f;    // Дистанция между игроком и спавном мяча, при которой мяч не заденет игрока сзади.
    [SerializeField] private float ballSpawnMinWidth = 3;                       // Ширина спавна шарика.
    [SerializeField] private float ballSpawnMaxWidth = 3;                       // Ширина спавна шарика.
    [SerializeField] private float ballSpawnMissWidth = 9;                      // Ширина спавна шарика, в котором он никогда не попадет в игрока.
    [SerializeField] private float ballSpawnMissWidthChance = 0.1f;             // Шанс спавна шарика с неатакующим шириной
    [SerializeField] private float ballSpawnPushVerticalOffset = 1;             // На какую высоту относительно спавнера поднимается шар при спавне для удара.
    [SerializeField] private float ballMoveDirectionCorrectionPercent = 0.1f;   // На какой процент корректируется направление полета шарика в сторону игрока. [0;1]
    [SerializeField] private float ballSpawnTimerMin = 0.3f;                    // Минимальная пауза между спавнами шариков.
    [SerializeField] private float ballSpawnTimerMax = 1f;                      // Максимальная пауза между спавнами шариков.
    [SerializeField] private float ballStartPushForceMin = 5;                   // Сила початого удара - по какому слою нужно начинать движение шарика - top/middle/bottom.
    [SerializeField] private float ballStartPushForceMax = 5;                   // Максимальная сила початого удара - по какому слою нужно начинать движение шарика - top/middle/bottom.
    [SerializeField] private float ballNearBoySpeedMin = 13;                    // Минимальная скорость шара вблизи игрока (для тривиального времени на вылет).
    [SerializeField] private float ballNearBoySpeedMax = 17;                    // Максимальная скорость шара вблизи игрока (для тривиального времени на вылет).
    [SerializeField] private float ballBounceForceMin = 5;                      // Минимальная сила отскока шариков.
    [SerializeField] private float ballBounceForceMax = 5;                      // Максимальная сила отскока шариков.
    [SerializeField] private float ballBounceWeakForceMin = 5;                  // Минимальная (МАКСИМАЛЬНАЯ, НО ТАК ПРОЩЕ) сила отскока шариков, если шарик попал не в тот лэер. Должно быть сильно меньше, чем ballBounceForce
    [SerializeField] private float ballBounceWeakForceMax = 5;                  // Максимальная сила отскока шариков, если шарик попал не в тот лэер. Должно быть сильно меньше, чем ballBounceForce
    [SerializeField] private float randomVectorMin = .5f;                         // На какое мин. число рандомитьcя вектор
    [SerializeField] private float randomVectorMax = 1f;                        // На какое макс. число рандомитьcя вектор

    [SerializeField] private AudioManager audioManager;
    [SerializeField] private VibrationManager vibrationManager;

    [Header("Target")]
    [SerializeField] private bool targetsReadyToShot = false;                   // Готовы ли мишени к выстрелу из пушки. После выстрел блокируется.
    [SerializeField] private float downLength = 5;                              // На какую длину опускаются мишени, когда по ним попали.
    [SerializeField] private float sideRotation = 90;                           // На какой угол поворачиваются мишени, когда по ним попали.
    [SerializeField] private float deathTimer = 1;                              // Через сколько времени осед. мишень исчезнет.
    [SerializeField] private float arrivalTimer = 3;                            // Через сколько времени осед. мишень собьется в точке.
    [SerializeField] private GameObject waterSplashes;                          // Брызги воды, которые появляются, когда мяч попадает в воду.

    Talritix.Talritix talritix;
    private UserData userData = new UserData();
    private int USER_DATA_VERSION = 3;                                          // Версия сохраненных данных.

    [Header("OnBoarding")]
    [SerializeField] private GameObject onboardingLevel;
    [SerializeField] private GameObject onboardingBall;
    public bool isOnBoardingLevel = true;
    [SerializeField] private float needBallsToPass;                             // Сколько нужно собраться мячиков, чтобы пройти обучение.
    [SerializeField] private float hittedBallsInOnboarding;                     // Флаг того, что игрок попал в "Красный мяч", чтобы не уменьшать БАРЬЕР дважды. 

    private int perfect = 1;                                                    // На какое число умножать прирост скора.
    private bool continueUsed = false;
    private string reasonPlayerDied = "null";
    private string powerUpName = "null";

    [Header("ADS")]
    [SerializeField] private float rewardedTimer = 30;                          // Как долго нужно быть в игре, чтобы посмотреть рекламу V4V за конты.

    [Header("A/B Tests")]
    [SerializeField] private string myCohort = string.Empty;
    private string myCohortKey = "myCohortKey";
    private bool myCohortChecked = false;

    // -DEBUG-
    public bool DEBUG_freezeCameraRotation = false;                             // Заморозить вращение камеры, чтобы не двигались бейзы при тесте.
    public bool DEBUG_freezeBoyIndex = false;                                   // Заморозить вращение игрока.
    public bool DEBUG_freezeBallIndex = false;
    public bool DEBUG_freezeEnvIndex = false;
    public float DEBUG_ballRate = 1;                                            // Множитель скорости появления мячей.
    public bool DEBUG_freezeBallRate = false;                                   // Заморозить множитель скорости появления мячей.
    public float DEBUG_ballSpeed = 1;                                           // Множитель скорости полета мячей.
    public bool DEBUG_freezeBallSpeed = false;                                  // Заморозить множитель скорости полета мячей.
    private int DB_boyIndex = 0;
    private int DB_ballIndex = 0;
    private int DB_envIndex = 0;

    public bool DEBUG_godMode = false;
    public bool DEBUG_showPlayer = true;
    public bool DEBUG_noUI = false;
    public bool DEBUG_noOnboarding = false;
    public bool DEBUG_trackFinger = false;                                      // Можно ли двигать игрока.
    public bool DEBUG_showScore = true;                                         // Показывать ли интерфейс счета.
    public bool DEBUG_showLevelBar = true;                                      // Показывать ли полоску заполнеения уровня.
    public bool DEBUG_showAds = true;                                           // Показывать ли рекламу.
    public bool DEBUG_showPerfects = true;                                      // Показывать ли  PERFECTS.
    public bool DEBUG_coinsOnWideBridge = true;                                 // Может ли генериться монетки на широком мосту вообще (сначала включить coinSpawnNewPattern на false!).
    public bool DEBUG_thinBridge = false;                                       // Должен ли мост считаться тонким.
    public bool DEBUG_voxelCharacters = false;                                  // Закругленные ли у игроков грани. 
    public bool DEBUG_coverBackground = false;                                  // Прикрыть ли задник камнями и воксельными деревьями.



    public GameObject CurrentLevelPrefab                                        // Возвращает префаб уровня в порядке возрастания и по кругу.
    {
        get
        {
            int i = 1;

            // Если нужно фризить уровни - выпадаем.
            if (DEBUG_freezeEnvIndex)
            {
                // When frozen, the stored index is used as is. The DEBUG_envIndex setter has
                // already wrapped it into range of levels.
                i = DEBUG_envIndex;
            }
            else
            {
                // С 4 по 39 уровень - меняем среду каждые 5 уровней...
                if (this.Level < 40)
                {
                    // ...когда Level инкрементится выше 4, #1 всегда выпадает, а #2 начиная с #2.
                    i = 2;
                    // The empty loop finds the smallest i with (Level - 4) <= (i - 1) * 5, so each
                    // environment lasts five levels. Example: Level 12 gives 8, and i stops at 3
                    // because 8 <= 10.
                    for (int level = Level - 4; level > (i - 1) * 5; i++)
                    {
                    }
                }
                // С 40 - меняем каждые 3 уровня ...
                else
                {
                    // From level 40 on, i is the smallest value with (Level - 39) <= i * 3, so the
                    // environment changes every three levels. Example: Level 47 gives 8, and i
                    // stops at 3 because 8 <= 9.
                    for (int level = Level - 39; level > i * 3; i++)
                    {
                    }
                }

                // Inside one cycle of levels.
                for (; i > levels.Count; i -= levels.Count)
                {
                }

                // i is one-based up to here. The decrement turns it into the list index, and the
                // value is stored so a later freeze keeps showing the same environment.
                i--;
                DEBUG_envIndex = i;
            }

            return levels[i];
        }
    }
    public GameObject CurrentEasyLevelPrefab                                    // Возвращает префаб двойного уровня в порядке возрастания и по кругу.
    {
        get
        {
            // Если нужно фризить уровни - выпадаем.
            if (DEBUG_freezeEnvIndex)
            {
                // The frozen branch reads from levels and not from easyLevels. The index was
                // wrapped against levels.Count.
                return levels[DEBUG_envIndex];
            }

            int i = Level;

            // This wraps Level into 1..easyLevels.Count. Example: with 3 easy levels, Level 5
            // becomes 2, so index 1 is used. Level 0 would give index -1.
            for (; i > easyLevels.Count; i -= easyLevels.Count)
            {

            }
            return easyLevels[i - 1];
        }
    }
    public int EasyLevelCap                                                     // До какого уровня включительно будут 2 моста.
    {
        get
        {
            return easyLevelCap;
        }
    }
    public int EasyLevelCap2Stages                                              // До какого уровня включительно будут пуляться в 2-х местах.
    {
        get
        {
            return easyLevelCap2Stages;
        }
    }
    public float[] SpeedModifierOnEasyLevels
    {
        get
        {
            return speedModifierOnEasyLevels;
        }
    }
    public Boolean isEasyLevel                                                  // Проверяет, является ли уровень легким.
    {
        get
        {
            return (this.Level) <= EasyLevelCap;
        }
    }
    public Boolean isEasyLevel2Stages                                           // Проверяет, является ли уровень легким - 2 стадии.
    {
        get
        {
            return (this.Level) <= EasyLevelCap2Stages;
        }
    }
    public Level CurrentLevel
    {
        get;
        set;
    }

    public float RateModifierCalculated                                         // Возвращает версию модификатора
    {
        get
        {
            // Если нужно фризить рейт - выпадаем.
            if (DEBUG_freezeBallRate)
            {
                return DEBUG_ballRate;
            }

            float calculatedValue = 1;

            // Если у пользователя версия баланса A/B/.../N
            if (MyCohort == "HardnessExperiment")
            {
                // Если текущий уровень меньше последнего в массиве rateABLevel, то значит что-то есть. Если нет, то выбираем последнее значение.
                if (Level < rateABLevel[rateABLevel.Count - 1])
                {
                    // rateABLevel[0] == 1 всегда.
                    // Если Уровень меньше допустимого, то в calculatedValue пишется соответствующий множитель из rateABMod и выходим из цикла.
                    for (int i = 1; i < rateABLevel.Count; i++)
                    {
                        // This picks the multiplier of the bracket that contains Level. Example
                        // with defaults: Level 25 is first below 30 at i = 3, so rateABMod[2] =
                        // 1.4.
                        if (Level < rateABLevel[i])
                        {
                            calculatedValue = rateABMod[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    calculatedValue = rateABMod[rateABMod.Count - 1];
                }
            }
            // Если ОГ - плавное увеличение сложности.
            else
            {
                // Первый лейер - до Сap1 через rateCap1Level.
                if (this.Level < rateCap1Level)
                {
                    // Lerp clamps t to [0,1]. At or below easyLevelCap the rate therefore stays 1.
                    // Example with defaults: Level 15 gives t = 10/20, so the rate is 1.5. If
                    // rateCap1Level equals easyLevelCap, the divisor is zero.
                    calculatedValue = Mathf.Lerp(calculatedValue, rateCap1, (float)(this.Level - easyLevelCap) / (float)(rateCap1Level - easyLevelCap));
                }
                // Второй лейер - после Сap1 до Cap2 через rateCap2Level.
                else if (this.Level < rateCap2Level)
                {
                    // This continues from rateCap1 so there is no jump at rateCap1Level. Example:
                    // Level 30 gives t = 5/25, so 2 + 0.2 * 0.5 = 2.1.
                    calculatedValue = Mathf.Lerp(rateCap1, rateCap2, (float)(this.Level - rateCap1Level) / (float)(rateCap2Level - rateCap1Level));
                }
                // Финальный лейер - самый сложный, потолок.
                else
                {
                    calculatedValue = rateCap2;
                }
            }

            return calculatedValue;
        }
    }
    public float SpeedModifierCalculated                                        // Возвращает версию модификатора
    {
        get
        {
            // Если нужно фризить рейт - выпадаем.
            if (DEBUG_freezeBallSpeed)
            {
                return DEBUG_ballSpeed;
            }

            float calculatedValue = 1;

            // Если у пользователя версия баланса A/B/.../N
            if (MyCohort == "HardnessExperiment")
            {
                // Если текущий уровень меньше последнего в массиве rateABLevel, то значит что-то есть. Если нет, то выбираем последнее значение.
                if (Level < speedABLevel[speedABLevel.Count - 1])
                {
                    // speedABLevel[0] == 1 всегда.
                    // Если Уровень меньше допустимого, то в calculatedValue пишется соответствующий множитель из speedABMod и выходим из цикла.
                    for (int i = 1; i < speedABLevel.Count; i++)
                    {
                        // Same bracket search as for the rate. speedABLevel must be sorted
                        // ascending and have the same count as speedABMod. Example: Level 12 gives
                        // speedABMod[1] = 1.1.
                        if (Level < speedABLevel[i])
                        {
                            calculatedValue = speedABMod[i - 1];
                            break;
                        }
                    }
                }
                else
                {
                    calculatedValue = speedABMod[speedABMod.Count - 1];
                }
            }
            // Если ОГ - плавное увеличение сложности.
            else
            {
                // Первый лейер - до Сap1 через speedCapLevel.
                if (this.Level < speedCapLevel)
                {
                    // This lerps 1 up to speedCap between easyLevelCap and speedCapLevel, clamped.
                    // Example: Level 10 gives t = 5/10, so 1.25.
                    calculatedValue = Mathf.Lerp(calculatedValue, speedCap, (float)(this.Level - easyLevelCap) / (float)(speedCapLevel - easyLevelCap));
                }
                // Финальный лейер - самый сложный, потолок.
                else
                {
                    calculatedValue = speedCap;
                }
            }

            return calculatedValue;
        }
    }

    public Boolean isSequentialShot                                             // Совершится ли последовательный выстрел?
    {
        get
        {
            Boolean seqShotOccurs = false;

            // Обрабатывает событие.
            if (this.Level >= sequentialShotsStartLevel)
            {
                // Если текущий уровень - старта - то удачи нет, выстрелит сразу.
                if (this.Level == sequentialShotsStartLevel)
                {
                    // На начальном и первом случайном выстреле - удачи нет - только один шарик.
                    if (firstSeqeantialShot)
                    {
                        // The flag is cleared on the first read at the start level. Every later
                        // shot, including ones on that same level, falls back to the random roll.
                        // The flag is not saved, so it resets on every launch.
                        firstSeqeantialShot = false;
                        seqShotOccurs = true;
                    }
                    // Если шанс выпал (aka выпадает всегда на первом уровне, то выстрелит тройка шариков.
                    else if (UnityEngine.Random.value <= sequentialShotChance)
                    {
                        seqShotOccurs = true;
                    }
                }
                else if (UnityEngine.Random.value <= sequentialShotChance)
                {
                    seqShotOccurs = true;
                }
            }

            return seqShotOccurs;
        }
    }
    public int SequentialShotRandomAmount                                       // Возвращает случайное кол-во пульнутых шаров.
    {
        get
        {
            // The int overload of Random.Range excludes the max, so +1 makes
            // sequentialShotMaxAmount reachable. With defaults the result is 3, 4 or 5.
            return UnityEngine.Random.Range(sequentialShotMinAmount, sequentialShotMaxAmount + 1);
        }
    }
    public float SequentialShotSpawnTimer                                       // Каждый пульнутый шар будет спавниться с данным таймайтом.
    {
        get
        {
            return sequentialShotSpawnTimer;
        }
    }
    public GameObject CurrentPlayer                                             // Возвращает префаб игрока в порядке возрастания и по кругу.
    {
        get
        {
            int index = 0;

            // Если стоит флаг фриза.
            if (DEBUG_freezeBoyIndex)
            {
                index = DEBUG_boyIndex;
            }
            else
            {
                // Below the last unlock level + finalLevelPeriod + 1 (31 with defaults), the skin
                // follows the unlock thresholds. After that it cycles.
                if (this.Level < skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod + 1)
                {
                    // тригерим пороги разблокировки.
                    for (int i = 0; i < skinUnlockOnLevel.Length; i++)
                    {
                        // A skin becomes the player one level after its unlock screen. Example:
                        // Level 4 passes thresholds 0, 1 and 3, so index 2. Level 0 passes none
                        // and stays at 0.
                        if (Level >= skinUnlockOnLevel[i] + 1)
                        {
                            index = i;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    // конченный порог - финальный чел + 5 уровней на каждого игрока
                    int levelTemp = this.Level - (skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod);
                    // Past the thresholds, each character plays finalLevelPeriod levels in turn,
                    // starting from index 0. Example with defaults: Level 41 gives levelTemp 11,
                    // which is two steps, so index 2.
                    while (levelTemp > finalLevelPeriod)
                    {
                        index += 1;
                        levelTemp -= finalLevelPeriod;

                        // Закольцовываем.
                        if (index >= inGamePlayers.Length)
                        {
                            index -= inGamePlayers.Length;
                        }
                    }
                }

                DEBUG_boyIndex = index;
            }

            // Игрок с закругленными гранями.
            if (MyCohort == "Voxel" || DEBUG_voxelCharacters)
            {
                return inGamePlayersRounded[index];
            }

            return inGamePlayers[index];
        }
    }
    public int NextSkinOn                                                       // Возвращает ближайший уровень, на котором должен открыться скин.
    {
        get
        {
            // Если текущий уровень меньше любого значения в массиве - возвращаем следующее значение по порядку.
            for (int i = 1; i < skinUnlockOnLevel.Length; i++)
            {
                // skinUnlockOnLevel must be sorted ascending. Once Level reaches the last entry, 0
                // is returned as "no next skin".
                if (this.Level < skinUnlockOnLevel[i])
                {
                    return skinUnlockOnLevel[i];
                }
            }
            return 0;
        }
    }
    public int PreviousSkinWasAt                                                // Возвращает ближайший ПРЕДЫДУЩИЙ уровень, на котором должен был открыться скин.
    {
        get
        {
            // Если текущий уровень меньше любого значения в массиве - возвращаем ПРЕДЫДУЩЕЕ  значение по порядку.
            for (int i = 1; i < skinUnlockOnLevel.Length; i++)
            {
                // This returns the unlock level just below the next one. It also returns 0 past
                // the last entry, so that case reads the same as the first bracket.
                if (this.Level < skinUnlockOnLevel[i])
                {
                    return skinUnlockOnLevel[i - 1];
                }
            }
            return 0;
        }
    }
    public bool PassThisLevelUnlockScreen                                       // Проверяет, должен ли юзер посмотреть окно анлока на этом уровне.
    {
        get
        {
            foreach (var unlockLvl in skinUnlockOnLevel)
            {
                if (this.Level == unlockLvl)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public GameObject CurrentUnlockedCharacter                                  // Возвращает скин на экран анлока.
    {
        get
        {
            for (int i = 0; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level == skinUnlockOnLevel[i])
                {
                    // Второй (закругленный) вариант игрока.
                    if (MyCohort == "Voxel")
                    {
                        return skinsRounded[i];
                    }

                    // skins and skinsRounded are indexed in parallel with skinUnlockOnLevel, so
                    // all three need the same length.
                    return skins[i];
                }
            }

            // Второй (закругленный) вариант игрока.
            if (MyCohort == "Voxel")
            {
                return skinsRounded[0];
            }

            // This is the fallback when the level has no unlock screen, so the caller always gets
            // a non-null entry.
            return skins[0];
        }
    }
    public int CurrentUnlockedCharacterIndex                                    // Возвращает индекс скина на экран анлока.
    {
        get
        {
            for (int i = 0; i < skinUnlockOnLevel.Length; i++)
            {
                if (this.Level == skinUnlockOnLevel[i])
                {
                    return i;
                }
            }

            return 0;
        }
    }
    public bool BallsRefToPlayers                                               // Ссылается ли расцветка шаров на расцветку игроков - первый десяток уровней.
    {
        get
        {
            // В обучении не ссылается.
            if (isOnBoardingLevel)
            {
                return false;
            }

            // This uses the same boundary as CurrentPlayer, minus one (30 with defaults). Ball
            // colours follow the players only while the skin-threshold selection applies.
            return (Level < skinUnlockOnLevel[skinUnlockOnLevel.Length - 1] + finalLevelPeriod);
        }
    }
    public bool isAllSkinsUnlocked                                              // Приоткрыты ли уже все скины?
    {
        get
        {
            return this.Level > skinUnlockOnLevel[skinUnlockOnLevel.Length - 1];
        }
    }
    public Boy Boy
    {
        get
        {
            return boy;
        }
        set
        {
            boy = value;
        }
    }
    public Boolean BoyIsPlaying                                                 // Идет ли игра в данный момент (см. выше). (Нужен для блокировки кнопок прыжка в момент броска, не во время полета).
    {
        get
        {
            return boyIsPlaying;
        }
        set
        {
            boyIsPlaying = value;
        }
    }
    public float BoyMoveSpeed                                                       // Скорость передвижения игрока по сегменту.
    {
        get
        {
            return boyMoveSpeed;
        }
    }
    public float BoyCurrentLifes                                                    // Сколько хитов осталось у игрока до проигрыша.
    {
        get
        {
            return boyCurrentLifes;
        }
        set
        {
            boyCurrentLifes = value;
        }
    }
    public float BoyBasicLifes                                                      // Сколько хитов у игрока до проигрыша.
    {
        get
        {
            // Level 1 (and anything at or below 1) gets the larger life count. From level 2 on,
            // boyBasicLifes is used.
            return Level > 1 ? boyBasicLifes : boyBasicLifesLvl1;
        }
    }
    public float BoyDistanceToFall                                                  // Расстояние, на котором игрок падает после удара мячика (проигрыша).
    {
        get
        {
            return boyDistanceToFall;
        }
    }
    public float BoyDeathFallBackPower                                              // Сила, с которой отпружиняет игрок после проигрыша - попадания мяча в его сторону.
    {
        get
        {
            return boyDeathFallBackPower;
        }
    }
    public float BoyRotationSpeed                                                   // Скорость вращения игрока.
    {
        get
        {
            return boyRotationSpeed;
        }
    }
    public float BoyStaggerTimer                                                    // Таймер для проверки того, могут ли ударить игрока уже.
    {
        get
        {
            return boyStaggerTimer;
        }
    }
    public float BoyStaggerColorTimer                                               // Таймер для мерцания цвета.
    {
        get
        {
            return boyStaggerColorTimer;
        }
    }
    public float BoyStaggerColorLerpPercent                                         // Процент смешения.
    {
        get
        {
            return boyStaggerColorLerpPercent;
        }
    }
    public Color BoyStaggerColor                                                    // Цвет на который будет замещен цвет мячика при ударе.
    {
        get
        {
            return boyStaggerColor;
        }
    }
    public float BoyMoveToNextZoneTimer                                             // Сколько игрок (мяч) ходит из зоны в зону.
    {
        get
        {
            // Пока бегунов нет, нет смысла ждать ивент от бегунов.
            if (MyCohort == "NoRunner" || !DEBUG_coinsOnWideBridge || DEBUG_thinBridge)
            {
                return boyMoveToNextZoneTimerNoRunner;
            }

            return boyMoveToNextZoneTimer;
        }
    }
    public PowerUpsManager PowerUpsManager                                          // Управляет паверами.
    {
        get
        {
            return powerUpsManager;
        }
    }
    public float PowerUpTimer                                                       // Таймер действия паверов.
    {
        get
        {
            return powerUpTimer;
        }
    }
    public float BoySuperSpinPowerUpRotationSpeed                                   // Скорость вращения мяча нг игроке, если есть супер-спин.
    {
        get
        {
            return boySuperSpinPowerUpRotationSpeed;
        }
    }
    public float BoySuperSpinPowerUpMoveSpeed                                       // Скорость перемещения мяча нг игроке, если есть супер-спин.
    {
        get
        {
            return boySuperSpinPowerUpMoveSpeed;
        }
    }
    public GameObject HurricaneVfx                                                  // Эффект для Hurricane режима.
    {
        get
        {
            return hurricaneVfx;
        }
    }
    public float ClonesSpawnDistance                                                // На каком расстоянии спавнятся клоны.
    {
        get
        {
            return clonesSpawnDistance;
        }
    }
    public float ClonesScale                                                        // На сколько клоны меньше игрока.
    {
        get
        {
            return clonesScale;
        }
    }
    public int SpawnCoinsStraightTillLevel                                          // Сколько уровней монетки будут спавниться в ряду до усложнения.
    {
        get
        {
            return spawnCoinsStraightTillLevel;
        }
    }
    public bool CoinSpawnNewPattern                                                 // Новый способ спавна монет как в мяч бродж
    {
        get
        {
            return coinSpawnNewPattern;
        }
        set
        {
            coinSpawnNewPattern = value;
        }
    }
    public int CoinSpawnNewPatternSectionsAmount                                    // Количество спавнеров (сегментов) на мосту.
    {
        get
        {
            return coinSpawnNewPatternSectionsAmount;
        }
    }
    public int CoinSpawnNewPatternXPosSectionsAmount                                // Количество сегментов по ширине (по оси X).
    {
        get
        {
            return coinSpawnNewPatternXPosSectionsAmount;
        }
    }
    public int CoinSpawnNewPatternSectionCoinsAmount                                // Количество монеток в одной секции.
    {
        get
        {
            return coinSpawnNewPatternSectionCoinsAmount;
        }
    }
    public int CoinSpawnNewPatternSectionCoinsAmountOverall                         // Количество монеток во всех секциях вообще.
    {
        get
        {
            // This counts coins per section times the number of sections. The X-position sections
            // are not part of the product. With defaults, 3 * 4 = 12.
            return coinSpawnNewPatternSectionCoinsAmount * coinSpawnNewPatternSectionsAmount;
        }
    }
    public GameObject CoinPrefab                                                    // Префаб за монетку.
    {
        get
        {
            return coinPrefab;
        }
    }
    public GameObject CoinPickParticle                                              // Префаб частицы при сборе монетки. 
    {
        get
        {
            return coinPickParticle;
        }
    }
    public int RandomCoinSpawnAmountOnPartOfBridge                                            // Случайное количество монеток на пробегой части моста в линию.
    {
        get
        {
            // The int Range excludes the max, so +1 makes spawnAmountOnPartOfBridgeMax reachable.
            // With defaults the range is 7..10.
            return UnityEngine.Random.Range(spawnAmountOnPartOfBridgeMin, spawnAmountOnPartOfBridgeMax + 1);
        }
    }
    public float InpurMinFingerDistanceToMove                                       // Минимальное расстояние движения пальца по экрану, чтобы считалось, что проиошли перемещение пальца.
    {
        get
        {
            return inputMinFingerDistanceToMove;
        }
    }
    public GameObject BombPrefab                                                    // Префаб бомбы.
    {
        get
        {
            return bombPrefab;
        }
    }
    public int BombLevelStartSpawn                                                  // На каком уровне начнут спавниться бомбы.
    {
        get
        {
            return bombLevelStartSpawn;
        }
    }
    public float BombSpawnChance                                                  // Шанс спавна бомбы.
    {
        get
        {
            return bombSpawnChance;
        }
    }
    public Boolean isBombShot                                                       // Совершится ли спавн бомбы?
    {
        get
        {
            Boolean bombOccur = false;

            // Обрабатывает событие.
            if (this.Level >= bombLevelStartSpawn)
            {
                // Если текущий уровень - старта - то удачи нет, выстрелит сразу.
                if (this.Level == bombLevelStartSpawn)
                {
                    // На начальном и первом случайном выстреле - удачи нет - только один шарик.
                    if (firstBombSpawn)
                    {
                        // This works like the sequential shot. The first read on
                        // bombLevelStartSpawn always spawns a bomb, and after that it is
                        // bombSpawnChance per call. Each read of this property is a roll, so read
                        // it once per spawn.
                        firstBombSpawn = false;
                        bombOccur = true;
                    }
                    // Если шанс выпал.
                    else if (UnityEngine.Random.value <= bombSpawnChance)
                    {
                        bombOccur = true;
                    }
                }
                else if (UnityEngine.Random.value <= bombSpawnChance)
                {
                    bombOccur = true;
                }
            }

            return bombOccur;
        }
    }
    public BallSpawner BallSpawner                                                  // Заспавненный спавнер мячей.  
    {
        get
        {
            return ballSpawner;
        }
    }
    public GameObject BallPrefab                                                    // Префаб мяча.
    {
        get
        {
            return ballPrefab;
        }
        set
        {
            // Если не стоит флаг фриза - включаем рандом.
            if (!DEBUG_freezeBallIndex)
            {
                ballPrefab = value;

                int DEBUG_ballIndexTemp = 0;

                try
                {
                    // List.IndexOf returns -1 instead of throwing when the prefab is not in the
                    // list. The DEBUG_ballIndex setter then wraps -1 to the last index.
                    DEBUG_ballIndexTemp = DEBUG_ballPrefabsList.IndexOf(value);
                }
                catch (Exception)
                {
                }
                finally
                {
                    DEBUG_ballIndex = DEBUG_ballIndexTemp;
                }
            }
            // Если есть.
            else
            {
                // When frozen, the assigned value is ignored and the prefab at the stored debug
                // index is used instead.
                ballPrefab = DEBUG_ballPrefabsList[DEBUG_ballIndex];
            }
        }
    }
    public float BallDistanceToNotBeHittedFromBack                                  // Дистанция между игроком и спавном мяча, при которой мяч не заденет игрока сзади.
    {
        get
        {
            return ballDistanceToNotBeHittedFromBack;
        }
    }
    public float BallSpawnRandomWidth                                               // Ширина спавна шарика.
    {
        get
        {
            // The float Range includes both ends. With equal min and max, as in the defaults, it
            // always returns 3.
            return UnityEngine.Random.Range(ballSpawnMinWidth, ballSpawnMaxWidth);
        }
    }
    public float BallSpawnMissWidth                                                 // Ширина спавна шарика, в котором он никогда не попадет в игрока.
    {
        get
        {
            return ballSpawnMissWidth;
        }
    }
    public float BallSpawnMissWidthChance                                           // Шанс спавна шарика с неатакующим шириной.
    {
        get
        {
            return ballSpawnMissWidthChance;
        }
    }
    public float BallSpawnMaxWidth                                                  // Ширина спавна шарика.
    {
        get
        {
            return ballSpawnMaxWidth;
        }
    }
    public float BallSpawnPushVerticalOffset                                        // На какую высоту относительно спавнера поднимается шар при спавне для удара.
    {
        get
        {
            return ballSpawnPushVerticalOffset;
        }
    }
    public float BallMoveDirectionCorrectionPercent                                 // На какой процент корректируется направление полета шарика в сторону игрока. [0;1]
    {
        get
        {
            return ballMoveDirectionCorrectionPercent;
        }
    }
    public float BallSpawnRandomTimer                                               // Возвращает случаное число задержки спавна между шариками.
    {
        get
        {
            return UnityEngine.Random.Range(ballSpawnTimerMin, ballSpawnTimerMax);
        }
    }
    public float RandomBallStartPushForce                                           // Случайная сила початого удара - по какому слою нужно начинать движение шарика - top/middle/bottom.
    {
        get
        {
            return UnityEngine.Random.Range(ballStartPushForceMin, ballStartPushForceMax);
        }
    }
    public float BallRandomNearBoySpeed                                             // Рандомная скорость шара вблизи игрока (для тривиального времени на вылет).
    {
        get
        {
            return UnityEngine.Random.Range(ballNearBoySpeedMin, ballNearBoySpeedMax);
        }
    }
    public float RandomBallBounceForce                                              // Случайная сила отскока шариков.
    {
        get
        {
            return UnityEngine.Random.Range(ballBounceForceMin, ballBounceForceMax);
        }
    }
    public float RandomBallBounceWeakForce                                          // Случайная сила отскока шариков.
    {
        get
        {
            return UnityEngine.Random.Range(ballBounceWeakForceMin, ballBounceWeakForceMax);
        }
    }
    public float RandomSign                                                         // Случайный знак +/-. Вернет 1 или -1. Используется для рандомных векторов.
    {
        get
        {
            // Random.value is in [0,1], so exactly 0.5 maps to -1. Each sign is about 50 percent.
            return UnityEngine.Random.value > 0.5 ? 1 : -1;
        }
    }
    public int RandomSignInt                                                        // Случайный знак +/-. Вернет 1 или -1. Используется для рандомных векторов.
    {
        get
        {
            return UnityEngine.Random.value > 0.5 ? 1 : -1;
        }
    }
    public Vector3 RandomVector                                                     // На какое число рандомитьcя вектор - для красоты. 
    {
        get
        {
            // Each axis gets its own magnitude in [randomVectorMin, randomVectorMax] and its own
            // sign, so no component is ever smaller in magnitude than the min.
            return new Vector3(UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign,
                            UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign,
                            UnityEngine.Random.Range(randomVectorMin, randomVectorMax) * RandomSign);
        }
    }
    public AudioManager AudioManager
    {
        get
        {
            return audioManager;
        }
    }
    public VibrationManager VibrationManager
    {
        get
        {
            return vibrationManager;
        }
    }
    public Boolean TargetsReadyToShot                                               // Готовы ли мишени к выстрелу из пушки. После выстрел блокируется.
    {
        get
        {
            return targetsReadyToShot;
        }
        set
        {
            targetsReadyToShot = value;
        }
    }
    public float TargetDownLength                                                   // На какую длину опускаются мишени, когда по ним попали.
    {
        get
        {
            return downLength;
        }
    }
    public float TargetSideRotation                                                 // На какой угол поворачиваются мишени, когда по ним попали.
    {
        get
        {
            return sideRotation;
        }
    }
    public float TargetDeathTimer                                                   // Через сколько времени осед. мишень исчезнет.
    {
        get
        {
            return deathTimer;
        }
    }
    public float ArrivalTimer                                                       // Через сколько времени осед. мишень собьется в точке.
    {
        get
        {
            return arrivalTimer;
        }
    }
    public GameObject WaterSplashes                                                 // Брызги воды, которые появляются, когда мяч попадает в воду.
    {
        get
        {
            return waterSplashes;
        }
    }
    public Talritix.Talritix _Talritix
    {
        get
        {
            return talritix;
        }
    }
    public GameObject OnBoardingLevel                                               // Префаб уровня обучения.
    {
        get
        {
            return onboardingLevel;
        }
    }
    public GameObject OnBoardingBall                                                // Префаб шарика обучения.
    {
        get
        {
            return onboardingBall;
        }
    }
    public float NeedBallsToPassOnBoarding                                          // Сколько нужно попаданий, чтобы пройти уровень.
    {
        get
        {
            return needBallsToPass;
        }
    }
    public float HittedBallsInOnboarding
    {
        get
        {
            return hittedBallsInOnboarding;
        }
        set
        {
            hittedBallsInOnboarding = value;
        }
    }
    public int Score
    {
        get;
        set;
    }
    public int Perfect                                                              // На какое число умножать прирост скора.
    {
        get
        {
            return perfect;
        }
        set
        {
            perfect = value;
        }
    }
    public int BestScore                                                            // Дополнительная инфо: сохраняется лучший скор.
    {
        get
        {
            return userData.bestScore;
        }
        set
        {
            userData.bestScore = value;
            // Every progress setter writes the whole UserData immediately. Setting several fields
            // in a row saves once per field.
            SaveUserData();
        }
    }
    public int Level                                                                // Дополнительная инфо: сохраняется максимальный уровень..
    {
        get
        {
            return userData.level;
        }
        set
        {
            userData.level = value;
            SaveUserData();
        }
    }
    public int Session                                                              // Дополнительная инфо: количество открытий приложения.
    {
        get
        {
            return userData.session;
        }
        set
        {
            userData.session = value;
            SaveUserData();
        }
    }
    public Boolean Sound                                                            // Дополнительная инфо: сохранение настроек звука/
    {
        get
        {
            return userData.sound;
        }
        set
        {
            userData.sound = value;
            SaveUserData();
        }
    }
    public Boolean OnBoardingPassed                                                 // Дополнительная инфо: сохранение того, что тутор пройден.
    {
        get
        {
            return userData.onBoardingPassed;
        }
        set
        {
            userData.onBoardingPassed = value;
            SaveUserData();
        }
    }
    public Boolean Vibration                                                        // Дополнительная инфо: вибрация в меню.
    {
        get
        {
            return userData.vibration;
        }
        set
        {
            userData.vibration = value;
            SaveUserData();
        }
    }
    public bool ContinueUsed
    {
        get { return continueUsed; }
        set { continueUsed = value; }
    }
    public int PerfectHitCount { get; set; } = 0;                                   // Кол-во попаданий в perfect.
    public int HitCount { get; set; } = 0;                                          // Кол-во попаданий.
    public int UserHitCount { get; set; } = 0;                                      // Кол-во собранных шариков за текущую сессию.
    public int BallsSpawned { get; set; } = 0;                                      // Кол-во спавнов шариков в течении сессии.
    public int BombsSpawned { get; set; } = 0;                                      // Кол-во спавнов бомб в течении сессии.
    public int SequenceShotSpawned { get; set; } = 0;                               // Кол-во спавнов серии шаров в течении сессии.
    public int PowerUpSpawned { get; set; } = 0;                                    // Кол-во спавнов PowerUp в течении сессии.
    public int PowerUpPicked { get; set; } = 0;                                     // Кол-во взятых за уровень паверов.
    public string ReasonPlayerDied
    {
        get
        {
            return reasonPlayerDied;
        }
        set
        {

            reasonPlayerDied = value;
        }
    }
    public string ReasonNatural                                                     // Причина смерти: естественная.
    {
        get
        {
            return "natural";
        }
    }
    public string ReasonBomb                                                        // Причина смерти: бабах от бомбы.
    {
        get
        {
            return "bomb";
        }
    }
    public string ReasonSequenceShot                                                // Причина смерти: последовательный шарик.
    {
        get
        {
            return "seq_shot";
        }
    }
    public string PowerUpName
    {
        get
        {
            return powerUpName;
        }
        set
        {
            powerUpName = value;
        }
    }
    public string PowerUpNameNull                                                  // PowerUp, который взят за уровень: нет.
    {
        get
        {
            return "null";
        }
    }
    public string PowerUpNameBigBat                                                  // PowerUp, который взят за уровень: бейт.
    {
        get
        {
            return "bigbat";
        }
    }
    public string PowerUpNameSuperSpin                                               // PowerUp, который взят за уровень: спин.
    {
        get
        {
            return "super_spin";
        }
    }
    public string PowerUpNameClons                                                  // PowerUp, который взят за уровень: клоны.
    {
        get
        {
            return "clons";
        }
    }
    public string UnlockedCharacterName { get; set; }                               // Доп инфо: какой скин разблокирован на текущем уровне.
    public int UnlockedCharacterID { get; set; }                                    // Доп инфо: ключ разблокиованного скина на текущем уровне.
    public String MyCohort                                                          // A/B тест.
    {
        get
        {
            // Offline, the cohort stored by an earlier online run is returned and the check stays
            // pending, so the cohort is fetched again once a connection appears.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // А/В тест находится ниже в этом методе.
                if (myCohortChecked)
                {
                    return myCohort;
                }
                else
                {
                    // The cohort is fetched only once per run. Use UpdateCohort to pick up a
                    // change.
                    myCohort = CyveBex.GetPlayerCohort();
                    PlayerPrefs.SetString(myCohortKey, myCohort);
                    myCohortChecked = true;
                }
            }

            return PlayerPrefs.GetString(myCohortKey, myCohort);
        }
    }
    public void UpdateCohort()                                                      // Перезаписывает когорту у игрока для обновления значения, если оно изменилось; также устанавливает новое значение в реалтайме.
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            myCohort = CyveBex.GetPlayerCohort();
            PlayerPrefs.SetString(myCohortKey, myCohort);
        }
    }
    public Boolean IsTimePassToShowRV                                               // Проверяет, можно ли показать кнопку РВ - и прошло ли недостаточно много времени, чтобы мы показали рекламу.
    {
        get
        {
            // Requires Init to have run, because talritix is null before Awake.
            return talritix.GetGamePlayInSeconds() >= rewardedTimer;
        }
    }

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // The backend must exist before LoadUserData, which reads through it and saves through it.
        talritix = Talritix.CREATOR.GetTalritix();
        LoadUserData();
    }

    private void LoadUserData()
    {
        // Assigning through the properties below copies the values into the field and saves each
        // one.
        UserData savedData = talritix.GetUserData<UserData>(UserData.USER_DATA_KEY);

        if (savedData != null)
        {
            this.Level = savedData.level;
            this.Session = savedData.session;
            this.BestScore = savedData.bestScore;

            // Удлиннили проверку, чтобы уровень версии данных мог подниматься без перезаписи всего.
            int dataVersion = savedData.dataVersion;
            // Each version adds one field: version 1 adds sound, version 2 adds vibration, version
            // 3 adds onboarding. Older saves keep the default values for the fields they lack. A
            // bump needs a new nested check and a matching USER_DATA_VERSION.
            if (dataVersion >= 1)
            {
                this.Sound = savedData.sound;

                if (dataVersion >= 2)
                {
                    this.Vibration = savedData.vibration;

                    if (dataVersion >= 3)
                    {
                        this.OnBoardingPassed = savedData.onBoardingPassed;
                    }
                }
            }
        }
        else
        {
            // First run: the defaults are saved, then loaded again through the normal path. If the
            // backend keeps returning null after the save, this recursion never ends.
            SaveUserData();
            LoadUserData();
        }
    }
    private void SaveUserData()
    {
        // The version is stamped on every save, so a save made by this code always loads with all
        // the fields above.
        userData.dataVersion = USER_DATA_VERSION;
        talritix.SaveUserData<UserData>(UserData.USER_DATA_KEY, userData);
    }

    public int DEBUG_boyIndex
    {
        get
        {
            return DB_boyIndex;
        }
        set
        {
            int tempVal = value;
            // Меняет индекс на существующий диапазон.
            if (tempVal >= inGamePlayers.Length)
            {
                // This wraps an out-of-range index into 0..Length-1. Example: with 5 players, 7
                // becomes 2 and -1 becomes 4. An empty array makes these loops never end.
                for (; tempVal >= inGamePlayers.Length; tempVal -= inGamePlayers.Length)
                {
                }
            }
            else if (tempVal < 0)
            {
                while (tempVal < 0)
                {
                    tempVal += inGamePlayers.Length;
                }
            }

            DB_boyIndex = tempVal;
        }
    }
    public int DEBUG_ballIndex
    {
        get
        {
            return DB_ballIndex;
        }
        set
        {
            int tempVal = value;
            // Меняет индекс на существующий диапазон.
            if (tempVal >= DEBUG_ballPrefabsList.Count)
            {
                // Same wrap for ball prefabs. The -1 from a missed IndexOf becomes Count - 1.
                for (; tempVal >= DEBUG_ballPrefabsList.Count; tempVal -= DEBUG_ballPrefabsList.Count)
                {

                }
            }
            else if (tempVal < 0)
            {
                while (tempVal < 0)
                {
                    tempVal += DEBUG_ballPrefabsList.Count;
                }
            }

            DB_ballIndex = tempVal;
        }
    }
    public int DEBUG_envIndex
    {
        get
        {
            return DB_envIndex;
        }
        set
        {
            int tempVal = value;
            // Меняет индекс на существующий диапазон.
            if (tempVal >= levels.Count)
            {
                // Same wrap against levels.Count. CurrentEasyLevelPrefab also reads this index
                // from levels.
                for (; tempVal >= levels.Count; tempVal -= levels.Count)
                {

                }
            }
            else if (tempVal < 0)
            {
                while (tempVal < 0)
                {
                    tempVal += levels.Count;
                }
            }

            DB_envIndex = tempVal;
        }
    }
}
