/*
 * Its Start and Update callbacks are empty, so this behaviour has no effect while running.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class FixButton : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
