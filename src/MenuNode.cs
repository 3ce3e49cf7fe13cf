/*
 * Stores a scene name on a GameObject and has no behaviour of its own.
 */
using UnityEngine;

public class MenuNode : MonoBehaviour
{
    public string sceneName;
}
