using UnityEngine;
using SquashAICommon;

namespace AssemblyCSharp
{
    /// <summary>
    /// <para>
    /// The two players of the match scene. In Awake it brings the human's and the bot's characters
    /// into the scene from the names in SquashMatchParams: each is the prefab served by
    /// Resources.Load(CharacterPrefabsPath + name), instantiated as a direct child of its controller
    /// object (PlayerPrefabCharacteristics forwards IK to the controller on its parent). The
    /// character's root carries the kinematic Rigidbody, the Animator and the
    /// PlayerPrefabCharacteristics read here.
    /// </para>
    /// <para>
    /// It sits on an object of the match scene, wired to the HumanPlayer and Bot controllers, so its
    /// Awake runs before every Start of that scene. The instance goes with the scene; the next match
    /// scene brings its own.
    /// </para>
    /// </summary>
    public class PlayersParams : MonoBehaviour
    {
        public const string CharacterPrefabsPath = "Prefabs/Characters/";

        /// <summary>
        /// Indexes GameConstants.LeftServePoint/RightServePoint, so the order is that of the serve
        /// points.
        /// </summary>
        public enum ServeStyles
        {
            MiddleLeft,
            MiddleRight
        }

        private static PlayersParams instance;
        public static PlayersParams Instance
        {
            get { return instance; }
        }

        //inspector variables: the controller objects the characters are placed under
        public HumanPlayerController HumanPlayer;
        public BotController Bot;

        private Rigidbody humanKinematicRigidBody;
        private Rigidbody botKinematicRigidBody;
        private Animator humanAnimatorComponent;
        private Animator botAnimatorComponent;
        private PlayerCharacteristics humanCharacteristics;
        private PlayerCharacteristics botCharacteristics;

        public Rigidbody HumanKinematicRigidBody { get { return humanKinematicRigidBody; } }
        public Rigidbody BotKinematicRigidBody { get { return botKinematicRigidBody; } }
        public Animator HumanAnimatorComponent { get { return humanAnimatorComponent; } }
        public Animator BotAnimatorComponent { get { return botAnimatorComponent; } }
        public PlayerCharacteristics HumanCharacteristics { get { return humanCharacteristics; } }
        public PlayerCharacteristics BotCharacteristics { get { return botCharacteristics; } }

        private int serveStyle = (int)ServeStyles.MiddleLeft;
        public int ServeStyle { get { return serveStyle; } }

        private bool bHumanWillPlayVolley = false;
        public bool HumanWillPlayVolley { get { return bHumanWillPlayVolley; } }

        //The point each player's current chase runs to (court x, z) and the velocity of that run
        private Vector2 currentHumanInterceptionPoint = Vector2.zero;
        private Vector2 currentBotInterceptionPoint = Vector2.zero;
        private Vector2 humanRunVelocity = Vector2.zero;
        private Vector2 botRunVelocity = Vector2.zero;

        public Vector2 HumanInterceptionPoint { get { return currentHumanInterceptionPoint; } }
        public Vector2 BotInterceptionPoint { get { return currentBotInterceptionPoint; } }
        public Vector2 HumanRunVelocity { get { return humanRunVelocity; } }
        public Vector2 BotRunVelocity { get { return botRunVelocity; } }

        void Awake()
        {
            instance = this;

            GameObject humanCharacter = loadCharacter(SquashMatchParams.Instance.HumanPlayerName, HumanPlayer.transform);
            humanKinematicRigidBody = humanCharacter.GetComponent<Rigidbody>();
            humanAnimatorComponent = humanCharacter.GetComponent<Animator>();
            humanCharacteristics = humanCharacter.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics;

            GameObject botCharacter = loadCharacter(SquashMatchParams.Instance.BotName, Bot.transform);
            botKinematicRigidBody = botCharacter.GetComponent<Rigidbody>();
            botAnimatorComponent = botCharacter.GetComponent<Animator>();
            botCharacteristics = botCharacter.GetComponent<PlayerPrefabCharacteristics>().playerCharacteristics;
        }

        private GameObject loadCharacter(string characterName, Transform controller)
        {
            GameObject character = Instantiate<GameObject>(Resources.Load<GameObject>(CharacterPrefabsPath + characterName));
            character.transform.SetParent(controller);
            return character;
        }

        /// <summary>
        /// Picks the server's spot for the coming serve at random.
        /// </summary>
        public void setServeStyle()
        {
            serveStyle = Random.Range(0, 2);
        }

        /// <summary>
        /// Places both players for a new rally. Any run they were on has ended, so each stands at
        /// its own interception point with no run velocity.
        /// </summary>
        public void setPlayerPositions(Vector3 botPosition, Vector3 humanPosition)
        {
            botKinematicRigidBody.position = botPosition;
            humanKinematicRigidBody.position = humanPosition;

            currentBotInterceptionPoint.Set(botPosition.x, botPosition.z);
            currentHumanInterceptionPoint.Set(humanPosition.x, humanPosition.z);
            botRunVelocity = Vector2.zero;
            humanRunVelocity = Vector2.zero;
        }

        public void HumanWillPlayVolleyNext(bool willPlayVolley)
        {
            bHumanWillPlayVolley = willPlayVolley;
        }

        public void setCurrentHumanInterceptionPoint(Vector2 point)
        {
            currentHumanInterceptionPoint = point;
        }

        /// <summary>
        /// The time of the run to the point set just before, so the run's velocity is taken from
        /// where the player stands now.
        /// </summary>
        public void setCurrentHumanInterceptionTime(float time)
        {
            humanRunVelocity = runVelocity(humanKinematicRigidBody, currentHumanInterceptionPoint, time);
        }

        public void setCurrentBotInterceptionPoint(Vector2 point)
        {
            currentBotInterceptionPoint = point;
        }

        public void setCurrentBotInterceptionTime(float time)
        {
            botRunVelocity = runVelocity(botKinematicRigidBody, currentBotInterceptionPoint, time);
        }

        /// <summary>
        /// A run given no time (the zero-length leg of an indirect chase) counts as standing still.
        /// </summary>
        private Vector2 runVelocity(Rigidbody body, Vector2 target, float time)
        {
            if (time <= 0.0f)
            {
                return Vector2.zero;
            }
            Vector2 from = Vector2.zero;
            from.Set(body.position.x, body.position.z);
            return (target - from) / time;
        }

        /// <summary>
        /// Called as the match is left. The scene still plays its exit fade, which reads the players,
        /// so the instance is dropped with the scene (OnDestroy), not here.
        /// </summary>
        public void destroy()
        {
        }

        void OnDestroy()
        {
            instance = null;
        }
    }
}
