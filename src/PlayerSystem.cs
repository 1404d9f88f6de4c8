/*
 * Holds a player GameObject and a PlayerManager reference as separately settable fields. Nothing
 * here checks that the two belong together.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSystem
{
    [SerializeField] private GameObject player;
    [SerializeField] private PlayerManager playerManager;

    #region Getters/Setters
    public PlayerManager PlayerManager { get { return playerManager; } set { playerManager = value; } }
    public GameObject Player { get { return player; } set { player = value; } }
    #endregion
}
