/*
 * One width and height pair, with both fields defaulting to 0.
 */
using UnityEngine;

[System.Serializable]
public class Resolutions
{
    public int width = 0;
    public int height = 0;
}
