/*
 * Empty MonoBehaviour; it declares no fields or methods.
 */
using UnityEngine;

public class PopupQuestion : MonoBehaviour
{
}
