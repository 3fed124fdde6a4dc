/*
 * Holds a folder type, set in the inspector, for other code.
 */
using UnityEngine;

public class Folder : MonoBehaviour
{
    public FOLDER_TYPE folderType;
}
