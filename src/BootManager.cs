/*
 * Loads the scene at build index 1 once this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class BootManager : MonoBehaviour
{
    public void Start()
    {
        SceneManager.LoadScene(1);
    }
}
