/*
 * Empty MonoBehaviour with nothing declared beyond its name.
 */
using UnityEngine;

public class PopupQuestion2Season : MonoBehaviour
{
}
