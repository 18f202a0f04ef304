using UnityEngine;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif

public class GameManager : MonoBehaviour
{
    public GameObject GameDataPrefab;
    private PerformanceStats _stats;

    protected GameObject _localPlayer;
    protected int _lastReceiveTime;
    protected string _onscreenText;
    protected vp_Timer _onscreenTextTimer;

    protected LocalPlayer _local;
    private GameDataProperties _gamedata;
    private static GameManager _instance;
    protected GamepadPlayerInput _gamepadInput;

    public static GameManager Instance()
    {
        return _instance;
    }

    public bool IsGamepad()
    {
        return _gamepadInput != null;
    }

    public PerformanceStats PerfStats { get { return _stats;} }

    public GameObject LocalPlayer {
        get {
            return _localPlayer;
        }
    }

    public LocalPlayer Local {
        get {
            return _local;
        }
    }

    public GameDataProperties GameData
    {
        get
        {
            if (_gamedata == null)
            {
                GameObject go = GameObject.Find("_GameData_");
                if (go == null)
                {
                    go = GameObject.Instantiate(GameDataPrefab);
                    go.name = "_GameData_";
                }
                _gamedata = go.GetComponent<GameDataProperties>();
            }
            return _gamedata;
        }
    }

	protected virtual void Awake () {
        _local = global::LocalPlayer.Instance();
        _instance = this; 
        Application.runInBackground = false;
	}
	
    public static uint RotateLeft(uint value, int count)
    {
        return (value << count) | (value >> (32 - count));
    }

    public static uint RotateRight(uint value, int count)
    {
        return (value >> count) | (value << (32 - count));
    }

    private void OnDestroy()
    {
        if (_onscreenTextTimer)
        {
            _onscreenTextTimer.Cancel();
            _onscreenTextTimer = null;
        }
    }

    // Use this for initialization
	protected virtual void Start () {
        _stats = (PerformanceStats)GetComponent("PerformanceStats");
	}

    protected virtual void Update()
    {
    }

    public GameObject GetLocalSpawnPoint()
    {
        return null;
    }

    private void OnApplicationQuit()
    {
    }

    // Find a child transform by name
    public static Transform FindChildTransform(string name, Transform parent)
    {
        Transform child;
        for (int i = 0; i < parent.childCount; i++)
        {
            child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            if (child.childCount > 0)
            {
                Transform found = FindChildTransform(name, child);
                if (found != null) return found;
            }
        }
        return null;
    }

    public void ShowOnScreenText(string text, float timeout)
    {
        Debug.Log("TODO: ShowOnScreenText " + text);
    }

    public static Transform GetRootTransform(Transform tf)
    {
        while (tf.parent != null)
        {
            tf = tf.parent;
        }
        return tf;
    }

    public static bool IsParentTransform(Transform tf, Transform transf)
    {
        if (tf == transf)
            return true;
        while (tf.parent != null)
        {
            tf = tf.parent;
            if (tf == transf)
                return true;
        }
        return false;
    }


    public virtual void EnableCharacter(bool enable, bool input=false)
    {
    }
}
