/*
 * Holds eight GameObject references, named for destinations from room to train. Each is exposed by
 * a read/write property with no checks, so this class only stores the objects and adds no
 * behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class SceneSystem
{
    /// <summary>
    /// Each field stays null until it is assigned in the Inspector or through its setter. Callers
    /// must handle a destination whose object was never set, or a read will return null.
    /// </summary>
    [SerializeField] private GameObject toRoomObject;
    [SerializeField] private GameObject toBathroomObject;
    [SerializeField] private GameObject toKitchenObject;
    [SerializeField] private GameObject toCorridorObject;
    [SerializeField] private GameObject toElevatorObject;
    [SerializeField] private GameObject toStreetObject;
    [SerializeField] private GameObject toStationObject;
    [SerializeField] private GameObject toTrainObject;

    #region Getters/Setters
    public GameObject ToRoomObject { get { return toRoomObject; } set { toRoomObject = value; } }
    public GameObject ToBathroomObject { get { return toBathroomObject; } set { toBathroomObject = value; } }
    public GameObject ToKitchenObject { get { return toKitchenObject; } set { toKitchenObject = value; } }
    public GameObject ToCorridorObject { get { return toCorridorObject; } set { toCorridorObject = value; } }
    public GameObject ToElevatorObject { get { return toElevatorObject; } set { toElevatorObject = value; } }
    public GameObject ToStreetObject { get { return toStreetObject; } set { toStreetObject = value; } }
    public GameObject ToStationObject { get { return toStationObject; } set { toStationObject = value; } }
    public GameObject ToTrainObject { get { return toTrainObject; } set { toTrainObject = value; } }
    #endregion
}
