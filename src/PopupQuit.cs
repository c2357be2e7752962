/*
 * Empty MonoBehaviour carrying no state or behaviour.
 */
using UnityEngine;

public class PopupQuit : MonoBehaviour
{
}
