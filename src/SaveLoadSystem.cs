/*
 * Holds a file path and a file-existence flag. Nothing here derives the flag from the path.
 */
using UnityEngine;

[System.Serializable]
public class SaveLoadSystem
{
    [SerializeField] private bool fileExistence;
    [SerializeField] private string filePath;

    #region Getters/Setters
    public bool FileExistence { get { return fileExistence; } set { fileExistence = value; } }
    public string FilePath { get { return filePath; } set { filePath = value; } }
    #endregion
}
