using UnityEngine;

/// <summary>
/// The battle's scene root.
/// </summary>
public class HailGame : MonoBehaviour
{
    public enum GameResults
    {
        PLAYER_WIN,
        PLAYER_LOSS
    }

    [SerializeField] private GameObject _AgroUILayer;

    public static HailGame Instance { get; private set; }

    /// <summary>
    /// Where the units' aggro markers are shown.
    /// </summary>
    public GameObject AgroUILayer
    {
        get { return _AgroUILayer; }
    }

    private void Awake()
    {
        Instance = this;
    }
}
